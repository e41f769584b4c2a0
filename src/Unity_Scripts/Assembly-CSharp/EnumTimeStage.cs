/// <summary>
/// Its only member is fixed at 3; no member has value 0.
/// </summary>
public enum EnumTimeStage
{
	NormalSpeedAfterWarp = 3
}
