/*
 * Launches a weapon from the warlord at a random upward angle with a spinning blade. While its
 * level-based lifetime lasts, it bounces between y 3.6 and the ground; after that it is destroyed
 * once it passes 4.5 above or -2 below. It wraps horizontally around the camera's view. On a
 * trigger contact during a live round, it kills the player, makes blood and sounds, and blinks the
 * blade for 5 seconds. It is destroyed when the round is won.
 */
using UnityEngine;

public class ScriptWarlordWeapon : MonoBehaviour {
	public Transform blade;
	public SpriteRenderer bloodRenderer;

	private float angle;
	private float speed;
	private float lifetime;

	private bool flashing;
	private bool showing;
	private float flashTimer;
	private float flashLife;

	Camera MainCamera;

	private void Awake()
    {
		MainCamera = Camera.main;
    }

    void Start () {
		transform.position = ScriptMain.SM.scriptWarlord.transform.position;
		angle = Random.Range(10f, 75f);
		transform.eulerAngles = new Vector3(0f, 0f, angle);
		// Levels are grouped in blocks of 50, so level 123 reads group 2, entry 23.
		speed = GameControl.control.levelDataGroup[ScriptMain.SM.level / 50].levelData[ScriptMain.SM.level % 50].modStats.warlordWeaponSpeed;
		lifetime = GameControl.control.levelDataGroup[ScriptMain.SM.level / 50].levelData[ScriptMain.SM.level % 50].modStats.warlordWeaponLife; ;
	}

	void Update () {
		lifetime -= Time.deltaTime;
		// Only the blade child spins, so the travel direction set on the root is unaffected.
		blade.Rotate(Vector3.back * Time.deltaTime * 500f);
		transform.Translate(Vector3.right * Time.deltaTime * speed);
		if (transform.position.y > 3.6f) {
			if (lifetime > 0f) {
				// The weapon is clamped back to the boundary and its angle negated, for example 40
				// becomes -40, so moving along local right now heads back down.
				transform.position = new Vector3(transform.position.x, 3.6f, 0f);
				angle -= angle * 2f;
				transform.eulerAngles = new Vector3(0f, 0f, angle);
				AudioManager.audioManager.Play("weapon heavy", 1f, false, false, -1, 0f);
			} else {
				if (transform.position.y > 4.5f) {
					Destroy(gameObject);
				}
			}
		}
		if (transform.position.y < PlayGlobal.groundY) {
			if (lifetime > 0f) {
				// This mirrors the ceiling bounce: the weapon is clamped to ground height and its
				// angle negated so it heads back up.
				transform.position = new Vector3(transform.position.x, PlayGlobal.groundY, 0f);
				angle -= angle * 2f;
				transform.eulerAngles = new Vector3(0f, 0f, angle);
				AudioManager.audioManager.Play("weapon heavy", 1f, false, false, -1, 0f);
			} else {
				if (transform.position.y < -2f) {
					Destroy(gameObject);
				}
			}
		}

		// The weapon reappears 0.55 units beyond the opposite edge, which is inside that edge's
		// 0.6 threshold, so it doesn't wrap straight back on the next frame.
		if (transform.position.x >= MainCamera.transform.position.x + PlayGlobal.cameraWidth + 0.6f) {
			transform.position = new Vector3(MainCamera.transform.position.x - PlayGlobal.cameraWidth - 0.55f, transform.position.y, 0f);
		}
		if (transform.position.x <= MainCamera.transform.position.x - PlayGlobal.cameraWidth - 0.6f) {
			transform.position = new Vector3(MainCamera.transform.position.x + PlayGlobal.cameraWidth + 0.55f, transform.position.y, 0f);
		}

		if (flashing) {
			flashTimer -= Time.deltaTime;
			if (flashTimer < 0f) {
				flashTimer = 0.1f;
				// Visibility toggles every 0.1 seconds. When flashLife runs out, the blade is left
				// visible.
				showing = !showing;
				if (showing) {
					blade.gameObject.SetActive(false);
				} else {
					blade.gameObject.SetActive(true);
				}
			}
			flashLife -= Time.deltaTime;
			if (flashLife < 0f) {
				flashing = false;
				blade.gameObject.SetActive(true);
			}
		}

		// A won round removes every live weapon each frame.
		if (ScriptMain.SM.roundOver && ScriptMain.SM.roundWon) {
			Destroy(gameObject);
		}
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // This does nothing once the round is over or the player is already dead, so repeated
        // contacts don't kill twice.
        if (!ScriptMain.SM.roundOver && ScriptMain.SM.player.action != EnumCharacterAction.Dead) {
			flashing = true;
			flashLife = 5f;

			// One of the points 1 unit either side of the player is chosen at random and passed to
			// PlayerDie.
			if (Random.Range(0, 2) == 0) {
				ScriptMain.SM.PlayerDie(ScriptMain.SM.player.actor.transform.position.x + 1f);
			} else {
				ScriptMain.SM.PlayerDie(ScriptMain.SM.player.actor.transform.position.x - 1f);
			}

			ScriptMain.SM.CreateBloodEmitter(ScriptMain.SM.player.transformBodyUpper, 0f, true, false, false);
			AudioManager.audioManager.Hit(EnumMartialArt.Axe, EnumMartialArt.GetHit, false, false, false, false);
			AudioManager.audioManager.Play("pain", 1f, false, false, -1, 0f);

			// The blood sprite is skipped when specialApi is China. Otherwise it is placed 0.5
			// units from the weapon toward the player's upper body, with a random rotation.
			if (GameControl.control.specialApi != EnumSpecialApi.China) {
				Vector3 direction = (ScriptMain.SM.player.transformBodyUpper.position - transform.position).normalized;
				bloodRenderer.transform.position = transform.position + direction * 0.5f;
				bloodRenderer.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(0f, 360f));
				bloodRenderer.enabled = true;
			}
		}
	}
}
