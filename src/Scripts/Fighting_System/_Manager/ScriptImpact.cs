/*
 * Drives one pooled hit-effect object through numbered stages once Init has armed it. Stage 1
 * waits for the attack to land, stage 4 releases the follow target, stage 2 shrinks or grows and
 * fades the sprites, and stage 3 deactivates the object once particles and animation are done.
 * While a follow target is set, Update turns the gap between player and opponent into the distance
 * field, and LateUpdate uses it to push the effect along the target's local down axis. Init must
 * be called before each use because it resets time, stage, distance, colors and scale.
 */
using UnityEngine;

/// <summary>
/// Stage values: 1 = waiting for the hit, 4 = hit reached, 2 = fading, 3 = waiting for particles
/// and animation, then deactivate; any other value does nothing.
/// </summary>
public class ScriptImpact : MonoBehaviour {

	public int stage;
	public Vector2 flip;

	public Animator animator;
	public string myAnimation;

	public Color particleColor;
	public ImpactType impactType;
	public Transform followTarget;
	public ScriptEnemy scriptEnemy;
	public EnumImpactAction impactAction;
	public SpriteRenderer[] impactRenderer;
	public ParticleSystem[] particleRenderer;

	public Color spriteColorOutside;
	public Color spriteColorInside;

	public float startScaleX;
	public float endScaleX;
	public float startScaleY;
	public float endScaleY;
	public float fadeSpeed;
	public float impactAngle;
	public float powScale;

	public float distance;
	public float amplitude;

	private float time;

	void Awake(){
		animator = GetComponent<Animator> ();
	}

	void Update() {
		if (stage == 1) {
			
			if (scriptEnemy == null) {
				// A null scriptEnemy means the player is the attacker, so the player's cached
				// animator state is checked against the player's hitPercent.
				AnimatorStateInfo stateInfo = ScriptMain.SM.player.animatorInfo;
				if ((scriptEnemy == null && stateInfo.normalizedTime >= ScriptMain.SM.player.attackStats.hitPercent) || (scriptEnemy != null && stateInfo.normalizedTime >= scriptEnemy.attackStats.hitPercent) || impactType.forwardMomentum == false || (scriptEnemy != null && scriptEnemy.isDead) || (scriptEnemy == null && (ScriptMain.SM.player.action == EnumCharacterAction.Neutral || ScriptMain.SM.player.action == EnumCharacterAction.Dead))) {
					stage = 4;
				}
			} else if (scriptEnemy.animator.gameObject.activeInHierarchy) {
				AnimatorStateInfo stateInfo = scriptEnemy.animator.GetCurrentAnimatorStateInfo(0);
				if ((scriptEnemy == null && stateInfo.normalizedTime >= ScriptMain.SM.player.attackStats.hitPercent) || (scriptEnemy != null && stateInfo.normalizedTime >= scriptEnemy.attackStats.hitPercent) || impactType.forwardMomentum == false || (scriptEnemy != null && scriptEnemy.isDead) || (scriptEnemy == null && (ScriptMain.SM.player.action == EnumCharacterAction.Neutral || ScriptMain.SM.player.action == EnumCharacterAction.Dead))) {
					stage = 4;
				}
			}
		} else if (stage == 2) {

			if (ScriptMain.SM.brawl.hitGround) {
				// hitGround switches to unscaled time so the fade keeps running while game time is
				// slowed.
				time -= Time.unscaledDeltaTime * fadeSpeed;
			} else {
				time -= Time.deltaTime * fadeSpeed;
			}

			if (time < 0.0f) {
				time = 0f;
				stage = 3;
			}
				
			// time runs from 1 down to 0, so the scale moves from start to end, with powScale
			// bending the curve; flip mirrors the result.
			transform.localScale = Vector3.Scale (Vector3.Lerp (new Vector3 (endScaleX, endScaleY, 1f), new Vector3 (startScaleX, startScaleY, 1f), Mathf.Pow (time, powScale)), new Vector3 (flip.x, flip.y, 1f));

			if (impactRenderer.Length > 0) {
				impactRenderer [0].color = Color.Lerp (Color.clear, spriteColorOutside, Mathf.Pow (time, powScale));
			}
			if (impactRenderer.Length > 1) {
				impactRenderer [1].color = Color.Lerp (Color.clear, spriteColorInside, Mathf.Pow (time, powScale));
			}
			if (impactRenderer.Length > 2) {
				impactRenderer [2].color = Color.Lerp (Color.clear, Color.white, Mathf.Pow (time, powScale));
			}

			if (impactType.forwardMomentum) {
				transform.Translate (Vector3.up * Time.deltaTime / 2f);
			}

		} else if (stage == 3) {

			bool particling = false;
			for (int i = 0; i < particleRenderer.Length; i++) {
				if (particleRenderer [i].IsAlive (false)) {
					particling = true;
					break;
				}
			}

			// An animator whose state has normalizedTime below 1 keeps the object alive even after
			// every particle system has stopped.
			if (animator != null) {
				if (animator.GetCurrentAnimatorStateInfo (0).normalizedTime < 1f) {
					particling = true;
				}
			}

			if (!particling || (followTarget != null && !followTarget.gameObject.activeInHierarchy)) {
				gameObject.SetActive (false);
			}
		} else if (stage == 4) {
			
			followTarget = null;
			// Without sprites there is nothing to fade, so the fade stage is skipped.
			if (impactRenderer.Length == 0) {
				stage = 3;
			} else {
				stage = 2;
			}
		}

		if (followTarget == null) {
			distance = 0f;
		} else {
			
			float curveDistance;
			float myDistance;

			if (scriptEnemy == null) {
				// Both the full attack path (curveStart to curveEnd) and the current gap are
				// reduced by 0.6, and the gap is clamped at 0.
				curveDistance = Mathf.Abs (ScriptMain.SM.player.curveStart - ScriptMain.SM.player.curveEnd) - 0.6f;
				myDistance = Mathf.Abs (ScriptMain.SM.player.actor.transform.position.x - ScriptMain.SM.enemyList [ScriptMain.SM.player.targetNumber].actor.transform.position.x) - 0.6f;

				if (myDistance < 0) {
					myDistance = 0;
				}

				if (ScriptMain.SM.player.action == EnumCharacterAction.BrawlerAttack && ScriptMain.SM.player.clash) {
					// During a brawler clash the path length comes from the targeted enemy's curve
					// instead of the player's.
					curveDistance = Mathf.Abs (ScriptMain.SM.enemyList [ScriptMain.SM.player.targetNumber].script.curveStart - ScriptMain.SM.enemyList [ScriptMain.SM.player.targetNumber].script.curveEnd) - 0.6f;
				}


				if (curveDistance == 0f) {
					distance = 0f;
				} else {
					if (impactType.name == EnumImpactName.Squash) {
						// Mathf.Lerp clamps its fraction to 0..1. Example: curveStart 0 and
						// curveEnd 3.6 give curveDistance 3.0. A gap of 1.5 gives 0.5, so distance
						// is 0.5 for Squash and 1.5 for the other names.
						distance = Mathf.Lerp (0f, 1f, myDistance / curveDistance);
					} else {
						distance = Mathf.Lerp (1f, 2f, myDistance / curveDistance);
					}
				}

				if (impactRenderer.Length > 0) {
					// Sprites are switched off while the gap is over 2 units, and switched on
					// again once it closes.
					if (myDistance > 2) {
						if (impactRenderer [0].enabled) {
							for (int i = 0; i < impactRenderer.Length; i++) {
								impactRenderer [i].enabled = false;
							}
						}
					} else {
						if (!impactRenderer [0].enabled) {
							for (int i = 0; i < impactRenderer.Length; i++) {
								impactRenderer [i].enabled = true;
							}
						}
					}
				}

			} else {

				curveDistance = Mathf.Abs (scriptEnemy.curveStart - scriptEnemy.curveEnd) - 0.6f;
				myDistance = Mathf.Abs (ScriptMain.SM.player.actor.transform.position.x - scriptEnemy.transform.position.x) - 0.6f;

				if (myDistance < 0) {
					myDistance = 0;
				}

				if (curveDistance == 0f) {
					distance = 0f;
				} else {
					if (impactType.name == EnumImpactName.Squash) {
						distance = Mathf.Lerp (0f, 1f, myDistance / curveDistance);
					} else {
						distance = Mathf.Lerp (1f, 2f, myDistance / curveDistance);
					}
				}
			}
		}
	}

