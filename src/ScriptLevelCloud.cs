/*
 * Drifts a cloud sprite leftward at a random speed and recycles it when it leaves a band around
 * the main camera. Each recycle picks a new speed and sprite through NewSpeedAndCloud, then moves
 * the cloud back in at the far edge. The camera is cached in Awake, so Start and Update rely on
 * Awake having run first.
 */
using UnityEngine;

public class ScriptLevelCloud : MonoBehaviour 
{
	float speed;
	public Sprite[] sprite;
	SpriteRenderer spriteRenderer;
	Camera MainCamera;

	void Awake ()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		MainCamera = Camera.main;
	}
	
	void Start () 
	{
		NewSpeedAndCloud();
		// Initial x is anywhere within 12.5 units either side of the camera, so clouds start
		// spread out rather than queued at the right edge.
		transform.position = new Vector3(Random.Range(MainCamera.transform.position.x - 12.5f,MainCamera.transform.position.x + 12.5f),Random.Range(-3.6f,3.6f), transform.position.z);
	}

	void Update () 
	{
		transform.Translate(Vector3.left * Time.deltaTime * speed);

		// Leaving 12.5 units left of the camera wraps the cloud to 12.5 units right of it, at a
		// new random height.
		if(transform.position.x < MainCamera.transform.position.x - 12.5f)
		{
			NewSpeedAndCloud();
			transform.position = new Vector3(MainCamera.transform.position.x + 12.5f, Random.Range(-3.6f,3.6f), transform.position.z);
		}
		// The vertical checks wrap at 5 units above or below the camera, placing the cloud at the
		// opposite edge with a fixed-range random x.
		if(transform.position.y > MainCamera.transform.position.y + 5)
		{
			NewSpeedAndCloud();
			transform.position = new Vector3(Random.Range(-6.4f,6.4f), MainCamera.transform.position.y - 5, transform.position.z);
		}
		if(transform.position.y < MainCamera.transform.position.y - 5)
		{
			NewSpeedAndCloud();
			transform.position = new Vector3(Random.Range(-6.4f,6.4f), MainCamera.transform.position.y + 5, transform.position.z);
		}		
	}

	void NewSpeedAndCloud()
	{
		speed = Random.Range(0.25f, 1.0f);
		// Random.Range with int arguments excludes the upper bound, so any array index can be
		// chosen; an empty array would fail here.
		spriteRenderer.sprite = sprite[Random.Range(0, sprite.Length)];
	}
}
