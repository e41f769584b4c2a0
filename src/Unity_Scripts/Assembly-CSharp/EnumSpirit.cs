/// <summary>
/// None is 0, then thirteen spirits follow, with Troll at 13.
/// </summary>
public enum EnumSpirit
{
	None,
	Clown,
	Duff,
	Flip,
	Girl,
	Karate,
	Knee,
	Ninja,
	Robot,
	Spear,
	Splits,
	Wolf,
	Woman,
	Troll
}
