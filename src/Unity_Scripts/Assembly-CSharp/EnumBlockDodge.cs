/// <summary>
/// Two choices: Block is 0 and Dodge is 1.
/// </summary>
public enum EnumBlockDodge
{
	Block,
	Dodge
}
