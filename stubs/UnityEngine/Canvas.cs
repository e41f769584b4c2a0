// Stand-in for UnityEngine.Canvas and CanvasGroup: settings only, nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class CanvasGroup : Behaviour
	{
		public bool blocksRaycasts = true;
	}
}
