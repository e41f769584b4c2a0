/*
 * Plays random lightning strikes with thunder, loops the rain sound, and flickers the background
 * toward white during each strike. Every timer runs on unscaled time, so these effects keep going
 * while the game time scale is changed.
 */
using UnityEngine;

public class ScriptLightning : MonoBehaviour {

	public ParticleSystem lightning;
	public SpriteRenderer background;

	float timer;
	float rain;
	float flash1;
	float flash2;
	float intensity;

	void Start () {
		timer = 0f;
		background.color = new Color (0f, 7f/255f, 24f/255f);
	}

	void Update () {

		timer -= Time.unscaledDeltaTime;
		// No new strike starts while the player is being hit; the timer stays negative until that
		// state ends.
		if (timer < 0f && ScriptMain.SM.player.action != EnumCharacterAction.GetHit) {
			timer = Random.Range (1f, 3f);
			lightning.transform.localPosition = new Vector3 (Random.Range (-0.1f, 0.1f), 0f, 0f);
			lightning.Play ();
			AudioManager.audioManager.Play ("thunder");
			flash1 = 1f;
		}

		rain -= Time.unscaledDeltaTime;
		if (rain < 0f) {
			rain = 4f;
			AudioManager.audioManager.Play ("rain");
		}

		// flash1 limits the flicker to one second, and flash2 picks a new random brightness every
		// 0 to 0.2 seconds within it.
		if (flash1 > 0f) {
			flash1 -= Time.unscaledDeltaTime;
			flash2 -= Time.unscaledDeltaTime;
			if (flash2 < 0f) {
				flash2 = Random.Range (0f, 0.2f);
				intensity = Random.value;
			}



			background.color = Color.Lerp (new Color (0f, 7f/255f, 24f/255f), Color.white, intensity);
			if (flash1 < 0f) {
				background.color = new Color (0f, 7f/255f, 24f/255f);
			}
		}

	}
}
