/// <summary>
/// Declares an empty class carrying no fields or methods.
/// </summary>
public class ObjectFrame
{
}
