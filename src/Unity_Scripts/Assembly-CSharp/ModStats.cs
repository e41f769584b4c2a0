using System;

[Serializable]
public struct ModStats
{
	public int specialKills;

	public EnumPowerWeapon powerWeapon;
}
