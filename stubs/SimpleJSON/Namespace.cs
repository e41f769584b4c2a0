// Stand-in for SimpleJSON: the game imports the namespace SimpleJSON and uses nothing from it.
namespace SimpleJSON
{
	internal class NamespaceAnchor
	{
	}
}
