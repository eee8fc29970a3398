/// <summary>
/// Aircraft states read by the landing steps; the default is INVOLO.
/// </summary>
public enum eAereoState
{
	INVOLO,
	ATTERRATOHANGAR,
	AMMARATO
}
