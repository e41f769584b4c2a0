/// <summary>
/// None is 0, the three Right values are 1 to 3, and the three Left values are 4 to 6.
/// </summary>
public enum EnumTwirlCurve
{
	None,
	Right1,
	Right2,
	Right3,
	Left1,
	Left2,
	Left3
}
