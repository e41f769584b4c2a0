/*
 * Scrolls the object at half the camera's rate, wrapping its local x within -7.2 to 7.2. Because x
 * is 14.4, it sits at 0 when the camera is at x 0.
 */
using UnityEngine;

public class ScriptWarp : MonoBehaviour {
	Camera MainCamera;
	private float x = 14.4f;

	private void Awake()
	{
		MainCamera = Camera.main;
	}

    void Update () {
		transform.localPosition = new Vector3((Mathf.Repeat(-MainCamera.transform.position.x + x, 14.4f * 2f) - (14.4f)) * 0.5f, transform.localPosition.y, transform.localPosition.z);
	}
}
