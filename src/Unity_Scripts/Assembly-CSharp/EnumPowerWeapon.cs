/// <summary>
/// Five power weapons, Chainsaw 0 through LightSwordRed 4.
/// </summary>
public enum EnumPowerWeapon
{
	Chainsaw,
	LightSword,
	LightSwordBlue,
	LightSwordPurple,
	LightSwordRed
}
