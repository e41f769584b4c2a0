/// <summary>
/// Five zones, with None at 0 as the default and Background last at 4.
/// </summary>
public enum EnumZone
{
	None,
	Left,
	Right,
	Center,
	Background
}
