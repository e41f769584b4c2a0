// Stand-in for the Koji SDK: the game imports the namespace Koji and uses nothing from it.
namespace Koji
{
	internal class NamespaceAnchor
	{
	}
}
