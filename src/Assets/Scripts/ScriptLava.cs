/*
 * Repeatedly plays a lava particle burst after a random wait of up to 5 seconds, at a random world
 * x within one camera width of the camera. It is drawn at 0.05 of its offset from the camera, so
 * it shifts far less than the camera does.
 */
using UnityEngine;

public class ScriptLava : MonoBehaviour {
	private float x;
	private float wait;
	private ParticleSystem particles;

	Camera MainCamera;

	private void Awake()
    {
		particles = GetComponent<ParticleSystem>();
		MainCamera = Camera.main;
    }

    void Start () {
		SetPosition();
	}

	void Update () {
		if (!particles.isPlaying) {
			if (wait > 0f) {
				wait -= Time.deltaTime;
			}
			if (wait < 0f) {
				SetPosition();
				particles.Play();
			}
		}
		// x is a world position, so this is recomputed every frame to keep the burst fixed
		// relative to the camera's travel.
		transform.localPosition = new Vector3((x - MainCamera.transform.position.x) * 0.05f, -0.5f, 10f);
	}

	void SetPosition() {
		wait = Random.Range(0f, 5f);
		x = Random.Range(MainCamera.transform.position.x - PlayGlobal.cameraWidth, MainCamera.transform.position.x + PlayGlobal.cameraWidth);
	}
}
