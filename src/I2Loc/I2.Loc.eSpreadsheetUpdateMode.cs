/*
 * Four spreadsheet update modes, from None at 0 up to AddNewTerms at 3.
 */
namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms
	}
}
