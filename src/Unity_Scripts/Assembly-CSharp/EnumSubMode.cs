/// <summary>
/// Campaign is an alias of Tutorial (6); the others count up from None (0).
/// </summary>
public enum EnumSubMode
{
	None,
	CoopSurvival,
	LucaSurvival,
	Map,
	NormalSurvival,
	Rogue,
	Tutorial,
	Arcade,
	ArcadeMode,
	Challenge,
	Gauntlet,
	Kameo,
	NotRogue,
	Off,
	Practice,
	Story,
	Training,
	Campaign = Tutorial
}
