/*
 * Plays the firework sound once each time the flash system goes from no particles to some. It
 * rearms when the count falls back to zero.
 */
using UnityEngine;

public class ScriptFlashSound : MonoBehaviour {
	public ParticleSystem flashSystem;
	private bool playSound;

    void Update () {
		if (!playSound) {
			if (flashSystem.particleCount > 0) {
				playSound = true;
				AudioManager.audioManager.Play("firework", 1f, false, false, -1, 0f);
			}
		} else {
			if (flashSystem.particleCount == 0) {
				playSound = false;
			}
		}
	}
}
