/// <summary>
/// Two modes: Title is 0 and More is 1.
/// </summary>
public enum EnumTitleScreenMode
{
	Title,
	More
}
