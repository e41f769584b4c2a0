/// <summary>
/// Eight reactions, None 0 through HitPlayer 7.
/// </summary>
public enum EnumEnemyReaction
{
	None,
	Attack,
	BrawlAttack,
	Block,
	Dodge,
	Clash,
	GetHit,
	HitPlayer
}
