/// <summary>
/// Six prop stages, Dropping 0 through Falling 5.
/// </summary>
public enum EnumPropStage
{
	Dropping,
	BounceDown,
	BounceUp,
	RaisingChains,
	Active,
	Falling
}
