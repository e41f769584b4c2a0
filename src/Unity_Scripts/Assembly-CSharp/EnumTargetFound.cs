public enum EnumTargetFound
{
	None,
	Enemy,
	WeaponZone
}
