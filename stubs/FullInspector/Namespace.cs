// Stand-in for Full Inspector: the game imports the namespace FullInspector and uses nothing from it.
namespace FullInspector
{
	internal class NamespaceAnchor
	{
	}
}
