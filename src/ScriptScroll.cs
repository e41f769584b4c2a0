/*
 * Scrolls the renderer's texture with the camera. Start sets the object 3 units below ground, and
 * each frame the x offset becomes camera x divided by the object's x scale, times the texture's x
 * scale, keeping the y offset.
 */
using UnityEngine;

public class ScriptScroll : MonoBehaviour
{
	public Renderer myRenderer;

	private Camera MainCamera;

	private void Awake()
	{
		MainCamera = Camera.main;
	}

	private void Start()
	{
		base.transform.position = new Vector3(base.transform.position.x, PlayGlobal.groundY - 3f, base.transform.position.z);
	}

	private void Update()
	{
		myRenderer.material.mainTextureOffset = new Vector2(MainCamera.transform.position.x / base.transform.localScale.x * myRenderer.material.mainTextureScale.x, myRenderer.material.mainTextureOffset.y);
	}
}
