/// <summary>
/// Three audio source kinds: Music 0, Voice 1, FX 2.
/// </summary>
public enum EnumSourceType
{
	Music,
	Voice,
	FX
}
