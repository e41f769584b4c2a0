/// <summary>
/// The stored values are 0, 1 and 2, not the counts the names give.
/// </summary>
public enum EnumPlayerLife
{
	Ten,
	Five,
	Three
}
