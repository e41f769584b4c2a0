/*
 * Six plural categories, numbered from Zero at 0 up to Plural at 5.
 */
namespace I2.Loc
{
	public enum ePluralType
	{
		Zero,
		One,
		Two,
		Few,
		Many,
		Plural
	}
}
