/// <summary>
/// Four targets numbered 0 to 3, with None as the default zero value.
/// </summary>
public enum EnumTwitchTarget
{
	None,
	Boss,
	Brawler,
	Group
}
