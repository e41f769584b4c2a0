/*
 * Flies a gull across the view. SetStart gives it a random size, side, squash and speed. Update
 * moves it and calls SetStart again when it passes the far edge 7 units from the camera or climbs
 * above y 4.2. A gull heading down turns upward once it drops below y 0.
 */
using UnityEngine;

public class ScriptGull : MonoBehaviour {
	private SpriteRenderer spriteRenderer;
	private float horzSpeed;
	private float vertSpeed;

	Camera MainCamera;

	private void Awake()
    {
		spriteRenderer = GetComponent<SpriteRenderer>();
		MainCamera = Camera.main;
    }

    void Start () {
		SetStart();
	}

	void Update () {
		transform.Translate(Vector3.right * horzSpeed * Time.deltaTime);
		transform.Translate(Vector3.up * vertSpeed * Time.deltaTime);
		// Only the edge in the direction of travel is checked, so a gull just placed on the near
		// edge isn't reset at once.
		if ((horzSpeed > 0f && transform.position.x > MainCamera.transform.position.x + 7f) || (horzSpeed < 0f && transform.position.x < MainCamera.transform.position.x - 7f) || (vertSpeed > 0f && transform.position.y > 4.2f)) {
			SetStart();
		}
		if (vertSpeed < 0f) {
			if (transform.position.y < 0f) {
				vertSpeed = -vertSpeed;
			}
		}
	}

	void SetStart() {
		float size = Random.Range(0.5f, 1f);
		float squash = Random.Range(0.25f, 1f);
		transform.localScale = new Vector3(size, size * squash, 1f);

		if (Random.Range(0, 2) == 0) {
			transform.position = new Vector3(MainCamera.transform.position.x - 7f, Random.Range(0f, 4f), 0f);
			spriteRenderer.flipX = false;
			// Speed grows with size, from 0.5 at size 0.5 to 2 at size 1. For example, size 0.75
			// gives 1.25 units per second.
			horzSpeed = Mathf.Lerp(0.5f, 2f, (size - 0.5f) / 0.5f);
		} else {
			transform.position = new Vector3(MainCamera.transform.position.x + 7f, Random.Range(0f, 4f), 0f);
			spriteRenderer.flipX = true;
			horzSpeed = -Mathf.Lerp(0.5f, 2f, (size - 0.5f) / 0.5f);
		}
		// Vertical speed lies between -size and size, so larger gulls can also climb or dive
		// faster.
		vertSpeed = Random.Range(-1f, 1f) * size;
	}
}
