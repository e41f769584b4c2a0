/// <summary>
/// Two attack heights: Upper is 0 and Lower is 1.
/// </summary>
public enum EnumAttackHeight
{
	Upper,
	Lower
}
