/*
 * Handles two jobs for the player: taking over an enemy's thrown weapons, and moving and animating
 * the player each frame. PlayerTakeEnemyThrowingWeapons copies an enemy's queued throwing-weapon
 * cues and attached weapons onto the player. Along the way it may fire ammo skills that add extra
 * cues, then caps the player's queue at six and switches the player into a throw. PlayerMove runs
 * attack checks first. While curveMoveTime counts down, it moves the player along the path from
 * curveStart to curveEnd and sets the player's and the target enemy's attack clips by the distance
 * still to cover. It also pushes enemies away while the player is hit, and kills the player for
 * crossing a DeathZone wall.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;
 
public partial class ScriptMain : MonoBehaviour {
	/// <summary>
	/// Appends one player cue for every cue in the enemy's throwingWeaponCue, hides the enemy's
	/// attached weapon actors and empties both enemy lists, so a second call on the same enemy adds
	/// nothing. Returns without change when the enemy has no script.
	/// </summary>
	public void PlayerTakeEnemyThrowingWeapons (EnemyList enemy) {
		if (enemy.script == null) {
			return;
		}

		// True when an active throwing weapon already follows the player's right hand; this later
		// picks ThrowingCueSlots over starting a new throw with PlayerSetThrow.
		bool hasFakeAttachedWeapon = false;

		for (int i = 0; i < throwingWeaponList.Count; i++) {
			if (throwingWeaponList[i].actor.activeSelf && throwingWeaponList[i].script.followTarget == player.transformHandRight) {
				hasFakeAttachedWeapon = true;
				break;
			}
		}

		// Cue i starts at the position of the enemy's i-th attached weapon when there is one, else
		// at the enemy's own position; attachedThrowingWeapons holds indexes into
		// throwingWeaponList.
		for (int i = 0; i < enemy.script.throwingWeaponCue.Count; i++) {
			if (i < enemy.script.attachedThrowingWeapons.Count) {
				player.throwingWeaponCue.Add(new ThrowingWeaponCue(enemy.script.throwingWeaponCue[i].martialArt, throwingWeaponList[enemy.script.attachedThrowingWeapons[i]].actor.transform.position));
			}
			else {
				player.throwingWeaponCue.Add(new ThrowingWeaponCue(enemy.script.throwingWeaponCue[i].martialArt, enemy.actor.transform.position));
			}

			if (enemy.script.throwingWeaponCue[i].martialArt != EnumMartialArt.None) {
				if (enemy.script.throwingWeaponCue[i].martialArt == EnumMartialArt.HandGun || enemy.script.throwingWeaponCue[i].martialArt == EnumMartialArt.Shotgun || enemy.script.throwingWeaponCue[i].martialArt == EnumMartialArt.SniperRifle) {
					// The gun ammo skill fires only with at least one star, a negative (run out)
					// timer and SkillsCanBeUsed agreeing. A star count of 1, 2 or 3 picks time1,
					// time2 or time3; skillTimerMax keeps that base and 2.17 is added to the
					// running timer. Two stars with a time2 of 10 give skillTimerMax 10 and
					// skillTimer 12.17.
					if (PlayerSave.skillStars[0] > 0 && PlayGlobal.skillTimer[0] < 0 && SkillsCanBeUsed(EnumSkillName.GunAmmo, false)) {
						GameControl.control.godBullet.SetActive(true);
						GameControl.control.SetAchievements(EnumAchievementType.UseSkills);

						// Random.Range with int bounds leaves out the upper bound, so the voice
						// line plays on one roll in five.
						if (UnityEngine.Random.Range(0, 5) == 0) {
							AudioManager.audioManager.Play("voice2 1");
						}

						if (PlayerSave.skillStars[0] == 1) {
							PlayGlobal.skillTimer[0] = GameControl.control.skillStats.timer[0].time1;
						}

						if (PlayerSave.skillStars[0] == 2) {
							PlayGlobal.skillTimer[0] = GameControl.control.skillStats.timer[0].time2;
						}

						if (PlayerSave.skillStars[0] == 3) {
							PlayGlobal.skillTimer[0] = GameControl.control.skillStats.timer[0].time3;
						}

						PlayGlobal.skillTimerMax[0] = PlayGlobal.skillTimer[0];
						PlayGlobal.skillTimer[0] += 2.17f;
						// Gives the skill's UI group a high sibling index, placing it after its
						// siblings so it draws over them.
						scriptUIPlay.imageSkillTimer[0].transform.parent.SetSiblingIndex(100);
						scriptUIPlay.animatorSkill[0].Play("skill ui (left)", 0, 0);
						// Both extra cues go in at Count - 1, before the cue just appended for
						// this entry, which stays last. From [A], the Add gives [A, B], then [A,
						// C, B], then [A, C, C, B]. The extra cues start at the enemy's position.
						player.throwingWeaponCue.Insert(player.throwingWeaponCue.Count - 1, new ThrowingWeaponCue(enemy.script.throwingWeaponCue[i].martialArt, enemy.actor.transform.position));
						player.throwingWeaponCue.Insert(player.throwingWeaponCue.Count - 1, new ThrowingWeaponCue(enemy.script.throwingWeaponCue[i].martialArt, enemy.actor.transform.position));
					}
				}

				if (enemy.script.throwingWeaponCue[i].martialArt == EnumMartialArt.Bow) {
					// Same skill pattern as the gun branch, with slot 1 for bows.
					if (PlayerSave.skillStars[1] > 0 && PlayGlobal.skillTimer[1] < 0 && SkillsCanBeUsed(EnumSkillName.ArrowAmmo, false)) {
						GameControl.control.godArrow.SetActive(true);
						GameControl.control.SetAchievements(EnumAchievementType.UseSkills);

						if (UnityEngine.Random.Range(0, 5) == 0) {
							AudioManager.audioManager.Play("voice2 2");
						}

						if (PlayerSave.skillStars[1] == 1) {
							PlayGlobal.skillTimer[1] = GameControl.control.skillStats.timer[1].time1;
						}

						if (PlayerSave.skillStars[1] == 2) {
							PlayGlobal.skillTimer[1] = GameControl.control.skillStats.timer[1].time2;
						}

						if (PlayerSave.skillStars[1] == 3) {
							PlayGlobal.skillTimer[1] = GameControl.control.skillStats.timer[1].time3;
						}

						PlayGlobal.skillTimerMax[1] = PlayGlobal.skillTimer[1];
						PlayGlobal.skillTimer[1] += 2.17f;
						scriptUIPlay.imageSkillTimer[1].transform.parent.SetSiblingIndex(100);
						scriptUIPlay.animatorSkill[1].Play("skill ui (left)", 0, 0);
						player.throwingWeaponCue.Insert(player.throwingWeaponCue.Count - 1, new ThrowingWeaponCue(enemy.script.throwingWeaponCue[i].martialArt, enemy.actor.transform.position));
						player.throwingWeaponCue.Insert(player.throwingWeaponCue.Count - 1, new ThrowingWeaponCue(enemy.script.throwingWeaponCue[i].martialArt, enemy.actor.transform.position));
					}
				}

				if (enemy.script.throwingWeaponCue[i].martialArt == EnumMartialArt.Shuriken) {
					// Same skill pattern, with slot 2 for shuriken.
					if (PlayerSave.skillStars[2] > 0 && PlayGlobal.skillTimer[2] < 0 && SkillsCanBeUsed(EnumSkillName.NinjaStarAmmo, false)) {
						GameControl.control.godShuriken.SetActive(true);
						GameControl.control.SetAchievements(EnumAchievementType.UseSkills);

						if (UnityEngine.Random.Range(0, 5) == 0) {
							AudioManager.audioManager.Play("voice2 3");
						}

						if (PlayerSave.skillStars[2] == 1) {
							PlayGlobal.skillTimer[2] = GameControl.control.skillStats.timer[2].time1;
						}

						if (PlayerSave.skillStars[2] == 2) {
							PlayGlobal.skillTimer[2] = GameControl.control.skillStats.timer[2].time2;
						}

						if (PlayerSave.skillStars[2] == 3) {
							PlayGlobal.skillTimer[2] = GameControl.control.skillStats.timer[2].time3;
						}

						PlayGlobal.skillTimerMax[2] = PlayGlobal.skillTimer[2];
						PlayGlobal.skillTimer[2] += 2.17f;
						scriptUIPlay.imageSkillTimer[2].transform.parent.SetSiblingIndex(100);
						scriptUIPlay.animatorSkill[2].Play("skill ui (left)", 0, 0);
						player.throwingWeaponCue.Insert(player.throwingWeaponCue.Count - 1, new ThrowingWeaponCue(enemy.script.throwingWeaponCue[i].martialArt, enemy.actor.transform.position));
						player.throwingWeaponCue.Insert(player.throwingWeaponCue.Count - 1, new ThrowingWeaponCue(enemy.script.throwingWeaponCue[i].martialArt, enemy.actor.transform.position));
					}
				}

				if (enemy.script.throwingWeaponCue[i].martialArt == EnumMartialArt.Dagger) {
					// Same skill pattern, with slot 3 for daggers.
					if (PlayerSave.skillStars[3] > 0 && PlayGlobal.skillTimer[3] < 0 && SkillsCanBeUsed(EnumSkillName.DaggerAmmo, false)) {
						GameControl.control.godDagger.SetActive(true);
						GameControl.control.SetAchievements(EnumAchievementType.UseSkills);

						if (UnityEngine.Random.Range(0, 5) == 0) {
							AudioManager.audioManager.Play("voice2 4");
						}

						if (PlayerSave.skillStars[3] == 1) {
							PlayGlobal.skillTimer[3] = GameControl.control.skillStats.timer[3].time1;
						}

						if (PlayerSave.skillStars[3] == 2) {
							PlayGlobal.skillTimer[3] = GameControl.control.skillStats.timer[3].time2;
						}

						if (PlayerSave.skillStars[3] == 3) {
							PlayGlobal.skillTimer[3] = GameControl.control.skillStats.timer[3].time3;
						}

						PlayGlobal.skillTimerMax[3] = PlayGlobal.skillTimer[3];
						PlayGlobal.skillTimer[3] += 2.17f;
						scriptUIPlay.imageSkillTimer[3].transform.parent.SetSiblingIndex(100);
						scriptUIPlay.animatorSkill[3].Play("skill ui (left)", 0, 0);
						player.throwingWeaponCue.Insert(player.throwingWeaponCue.Count - 1, new ThrowingWeaponCue(enemy.script.throwingWeaponCue[i].martialArt, enemy.actor.transform.position));
						player.throwingWeaponCue.Insert(player.throwingWeaponCue.Count - 1, new ThrowingWeaponCue(enemy.script.throwingWeaponCue[i].martialArt, enemy.actor.transform.position));
					}
				}

				// The sniper delivery skill uses slot 4. It is armed by
				// skills.sniperRifleDelivering instead of the star and timer checks, is used up on
				// the first sniper cue and adds no extra cues. A SniperRifle cue can set off both
				// this and the gun ammo skill above. With a star count other than 1, 2 or 3,
				// skillTimer[4] keeps its earlier value before 2.17 is added.
				if (skills.sniperRifleDelivering && enemy.script.throwingWeaponCue[i].martialArt == EnumMartialArt.SniperRifle) {
					skills.sniperRifleDelivering = false;
					GameControl.control.godSniper.SetActive(true);
					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);

					if (UnityEngine.Random.Range(0, 5) == 0) {
						AudioManager.audioManager.Play("voice2 5");
					}

					if (PlayerSave.skillStars[4] == 1) {
						PlayGlobal.skillTimer[4] = GameControl.control.skillStats.timer[4].time1;
					}

					if (PlayerSave.skillStars[4] == 2) {
						PlayGlobal.skillTimer[4] = GameControl.control.skillStats.timer[4].time2;
					}

					if (PlayerSave.skillStars[4] == 3) {
						PlayGlobal.skillTimer[4] = GameControl.control.skillStats.timer[4].time3;
					}

					PlayGlobal.skillTimerMax[4] = PlayGlobal.skillTimer[4];
					PlayGlobal.skillTimer[4] += 2.17f;
					scriptUIPlay.imageSkillTimer[4].transform.parent.SetSiblingIndex(100);
					scriptUIPlay.animatorSkill[4].Play("skill ui (left)", 0, 0);
				}
			}
		}

		// Trims the queue to at most six by removing entries from the end, so the latest cues are
		// dropped first. With six or fewer nothing is removed.
		do {
			if (player.throwingWeaponCue.Count > 6) {
				player.throwingWeaponCue.RemoveAt(player.throwingWeaponCue.Count - 1);
			}

		} while (player.throwingWeaponCue.Count > 6);

		// The weapons now held as player cues are hidden on the enemy. Both enemy lists are then
		// cleared so the same cues cannot be taken again.
		for (int i = 0; i < enemy.script.attachedThrowingWeapons.Count; i++) {
			throwingWeaponList[enemy.script.attachedThrowingWeapons[i]].actor.SetActive(false);
		}

		enemy.script.attachedThrowingWeapons.Clear();
		enemy.script.throwingWeaponCue.Clear();

		// Acts only when the player is in ThrowReady or now holds cues. If a weapon is already in
		// the right hand, its slots are refreshed with ThrowingCueSlots. Otherwise, with cues
		// present, a throw is started and the animator's Throw Mode flag is set. Either way nudges
		// are cleared, enemies halt for 2 seconds and grabThrowingWeaponTimer becomes 0.1.
		if (player.action == EnumCharacterAction.ThrowReady || player.throwingWeaponCue.Count > 0) {
			if (hasFakeAttachedWeapon) {
				ThrowingCueSlots();
			}
			else if (player.throwingWeaponCue.Count > 0) {
				PlayerSetThrow();
				player.animator.SetBool("Throw Mode", true);
			}

			ClearNudge();
			HaltEnemies(2f);
			player.grabThrowingWeaponTimer = 0.1f;
		}
	}

	/// <summary>
	/// Runs one frame of player motion, in this order: attack checks, then the path motion and clip
	/// setting while curveMoveTime is positive. After that come hiding the bow, facing, the
	/// end-of-round pose and the DeathZone wall check.
	/// </summary>
	void PlayerMove () {
		//Attack
		if (player.action == EnumCharacterAction.ThrowingLeft || player.action == EnumCharacterAction.ThrowingRight) {
			PlayerThrowing(player.animatorInfo);
		}
		else if (player.action == EnumCharacterAction.MoveLeft || player.action == EnumCharacterAction.MoveRight) {
			PlayerHitEnemy();
		}

		// Weapon zone contact is checked every frame, whatever the action.
		PlayerHitWeaponZone();

		if (player.curveMoveTime > 0f) {
			// X before this frame's move; the GetHit pushback below uses its difference to the new
			// X.
			float playerX = player.actor.transform.position.x;

			// A miss counts down on scaled time, five times as fast in DeathZone, SawBlade and
			// Warlord rounds and twice as fast otherwise. Every other action counts down on
			// unscaled time, so a changed time scale does not slow it.
			if (player.action == EnumCharacterAction.Miss) {
				if (roundMod == EnumRoundMod.DeathZone || roundMod == EnumRoundMod.SawBlade || roundMod == EnumRoundMod.Warlord) {
					player.curveMoveTime -= Time.deltaTime * 5f;
				}
				else {
					player.curveMoveTime -= Time.deltaTime * 2f;
				}
			}
			else {
				player.curveMoveTime -= Time.unscaledDeltaTime;
			}

			// On expiry the time is clamped to 0 and the rest of this block still runs once. The
			// ratio curveMoveTime / curveMoveTimeMax is then 0, so the player lands exactly on
			// curveEnd.
			if (player.curveMoveTime <= 0f) {
				player.curveMoveTime = 0f;

				if (player.action == EnumCharacterAction.GetHit) {
					PlayerRecoverFromHit();
				}

				if (player.action == EnumCharacterAction.Miss) {
					player.action = EnumCharacterAction.None;
				}
			}

			//Animate
			if (player.action == EnumCharacterAction.Miss) {
				// The ratio t = curveMoveTime / curveMoveTimeMax is clamped to 0.5..1 and remapped
				// to 0..1, so the slide plays through in the first half of the miss and then holds
				// its last frame. For t = 0.75 the remap gives 0.5, and the clip plays at 0.5.
				if (roundMod == EnumRoundMod.DeathZone || roundMod == EnumRoundMod.SawBlade || roundMod == EnumRoundMod.Warlord) {
					player.animator.Play("slide", 0, Mathf.Lerp(1f, 0f, (Mathf.Clamp(player.curveMoveTime / player.curveMoveTimeMax, 0.5f, 1f) - 0.5f) / (1f - 0.5f)));
				}
				else if (specialType != EnumSpecialType.SpecialRunRound) {
					// Otherwise the attack clip runs from 0 when the miss starts up to hitPercent
					// as t falls to 0.
					player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(player.attackStats.hitPercent, 0f, player.curveMoveTime / player.curveMoveTimeMax));
				}
			}
			else if (player.targetFound == EnumTargetFound.WeaponZone) {
				// Reach progress is the share of the path already covered. Both lengths are cut by
				// 0.3, and the remaining part is floored at 0. For a 3.3 path with the zone 1.8
				// away, 1.5 / 3 gives a clip time of 0.5. A zero-length path plays the last frame
				// instead of dividing by zero.
				float strideDistance = Mathf.Abs(player.curveStart - player.curveEnd) - 0.3f;
				float strideRemaining = Mathf.Abs(player.actor.transform.position.x - weaponZoneList[player.targetNumber].actor.transform.position.x) - 0.3f;

				if (strideRemaining < 0f) {
					strideRemaining = 0f;
				}

				if (strideDistance == 0f) {
					player.animator.Play("Reach", 0, 1f);
				}
				else {
					player.animator.Play("Reach", 0, Mathf.Lerp(1f, 0f, strideRemaining / strideDistance));
				}
			}
			else if (!player.swapAnimated && player.targetFound == EnumTargetFound.Enemy && !enemyList[player.targetNumber].script.isDead && enemyList[player.targetNumber].actor.activeSelf && player.enemyReaction != EnumEnemyReaction.Attack) {
				if (player.action == EnumCharacterAction.MoveLeft || player.action == EnumCharacterAction.MoveRight || (player.action == EnumCharacterAction.BrawlerAttack && player.clash)) {
					// Both the full and the remaining distance are cut by 0.6 and limited to 2, so
					// the clip only moves over the last 2 units of approach.
					float strideDistance = Mathf.Abs(player.curveStart - player.curveEnd) - 0.6f;

					if (strideDistance > 2f) {
						strideDistance = 2f;
					}

					float strideRemaining = Mathf.Abs(player.actor.transform.position.x - enemyList[player.targetNumber].actor.transform.position.x) - 0.6f;

					strideRemaining = Mathf.Clamp(strideRemaining, 0f, 2f);

					if (player.action == EnumCharacterAction.BrawlerAttack && player.clash) {
						// In a brawler clash the full distance comes from the enemy's path
						// instead, and that value is not capped at 2.
						strideDistance = Mathf.Abs(enemyList[player.targetNumber].script.curveStart - enemyList[player.targetNumber].script.curveEnd) - 0.6f;
					}

					// A ClawAndSteel attack within 2 units may become a prop attack. Every active,
					// non-weapon prop at the Active stage is scanned. Any breakable piece with
					// prop attacks whose face collider strictly spans the player's X sets
					// propStats. The scan does not stop at a match, so the last matching piece
					// decides.
					if (!player.propStats.active && player.propAttackPossible == true && player.attackType == EnumAttackType.ClawAndSteel) {
						if (Mathf.Abs(player.actor.transform.position.x - enemyList[player.targetNumber].actor.transform.position.x) < 2f) {
							Vector2 colliderMin;
							Vector2 colliderMax;
							float playerPosition = player.actor.transform.position.x;

							for (int i = 0; i < propList.Count; i++) {
								if (propList[i].actor.activeSelf) {
									if (propList[i].script.stage == EnumPropStage.Active) {
										if (!propList[i].script.isWeapon) {
											for (int geo = 0; geo < propList[i].script.scriptBreakable.Length; geo++) {
												colliderMin = new Vector2(propList[i].script.scriptBreakable[geo].faceColliderBox.bounds.min.x, propList[i].script.scriptBreakable[geo].faceColliderBox.bounds.min.y);
												colliderMax = new Vector2(propList[i].script.scriptBreakable[geo].faceColliderBox.bounds.max.x, propList[i].script.scriptBreakable[geo].faceColliderBox.bounds.max.y);

												if (propList[i].script.scriptBreakable[geo].propAttack.Length > 0 && playerPosition > colliderMin.x && playerPosition < colliderMax.x) {
													player.propStats.active = true;
													// The attack name is drawn at random from the
													// piece's propAttack list; the int overload of
													// Random.Range never returns the length.
													player.propStats.name = propList[i].script.scriptBreakable[geo].propAttack[UnityEngine.Random.Range(0, propList[i].script.scriptBreakable[geo].propAttack.Length)];
													player.propStats.height = propList[i].script.scriptBreakable[geo].height;
													player.propStats.scriptBreakable = propList[i].script.scriptBreakable[geo];
													propList[i].script.tilted = true;
													propList[i].script.rotationTimer = 1f;
													propList[i].script.originalRotation = propList[i].script.transform.rotation;

													// The prop tilts 10 degrees one way or the other
													// depending on whether the player's rotation target
													// is above 90. The tilt runs from the saved rotation
													// with a rotationTimer of 1.
													if (player.transformRotateTarget > 90f) {
														propList[i].script.targetRotation = Quaternion.Euler(0f, 0f, 10f);
													}
													else {
														propList[i].script.targetRotation = Quaternion.Euler(0f, 0f, -10f);
													}

													// Attack stats switch to the entry whose name
													// matches the chosen prop attack; with no match the
													// current stats stay.
													for (int index = 0; index < scriptPlayStats.attackStats.Length; index++) {
														if (scriptPlayStats.attackStats[index].name == player.propStats.name) {
															PlayerAssignAttackStats(index);
															break;
														}
													}

													// Retargets the first active hit impact that follows
													// something onto the player's contact point.
													for (int index = 0; index < impactList.Count; index++) {
														if (impactList[index].actor.activeSelf && impactList[index].script.impactAction == EnumImpactAction.Hit && impactList[index].script.followTarget != null) {
															impactList[index].script.followTarget = player.transformContactPoint;
															break;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}

					// A zero distance plays the last frame, avoiding division by zero.
					if (strideDistance == 0f) {
						if (player.propStats.active) {
							player.animator.Play(player.propStats.name, 0, 1f);
						}
						else {
							player.animator.Play(player.attackAnimationName, 0, 1f);
						}
					}
					else {
						if (player.propStats.active) {
							player.animator.Play(player.propStats.name, 0, Mathf.Lerp(1f, 0f, strideRemaining / strideDistance));
						}
						else if (player.enemyReaction == EnumEnemyReaction.Clash) {
							player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(1f, 0f, strideRemaining / strideDistance));
						}
						else {
							// lerp(hitPercent, 0, x) equals hitPercent * (1 - x), with x the
							// fourth root of the remaining share, so the clip stays near its start
							// and then rushes to hitPercent up close. With half left, x = 0.84,
							// giving 16% of hitPercent; with 1/16 left, x = 0.5, giving 50%. If
							// the full distance is negative (start and end under 0.6 apart),
							// Mathf.Pow returns NaN and the linear form is used.
							float appliedAttackTime = Mathf.Lerp(player.attackStats.hitPercent, 0f, Mathf.Pow(strideRemaining / strideDistance, 0.25f));

							if (float.IsNaN(appliedAttackTime)) {
								player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(player.attackStats.hitPercent, 0f, strideRemaining / strideDistance));
							}
							else {
								player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(player.attackStats.hitPercent, 0f, Mathf.Pow(strideRemaining / strideDistance, 0.25f)));
							}
						}
					}
				}
			}

			// The target enemy's attack clip is set by the same distance when it attacks or
			// clashes. This is skipped while the enemy is nudged back, in brawl no-swap mode, or
			// when its animator object is inactive.
			if (!enemyList[player.targetNumber].script.nudgeReverse) {
				if (!brawl.active || !GameControl.control.brawlStats.noSwapMode) {
					if (enemyList[player.targetNumber].script.animator.gameObject.activeInHierarchy) {
						if (player.enemyReaction == EnumEnemyReaction.Attack || player.enemyReaction == EnumEnemyReaction.Clash) {
							if (player.swapType != EnumSwapType.No) {
								float strideDistance;

								// When the player's own path has zero length, the enemy's path
								// gives the full distance.
								if (player.curveStart == player.curveEnd) {
									strideDistance = Mathf.Abs(enemyList[player.targetNumber].script.curveStart - enemyList[player.targetNumber].script.curveEnd) - 0.6f;
								}
								else {
									strideDistance = Mathf.Abs(player.curveStart - player.curveEnd) - 0.6f;
								}

								float strideRemaining = Mathf.Abs(player.actor.transform.position.x - enemyList[player.targetNumber].actor.transform.position.x) - 0.6f;

								if (strideRemaining < 0f) {
									strideRemaining = 0f;
								}

								if (strideDistance == 0f) {
									enemyList[player.targetNumber].script.animator.Play(enemyList[player.targetNumber].script.attackAnimationName, 0, 1f);
								}
								else {
									// A swapping enemy's clip only moves from 0 to 0.25 over the
									// approach.
									if (enemyList[player.targetNumber].script.isSwapping) {
										enemyList[player.targetNumber].script.animator.Play(enemyList[player.targetNumber].script.attackAnimationName, 0, Mathf.Lerp(0.25f, 0f, strideRemaining / strideDistance));
									}
									else {
										// Same fourth-root easing and NaN fallback as the player's
										// attack clip.
										float appliedAttackTime = Mathf.Lerp(enemyList[player.targetNumber].script.attackStats.hitPercent, 0f, Mathf.Pow(strideRemaining / strideDistance, 0.25f));

										if (float.IsNaN(appliedAttackTime)) {
											enemyList[player.targetNumber].script.animator.Play(enemyList[player.targetNumber].script.attackAnimationName, 0, Mathf.Lerp(enemyList[player.targetNumber].script.attackStats.hitPercent, 0f, strideRemaining / strideDistance));
										}
										else {
											enemyList[player.targetNumber].script.animator.Play(enemyList[player.targetNumber].script.attackAnimationName, 0, appliedAttackTime);
										}
									}
								}
							}
							else {
								float strideDistance;
								float strideRemaining = Mathf.Abs(player.actor.transform.position.x - enemyList[player.targetNumber].actor.transform.position.x) - 0.6f;

								if (strideRemaining < 0f) {
									strideRemaining = 0f;
								}

								// Without a swap the player's own path sets the full distance, and
								// a clash plays the enemy's clip linearly from 0 to 1.
								strideDistance = Mathf.Abs(player.curveStart - player.curveEnd) - 0.6f;

								if (strideDistance == 0f) {
									enemyList[player.targetNumber].script.animator.Play(enemyList[player.targetNumber].script.attackAnimationName, 0, 1f);
								}
								else {
									if (player.enemyReaction == EnumEnemyReaction.Clash) {
										enemyList[player.targetNumber].script.animator.Play(enemyList[player.targetNumber].script.attackAnimationName, 0, Mathf.Lerp(1f, 0f, strideRemaining / strideDistance));
									}
									else {
										float appliedAttackTime = Mathf.Lerp(enemyList[player.targetNumber].script.attackStats.hitPercent, 0f, Mathf.Pow(strideRemaining / strideDistance, 0.25f));

										if (float.IsNaN(appliedAttackTime)) {
											enemyList[player.targetNumber].script.animator.Play(enemyList[player.targetNumber].script.attackAnimationName, 0, Mathf.Lerp(enemyList[player.targetNumber].script.attackStats.hitPercent, 0f, strideRemaining / strideDistance));
										}
										else {
											enemyList[player.targetNumber].script.animator.Play(enemyList[player.targetNumber].script.attackAnimationName, 0, appliedAttackTime);
										}
									}
								}
							}
						}
					}
				}
			}

			// A miss covers its whole path in the first half of its time and then stays on
			// curveEnd, using the same remap as the slide clip.
			if (player.action == EnumCharacterAction.Miss) {
				player.actor.transform.position = new Vector3(Mathf.Lerp(player.curveEnd, player.curveStart, (Mathf.Clamp(player.curveMoveTime / player.curveMoveTimeMax, 0.5f, 1f) - 0.5f) / (1f - 0.5f)), player.actor.transform.position.y, player.actor.transform.position.z);
			}
			else {
				if (specialType == EnumSpecialType.SpecialMiniFight) {
					// Other actions ease out: position = curveEnd + (curveStart - curveEnd) *
					// t^power, with t falling from 1 to 0. With power 2, t = 0.5 gives 0.25, so
					// three quarters of the path is covered at half the time. Mini fights fix the
					// power at 2; otherwise curveStats.curvePower is used.
					player.actor.transform.position = new Vector3(Mathf.Lerp(player.curveEnd, player.curveStart, Mathf.Pow(player.curveMoveTime / player.curveMoveTimeMax, 2f)), player.actor.transform.position.y, player.actor.transform.position.z);
				}
				else {
					player.actor.transform.position = new Vector3(Mathf.Lerp(player.curveEnd, player.curveStart, Mathf.Pow(player.curveMoveTime / player.curveMoveTimeMax, scriptPlayStats.curveStats.curvePower)), player.actor.transform.position.y, player.actor.transform.position.z);
				}
			}

			if (player.action == EnumCharacterAction.GetHit) {
				float playerNewX = player.actor.transform.position.x;

				//Enemies from behind is extruded to behind more than front. Because player is asset flipped, meaning rotation 180 is facing left.
				if (player.curveEnd > player.curveStart) {
					// Moving right while the rotation target is above 90, every live, active enemy
					// to the player's right other than BallOfDeath is shifted right by 1.5 times
					// the player's move this frame. A 0.2 step pushes them 0.3.
					if (player.transformRotateTarget > 90f) {
						for (int i = 0; i < enemyList.Count; i++) {
							if (enemyList[i].actor.activeSelf) {
								if (!enemyList[i].script.isDead) {
									if (enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath) {
										if (enemyList[i].actor.transform.position.x > player.actor.transform.position.x) {
											enemyList[i].actor.transform.position = new Vector3(enemyList[i].actor.transform.position.x + (playerNewX - playerX) * 1.5f, enemyList[i].actor.transform.position.y, enemyList[i].actor.transform.position.z);
										}
									}
								}
							}
						}
					}
				}

				if (player.curveEnd < player.curveStart) {
					// Mirror case: moving left with the rotation target below 90 pushes enemies on
					// the player's left further left by the same factor.
					if (player.transformRotateTarget < 90f) {
						for (int i = 0; i < enemyList.Count; i++) {
							if (enemyList[i].actor.activeSelf) {
								if (!enemyList[i].script.isDead) {
									if (enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath) {
										if (enemyList[i].actor.transform.position.x < player.actor.transform.position.x) {
											enemyList[i].actor.transform.position = new Vector3(enemyList[i].actor.transform.position.x - (playerX - playerNewX) * 1.5f, enemyList[i].actor.transform.position.y, enemyList[i].actor.transform.position.z);
										}
									}
								}
							}
						}
					}
				}
			}

			// Called on every frame that the path motion runs.
			PlayerCancelAttack();
		}

		// The bow is hidden once the player is back in idle and out of Throw Mode.
		if (player.bowStats.bow.activeSelf && player.animator.GetBool("Throw Mode") == false && player.animatorInfo.IsName("idle")) {
			player.bowStats.bow.SetActive(false);
		}

		if (specialType != EnumSpecialType.SpecialRunRound) {
			PlayerRotateAndFaceEnemy(player.animatorInfo);
		}

		// After a won round, once the current state's normalized time passes 1, the layer is
		// played with an empty state name at normalized time 1.
		if (roundOver == true && roundWon == true && player.animatorInfo.normalizedTime > 1f) {
			player.animator.Play(string.Empty, 0, 1f);
		}

		// Level data comes in groups of fifty: level 123 reads group 2, entry 23. Passing
		// distanceFromCenter on either side kills the player, with the death position pushed one
		// unit further out. A hit sound, blood and a banner follow.
		if (roundMod == EnumRoundMod.DeathZone) {
			if (player.actor.transform.position.x < -GameControl.control.levelDataGroup[level / 50].levelData[level % 50].modStats.distanceFromCenter) {
				PlayerDie(player.actor.transform.position.x - 1f);
				AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit);
				AudioManager.audioManager.Play("weapon light sword");
				CreateBloodEmitter(player.transformHeadCenter, 0f, true);
				CreateMomentBanner("the wall kills instantly", 200, Color.red, 2f, false, false, 1f);
			}

			if (player.actor.transform.position.x > GameControl.control.levelDataGroup[level / 50].levelData[level % 50].modStats.distanceFromCenter) {
				PlayerDie(player.actor.transform.position.x + 1f);
				AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit);
				AudioManager.audioManager.Play("weapon light sword");
				CreateBloodEmitter(player.transformHeadCenter, 0f, true);
				CreateMomentBanner("the wall kills instantly", 200, Color.red, 2f, false, false, 1f);
			}
		}
	}
}
