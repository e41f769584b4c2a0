/// <summary>
/// Seven video choices, with None at 0 as the default and Tutorial last at 6.
/// </summary>
public enum EnumVideo
{
	None,
	Ending,
	FunnyEnding,
	Credits,
	Personal,
	Demo,
	Tutorial
}
