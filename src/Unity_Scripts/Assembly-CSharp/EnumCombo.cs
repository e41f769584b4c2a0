/// <summary>
/// Alias a equals oo and e equals ooo, so NUMBERCOMBOS is 17, counting NONE.
/// </summary>
public enum EnumCombo
{
	NONE,
	o,
	oo,
	a = oo,
	xo,
	xx,
	ooo,
	e = ooo,
	xoo,
	oxo,
	xxo,
	oooo,
	xooo,
	oxoo,
	ooxo,
	xxoo,
	oxxo,
	xoxo,
	xxxo,
	NUMBERCOMBOS
}
