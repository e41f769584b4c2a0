/*
 * Puts this object's MeshRenderer on the "back" sorting layer at layerOrder.
 */
using UnityEngine;

public class ScriptSetMeshLayer : MonoBehaviour
{
	public int layerOrder;
	private MeshRenderer myRenderer;
	
  private void Start()
	{
		myRenderer = GetComponent<MeshRenderer>();
		myRenderer.sortingLayerName = "back";
		myRenderer.sortingOrder = layerOrder;
	}
}
