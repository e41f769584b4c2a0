/*
 * Swings a searchlight between random angles from 315 to 405 degrees. Each sweep takes half a
 * second and is followed by a 2-second hold. Its x scrolls at half the camera's rate, wrapping
 * within -7.2 to 7.2.
 */
using UnityEngine;

public class ScriptSearchLight : MonoBehaviour {
	public float x;
	private float angle;
	private float targetAngle;
	private float waitTimer;
	private float moveTimer;

	Camera MainCamera;

	private void Awake()
    {
		MainCamera = Camera.main;
    }

    void Start () {
		angle = Random.Range(135f, 225f) + 180f;
		targetAngle = angle;
		transform.eulerAngles = new Vector3(0f, 0f, angle);
	}

    void Update () {
		if (waitTimer > 0f) {
			waitTimer -= Time.deltaTime;
		} else {
			if (moveTimer > 0f) {
				moveTimer -= Time.deltaTime * 2f;
				if (moveTimer < 0f) {
					moveTimer = 0f;
					waitTimer = 2f;
					angle = targetAngle;
				}
				// As moveTimer falls from 1 to 0, the lerp turns the light from its old angle to
				// the target. The target is then stored as the new angle.
				transform.eulerAngles = new Vector3(0f, 0f, Mathf.Lerp(targetAngle, angle, moveTimer));
			} else {
				moveTimer = 1f;
				targetAngle = Random.Range(135f, 225f) + 180f;
			}
		}

		transform.localPosition = new Vector3((Mathf.Repeat(-MainCamera.transform.position.x + x, 14.4f * 2f) - (14.4f)) * 0.5f, transform.localPosition.y, transform.localPosition.z);
	}
}
