/*
 * Scrolls a mesh's material texture offset in step with the main camera for parallax, optionally
 * adding its own steady drift on one axis.
 */
using UnityEngine;

public class ScriptGroundScroll : MonoBehaviour {

	public string layerName;

	public int layerOrder;

	private float x;
	private float y;
	
	private MeshRenderer myRenderer;
	
	public bool auto;
	public bool vertical;
	
	public float speed;
	public float percent;
	public float offsetY;

	private Camera MainCamera;

	private void Awake(){

		MainCamera=Camera.main;
	}

	void Start () {

		myRenderer = GetComponent<MeshRenderer>();

		// An empty layerName leaves the renderer's existing sorting layer and order untouched.
		if(layerName!=string.Empty){

			myRenderer.sortingLayerName=layerName;
			myRenderer.sortingOrder=layerOrder;
		}
	}
	
	/// <summary>
	/// Offset x is camera x divided by local x scale, times texture x scale and percent, plus
	/// drift. For example, camera x 10, scale 5, tiling 1 and percent 0.5 give 1.
	/// </summary>
	void LateUpdate () {
		
		//scroll sprites?

		if(auto){
			
			if(vertical){
	
				y+=Time.deltaTime * speed;
			}else{
	
				x+=Time.deltaTime * speed;
			}
		}
		
		//instead, as per literature, apply to the material!

		myRenderer.material.mainTextureOffset=new Vector2(MainCamera.transform.position.x / transform.localScale.x * myRenderer.material.mainTextureScale.x * percent + x ,y);
	}

	public void UpdatePosition(){

		transform.localPosition = new Vector3(transform.localPosition.x,offsetY,transform.localPosition.z);
	}
}
