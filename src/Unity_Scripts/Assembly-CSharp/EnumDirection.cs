/// <summary>
/// Two directions: Up is 0 and Down is 1.
/// </summary>
public enum EnumDirection
{
	Up,
	Down
}
