/*
 * Replays a meteor effect from y 7.25 at a random x up to 7 units right of the camera. Once
 * startDelay has run out and the main system has stopped, it moves, plays with sound, and draws a
 * new delay of 0 to 5 seconds.
 */
using UnityEngine;

public class ScriptMeteor : MonoBehaviour {
	public ParticleSystem main;
	public ParticleSystem smoke;
	public Transform root;
	public float startDelay;

	Camera MainCamera;

	private void Awake()
    {
		MainCamera = Camera.main;
    }

    void Start () {
		root.position = new Vector3(MainCamera.transform.position.x + Random.Range(0f, 7f), 7.25f, 0f);
	}

	void Update () {
		if (startDelay > 0f) {
			startDelay -= Time.deltaTime;
		} else {
			if (!main.isPlaying) {
				startDelay = Random.Range(0f, 5f);
				root.position = new Vector3(MainCamera.transform.position.x + Random.Range(0f, 7f), 7.25f, 0f);
				main.Play();
				AudioManager.audioManager.Play("meteor", 1f, false, false, -1, 0f);
			}
		}
	}
}
