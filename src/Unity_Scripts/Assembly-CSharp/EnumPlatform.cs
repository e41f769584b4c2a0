/// <summary>
/// Every alias equals PC (0), so PS4 is 1, Xbox1 2 and Switch 3.
/// </summary>
public enum EnumPlatform
{
	PC,
	Computer = PC,
	KBM = PC,
	KeyboardMouse = PC,
	Mouse = PC,
	Standalone = PC,
	Steam = PC,
	Windows = PC,
	Unknown = PC,
	PS4,
	Xbox1,
	Switch
}
