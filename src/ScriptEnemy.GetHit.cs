/*
 * Drives an enemy's per-call pose and equipment upkeep and its side of close-combat exchanges with
 * the player, with state shared through the ScriptMain.SM singleton. MyLateUpdate mirrors limbs
 * for alternating attacks and swaps weapons when martialArtStyleTarget changes. It also attaches
 * queued throwing weapons, advances the walk cycle from horizontal movement, feeds "Attack
 * Finished" from frame2WaitTimer and carries or splits the body while a physics prop holds it.
 * EnemyOverlapPlayer picks the reaction to touching the player by round mode, and GetHit branches
 * on player.enemyReaction. Positioning in GetHit goes through CloseCombatNudge and SetCurve, and
 * each call ends with HaltEnemies. Swap moves the enemy across the player, and AttackSetup flips
 * mirroredAttack before starting the chosen attack animation.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public partial class ScriptEnemy : MonoBehaviour
{
	public void MyLateUpdate()
	{
		if (!isTutorialStandIn && animator.gameObject.activeInHierarchy)
		{
			AnimatorStateInfo currentAnimatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
			// Mirroring is kept only for living, non-throwing enemies with style 0; in every other
			// case it is cleared on each call, so it cannot outlast a weapon pickup or death.
			if (martialArtStyle != 0 || isThrower || isDead)
			{
				mirroredAttack = false;
			}
			// Exchanging left and right upper and lower arm and leg local rotations turns the
			// current pose into its mirror image, so one attack clip can serve both sides.
			if (mirroredAttack)
			{
				Vector3 localEulerAngles = transformArmUpperLeft.localEulerAngles;
				transformArmUpperLeft.localEulerAngles = transformArmUpperRight.localEulerAngles;
				transformArmUpperRight.localEulerAngles = localEulerAngles;
				localEulerAngles = transformArmLowerLeft.localEulerAngles;
				transformArmLowerLeft.localEulerAngles = transformArmLowerRight.localEulerAngles;
				transformArmLowerRight.localEulerAngles = localEulerAngles;
				localEulerAngles = transformLegUpperLeft.localEulerAngles;
				transformLegUpperLeft.localEulerAngles = transformLegUpperRight.localEulerAngles;
				transformLegUpperRight.localEulerAngles = localEulerAngles;
				localEulerAngles = transformLegLowerLeft.localEulerAngles;
				transformLegLowerLeft.localEulerAngles = transformLegLowerRight.localEulerAngles;
				transformLegLowerRight.localEulerAngles = localEulerAngles;
			}
			// The eyes' y angle is reflected about 90 degrees and z is negated, e.g. y 60 becomes
			// 90 - (60 - 90) = 120. This happens when mirrored and facing below 90, or unmirrored
			// and facing above 90.
			if (mirroredAttack)
			{
				if (transformRotateTarget < 90f)
				{
					transformEyes.eulerAngles = new Vector3(transformEyes.eulerAngles.x, 90f - (transformEyes.eulerAngles.y - 90f), 0f - transformEyes.eulerAngles.z);
				}
			}
			else if (transformRotateTarget > 90f)
			{
				transformEyes.eulerAngles = new Vector3(transformEyes.eulerAngles.x, 90f - (transformEyes.eulerAngles.y - 90f), 0f - transformEyes.eulerAngles.z);
			}
			// specificMartialArtStyle records the weapon actually equipped, so this block runs
			// once per change rather than on every call; DisableWeapon clears the old weapon
			// first.
			if (martialArtStyleTarget != specificMartialArtStyle)
			{
				DisableWeapon();
				if (martialArtStyleTarget != 0)
				{
					WeaponStats weaponStats = ScriptMain.SM.FindWeaponStats(martialArtStyleTarget);
					// Nunchuck and flail attach to the second hand sub-transform, with grip and
					// chain sprites on the hand; all other weapons attach to the hand itself.
					if (martialArtStyleTarget == EnumMartialArt.Nunchuck || martialArtStyleTarget == EnumMartialArt.Flail)
					{
						spriteRendererHandRight.sprite = ScriptMain.SM.spriteNunchuckGripCenter;
						spriteRendererHandRightSub1.sprite = ScriptMain.SM.spriteNunchuckChain;
						ScriptMain.SM.AttachWeaponDrop(martialArtStyleTarget, transformHandRightSub2, zLayer, 5, this);
					}
					else
					{
						ScriptMain.SM.AttachWeaponDrop(martialArtStyleTarget, transformHandRight, zLayer, 5, this);
					}
					// Dual-hand weapons get a second copy on the left hand.
					if (weaponStats.dualHand)
					{
						ScriptMain.SM.AttachWeaponDrop(martialArtStyleTarget, transformHandLeft, zLayer, -3, this);
					}
					if (weaponStats.martialArt == EnumMartialArt.Nunchuck || weaponStats.martialArt == EnumMartialArt.Flail)
					{
						transformHandRightSub1.localPosition = new Vector3(0f, weaponStats.handOffset, 0f);
						transformHandRightSub2.localPosition = new Vector3(0f, weaponStats.handOffset, 0f);
						spriteRendererHandRight.color = weaponStats.color;
						spriteRendererHandRightSub1.color = weaponStats.color;
						spriteRendererHandRightSub1.sortingLayerName = zLayer;
					}
					// The move set can come from another weapon through useMoveSetFrom, so
					// martialArtStyle and specificMartialArtStyle may differ.
					martialArtStyle = weaponStats.useMoveSetFrom;
					specificMartialArtStyle = martialArtStyleTarget;
				}
				else
				{
					martialArtStyle = EnumMartialArt.DuxRyu;
					specificMartialArtStyle = EnumMartialArt.DuxRyu;
				}
			}
			// One-shot flag, cleared right away so the queue is processed once per request.
			if (equipThrowingWeapon)
			{
				equipThrowingWeapon = false;
				// The space-separated list of attached martial arts skips later queue entries
				// whose name is already contained in it.
				string text = string.Empty;
				for (int i = 0; i < throwingWeaponCue.Count; i++)
				{
					if (!text.Contains(throwingWeaponCue[i].martialArt.ToString()))
					{
						// Bow, shotgun and sniper rifle hang from the upper body; every other
						// throwing weapon hangs from the right thigh.
						if (throwingWeaponCue[i].martialArt == EnumMartialArt.Bow || throwingWeaponCue[i].martialArt == EnumMartialArt.Shotgun || throwingWeaponCue[i].martialArt == EnumMartialArt.SniperRifle)
						{
							ScriptMain.SM.AttachThrowingWeapon(throwingWeaponCue[i].martialArt, transformBodyUpper, zLayer, true, throwingWeaponCue[i].position);
						}
						else
						{
							ScriptMain.SM.AttachThrowingWeapon(throwingWeaponCue[i].martialArt, transformThighRight, zLayer, true, throwingWeaponCue[i].position);
						}
						// The index of the new weapon is read back from
						// recentlyAttachedThrowingWeapon, so it must be read right after
						// AttachThrowingWeapon.
						attachedThrowingWeapons.Add(ScriptMain.SM.recentlyAttachedThrowingWeapon);
						text = text + ScriptMain.SM.throwingWeaponList[ScriptMain.SM.recentlyAttachedThrowingWeapon].script.weaponStats.martialArt.ToString() + " ";
					}
				}
			}
			// The walk cycle advances by the x distance moved since the previous call, not by
			// time.
			oldX = newX;
			newX = base.transform.position.x;
			float num = newX - oldX;
			// Speed is clamped to 2..9 and normalised to 0..1 (the inner Lerp leaves it
			// unchanged), then mapped to 1.5..3 units per cycle; speed 5.5 gives t 0.5 and 2.25
			// units.
			float num2 = Mathf.Lerp(1.5f, 3f, Mathf.Lerp(0f, 1f, (Mathf.Clamp(ScriptMain.SM.FindSpeed(), 2f, 9f) - 2f) / 7f));
			// When facing past 90 degrees the sign flips, so walking forward advances the cycle in
			// either direction.
			if (transformRotateTarget > 90f)
			{
				walkTime -= num / num2;
			}
			else
			{
				walkTime += num / num2;
			}
			// Out-of-range values jump to the other end instead of wrapping by the overshoot: 1.02
			// becomes 0 and -0.01 becomes 1.
			if (walkTime < 0f)
			{
				walkTime = 1f;
			}
			if (walkTime > 1f)
			{
				walkTime = 0f;
			}
			if (animator.gameObject.activeInHierarchy)
			{
				// The animator's walk speed uses the same normalised value, e.g. speed 9 gives 1.
				animator.SetFloat("Walk Speed", Mathf.Lerp(0f, 1f, (Mathf.Clamp(ScriptMain.SM.FindSpeed(), 2f, 9f) - 2f) / 7f));
			}
			// The post-attack wait counts down only while no curve move is running or during a
			// swap.
			if (curveMoveTime <= 0f || isSwapping)
			{
				if (frame2WaitTimer > 0f)
				{
					frame2WaitTimer -= Time.deltaTime;
				}
			}
			// Returning to idle clears any flip left by a reverse-blade attack; the trail block
			// below then sets the final flip for Idle-tagged states.
			if (currentAnimatorStateInfo.IsName("idle") && scriptWeaponDropRight != null && scriptWeaponDropRight.imageMain.flipX)
			{
				scriptWeaponDropRight.imageMain.flipX = false;
			}
			if (animator.gameObject.activeInHierarchy)
			{
				if (frame2WaitTimer > 0f)
				{
					animator.SetBool("Attack Finished", false);
				}
				else
				{
					animator.SetBool("Attack Finished", true);
				}
			}
			if (followTarget)
			{
				// While held by a prop the body sits propMagnitude away from the prop at an angle
				// taken from its z rotation minus propAngle, negated when not flipped; an angle of
				// 0 puts it straight above.
				if (caughtByPhysicsProp)
				{
					float z = targetTransform.eulerAngles.z - propAngle;
					if (!propFlipped)
					{
						z *= -1f;
					}
					Vector2 vector = new Vector2(Mathf.Sin(z * ((float)Math.PI / 180f)), Mathf.Cos(z * ((float)Math.PI / 180f))) * propMagnitude;
					sourceTransform.position = targetTransform.position + new Vector3(vector.x, vector.y, 0f);
					if (propFlipped)
					{
						sourceTransform.rotation = Quaternion.Euler(targetTransform.eulerAngles.x, base.transform.eulerAngles.y, 0f - (targetTransform.eulerAngles.z - propOffsetAngle.eulerAngles.z));
					}
					else
					{
						sourceTransform.rotation = Quaternion.Euler(targetTransform.eulerAngles.x, base.transform.eulerAngles.y, targetTransform.eulerAngles.z - propOffsetAngle.eulerAngles.z);
					}
					// Lethal props kill only after dieWait runs out, while instantKill props kill
					// on the first check.
					if (dieWait > 0f)
					{
						dieWait -= Time.deltaTime;
					}
					if (scriptPhysicsProp.instantKill || (dieWait <= 0f && scriptPhysicsProp.lethal))
					{
						// Splitting in half: physics is enabled on all rigidbodies, hinge 0 is
						// released and the two halves are reparented, then given impulses of
						// killForce within 45 degrees either side of straight up.
						dieWait = 3f;
						cutInHalf = true;
						followTarget = false;
						caughtByPhysicsProp = false;
						for (int j = 0; j < rigidbodies.Length; j++)
						{
							rigidbodies[j].simulated = true;
						}
						transformBodyLower.parent = transformBase;
						hingeJoints[0].enabled = false;
						transformBodyUpper.parent = transformRotate;
						Vector2 vector2 = Vector2.zero;
						z = Random.Range(-45f, 45f);
						vector2 = new Vector2(Mathf.Sin(z * ((float)Math.PI / 180f)), Mathf.Cos(z * ((float)Math.PI / 180f)));
						Vector2 vector3 = Vector2.zero;
						z = Random.Range(-45f, 45f);
						vector3 = new Vector2(Mathf.Sin(z * ((float)Math.PI / 180f)), Mathf.Cos(z * ((float)Math.PI / 180f)));
						float num4 = scriptPhysicsProp.killForce;
						rigidbodies[0].AddForce(vector2 * num4, ForceMode2D.Impulse);
						rigidbodies[6].AddForce(vector3 * num4, ForceMode2D.Impulse);
						// Blood emitters still following the upper body are switched off before
						// new ones start on each half, one angled 90 and one -90.
						for (int k = 0; k < ScriptMain.SM.bloodEmitterList.Count; k++)
						{
							if (ScriptMain.SM.bloodEmitterList[k].actor.activeSelf && ScriptMain.SM.bloodEmitterList[k].script.followTarget == transformBodyUpper)
							{
								ScriptMain.SM.bloodEmitterList[k].actor.SetActive(false);
							}
						}
						ScriptMain.SM.CreateBloodEmitter(transformBodyUpper, 90f, showSwath: true);
						ScriptMain.SM.CreateBloodEmitter(transformBodyLower, -90f, showSwath: true);
						routineDie.DeadDropDown();
						// In the HorrorShow mod a red skull marker spawns at the upper body with
						// targetPosition at world y 1.5, since the offset cancels the body's own
						// y.
						if (ScriptMain.SM.roundMod == EnumRoundMod.HorrorShow)
						{
							GameObject gameObject = Object.Instantiate(ScriptMain.SM.prefabTarget, transformBodyUpper.position, Quaternion.identity);
							ScriptDeadlyTarget component = gameObject.GetComponent<ScriptDeadlyTarget>();
							component.targetPosition = gameObject.transform.position + new Vector3(0f, 1.5f - transformBodyUpper.position.y, 0f);
							component.spriteRenderer.sprite = component.spriteSkull;
							component.spriteRenderer.sortingLayerName = "fragment back";
							component.spriteRenderer.color = Color.red;
							component.killCounter = true;
						}
						AudioManager.audioManager.Play("weapon heavy", 1f, loop: false, noPitchShift: false, -1, 0f);
						AudioManager.audioManager.Play("blood large", 1f, loop: false, noPitchShift: false, -1, 0f);
					}
				}
				else
				{
					// Without a prop the source transform simply snaps to the target's position.
					sourceTransform.position = targetTransform.position;
				}
			}
			if (scriptWeaponDropRight != null)
			{
				// Weapon trails show only in Weapon- or Idle-tagged states, where the right
				// weapon's flip follows reverseBlade. Other states hide the trails and clear the
				// flip.
				if (currentAnimatorStateInfo.IsTag("Weapon") || currentAnimatorStateInfo.IsTag("Idle"))
				{
					scriptWeaponDropRight.trailRenderer.enabled = true;
					scriptWeaponDropRight.trailRenderer2.enabled = true;
					if (scriptWeaponDropLeft != null)
					{
						scriptWeaponDropLeft.trailRenderer.enabled = true;
						scriptWeaponDropLeft.trailRenderer2.enabled = true;
					}
					if (attackStats.reverseBlade)
					{
						scriptWeaponDropRight.imageMain.flipX = true;
					}
					else
					{
						scriptWeaponDropRight.imageMain.flipX = false;
					}
				}
				else
				{
					scriptWeaponDropRight.trailRenderer.enabled = false;
					scriptWeaponDropRight.trailRenderer2.enabled = false;
					if (scriptWeaponDropLeft != null)
					{
						scriptWeaponDropLeft.trailRenderer.enabled = false;
						scriptWeaponDropLeft.trailRenderer2.enabled = false;
					}
					scriptWeaponDropRight.imageMain.flipX = false;
				}
			}
			// PlayGlobal.blind moves transformBox to local y -10 instead of -0.17.
			if (PlayGlobal.blind)
			{
				transformBox.localPosition = new Vector3(0f, -10f, 0f);
			}
			else
			{
				transformBox.localPosition = new Vector3(0f, -0.17f, 0f);
			}
			// Trailer mode hides the sign on every call, so it stays hidden even if enabled
			// elsewhere.
			if (GameControl.control.trailerMode)
			{
				canvasSign.enabled = false;
				signEnabled = false;
			}
		}
	}

	/// <summary>
	/// The parameters only block the normal-round hit when the player's action equals one of them;
	/// the attack itself uses this enemy's action field. Nothing happens once the round is over.
	/// </summary>
	private void EnemyOverlapPlayer(EnumCharacterAction action1, EnumCharacterAction action2)
	{
		if (ScriptMain.SM.roundOver)
		{
			return;
		}
		if (specialEnemy != EnumSpecialEnemy.BallOfDeath)
		{
			// In a boss fight outside a brawl the enemy attacks only if the player is idle, which
			// also shows a "too slow" banner, or has just missed.
			if (ScriptMain.SM.boss.active && !ScriptMain.SM.brawl.active)
			{
				if (ScriptMain.SM.player.action == EnumCharacterAction.None || ScriptMain.SM.player.action == EnumCharacterAction.Miss)
				{
					if (ScriptMain.SM.player.action == EnumCharacterAction.None)
					{
						ScriptMain.SM.CreateMomentBanner("too slow", 75f, Color.red, 1f);
					}
					Attack(action);
				}
			}
			else if (ScriptMain.SM.brawl.active)
			{
				// In a brawl only a brawler attack lands: the enemy takes the hit and the first
				// combo entry is consumed, so comboString must not be empty here or RemoveAt
				// throws.
				if (ScriptMain.SM.player.action == EnumCharacterAction.BrawlerAttack)
				{
					GetHit();
					ScriptMain.SM.BrawlRemoveTap();
					comboString.RemoveAt(0);
				}
			}
			else if (ScriptMain.SM.haltSpeed == 1f || ScriptMain.SM.player.action == EnumCharacterAction.Miss || ScriptMain.SM.specialType == EnumSpecialType.SpecialRunRound)
			{
				// Normal rounds allow the hit only while haltSpeed is exactly 1, after a miss or
				// in a run round. Even then it is suppressed by a pending throwing-weapon hit,
				// mini-fight or windmill specials, a hit or dead player, or a matching action.
				if (aboutToBeHitByThrowingWeapon || ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight || ScriptMain.SM.specialType == EnumSpecialType.SpecialWindmill || ScriptMain.SM.player.action == EnumCharacterAction.GetHit || ScriptMain.SM.player.action == EnumCharacterAction.Dead || ScriptMain.SM.player.action == action1 || ScriptMain.SM.player.action == action2)
				{
					return;
				}
				// Weapon enemies hurt the player through their linked throwing weapon instead of a
				// melee attack.
				if (isWeapon)
				{
					linkedThrowingWeapon.script.HitPlayer();
				}
				else
				{
					Attack(action);
				}
			}
		}
		else
		{
			// A ball of death never attacks here; it only gives the player half a second of miss
			// forgiveness on each side.
			ScriptMain.SM.player.missForgiveLeftTimer = 0.5f;
			ScriptMain.SM.player.missForgiveRightTimer = 0.5f;
		}
	}

	/// <summary>
	/// reverse means the player is pushed instead of the enemy. The bump distance doubles when the
	/// pushing side is armed (enemy for reverse, player otherwise) or for a mini-fight GetHit, e.g.
	/// 0.5 becomes 1.0.
	/// </summary>
	private void CloseCombatNudge(EnumCharacterAction action, bool reverse = false)
	{
		float num = ScriptMain.SM.scriptPlayStats.distanceStats.bumpBlockHit;
		if (reverse && martialArtStyle != 0 || (!reverse && ScriptMain.SM.player.martialArtStyle != 0) || (ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight && action == EnumCharacterAction.GetHit))
		{
			num *= 2f;
		}
		// Clashes and counter-attacks keep the enemy at its current x and push nobody.
		if (action == EnumCharacterAction.Clash || ScriptMain.SM.player.attackType == EnumAttackType.CounterAttack)
		{
			SetCurve(action, base.transform.position.x);
		}
		else if (reverse)
		{
			// Reverse: the enemy curves in place and the player is sent num past the enemy's x,
			// away from the enemy's zone side; in the left zone that is enemy x + num.
			nudgeReverse = true;
			if (zone == EnumZone.Left)
			{
				SetCurve(action, base.transform.position.x);
				ScriptMain.SM.SetCurve(EnumCharacterAction.None, base.transform.position.x + num);
			}
			else
			{
				SetCurve(action, base.transform.position.x);
				ScriptMain.SM.SetCurve(EnumCharacterAction.None, base.transform.position.x - num);
			}
		}
		else
		{
			// Normal: the enemy is placed num from the player on its own zone side, and num is
			// passed to MoveClosestEnemy for the opposite side.
			nudgeReverse = false;
			if (zone == EnumZone.Left)
			{
				SetCurve(action, ScriptMain.SM.player.actor.transform.position.x - num);
				ScriptMain.SM.MoveClosestEnemy(EnumSide.Right, num);
			}
			else
			{
				SetCurve(action, ScriptMain.SM.player.actor.transform.position.x + num);
				ScriptMain.SM.MoveClosestEnemy(EnumSide.Left, num);
			}
		}
	}

	/// <summary>
	/// Each enemyReaction value matches at most one branch, and HaltEnemies runs after any of them,
	/// even when none matches.
	/// </summary>
	public void GetHit()
	{
		if (ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.Block || ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.Dodge || ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.Clash)
		{
			// A clash stops the player's curve and action and puts sparks 0.3 from the player
			// toward the enemy. With the player at x 2 and the enemy at 3 the sign is -1, so
			// sparks land at 2.3.
			if (ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.Clash)
			{
				ScriptMain.SM.player.curveMoveTime = 0f;
				ScriptMain.SM.player.action = EnumCharacterAction.None;
				ScriptMain.SM.player.clash = false;
				ScriptMain.SM.CreateImpact(EnumImpactName.Sparks, EnumImpactAction.WorldPosition, null, 360f, new Vector2(ScriptMain.SM.player.actor.transform.position.x - 0.3f * Mathf.Sign(ScriptMain.SM.player.actor.transform.position.x - base.transform.position.x), PlayGlobal.groundY + 0.8f));
				if (!GameControl.control.optionSettings.noCameraShake)
				{
					ScriptMain.SM.setAnimator.Play("Camera Shake VD", 1, 0f);
				}
				CloseCombatNudge(EnumCharacterAction.Clash);
				AudioManager.audioManager.Hit(specificMartialArtStyle, ScriptMain.SM.player.specificMartialArtStyle);
			}
			else if (ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.Block)
			{
				if (!isSwapping)
				{
					// The player's "Attack" float, cast to int, indexes blockDodge, so it must
					// stay in range; 0 plays the weapon-on-weapon hit sound, anything else the
					// miss sound.
					if (ScriptMain.SM.scriptPlayStats.blockDodge[(int)ScriptMain.SM.player.animator.GetFloat("Attack")] == 0)
					{
						AudioManager.audioManager.Hit(ScriptMain.SM.player.specificMartialArtStyle, specificMartialArtStyle);
					}
					else
					{
						AudioManager.audioManager.Hit(ScriptMain.SM.player.specificMartialArtStyle, EnumMartialArt.Miss);
					}
				}
				else
				{
					// Blocking during a swap only plays a whoosh.
					AudioManager.audioManager.Play("whoosh hand");
				}
				CloseCombatNudge(EnumCharacterAction.Block);
				// Block sparks need both fighters armed and sit a full unit from the player toward
				// the enemy.
				if (ScriptMain.SM.player.martialArtStyle != 0 && martialArtStyle != 0)
				{
					ScriptMain.SM.CreateImpact(EnumImpactName.Sparks, EnumImpactAction.WorldPosition, null, 360f, new Vector2(ScriptMain.SM.player.actor.transform.position.x - 1f * Mathf.Sign(ScriptMain.SM.player.actor.transform.position.x - base.transform.position.x), PlayGlobal.groundY + 0.8f));
				}
			}
			else
			{
				CloseCombatNudge(EnumCharacterAction.Dodge);
				AudioManager.audioManager.Hit(ScriptMain.SM.player.specificMartialArtStyle, EnumMartialArt.Miss);
			}
		}
		if (ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.Attack)
		{
			// The enemy's attack clip jumps to its hitPercent point rather than replaying from the
			// start.
			animator.Play(attackAnimationName, 0, attackStats.hitPercent);
			if (ScriptMain.SM.player.swapAnimated)
			{
				AudioManager.audioManager.Hit(specificMartialArtStyle, EnumMartialArt.Miss, noFlesh: false, noPain: false, hitGround: false, noPitchShift: false);
			}
			else if (ScriptMain.SM.scriptPlayStats.blockDodge[(int)animator.GetFloat("Attack")] == 0)
			{
				AudioManager.audioManager.Hit(specificMartialArtStyle, ScriptMain.SM.player.specificMartialArtStyle);
			}
			else
			{
				AudioManager.audioManager.Hit(specificMartialArtStyle, EnumMartialArt.Miss, noFlesh: false, noPain: false, hitGround: false, noPitchShift: false);
			}
			// In a no-swap brawl the enemy's curve is cancelled and the player is set 0.6 from its
			// own x on the enemy's side, then pushed by a reverse nudge.
			if (ScriptMain.SM.brawl.active && GameControl.control.brawlStats.noSwapMode)
			{
				curveMoveTime = 0f;
				action = EnumCharacterAction.None;
				if (ScriptMain.SM.player.actor.transform.position.x < base.transform.position.x)
				{
					ScriptMain.SM.SetCurve(EnumCharacterAction.Block, ScriptMain.SM.player.actor.transform.position.x - 0.6f);
				}
				else
				{
					ScriptMain.SM.SetCurve(EnumCharacterAction.Block, ScriptMain.SM.player.actor.transform.position.x + 0.6f);
				}
				CloseCombatNudge(EnumCharacterAction.Attack, reverse: true);
			}
			else if (ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight)
			{
				CloseCombatNudge(EnumCharacterAction.Attack, reverse: true);
			}
			else
			{
				CloseCombatNudge(EnumCharacterAction.Attack);
			}
			// Sparks need both fighters armed and the player not dodging.
			if (ScriptMain.SM.player.martialArtStyle != 0 && martialArtStyle != 0 && !ScriptMain.SM.player.dodge)
			{
				ScriptMain.SM.CreateImpact(EnumImpactName.Sparks, EnumImpactAction.WorldPosition, null, 360f, new Vector2(ScriptMain.SM.player.actor.transform.position.x - 0.3f * Mathf.Sign(ScriptMain.SM.player.actor.transform.position.x - base.transform.position.x), PlayGlobal.groundY + 0.8f));
			}
		}
		if (ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.GetHit)
		{
			Blink();
			// Counter-attacks drive the enemy's reaction clip with the player's attack number.
			if (ScriptMain.SM.player.attackType == EnumAttackType.CounterAttack)
			{
				animator.SetFloat("Attack", ScriptMain.SM.player.attackNumber);
				animator.Play("Counter Reaction", 0, 0f);
				CloseCombatNudge(EnumCharacterAction.CounterAttack);
				ScriptMain.SM.CreateImpact(EnumImpactName.Sparks, EnumImpactAction.GetHitPosition, null, 360f, new Vector2(), immediateRelease: true);
				AudioManager.audioManager.Play("attack dux ryu");
				AudioManager.audioManager.Play("bone");
			}
			else if (ScriptMain.SM.player.attackType == EnumAttackType.FaceSmash)
			{
				// A face smash places the enemy 0.6 from the player on its zone side.
				// propBreakable packs the prop index in x and the breakable index in y, both cast
				// to int.
				animator.Play(ScriptMain.SM.player.attackStats.responseAnimation, 0, 0f);
				if (zone == EnumZone.Left)
				{
					SetCurve(EnumCharacterAction.FaceSmash, ScriptMain.SM.player.actor.transform.position.x - 0.6f);
				}
				else
				{
					SetCurve(EnumCharacterAction.FaceSmash, ScriptMain.SM.player.actor.transform.position.x + 0.6f);
				}
				Vector2 propBreakable = ScriptMain.SM.player.propBreakable;
				ScriptMain.SM.propList[(int)propBreakable.x].script.scriptBreakable[(int)propBreakable.y].Shake();
			}
			else
			{
				// The generic hit adds a slash that follows the player's weapon tip only for a
				// non-prop weapon with a right-hand drop present.
				ScriptMain.SM.AnimateResponse(playerResponse: false, this, EnumAnimateResponse.GetHit);
				CloseCombatNudge(EnumCharacterAction.GetHit);
				if (ScriptMain.SM.player.martialArtStyle != 0 && ScriptMain.SM.player.martialArtStyle != EnumMartialArt.Prop && ScriptMain.SM.player.scriptWeaponDropRight != null)
				{
					ScriptMain.SM.CreateImpact(EnumImpactName.Slash, EnumImpactAction.FollowPlayerAttack, null, 360f, new Vector2(), immediateRelease: true, 0, default(Color), new Vector2(), ScriptMain.SM.player.scriptWeaponDropRight.transformTip);
				}
				if (ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight)
				{
					ScriptMain.SM.CreateBloodEmitter(transformHeadCenter, 0f, showSwath: false, distance: false, saliva: false);
				}
			}
		}
		// In a brawl attack the enemy moves toward the player's side: the right zone attacks with
		// MoveLeft.
		if (ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.BrawlAttack)
		{
			if (zone == EnumZone.Right)
			{
				Attack(EnumCharacterAction.MoveLeft);
			}
			else
			{
				Attack(EnumCharacterAction.MoveRight);
			}
			ScriptMain.SM.brawl.moveBackUp = true;
		}
		ScriptMain.SM.HaltEnemies();
	}

	/// <summary>
	/// A block swap starts the block response and takes its clip name from recentAnimationName
	/// right after.
	/// </summary>
	public void Swap()
	{
		if (ScriptMain.SM.player.swapType == EnumSwapType.Block)
		{
			ScriptMain.SM.AnimateResponse(playerResponse: false, this, EnumAnimateResponse.Block, isSwapping: true);
			attackAnimationName = ScriptMain.SM.recentAnimationName;
		}
		// The enemy crosses to bumpSwap beyond the player and changes zone, turning to face back
		// only on block swaps. The closest enemy on the new side is moved twice bumpSwap, and the
		// player shifts 0.2 back; at player x 0 and bumpSwap 1 the enemy goes to 1 and the player
		// to -0.2.
		if (zone == EnumZone.Left)
		{
			SetCurve(EnumCharacterAction.Swap, ScriptMain.SM.player.actor.transform.position.x + ScriptMain.SM.scriptPlayStats.distanceStats.bumpSwap);
			SetZone(EnumZone.Right);
			if (ScriptMain.SM.player.swapType == EnumSwapType.Block)
			{
				transformRotateTarget = 180f;
			}
			ScriptMain.SM.MoveClosestEnemy(EnumSide.Right, ScriptMain.SM.scriptPlayStats.distanceStats.bumpSwap * 2f);
			ScriptMain.SM.SetCurve(EnumCharacterAction.None, ScriptMain.SM.player.actor.transform.position.x - 0.2f);
		}
		else
		{
			SetCurve(EnumCharacterAction.Swap, ScriptMain.SM.player.actor.transform.position.x - ScriptMain.SM.scriptPlayStats.distanceStats.bumpSwap);
			SetZone(EnumZone.Left);
			if (ScriptMain.SM.player.swapType == EnumSwapType.Block)
			{
				transformRotateTarget = 0f;
			}
			ScriptMain.SM.MoveClosestEnemy(EnumSide.Left, ScriptMain.SM.scriptPlayStats.distanceStats.bumpSwap * 2f);
			ScriptMain.SM.SetCurve(EnumCharacterAction.None, ScriptMain.SM.player.actor.transform.position.x + 0.2f);
		}
		// Zeroing both player curve times ends any curve the player is running.
		ScriptMain.SM.player.curveMoveTimeMax = 0f;
		ScriptMain.SM.player.curveMoveTime = ScriptMain.SM.player.curveMoveTimeMax;
		ScriptMain.SM.HaltEnemies();
		if (ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.Attack)
		{
			AudioManager.audioManager.Hit(specificMartialArtStyle, EnumMartialArt.Miss);
		}
		// Active throwing weapons aimed at enemies ignore this one after the swap.
		for (int i = 0; i < ScriptMain.SM.throwingWeaponList.Count; i++)
		{
			if (ScriptMain.SM.throwingWeaponList[i].actor.activeSelf && ScriptMain.SM.throwingWeaponList[i].script.isAttackingEnemy)
			{
				ScriptMain.SM.throwingWeaponList[i].script.enemyIgnoreList.Add(this);
			}
		}
		// The attack is marked finished and frame2WaitTimer holds for half a second, counted down
		// by MyLateUpdate.
		animator.SetBool("Attack Finished", true);
		frame2WaitTimer = 0.5f;
		// Slow swaps only happen in plain rounds with no slow motion, brawl or boss and a non-zero
		// swap type. Random.Range(0, 100) gives 0..99, so a curve value of 30 at the speed clamped
		// to 4..9 means a 30% chance.
		if (ScriptMain.SM.specialType == EnumSpecialType.None && !ScriptMain.SM.routineSlowMotion.active && !ScriptMain.SM.brawl.active && !ScriptMain.SM.boss.active && ScriptMain.SM.player.swapType != 0 && Random.Range(0, 100) < ScriptMain.SM.scriptPlayStats.chanceStats.slowSwapCurve.Evaluate(Mathf.Clamp(ScriptMain.SM.FindSpeedNoHalt(), 4f, 9f)))
		{
			ScriptMain.SM.slowSwapTimer = 1f;
			ScriptMain.SM.scriptMotionBlur.enabled = true;
			// Living, active enemies other than this one go to the back layer; every other entry
			// sets this enemy to the front, possibly more than once.
			for (int j = 0; j < ScriptMain.SM.enemyList.Count; j++)
			{
				if (ScriptMain.SM.enemyList[j].actor.activeSelf && ScriptMain.SM.enemyList[j].script != this && !ScriptMain.SM.enemyList[j].script.isDead)
				{
					ScriptMain.SM.SetZLayer(ScriptMain.SM.enemyList[j].script, "enemy back");
				}
				else
				{
					ScriptMain.SM.SetZLayer(this, "enemy front");
				}
			}
			AudioManager.audioManager.Play("slow down");
		}
	}

	/// <summary>
	/// Flipping mirroredAttack on every call makes successive attacks alternate sides, unless
	/// MyLateUpdate clears it for armed, throwing or dead enemies. FindAttack runs before
	/// attackNumber and attackAnimationName are read, and a pending clash switches to the " b" clip
	/// before it plays.
	/// </summary>
	public void AttackSetup()
	{
		mirroredAttack = !mirroredAttack;
		FindAttack();
		if (animator.gameObject.activeInHierarchy)
		{
			animator.SetFloat("Attack", attackNumber);
		}
		if (ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.Clash)
		{
			attackAnimationName += " b";
		}
		if (animator.gameObject.activeInHierarchy)
		{
			animator.Play(attackAnimationName, 0, 0f);
		}
		if (animator.gameObject.activeInHierarchy)
		{
			animator.Play("Shake Stop", 1, 0f);
		}
	}
}
