/// <summary>
/// Four death durations, None 0 through Struggle 3.
/// </summary>
public enum EnumDeathDuration
{
	None,
	Fast,
	Slow,
	Struggle
}
