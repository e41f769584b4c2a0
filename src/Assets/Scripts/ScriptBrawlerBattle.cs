/*
 * On each enable, centres the object on the camera's x at a fixed height and plays both brawler
 * sounds.
 */
using UnityEngine;

public class ScriptBrawlerBattle : MonoBehaviour {
	private void OnEnable() {
		transform.position = new Vector3(Camera.main.transform.position.x, -0.35f, 0f);
		AudioManager.audioManager.Play("brawler battle", 1f, false, false, -1, 0f);
		AudioManager.audioManager.Play("brawler explosion", 1f, false, false, -1, 0f);
	}

	/// <summary>
	/// Kill only deactivates the object, so the next enable repeats the placement and both sounds.
	/// </summary>
	void Kill() {
		gameObject.SetActive(false);
	}
}
