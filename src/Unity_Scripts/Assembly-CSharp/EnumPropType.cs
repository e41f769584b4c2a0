/// <summary>
/// Two prop kinds: Generic is 0 and Physics is 1.
/// </summary>
public enum EnumPropType
{
	Generic,
	Physics
}
