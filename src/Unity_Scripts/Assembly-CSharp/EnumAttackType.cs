/// <summary>
/// Five attack kinds, Normal 0 through ClawAndSteel 4.
/// </summary>
public enum EnumAttackType
{
	Normal,
	CounterAttack,
	FaceSmash,
	Grab,
	ClawAndSteel
}
