/// <summary>
/// Three responses, stored as Block 0, GetHit 1, PlayerLoseLife 2.
/// </summary>
public enum EnumAnimateResponse
{
	Block,
	GetHit,
	PlayerLoseLife
}
