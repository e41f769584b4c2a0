/// <summary>
/// Four values, 0 through 3, in declaration order.
/// </summary>
public enum EnumSpecialApi
{
	Steam,
	Kongregate,
	China,
	Japan
}
