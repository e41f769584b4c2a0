/// <summary>
/// Eight wall kinds from None at 0 to God at 7, visible only inside this assembly.
/// </summary>
internal enum EnumWall
{
	None,
	Chainsaw,
	SlowSwap,
	SlowMotionRoutine,
	ShadowStrike,
	Default,
	Final,
	God
}
