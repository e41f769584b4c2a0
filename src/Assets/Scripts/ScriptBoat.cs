/*
 * Moves the boat right at half a unit per second, and wraps it back to 8.1 units left of the
 * camera once it gets more than 8.1 units right of the camera.
 */
using UnityEngine;

public class ScriptBoat : MonoBehaviour {
	Camera MainCamera;

	private void Awake()
    {
		MainCamera = Camera.main;
    }

    void Start () {
		transform.localPosition = new Vector3(-8.1f, 0.6f, 15.5f);
	}

	void Update () {
		transform.Translate(Vector2.right * Time.deltaTime / 2f);
		if (transform.position.x > MainCamera.transform.position.x + 8.1f) {
			transform.position = new Vector3(MainCamera.transform.position.x - 8.1f, transform.position.y, transform.position.z);
		}
	}
}
