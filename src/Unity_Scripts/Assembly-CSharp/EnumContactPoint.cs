/// <summary>
/// Five contact points, Hand 0 through Head 4.
/// </summary>
public enum EnumContactPoint
{
	Hand,
	Foot,
	Knee,
	Elbow90,
	Head
}
