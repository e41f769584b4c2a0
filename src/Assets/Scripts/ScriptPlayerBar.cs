/*
 * Restarts the player bar animation one unscaled second after each enable. It keeps the bar at the
 * camera's x after other updates.
 */
using UnityEngine;

public class ScriptPlayerBar : MonoBehaviour {
	public Animator animator;
	private float timer;

	private void OnEnable()
    {
		timer = 1f;
    }

    void Update () {
		if (timer > 0f) {
			// Unscaled time lets the countdown run even when the time scale is zero.
			timer -= Time.unscaledDeltaTime;
			if (timer < 0f) {
				animator.Play("player bar", 0, 0f);
			}
		}
	}

    private void LateUpdate()
    {
		transform.position = new Vector3(Camera.main.transform.position.x, 0f, 0f);
	}

    void Kill() {
		gameObject.SetActive(false);
	}
}
