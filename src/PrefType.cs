/// <summary>
/// Picks how MHPlayerPrefs stores a key: BOOL as 0 or 1, INT as is.
/// </summary>
public enum PrefType
{
	BOOL,
	INT
}
