// Stand-in for DOTween (DG.Tweening): the game imports the namespace DG.Tweening and uses nothing from it.
namespace DG.Tweening
{
	internal class NamespaceAnchor
	{
	}
}
