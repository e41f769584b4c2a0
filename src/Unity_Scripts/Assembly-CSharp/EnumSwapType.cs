/// <summary>
/// No and None are aliases of Nothing (0); Something is 1 and Block is 9.
/// </summary>
public enum EnumSwapType
{
	Nothing,
	No = Nothing,
	None = Nothing,
	Something,
	PlayerDuck,
	EnemyDuck,
	PlayerJump,
	EnemyJump,
	Cartwheel,
	Backflip,
	Spin,
	Block
}
