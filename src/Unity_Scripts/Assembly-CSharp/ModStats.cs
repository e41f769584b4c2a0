/*
 * Serializable value type that groups kill, power weapon, saw blade and warlord tuning numbers,
 * and is copied on assignment.
 */
using System;

[Serializable]
public struct ModStats
{
	public int specialKills;

	public EnumPowerWeapon powerWeapon;

	public float distanceFromCenter;

	public int numberOfSawBlades;

	public float sawBladeSpeed;

	public float warlordThrowDelay;

	public float warlordWeaponLife;

	public float warlordWeaponSpeed;
}
