public enum EnumZone
{
	None,
	Left,
	Right
}
