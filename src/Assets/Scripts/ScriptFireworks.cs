/*
 * Places the fireworks once, at a fixed local position.
 */
using UnityEngine;

public class ScriptFireworks : MonoBehaviour {
	void Start () {
		transform.localPosition = new Vector3(0f, -3.6f, 15.5f);
	}
}
