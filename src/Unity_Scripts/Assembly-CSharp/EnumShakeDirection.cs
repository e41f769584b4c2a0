/// <summary>
/// A single member, X, with value 0.
/// </summary>
public enum EnumShakeDirection
{
	X
}
