/// <summary>
/// Sparse values: WingChun is 7, HorrorShow 12, TournamentSciFi 14, then 15 through 18.
/// </summary>
public enum EnumTheme
{
	WingChun = 7,
	HorrorShow = 12,
	TournamentSciFi = 14,
	PowerSword,
	BonusEpic,
	BonusPixel,
	BonusCloud
}