	void LateUpdate(){
		// Runs after every Update, so the distance just computed and the target's new position are
		// both applied in the same frame.
		FollowTarget ();
	}

	public void Init () {

		if (impactRenderer.Length > 0) {
			impactRenderer [0].color = spriteColorOutside;
		}
		if (impactRenderer.Length > 1) {
			impactRenderer [1].color = spriteColorInside;
		}
		if (impactRenderer.Length > 2) {
			impactRenderer [2].color = Color.white;
		}

		for (int i = 0; i < particleRenderer.Length; i++) {
			// A fully transparent black particleColor leaves the particle systems' own start color
			// unchanged.
			if (particleColor != new Color (0f, 0f, 0f, 0f)) {
				ParticleSystem.MainModule particleColoring = particleRenderer [i].main;
				particleColoring.startColor = particleColor;
			}
	
			if (impactType.name == EnumImpactName.Slash && i == 0) {

				float r = impactAngle;
				// For angles between -40 and 140 the effect is mirrored on X, and the angle is
				// reflected around 50 (r = 100 - r). Example: 80 becomes 20, which is then
				// converted to radians as 20/180·π.
				if (impactAngle > -40f && impactAngle < 140f) {
					transform.localScale = new Vector3 (-startScaleX, 1f, 1f);
					r = 50f - (r - 50f);
				}

				ParticleSystem.MainModule particleColoring = particleRenderer [i].main;
				particleColoring.startRotation = (r / 180f) * Mathf.PI;
			}
		}

		time = 1f;
		stage = 1;
		distance = 2f;
		if (animator != null) {
			animator.Play(myAnimation,0,0f);
		}
		if (impactType.name != EnumImpactName.Slash) {
			// A Slash sets its scale only through the mirroring branch above, so outside that
			// angle range it keeps its current scale.
			transform.localScale = new Vector3 (startScaleX * flip.x, startScaleY * flip.y, 1f);
		}
	}

	public void FollowTarget () {
		if (followTarget != null) {
			transform.position = followTarget.position;
			if (impactAction == EnumImpactAction.FollowTarget || impactAction == EnumImpactAction.FollowEnemyAttackNEEDENEMYSCRIPT) {
				transform.rotation = followTarget.rotation * Quaternion.Euler (Vector3.forward * impactAngle);
			}
			if (impactType.forwardMomentum) {
				// Steps the effect back along the target's local down axis by distance, which
				// shrinks as the attacker closes in.
				transform.Translate (Vector3.down * distance);
			}
		} else {
			if (impactType.forwardMomentum && impactType.name != EnumImpactName.Squash) {
				// After release, forward-momentum effects other than Squash drift upward at 5
				// units per second.
				transform.Translate (Vector3.up * Time.deltaTime * 5f);
			}
		}
	}

	public void Kill (){

	}
}
