/// <summary>
/// Three colour schemes: None 0, White 1, UseEnemy 2.
/// </summary>
public enum EnumColorScheme
{
	None,
	White,
	UseEnemy
}
