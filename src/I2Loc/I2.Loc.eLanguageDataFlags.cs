/*
 * Bit values 1, 2 and 4, where KEEP_LOADED takes 2 implicitly after DISABLED.
 */
namespace I2.Loc
{
	public enum eLanguageDataFlags
	{
		DISABLED = 1,
		KEEP_LOADED,
		NOT_LOADED = 4
	}
}
