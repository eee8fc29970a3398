/// <summary>
/// Two gear positions, with UP as the enum's default value.
/// </summary>
public enum eGearState
{
	UP,
	DOWN
}
