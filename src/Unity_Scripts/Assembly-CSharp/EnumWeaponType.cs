/// <summary>
/// Four weapon kinds, where Throwing is 0 and so is the default value.
/// </summary>
public enum EnumWeaponType
{
	Throwing,
	Sword,
	Spear,
	Axe
}
