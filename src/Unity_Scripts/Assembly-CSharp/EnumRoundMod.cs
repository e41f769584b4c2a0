/// <summary>
/// Normal is an alias of None (0), so Acceleration is 1 and BallOfDeath is 14.
/// </summary>
public enum EnumRoundMod
{
	None,
	Normal = None,
	Acceleration,
	WingChun,
	Perfection,
	DeathZone,
	SawBlade,
	TotalBlindness,
	DrunkenMaster,
	BladeStorm,
	PowerWeapon,
	DeadlyTarget,
	HorrorShow,
	Ghost,
	Warlord,
	BallOfDeath
}
