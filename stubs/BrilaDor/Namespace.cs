// Stand-in for BrilaDor: the game imports the namespace BrilaDor and uses nothing from it.
namespace BrilaDor
{
	internal class NamespaceAnchor
	{
	}
}
