/// <summary>
/// Derives from EnBase and adds no members of its own.
/// </summary>
public class JetGUN : EnBase
{
}
