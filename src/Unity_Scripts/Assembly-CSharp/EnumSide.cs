/// <summary>
/// Three sides: None 0, Left 1, Right 2.
/// </summary>
public enum EnumSide
{
	None,
	Left,
	Right
}
