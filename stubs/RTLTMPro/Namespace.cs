// Stand-in for RTLTMPro (right-to-left text for TextMesh Pro): the game imports the namespace RTLTMPro and uses nothing from it.
namespace RTLTMPro
{
	internal class NamespaceAnchor
	{
	}
}
