/*
 * After a random wait of up to 5 seconds, plays sparks at a new random x within one camera width
 * of the camera, tilted 0 to 135 degrees. They are kept at ground height and offset from the
 * camera's x.
 */
using UnityEngine;

public class ScriptSparks : MonoBehaviour {
	public Transform transformSparks;
	public ParticleSystem particles;
	private float x;
	private float wait;

	Camera MainCamera;

	private void Awake()
    {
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
		transform.localPosition = new Vector3(x - MainCamera.transform.position.x, PlayGlobal.groundY, 10f);
	}

	void SetPosition() {
		wait = Random.Range(0f, 5f);
		x = Random.Range(MainCamera.transform.position.x - PlayGlobal.cameraWidth, MainCamera.transform.position.x + PlayGlobal.cameraWidth);
		transformSparks.localEulerAngles = new Vector3(0f, 0f, Random.Range(0f, 135f));
	}
}
