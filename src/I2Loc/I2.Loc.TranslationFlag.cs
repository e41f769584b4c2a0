/*
 * Byte-backed values where Normal is 1 and AutoTranslated is 2, each a separate bit.
 */
namespace I2.Loc
{
	public enum TranslationFlag : byte
	{
		Normal = 1,
		AutoTranslated = 2
	}
}
