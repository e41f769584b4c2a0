/// <summary>
/// Simpleton is an alias of Normal (0), and LucaBlind is an alias of Baby (3).
/// </summary>
public enum EnumSurvivalMode
{
	Normal,
	Blind,
	Luca,
	Baby,
	Coop,
	CoopBlind,
	Simpleton = Normal,
	LucaBlind = Baby
}
