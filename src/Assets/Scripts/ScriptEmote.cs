/*
 * Slides an emote left from x 7 at two units per second, bobbing it with Perlin noise, and
 * deactivates it past x -7 so it can be reused.
 */
using UnityEngine;

public class ScriptEmote : MonoBehaviour {
	public SpriteRenderer spriteRenderer;
	public float offset;

	private void OnEnable() {
		// The random offset puts each emote on a different part of the noise, so emotes bob out of
		// step.
		offset = Random.Range(0f, 100f);
		transform.localPosition = new Vector3(7f, 1f, 0f);
	}

	void Update () {
		transform.localPosition = new Vector3(transform.localPosition.x, 1f + Mathf.PerlinNoise(Time.time + offset, 0f));
		transform.Translate(Vector3.left * Time.deltaTime * 2f);
		if (transform.localPosition.x < -7f) {
			gameObject.SetActive(false);
		}
	}
}
