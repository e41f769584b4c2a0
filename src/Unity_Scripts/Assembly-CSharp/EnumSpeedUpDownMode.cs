/// <summary>
/// Four modes, Dormant 0 through Closing 3.
/// </summary>
public enum EnumSpeedUpDownMode
{
	Dormant,
	Opening,
	Waiting,
	Closing
}
