/// <summary>
/// Five option tabs, Graphics 0 through System 4.
/// </summary>
public enum EnumOptionsTab
{
	Graphics,
	Audio,
	Controls,
	Customize,
	System
}
