/*
 * Moves a car left across the screen each frame; once it is more than cameraWidth plus wrapNumber
 * left of the camera, front cars are destroyed and others jump to the same distance right of the
 * camera.
 */
using UnityEngine;

public class ScriptCar : MonoBehaviour
{
	public Sprite spriteCar1;
	public Sprite spriteCar2;
	public SpriteRenderer spriteRenderer;
	public bool isCarFront;
	public float speed;
	public float wrapNumber;
	
  private void Awake()
	{
		if (isCarFront)
		{
			// Integer Range excludes 2, so each sprite has an even chance.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				spriteRenderer.sprite = spriteCar1;
			}
			else
			{
				spriteRenderer.sprite = spriteCar2;
			}
		}
	}
	
  private void Update()
	{
		transform.Translate(Vector3.left * Time.deltaTime * speed, Space.World);
		if (transform.position.x < Camera.main.transform.position.x - PlayGlobal.cameraWidth - wrapNumber)
		{
			if (isCarFront)
			{
				Destroy(gameObject);
			}
			else
			{
				transform.position = new Vector3(Camera.main.transform.position.x + PlayGlobal.cameraWidth + wrapNumber, transform.position.y, transform.position.z);
			}
		}
	}
}
