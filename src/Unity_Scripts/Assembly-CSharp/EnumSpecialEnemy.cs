/// <summary>
/// Three aliases of None (0); Speed is 1 and BallOfDeath is 7.
/// </summary>
public enum EnumSpecialEnemy
{
	None,
	NoSpecial = None,
	NotActive = None,
	Default = None,
	Speed,
	Medic,
	Time,
	Shield,
	SlowEnemies,
	MysteryCombo,
	BallOfDeath
}
