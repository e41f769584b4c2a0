/// <summary>
/// Five reactions numbered 0 to 4, where None at 0 is the default.
/// </summary>
public enum EnumWeaponReaction
{
	None,
	Catch,
	Deflect,
	Duck,
	Block
}
