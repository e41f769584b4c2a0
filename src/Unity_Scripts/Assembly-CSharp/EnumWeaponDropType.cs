/// <summary>
/// Two values: NoDrop at 0, which is the default, and Drop at 1.
/// </summary>
public enum EnumWeaponDropType
{
	NoDrop,
	Drop
}
