/*
 * Runs an enemy's ranged attack and its death. SetThrow takes the first entry of
 * throwingWeaponCue, shows the bow or gun prop, has ScriptMain.SM attach a pooled projectile to
 * the right hand and starts a throw animation. SetThrowingWeapon then launches that projectile
 * toward the player and activates an inactive pooled enemy, flagged isWeapon, that travels with it
 * and carries the combo and the beam. AssignWeaponReaction sets the reaction colour on the body,
 * sign and projectile, and SetThrowingWeapon reads that colour back from imageSign.
 * TurnIntoRagdoll mirrors the pose when needed, sets hinge limits through SetHingeJointAngleLimits
 * and hands the body to 2D physics. SetThrowingWeapon, MuzzleFlash and EjectShell read
 * attachedThrowingWeapon and throwingWeaponStats, so SetThrow must run before them.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public partial class ScriptEnemy : MonoBehaviour {	
	
	/// <summary>
	/// Expects throwingWeaponCue to hold at least one entry, because it reads index 0 before
	/// removing it below. Each firearm branch sets its own prop sprite, hides the bow string and
	/// attaches the matching bullet type. Any other martial art hides the prop and attaches the
	/// cued art itself.
	/// </summary>
	private void SetThrow() {
		action = EnumCharacterAction.ThrowReady;
		
		if (throwingWeaponCue[0].martialArt == EnumMartialArt.Bow) {
			bowStats.bow.SetActive(true);
			bowStats.bowStringRenderer.enabled = true;
			bowStats.bowRenderer.sprite = ScriptMain.SM.spriteBow;
			bowStats.bowStringRenderer.sortingLayerName = zLayer;
			// For the bow only the arrow is a pooled projectile. The bow stays a prop under
			// bowStats, with its string drawn on the enemy's zLayer.
			ScriptMain.SM.AttachThrowingWeapon(EnumMartialArt.Arrow, transformHandRight, zLayer, true, transformHandRight.position);
			AudioManager.audioManager.Play("arrow draw");
		} else if (throwingWeaponCue[0].martialArt == EnumMartialArt.HandGun) {
			bowStats.bow.SetActive(true);
			bowStats.bowRenderer.sprite = ScriptMain.SM.spriteHandGun;
			bowStats.bowStringRenderer.enabled = false;
			ScriptMain.SM.AttachThrowingWeapon(EnumMartialArt.BulletHandGun, transformHandRight, zLayer, true, transformHandRight.position);
			AudioManager.audioManager.Play("handgun cock");
		} else if (throwingWeaponCue[0].martialArt == EnumMartialArt.Shotgun)  {
			bowStats.bow.SetActive(true);
			bowStats.bowRenderer.sprite = ScriptMain.SM.spriteShotgun;
			bowStats.bowStringRenderer.enabled = false;
			ScriptMain.SM.AttachThrowingWeapon(EnumMartialArt.BulletShotgun, transformHandRight, zLayer, true, transformHandRight.position);
			AudioManager.audioManager.Play("shotgun cock");
		} else if (throwingWeaponCue[0].martialArt == EnumMartialArt.SniperRifle) {
			bowStats.bow.SetActive(true);
			bowStats.bowRenderer.sprite = ScriptMain.SM.spriteSniperRifle;
			bowStats.bowStringRenderer.enabled = false;
			ScriptMain.SM.AttachThrowingWeapon(EnumMartialArt.BulletSniperRifle, transformHandRight, zLayer, true, transformHandRight.position);
			AudioManager.audioManager.Play("rifle cock");
		} else {
			if (bowStats.bow.activeSelf) {
				bowStats.bow.SetActive(false);
			}
			ScriptMain.SM.AttachThrowingWeapon(throwingWeaponCue[0].martialArt, transformHandRight, zLayer, true, transformHandRight.position);
		}

		// AttachThrowingWeapon reports its pick only through recentlyAttachedThrowingWeapon, so
		// this read must come right after the attach call in every branch above. The index is kept
		// for SetThrowingWeapon.
		attachedThrowingWeapon = ScriptMain.SM.recentlyAttachedThrowingWeapon;
		throwingWeaponStats = ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.weaponStats;
		animator.SetFloat("Throw Number", throwingWeaponStats.throwNumber);
		// Dagger, Arrow and Shuriken play "Throw Take" and start spinCounter at 1. Every other
		// art, bullets included, plays "Throw Take Gun".
		if (throwingWeaponStats.martialArt == EnumMartialArt.Dagger || throwingWeaponStats.martialArt == EnumMartialArt.Arrow || throwingWeaponStats.martialArt == EnumMartialArt.Shuriken) {
			animator.Play("Throw Take", 0, 0.0f);
			ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.spinCounter = 1.0f;
		} else {
			animator.Play("Throw Take Gun", 0, 0.0f);
		}
		
		// The cue entry is removed only after all reads of index 0 above, so the next call takes
		// the following entry.
		throwingWeaponCue.RemoveAt(0);
		// Stays false while the projectile is in the hand. SetThrowingWeapon sets it true on
		// release.
		releasedThrowingWeapon = false;

		// imageSign.color holds the colour AssignWeaponReaction chose, so the held projectile
		// shows the same reaction colour as the sign.
		ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.weaponRenderer.color = imageSign.color;
		ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.backdropRenderer.color = imageSign.color;
		ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.trailRenderer.material.SetColor("_TintColor", imageSign.color);
	}
	
	/// <summary>
	/// Releases the projectile SetThrow attached and makes it target the player. Direction depends
	/// only on which side of the player this enemy stands: if it is to the right, the projectile
	/// flies left.
	/// </summary>
	private void SetThrowingWeapon() {
		ScriptMain.ThrowingWeaponList throwingWeaponList = ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon];
		releasedThrowingWeapon = true;
		
		// The sign above the enemy is hidden once the projectile leaves the hand.
		canvasSign.enabled = false;
		signEnabled = false;

		// Clearing the follow target detaches the projectile from the hand so it can fly on its
		// own.
		throwingWeaponList.script.followTarget = null;
		throwingWeaponList.script.followingTarget = false;
		if (transform.position.x > ScriptMain.SM.player.actor.transform.position.x) {
			throwingWeaponList.script.direction = Vector3.left;
		} else {
			throwingWeaponList.script.direction = Vector3.right;
		}

		throwingWeaponList.script.transformCenter.localPosition = Vector3.zero;
		throwingWeaponList.script.targetPlayer = true;

		// Moves both renderers from the enemy's zLayer to the Default layer, with the backdrop one
		// order behind the weapon.
		throwingWeaponList.script.weaponRenderer.sortingLayerName = "Default";
		throwingWeaponList.script.weaponRenderer.sortingOrder = 0;
		throwingWeaponList.script.backdropRenderer.sortingLayerName = "Default";
		throwingWeaponList.script.backdropRenderer.sortingOrder = -1;
		throwingWeaponList.script.weaponRenderer.color = imageSign.color;
		throwingWeaponList.script.backdropRenderer.color = imageSign.color;
		throwingWeaponList.script.trailRenderer.material.SetColor("_TintColor", imageSign.color);

		// The release x is shifted by handOffset toward the player. For example, a projectile at x
		// 2 with handOffset 0.5 thrown leftward starts at 1.5. A leftward throw also turns the
		// projectile 180 degrees around y to mirror it, and both sides use z -90.
		float x;
		if (transform.position.x > ScriptMain.SM.player.actor.transform.position.x) {
			x = throwingWeaponList.actor.transform.position.x - throwingWeaponStats.handOffset;
			throwingWeaponList.actor.transform.rotation = Quaternion.Euler(throwingWeaponList.actor.transform.eulerAngles.x, 180.0f, -90.0f);
		} else {
			x = throwingWeaponList.actor.transform.position.x + throwingWeaponStats.handOffset;
			throwingWeaponList.actor.transform.rotation = Quaternion.Euler(throwingWeaponList.actor.transform.eulerAngles.x, 0.0f, -90.0f);
		}

		// The three bullet types start at the gun flare position. Other projectiles start at the x
		// above and at the releaseHeight from their stats. Both cases use z 0.
		if (ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.weaponStats.martialArt == EnumMartialArt.BulletHandGun || ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.weaponStats.martialArt == EnumMartialArt.BulletShotgun || ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.weaponStats.martialArt == EnumMartialArt.BulletSniperRifle) {
			ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].actor.transform.position = new Vector3(transformGunFlare.position.x, transformGunFlare.position.y, 0.0f);
		} else {
			ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].actor.transform.position = new Vector3(x, ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.weaponStats.releaseHeight, 0.0f);
		}

		// Takes the current z angle minus the angle given by 75 degrees per unit of x, with the
		// sign set by flight direction. Example: flying right at x 2 gives Euler z -150, read back
		// as 210. After the z -90 set above, eulerAngles.z reads 270, so spinOffset is 60.
		if (ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.direction.x > 0.0f) {
			ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.spinOffset = ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].actor.transform.eulerAngles.z - Quaternion.Euler(0.0f, 0.0f, ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].actor.transform.position.x * -75.0f).eulerAngles.z;
		} else {
			ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].script.spinOffset = ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].actor.transform.eulerAngles.z - Quaternion.Euler(0.0f, 0.0f, ScriptMain.SM.throwingWeaponList[attachedThrowingWeapon].actor.transform.position.x * 75.0f).eulerAngles.z;
		}

		// Takes the first inactive pooled enemy, then stops at the break. If every pooled enemy is
		// active, no partner or beam is created, but the boss and special clearing below still
		// runs.
		for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
			if (!ScriptMain.SM.enemyList[i].actor.activeSelf) {
				ScriptMain.EnemyList enemyList = ScriptMain.SM.enemyList[i];
				enemyList.actor.SetActive(true);

				// The projectile and the partner enemy link to each other in both directions.
				throwingWeaponList.script.linkedEnemy = enemyList;
				enemyList.script.linkedThrowingWeapon = throwingWeaponList;
				// The partner's visible body under transformRotate is hidden. It is placed on the
				// ground directly under the projectile.
				enemyList.script.isWeapon = true;
				enemyList.script.transformRotate.gameObject.SetActive(false);
				enemyList.actor.transform.position = new Vector3(throwingWeaponList.actor.transform.position.x, PlayGlobal.groundY, 0.0f);
				// Copies this enemy's weaponReaction, which AssignWeaponReaction wrote, to the
				// partner.
				enemyList.script.weaponReaction = weaponReaction;

				// The combo is reset to a single "o". comboString is cleared first because a
				// pooled enemy can still hold entries from earlier use.
				enemyList.script.combo1 = EnumCombo.o;
				enemyList.script.combo2 = EnumCombo.NONE;
				enemyList.script.comboString.Clear();
				enemyList.script.comboString.Add("o");

				// The partner moves toward the player. UpdateCombo gets the zone on the side the
				// projectile comes from.
				if (throwingWeaponList.actor.transform.position.x < ScriptMain.SM.player.actor.transform.position.x) {
					enemyList.script.action = EnumCharacterAction.MoveRight;
					enemyList.script.scriptTrigger.UpdateCombo(EnumZone.Left);
				} else {
					enemyList.script.action = EnumCharacterAction.MoveLeft;
					enemyList.script.scriptTrigger.UpdateCombo(EnumZone.Right);
				}

				// Each reaction creates a beam in the same colour AssignWeaponReaction gives it,
				// with the same term. Duck uses "dodge" here too.
				if (enemyList.script.weaponReaction == EnumWeaponReaction.Block) {
					ScriptMain.SM.CreateWeaponBeam(throwingWeaponList.actor.transform, new Color(0.8509804f, 0.8745098f, 0.19215687f), "block");
				}
				if (enemyList.script.weaponReaction == EnumWeaponReaction.Catch) {
					ScriptMain.SM.CreateWeaponBeam(throwingWeaponList.actor.transform, new Color(0.45490196f, 0.83137256f, 0.3529412f), "catch");
				}
				if (enemyList.script.weaponReaction == EnumWeaponReaction.Deflect) {
					ScriptMain.SM.CreateWeaponBeam(throwingWeaponList.actor.transform, new Color(0.81960785f, 0.6509804f, 0.29411766f), "deflect");
				}
				if (enemyList.script.weaponReaction == EnumWeaponReaction.Duck) {
					ScriptMain.SM.CreateWeaponBeam(throwingWeaponList.actor.transform, new Color(0.7882353f, 0.3372549f, 0.74509805f), "dodge");
				}

				// The new beam is read back through recentlyCreatedWeaponBeam and placed on the
				// ground under the projectile.
				throwingWeaponList.script.linkedWeaponBeam = ScriptMain.SM.recentlyCreatedWeaponBeam;
				throwingWeaponList.script.linkedWeaponBeam.actor.transform.position = new Vector3(throwingWeaponList.actor.transform.position.x, PlayGlobal.groundY, 0.0f);
				
				// During clearing the partner starts in Clearing mode, with its spawn distance to
				// the player stored as clearingDistance.
				if (ScriptMain.SM.clearingActive) {
					enemyList.script.reachedTargetDistance = true;
					enemyList.script.action = EnumCharacterAction.Clearing;
					enemyList.script.clearingDistance = Mathf.Abs(ScriptMain.SM.player.actor.transform.position.x - enemyList.actor.transform.position.x);
				} 			

				break;
			}
		}	

		// During a boss fight, ClearEnemies runs around the boss actor. During a mini fight or
		// beam battle, it runs around the special target. Both calls use 7.5, false and null.
		if (ScriptMain.SM.boss.active) {
			ScriptMain.SM.ClearEnemies(ScriptMain.SM.boss.enemy.actor, 7.5f, false, null);
		}
		if (ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight || ScriptMain.SM.specialType == EnumSpecialType.SpecialBeamBattle) {
			ScriptMain.SM.ClearEnemies(ScriptMain.SM.specialTargetEnemy, 7.5f, false, null);
		}
	}
	
	/// <summary>
	/// Plays only for the three bullet types, based on the stats SetThrow stored.
	/// </summary>
	private void MuzzleFlash() {
		if (throwingWeaponStats.martialArt == EnumMartialArt.BulletHandGun || throwingWeaponStats.martialArt == EnumMartialArt.BulletShotgun || throwingWeaponStats.martialArt == EnumMartialArt.BulletSniperRifle) {
			particleSystemHandGun.Play();
		}
	}
	
	/// <summary>
	/// Throws a shell fragment at a random angle of 18 to 26 degrees from vertical, as the vector
	/// (sin, cos), mirrored by facing. For example, 20 degrees gives (0.342, 0.940) when
	/// transformRotateTarget is above 90, and (-0.342, 0.940) otherwise. It also passes random y
	/// and z values from their ranges.
	/// </summary>
	public void EjectShell() {
		if (throwingWeaponStats.martialArt == EnumMartialArt.BulletHandGun || throwingWeaponStats.martialArt == EnumMartialArt.BulletShotgun || throwingWeaponStats.martialArt == EnumMartialArt.BulletSniperRifle) {
			float x = Random.Range(18.0f, 26.0f);
			float y = Random.Range(3.0f, 5.0f);
			float z = Random.Range(0.05f, 0.1f);
			if (transformRotateTarget > 90.0f) {
				ScriptMain.SM.CreateFragment("Shell", transformGunEject.position, Quaternion.identity, new Vector2(Mathf.Sin(x * Mathf.Deg2Rad), Mathf.Cos(x * Mathf.Deg2Rad)), y, z, Color.white);
			} else {
				ScriptMain.SM.CreateFragment("Shell", transformGunEject.position, Quaternion.identity, new Vector2(Mathf.Sin(-x * Mathf.Deg2Rad), Mathf.Cos(-x * Mathf.Deg2Rad)), y, z, Color.white);
			}
		}
	}
	
	/// <summary>
	/// The reaction is stored on scriptEnemy, but all colouring applies to this enemy's own
	/// renderers, sign and eyes. PlayerPrefs.GetInt returns 0 for a missing key, so the sign shows
	/// unless "hide signs" is set to a nonzero value. signEnabled becomes true either way.
	/// </summary>
	private void AssignWeaponReaction(ScriptEnemy scriptEnemy, EnumMartialArt martialArt, EnumWeaponReaction weaponReaction) {
		scriptEnemy.weaponReaction = weaponReaction;
		
		if (PlayerPrefs.GetInt("hide signs") == 0) {
			canvasSign.enabled = true;
		} 
		signEnabled = true;
		
		// Every renderer gets the reaction colour. Index 0 also sets the localized term, the sign
		// colour and, unless the skin-coloured-head toggle is on, the eye colour. A reaction
		// outside the four cases leaves all colours unchanged.
		for (int i = 0; i < spriteRenderer.Length; i++) {
			if (scriptEnemy.weaponReaction == EnumWeaponReaction.Block) {
				spriteRenderer[i].color = new Color(0.8509804f, 0.8745098f, 0.19215687f);
				if (i == 0) {
					loc.SetTerm("block");
					imageSign.color = new Color(0.8509804f, 0.8745098f, 0.19215687f);
					if (!GameControl.control.toggleSkinColoredHead.isOn) {
						meshRendererEyes.material.SetColor("_Color", new Color(0.8509804f, 0.8745098f, 0.19215687f));
					}
				}
			}
		
			if (scriptEnemy.weaponReaction == EnumWeaponReaction.Catch) {
				spriteRenderer[i].color = new Color(0.45490196f, 0.83137256f, 0.3529412f);
				if (i == 0) {
					loc.SetTerm("catch");
					imageSign.color = new Color(0.45490196f, 0.83137256f, 0.3529412f);
					if (!GameControl.control.toggleSkinColoredHead.isOn) {
						meshRendererEyes.material.SetColor("_Color", new Color(0.45490196f, 0.83137256f, 0.3529412f));
					}
				}
			}
			
			if (scriptEnemy.weaponReaction == EnumWeaponReaction.Deflect) {
				spriteRenderer[i].color = new Color(0.81960785f, 0.6509804f, 0.29411766f);
				if (i == 0) {
					loc.SetTerm("deflect");
					imageSign.color = new Color(0.81960785f, 0.6509804f, 0.29411766f);
					if (!GameControl.control.toggleSkinColoredHead.isOn) {
						meshRendererEyes.material.SetColor("_Color", new Color(0.81960785f, 0.6509804f, 0.29411766f));
					}
				}
			}
			
			if (scriptEnemy.weaponReaction == EnumWeaponReaction.Duck) {
				spriteRenderer[i].color = new Color(0.7882353f, 0.3372549f, 0.74509805f);
				if (i == 0) {
					loc.SetTerm("dodge");
					imageSign.color = new Color(0.7882353f, 0.3372549f, 0.74509805f);
					if (!GameControl.control.toggleSkinColoredHead.isOn) {
						meshRendererEyes.material.SetColor("_Color", new Color(0.7882353f, 0.3372549f, 0.74509805f));
					}
				}
			}
		}
		
		// With the forearm toggle on, renderers 2, 4 and 11 switch to a skin colour blended by
		// skinTone, from the first colour at 0 to the second at 1. This needs at least 12
		// renderers.
		if (GameControl.control.toggleSkinColoredForearms.isOn) {
			spriteRenderer[2].color = Color.Lerp(new Color(1.0f, 0.75686276f, 0.5372549f), new Color(0.15686275f, 0.12156863f, 0.08627451f), skinTone);
			spriteRenderer[4].color = Color.Lerp(new Color(1.0f, 0.75686276f, 0.5372549f), new Color(0.15686275f, 0.12156863f, 0.08627451f), skinTone);
			spriteRenderer[11].color = Color.Lerp(new Color(1.0f, 0.75686276f, 0.5372549f), new Color(0.15686275f, 0.12156863f, 0.08627451f), skinTone);
		}
		// Renderer 0 is not among the forearm renderers, so colorCombo2 and scriptEnemy.color
		// always get the reaction colour.
		colorCombo2 = spriteRenderer[0].color;
		scriptEnemy.color = spriteRenderer[0].color;
		
		// Uses recentlyAttachedThrowingWeapon, so it tints whatever ScriptMain.SM attached last.
		// Multipart weapons keep their own colours.
		if (!ScriptMain.SM.throwingWeaponList[ScriptMain.SM.recentlyAttachedThrowingWeapon].script.weaponStats.multipart) {
			ScriptMain.SM.throwingWeaponList[ScriptMain.SM.recentlyAttachedThrowingWeapon].script.weaponRenderer.color = imageSign.color;
			ScriptMain.SM.throwingWeaponList[ScriptMain.SM.recentlyAttachedThrowingWeapon].script.backdropRenderer.color = imageSign.color;
			ScriptMain.SM.throwingWeaponList[ScriptMain.SM.recentlyAttachedThrowingWeapon].script.trailRenderer.material.SetColor("_TintColor", imageSign.color);
		}
	}

	/// <summary>
	/// reverse starts true when the enemy faces left (transformRotateTarget above 90). It flips
	/// again when the base y angle lies strictly between 90 and 270. For example, a target of 180
	/// with base y 0 gives true, and a target of 180 with base y 180 gives false.
	/// </summary>
	public void TurnIntoRagdoll() {
		bool reverse = false;
		if (transformRotateTarget > 90.0f) {
			ragdollFacing = EnumSide.Left;
		} else {
			ragdollFacing = EnumSide.Right;
		}
	
		if (transformRotateTarget > 90.0f) {
			reverse = true;
		}
		if (transformBase.localEulerAngles.y > 90.0f) {
			if (transformBase.localEulerAngles.y < 270.0f) {
				reverse = !reverse;
			}
		}
		// The limits are chosen from reverse before the rigidbodies become dynamic below, so the
		// first physics step already uses the matching set.
		SetHingeJointAngleLimits(reverse);
		
		ragdollReverse = reverse;
		
		isDead = true;
		isRagdoll = true;

		// Under the TotalBlindness round mod the sorting group stays off.
		if (ScriptMain.SM.roundMod != EnumRoundMod.TotalBlindness) {
			sortingGroup.enabled = true;
		}

		// Mirrors the pose so that transformRotateTarget can be 0. Each limb keeps a negated local
		// z with x and y zeroed, so the pose looks the same on an unrotated rig. The eyes turn 180
		// degrees around y. The base x is negated only when the target was exactly 180.
		if (reverse) {
			if (transformRotateTarget == 180.0f) {
				transformBase.localPosition = new Vector3(-transformBase.localPosition.x, transformBase.localPosition.y, transformBase.localPosition.z);
			} else {
				transformBase.localPosition = new Vector3(transformBase.localPosition.x, transformBase.localPosition.y, transformBase.localPosition.z);
			}
			
			transformRotateTarget = 0.0f;
			
			transformRotate.localEulerAngles = new Vector3(transformRotate.localEulerAngles.x, transformRotateTarget, -transformRotate.localEulerAngles.z);
			
			transformBase.localEulerAngles = new Vector3(0.0f, 0.0f, -transformBase.localEulerAngles.z);
			transformHead.localEulerAngles = new Vector3(0.0f, 0.0f, -transformHead.localEulerAngles.z);
			transformHeadCenter.localEulerAngles = new Vector3(0.0f, 0.0f, -transformHeadCenter.localEulerAngles.z);
			transformBodyUpper.localEulerAngles = new Vector3(0.0f, 0.0f, -transformBodyUpper.localEulerAngles.z);
			transformBodyLower.localEulerAngles = new Vector3(0.0f, 0.0f, -transformBodyLower.localEulerAngles.z);
			
			transformArmUpperLeft.localEulerAngles = new Vector3(0.0f, 0.0f, -transformArmUpperLeft.localEulerAngles.z);
			transformArmUpperRight.localEulerAngles = new Vector3(0.0f, 0.0f, -transformArmUpperRight.localEulerAngles.z);
			transformArmLowerLeft.localEulerAngles = new Vector3(0.0f, 0.0f, -transformArmLowerLeft.localEulerAngles.z);
			transformArmLowerRight.localEulerAngles = new Vector3(0.0f, 0.0f, -transformArmLowerRight.localEulerAngles.z);
			
			transformLegUpperLeft.localEulerAngles = new Vector3(0.0f, 0.0f, -transformLegUpperLeft.localEulerAngles.z);
			transformLegUpperRight.localEulerAngles = new Vector3(0.0f, 0.0f, -transformLegUpperRight.localEulerAngles.z);
			transformLegLowerLeft.localEulerAngles = new Vector3(0.0f, 0.0f, -transformLegLowerLeft.localEulerAngles.z);
			transformLegLowerRight.localEulerAngles = new Vector3(0.0f, 0.0f, -transformLegLowerRight.localEulerAngles.z);
			
			transformHandLeft.localEulerAngles = new Vector3(0.0f, 0.0f, -transformHandLeft.localEulerAngles.z);
			transformHandRight.localEulerAngles = new Vector3(0.0f, 0.0f, -transformHandRight.localEulerAngles.z);
			transformEyes.localEulerAngles = new Vector3(transformEyes.localEulerAngles.x, transformEyes.localEulerAngles.y + 180, transformEyes.localEulerAngles.z);
		}
		
		// Each body rigidbody becomes dynamic and takes rigidbodyRotate's velocity, so the body
		// keeps its movement when rigidbodyRotate is switched off at the end.
		for (int i = 0; i < rigidbodies.Length; i++) {
			rigidbodies[i].simulated = true;
			rigidbodies[i].bodyType = RigidbodyType2D.Dynamic;
			rigidbodies[i].velocity = rigidbodyRotate.velocity;
		}
		
		// Active projectiles stuck in this enemy snap to their followTarget and are parented to
		// it, so they fall with the limb. This assumes followTarget is set for them.
		for (int i = 0; i < ScriptMain.SM.throwingWeaponList.Count; i++) {
			if (ScriptMain.SM.throwingWeaponList[i].actor.activeSelf) {
				if (ScriptMain.SM.throwingWeaponList[i].script.scriptEnemy == this) {
					ScriptMain.SM.throwingWeaponList[i].actor.transform.position = ScriptMain.SM.throwingWeaponList[i].script.followTarget.position;
					ScriptMain.SM.throwingWeaponList[i].actor.transform.parent = ScriptMain.SM.throwingWeaponList[i].script.followTarget;
					ScriptMain.SM.throwingWeaponList[i].script.parented = true;
				}
			}
		}
		
		// Only when reverse is true, blood emitters on the head, torso and lower legs get the
		// mirrored angle 180 minus angle, so 30 becomes 150. Emitters on arms or upper legs are
		// left unchanged.
		for (int j = 0; j < ScriptMain.SM.bloodEmitterList.Count; j++) {
			if (reverse && ScriptMain.SM.bloodEmitterList[j].actor.activeSelf) {
				if (ScriptMain.SM.bloodEmitterList[j].script.followTarget == transformHeadCenter || ScriptMain.SM.bloodEmitterList[j].script.followTarget == transformBodyUpper || ScriptMain.SM.bloodEmitterList[j].script.followTarget == transformBodyLower || ScriptMain.SM.bloodEmitterList[j].script.followTarget == transformHead || ScriptMain.SM.bloodEmitterList[j].script.followTarget == transformLegLowerRight || ScriptMain.SM.bloodEmitterList[j].script.followTarget == transformLegLowerLeft) {
					ScriptMain.SM.bloodEmitterList[j].script.angle = 180.0f - ScriptMain.SM.bloodEmitterList[j].script.angle;
				}
			}
		}
		
		// The animator is turned off so it stops writing the limb transforms that physics now
		// drives.
		animator.enabled = false;
		rigidbodyRotate.simulated = false;
	}
	
	/// <summary>
	/// Sets limits for hinge joints 0 through 7. Each reverse value is the non-reverse pair negated
	/// and swapped. For example, joint 0 goes from [-35, 45] to [-45, 35], and joint 4 goes from
	/// [10, -60] to [60, -10].
	/// </summary>
	public void SetHingeJointAngleLimits(bool reverse) {
		if (!reverse) {
			// JointAngleLimits2D is a struct, so each joint's limits are copied, edited and
			// assigned back. Editing the property in place would not change the joint.
			JointAngleLimits2D jointAngleLimits2D = hingeJoints[0].limits;
			jointAngleLimits2D.min = -35.0f;
			jointAngleLimits2D.max = 45.0f;
			hingeJoints[0].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[3].limits;
			jointAngleLimits2D.min = -45.0f;
			jointAngleLimits2D.max = 90.0f;
			hingeJoints[3].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[1].limits;
			jointAngleLimits2D.min = -45.0f;
			jointAngleLimits2D.max = 0.0f;
			hingeJoints[1].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[2].limits;
			jointAngleLimits2D.min = -45.0f;
			jointAngleLimits2D.max = 0.0f;
			hingeJoints[2].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[4].limits;
			jointAngleLimits2D.min = 10.0f;
			jointAngleLimits2D.max = -60.0f;
			hingeJoints[4].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[6].limits;
			jointAngleLimits2D.min = 10.0f;
			jointAngleLimits2D.max = -60.0f;
			hingeJoints[6].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[5].limits;
			jointAngleLimits2D.min = 0.0f;
			jointAngleLimits2D.max = 100.0f;
			hingeJoints[5].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[7].limits;
			jointAngleLimits2D.min = 0.0f;
			jointAngleLimits2D.max = 100.0f;
			hingeJoints[7].limits = jointAngleLimits2D;
		} else {
			JointAngleLimits2D jointAngleLimits2D = hingeJoints[0].limits;
			jointAngleLimits2D.min = -45.0f;
			jointAngleLimits2D.max = 35.0f;
			hingeJoints[0].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[3].limits;
			jointAngleLimits2D.min = -90.0f;
			jointAngleLimits2D.max = 45.0f;
			hingeJoints[3].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[1].limits;
			jointAngleLimits2D.min = 0.0f;
			jointAngleLimits2D.max = 45.0f;
			hingeJoints[1].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[2].limits;
			jointAngleLimits2D.min = 0.0f;
			jointAngleLimits2D.max = 45.0f;
			hingeJoints[2].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[4].limits;
			jointAngleLimits2D.min = 60.0f;
			jointAngleLimits2D.max = -10.0f;
			hingeJoints[4].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[6].limits;
			jointAngleLimits2D.min = 60.0f;
			jointAngleLimits2D.max = -10.0f;
			hingeJoints[6].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[5].limits;
			jointAngleLimits2D.min = -100.0f;
			jointAngleLimits2D.max = 0.0f;
			hingeJoints[5].limits = jointAngleLimits2D;
			
			jointAngleLimits2D = hingeJoints[7].limits;
			jointAngleLimits2D.min = -100.0f;
			jointAngleLimits2D.max = 0.0f;
			hingeJoints[7].limits = jointAngleLimits2D;
		}
	}
}
