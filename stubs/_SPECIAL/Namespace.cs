// Stand-in for _SPECIAL: the game imports the namespace _SPECIAL and uses nothing from it.
namespace _SPECIAL
{
	internal class NamespaceAnchor
	{
	}
}
