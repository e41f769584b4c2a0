/// <summary>
/// Four horse kinds, Common 0 through Dark 3.
/// </summary>
public enum EnumHorse
{
	Common,
	Rare,
	Mythic,
	Dark
}
