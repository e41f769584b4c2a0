/*
 * Resolves the player's contact with enemies and weapon pickup zones. PlayerHitEnemy scans
 * enemyList for the first live enemy within reach in the player's direction of travel. It turns
 * both fighters to face each other, keeps them 0.6 apart and sets the hit pose, then deflects a
 * ball enemy, kills, starts a brawl, or uses up one combo step. PlayerHitWeaponZone does a similar
 * scan of weaponZoneList, sets the target martial art, calls PlayerPickupWeapon and, for racks,
 * queues extra random styles. PlayerKillEnemy picks boss handling, a follow-up combo, a special
 * coroutine or an ordinary death with its impacts, audio, camera shake and blood. Each scan
 * handles at most one entry per call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using TMPro;
using Rewired;

public partial class ScriptMain : MonoBehaviour
{
	/// <summary>
	/// Called when the player's attack may connect; the player and enemy state it reads (action,
	/// zone, comboString, brawl, specialType) is shared with the other methods here.
	/// </summary>
	private void PlayerHitEnemy()
	{
		// Entries are checked in list order, and the first one that qualifies ends the loop, so
		// when several enemies overlap only one is handled per call.
		for(int a = 0; a < enemyList.Count; a++)
		{
			if(enemyList[a].actor != null)
			{
				if((enemyList[a].actor.activeSelf) && (enemyList[a].script.isDead == false))
				{
					// Reach test that uses 0.3 half-widths on each side. A hit needs the player
					// moving toward the enemy's zone with the edges overlapping. Example: the
					// player moves right at x=2.0 toward a right-zone enemy at 2.5, and 2.3 > 2.2
					// is a hit; with the enemy at 2.7, 2.3 > 2.4 fails. The loop skips the enemy
					// only if neither the right test nor the left test passes.
					if(!((player.action == EnumCharacterAction.MoveRight) && (enemyList[a].script.zone == EnumZone.Right) && ((player.actor.transform.position.x + 0.3f) > (enemyList[a].actor.transform.position.x - 0.3f))))
					{
						if(!((player.action == EnumCharacterAction.MoveLeft) && (enemyList[a].script.zone == EnumZone.Left) && ((player.actor.transform.position.x - 0.3f) < (enemyList[a].actor.transform.position.x + 0.3f))))
						{
							continue;
						}
					}

					WeaponHitCounterDown();

					// The tornado kick count goes up by one for each landed hit while tornadoKick
					// is set, and the UI text is refreshed from the new total.
					if(tornadoKick == true)
					{
						player.tornadoKickCounter++;

						GameControl.control.SetAchievements(EnumAchievementType.TornadoKick);

						scriptUIPlay.textTornadoKickCounter.text = player.tornadoKickCounter.ToString();
					}

					// Clearing action and curveMoveTime stops the player's current move at the
					// point of contact.
					player.mirrorTimer = 0.0f;
					player.curveMoveTime = 0.0f;
					player.noWeaponTrail = false;
					player.action = EnumCharacterAction.None;

					if((player.twirlCurveLeft != EnumTwirlCurve.None) || (player.twirlCurveRight != EnumTwirlCurve.None))
					{
						player.twirlTimer = 1.0f;
					}

					// Sets the facing at once through the rotation below: 180 when the enemy is in
					// the left zone, 0 otherwise.
					if(enemyList[a].script.zone == EnumZone.Left)
					{
						player.transformRotateTarget = 180.0f;
					}
					else
					{
						player.transformRotateTarget = 0.0f;
					}

					player.transformRotate.rotation = Quaternion.Euler(0.0f, player.transformRotateTarget, 0.0f);

					PropKill(enemyList[a]);

					enemyList[a].script.curveMoveTime = 0.0f;

					// Keeps a minimum gap of 0.6. Example: the player is at x=5 and a left-zone
					// enemy at 4.7, a gap of 0.3, so the enemy is moved to 4.4.
					if(enemyList[a].script.zone == EnumZone.Left)
					{
						if((player.actor.transform.position.x - enemyList[a].actor.transform.position.x) < 0.6f)
						{
							enemyList[a].actor.transform.position = new Vector3((player.actor.transform.position.x - 0.6f), enemyList[a].actor.transform.position.y, enemyList[a].actor.transform.position.z);
						}

						// Grabs and spin, backflip and cartwheel swaps leave the enemy's existing
						// rotation target in place; other attacks turn it to face the player.
						if((player.attackType != EnumAttackType.Grab) && (player.swapType != EnumSwapType.Spin) && (player.swapType != EnumSwapType.Backflip) && (player.swapType != EnumSwapType.Cartwheel))
						{
							enemyList[a].script.transformRotateTarget = 0.0f;
						}
					}

					if(enemyList[a].script.zone == EnumZone.Right)
					{
						if((enemyList[a].actor.transform.position.x - player.actor.transform.position.x) < 0.6f)
						{
							enemyList[a].actor.transform.position = new Vector3((player.actor.transform.position.x + 0.6f), enemyList[a].actor.transform.position.y, enemyList[a].actor.transform.position.z);
						}

						if((player.attackType != EnumAttackType.Grab) && (player.swapType != EnumSwapType.Spin) && (player.swapType != EnumSwapType.Backflip) && (player.swapType != EnumSwapType.Cartwheel))
						{
							enemyList[a].script.transformRotateTarget = 180.0f;
						}
					}

					// Applied in every case, using the target as it now stands, so an unchanged
					// target is simply re-applied.
					enemyList[a].script.transformRotate.rotation = Quaternion.Euler(0.0f, enemyList[a].script.transformRotateTarget, 0.0f);



					// The hit pose is set only outside throw mode, and only when the reaction's
					// enum name lacks "Attack" or the attack is a counter. Prop animations jump to
					// their end (1.0); other attacks jump to attackStats.hitPercent.
					if(player.animator.GetBool("Throw Mode") == false)
					{
						if((player.enemyReaction.ToString().Contains("Attack") == false) || (player.attackType == EnumAttackType.CounterAttack))
						{
							if(player.swapAnimated == false)
							{
								if(player.propStats.active == true)
								{
									player.animator.Play(player.propStats.name, 0, 1.0f);
								}
								else
								{
									if(player.clash == false)
									{
										player.animator.Play(player.attackAnimationName, 0, player.attackStats.hitPercent);
									}
									else
									{
										// A clash uses up the flag instead of posing the player.
										// The sparks sit 0.3 from the player toward the current
										// target, enemyList[player.targetNumber], and 0.8 above
										// the ground.
										player.clash = false;

										CreateImpact(EnumImpactName.Sparks, EnumImpactAction.WorldPosition, null, 360.0f, new Vector2((player.actor.transform.position.x - (0.3f * Mathf.Sign(player.actor.transform.position.x - enemyList[player.targetNumber].actor.transform.position.x))), (PlayGlobal.groundY + 0.8f)), false, 0, new Color());

										if(GameControl.control.optionSettings.noCameraShake == false)
										{
											setAnimator.Play("Camera Shake VD", 1, 0.0f);
										}

										// The enemy's attack animation is sent to its last frame,
										// but only when its animator object is active in the
										// hierarchy.
										if(enemyList[a].script.animator.gameObject.activeInHierarchy == true)
										{
											enemyList[a].script.animator.Play(enemyList[a].script.attackAnimationName, 0, 1.0f);
										}
									}
								}
							}
						}
					}





					// Ball enemies are not damaged; their direction is turned away from the
					// player. Example: a ball moving left at x=6 with the player at x=4 becomes
					// MoveRight, and the second check then leaves it alone because 6 is not below
					// 4.
					if(enemyList[a].script.specialEnemy == EnumSpecialEnemy.BallOfDeath)
					{
						if(enemyList[a].script.action == EnumCharacterAction.MoveLeft)
						{
							if(enemyList[a].actor.transform.position.x > player.actor.transform.position.x)
							{
								enemyList[a].script.action = EnumCharacterAction.MoveRight;
							}
						}

						if(enemyList[a].script.action == EnumCharacterAction.MoveRight)
						{
							if(enemyList[a].actor.transform.position.x < player.actor.transform.position.x)
							{
								enemyList[a].script.action = EnumCharacterAction.MoveLeft;
							}
						}
							


						enemyList[a].script.scriptBallOfDeath.animator.Play("fly", 0, 0.0f);
						enemyList[a].script.ballOfDeathFast = true;
						enemyList[a].script.scriptBallOfDeath.animator.Play("flash", 1, 0.0f);
						AudioManager.audioManager.Play("player hit ball", 1.0f, false, false, -1, 0);
					}
					else
					{
						if(player.enemyReaction == EnumEnemyReaction.BrawlAttack)
						{
							enemyList[a].script.GetHit();
						}
						else
						{
							// Kill check, skipped in SpecialMiniFight. Death comes from an
							// instant-kill weapon on a normal enemy, the last combo entry on a
							// normal enemy or a boss, or the last entry on a brawler during an
							// active brawl. The break leaves the loop at once.
							if(specialType != EnumSpecialType.SpecialMiniFight)
							{
								if(((player.scriptWeaponDropRight != null) && (player.scriptWeaponDropRight.weaponStats.instantKill == true) && (enemyList[a].script.isBrawler == false) && (enemyList[a].script.isBoss == false)) || ((enemyList[a].script.comboString.Count == 1) && (enemyList[a].script.isBrawler == false) && (enemyList[a].script.isBoss == false)) || ((enemyList[a].script.comboString.Count == 1) && (enemyList[a].script.isBrawler == true) && (brawl.active == true)) || ((enemyList[a].script.comboString.Count == 1) && (enemyList[a].script.isBoss == true)))
								{
									PlayerKillEnemy(enemyList[a]);

									break;
								}
							}

							// Hitting a brawler outside a brawl and outside any special starts a
							// brawl instead of using up a combo entry.
							if((enemyList[a].script.isBrawler == true) && (brawl.active == false) && (specialType == EnumSpecialType.SpecialNone))
							{
								BrawlStart(enemyList[a], true);
							}
							else
							{
								if(brawl.active == true)
								{
									// During a brawl, two equal leading entries mean GetHit, and
									// different ones mean Swap. Reading index 1 needs at least two
									// entries; outside SpecialMiniFight a single remaining entry
									// is taken by the kill check above.
									if((GameControl.control.brawlStats.noSwapMode == true) || (enemyList[a].script.comboString[0] == enemyList[a].script.comboString[1]))
									{
										enemyList[a].script.GetHit();
									}
									else
									{
										enemyList[a].script.Swap();
									}

									BrawlRemoveTap();

									enemyList[a].script.comboString.RemoveAt(0);
								}
								else
								{
									// Outside a brawl, "o" means hit and "x" means swap; any other
									// token does neither. In SpecialMiniFight the entry is not
									// removed, so the same token applies again on the next hit.
									if(enemyList[a].script.comboString[0] == "o")
									{
										enemyList[a].script.GetHit();
									}
									else if(enemyList[a].script.comboString[0] == "x")
									{
										enemyList[a].script.Swap();
									}

									if(specialType != EnumSpecialType.SpecialMiniFight)
									{
										enemyList[a].script.comboString.RemoveAt(0);

										enemyList[a].script.scriptTrigger.UpdateCombo(enemyList[a].script.zone);
									}
								}
							}
						}
					}

					// Reached after any enemy that qualified, so a hit never passes through to a
					// second enemy.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Applies the first active weapon zone the player has reached, switching the player's style
	/// and handling weapon racks.
	/// </summary>
	public void PlayerHitWeaponZone()
	{
		for(int a = 0; a < weaponZoneList.Count; a++)
		{
			if(weaponZoneList[a].actor.activeSelf)
			{
				// Zones at y of -100 or below are ignored even when active.
				if(weaponZoneList[a].actor.transform.position.y > -100)
				{
					// Unlike enemies, zones do not check the player's direction. The player's 0.3
					// edge only has to pass the zone's x. Example: a right zone at x=3 and the
					// player at 2.8 give 3.1 > 3, so it triggers.
					if(!((weaponZoneList[a].script.zone == EnumZone.Right) && ((player.actor.transform.position.x + 0.3f) > weaponZoneList[a].actor.transform.position.x)))
					{
						if(!((weaponZoneList[a].script.zone == EnumZone.Left) && ((player.actor.transform.position.x - 0.3f) < weaponZoneList[a].actor.transform.position.x)))
						{
							continue;
						}
					}

					if((weaponZoneList[a].script.weaponStats.instantKill == true))
					{
						DeactivateWeaponZones(weaponZoneList[a].script, false);
					}

					// Prop-linked zones set the style to Prop, queue the prop pickup and show a
					// banner named after the prop. Other zones take the weapon's martial art and
					// play its hit sound.
					if(weaponZoneList[a].script.linkedProp != null)
					{
						player.martialArtStyleTarget = EnumMartialArt.Prop;

						weaponZoneList[a].script.linkedProp.CuePickup();

						CreateMomentBanner("prop/" + weaponZoneList[a].script.linkedProp.propName, 200.0f, weaponZoneList[a].script.linkedProp.color, 2.0f, false, false, 1.0f);
					}
					else
					{
						player.martialArtStyleTarget = weaponZoneList[a].script.weaponStats.martialArt;

						AudioManager.audioManager.Hit(player.martialArtStyleTarget, EnumMartialArt.GetHit, true, false, false, false);
					}

					// Runs after martialArtStyleTarget is set, because PlayerPickupWeapon checks
					// it for Chainsaw.
					PlayerPickupWeapon();



					// A zone with a weapons count is a rack. The loop starts at 1, so weapons=3
					// adds two random styles to weaponDropCue. Each style differs from the one
					// before it, and the first is compared with the zone's own style. The do/while
					// needs multiWeaponList to hold at least one other style.
					if(weaponZoneList[a].script.weapons > 0)
					{
						EnumMartialArt previousMartialArt = weaponZoneList[a].script.weaponStats.martialArt;

						for(int b = 1; b < weaponZoneList[a].script.weapons; b++) //! Skill weapon addition.
						{
							EnumMartialArt martialArt;

							do
							{
								martialArt = multiWeaponList[Random.Range(0, multiWeaponList.Count)];
							}
							while(martialArt == previousMartialArt);

							previousMartialArt = martialArt;

							player.weaponDropCue.Add(martialArt);
						}

						// Fills the rack display, shows a banner with the count and turns off all
						// prop weapons.
						WeaponFillRack();

						weaponRackAnimator.Play("On", 0, 0.0f);

						CreateMomentBanner("banner/weapon rack", 200.0f, Color.black, 2.0f, false, false, 1.0f, string.Empty, " " + weaponZoneList[a].script.weapons);

						DeactivateAllPropWeapons();



						// Runs only on the first rack pickup while skills.weaponRackPickedUp is
						// false. Random.Range(0, 5) picks from 0 to 4, so the voice plays one time
						// in five. Skill slot 14's timer comes from the star level, 1 to 3; other
						// levels keep the previous value.
						if(skills.weaponRackPickedUp == false)
						{
							skills.weaponRackPickedUp = true;

							GameControl.control.godWeaponRack.SetActive(true);

							GameControl.control.SetAchievements(EnumAchievementType.UseSkills);

							if(Random.Range(0, 5) == 0)
							{
								AudioManager.audioManager.Play("voice2 15", 1.0f, false, false, -1, 0);
							}

							if(PlayerSave.skillStars[14] == 1)
							{
								PlayGlobal.skillTimer[14] = GameControl.control.skillStats.timer[14].time1;
							}

							if(PlayerSave.skillStars[14] == 2)
							{
								PlayGlobal.skillTimer[14] = GameControl.control.skillStats.timer[14].time2;
							}

							if(PlayerSave.skillStars[14] == 3)
							{
								PlayGlobal.skillTimer[14] = GameControl.control.skillStats.timer[14].time3;
							}

							// The max is recorded before the 2.17 bonus is added. Example:
							// time2=10 gives max 10 and timer 12.17.
							PlayGlobal.skillTimerMax[14] = PlayGlobal.skillTimer[14];

							PlayGlobal.skillTimer[14] += 2.17f;

							scriptUIPlay.imageSkillTimer[14].transform.parent.SetSiblingIndex(100);

							scriptUIPlay.animatorSkill[14].Play("skill ui (right)", 0, 0.0f);
						}
					}
					else
					{
						// Ordinary weapon zones set weaponHitCounter to 15 instead of queuing rack
						// weapons.
						player.weaponHitCounter = 15;
					}

					// The zone is hidden once used, and the loop stops at this first pickup.
					weaponZoneList[a].actor.SetActive(false);



					break;
				}
			}
		}
	}

	/// <summary>
	/// Settles the player after a pickup. In SpecialRunRound the movement is always reset and a
	/// walk type assigned. Elsewhere the full reset, with nudge clear, enemy halt and bar increase,
	/// runs only outside throw mode when the player was targeting a weapon zone or was already
	/// idle.
	/// </summary>
	public void PlayerPickupWeapon()
	{
		if(specialType != EnumSpecialType.SpecialRunRound)
		{
			if((player.animator.GetBool("Throw Mode") == false) && ((player.targetFound == EnumTargetFound.WeaponZone) || (player.action == EnumCharacterAction.None)))
			{
				Idle(null, true);

				player.curveMoveTime = 0.0f;
				player.action = EnumCharacterAction.None;
				player.targetFound = EnumTargetFound.None;
				
				ClearNudge();

				HaltEnemies(2.0f);

				BarIncrease("bar increase (small)");
			}
			else
			{
				Idle(null, false);
			}
		}
		else
		{
			Idle(null, false);

			player.curveMoveTime = 0.0f;
			player.action = EnumCharacterAction.None;
			player.targetFound = EnumTargetFound.None;

			RunRoundAssignWalkType();
		}

		if(player.martialArtStyleTarget == EnumMartialArt.Chainsaw)
		{
			AudioManager.audioManager.Play("chainsaw hum", 1.0f, true, false, -1, 0);
			AudioManager.audioManager.Play("evil laugh", 1.0f, false, false, -1, 0);
		}
	}

	/// <summary>
	/// Chooses the kill outcome in priority order: boss, then a follow-up combo, then a special
	/// coroutine, then an ordinary death. SpecialWindmill bypasses the first three.
	/// </summary>
	public void PlayerKillEnemy(EnemyList enemy)
	{
		if(enemy.script.fightMe == true)
		{
			scriptUIPlay.textTwitchWinLose.text = enemy.script.textSign.text + " defeated";

			scriptUIPlay.gameobjectTwitchWinLose.SetActive(true);

			scriptUIPlay.animatorTwitchWinLose.Play("twitch win lose", 0, 0.0f);
		}

		if((enemy.script.isBoss == true) && (specialType != EnumSpecialType.SpecialWindmill))
		{
			BossEnemyKilled(enemy);
		}
		else
		{
			// An enemy with a second combo gets that combo instead of dying, unless the right-hand
			// drop weapon is instant-kill.
			if((enemy.script.combo2 != EnumCombo.NONE) && (specialType != EnumSpecialType.SpecialWindmill) && ((player.scriptWeaponDropRight == null) || (player.scriptWeaponDropRight.weaponStats.instantKill == false)))
			{
				EnemyCreateCombo(enemy.script.combo2, enemy, true);
			}
			else
			{



				if((enemy.script.mySpecialType != EnumSpecialType.None) && (specialType != EnumSpecialType.SpecialWindmill) && (enemy.script.hadASpecialStruggle == false))
				{
					// The coroutine is started by the name of the enum value, with the enemy's
					// pool number. It runs only if this enemy has not already had its special
					// struggle.
					StartCoroutine(enemy.script.mySpecialType.ToString(), enemy.script.poolNumber);
				}
				else
				{
					// Windmill turns thrown weapons into Block, so the duck branch below never
					// runs in that special.
					if((enemy.script.isWeapon == true) && (specialType == EnumSpecialType.SpecialWindmill))
					{
						enemy.script.weaponReaction = EnumWeaponReaction.Block;
					}

					// A ducked weapon is detached from the player and from its enemy. wasWeapon
					// keeps the enemy counted as a former weapon for the impact, audio and shake
					// checks below.
					if((enemy.script.isWeapon == true) && (enemy.script.weaponReaction == EnumWeaponReaction.Duck))
					{
						enemy.script.linkedThrowingWeapon.script.targetPlayer = false;
						enemy.script.linkedThrowingWeapon.script.linkedEnemy = null;
						enemy.script.linkedThrowingWeapon.script.ducked = true;

						enemy.script.isWeapon = false;
						enemy.script.wasWeapon = true;
					}

					// A kill ends any active brawl, with slow time, impacts, a 2-second enemy halt
					// and the power sound.
					if(brawl.active == true)
					{
						SetSlowTime(0.1f, 0.1f, 0.1f, 0.5f, 0.1f, true, false, false, false);

						CreateImpact(EnumImpactName.PowerAttack, EnumImpactAction.WorldPosition, null, 360.0f, new Vector2(player.actor.transform.position.x, PlayGlobal.groundY), false, 0, new Color());
						CreateImpact(EnumImpactName.Wipe, EnumImpactAction.WorldPosition, null, 360.0f, new Vector2(player.actor.transform.position.x, PlayGlobal.groundY), false, 0, new Color());

						HaltEnemies(2.0f);
						BrawlEnd();
						AudioManager.audioManager.Play("power", 1.0f, false, false, -1, 0);
					}

					// The death side comes from position; when the x values are equal, Right is
					// used.
					if(enemy.actor.transform.position.x < player.actor.transform.position.x)
					{
						enemy.script.DieStart(EnumSide.Left, 0.0f, false, false);
					}
					else
					{
						enemy.script.DieStart(EnumSide.Right, 0.0f, false, false);
					}



					// A grab turns the enemy into a ragdoll that follows the throw point, and its
					// death direction is reversed.
					if(player.attackType == EnumAttackType.Grab)
					{
						player.scriptGrabbedEnemy = enemy.script;
						player.animator.Play("Throw", 0, 0.0f);
						enemy.script.TurnIntoRagdoll();
						enemy.script.followTarget = true;
						enemy.script.sourceTransform = enemy.script.transformBodyUpper;
						enemy.script.targetTransform = player.transformThrowPoint;
						enemy.script.wasThrown = true;

						if(enemy.script.routineDie.deathDirection == EnumSide.Left)
						{
							enemy.script.routineDie.deathDirection = EnumSide.Right;
						}
						else
						{
							enemy.script.routineDie.deathDirection = EnumSide.Left;
						}

						AudioManager.audioManager.Play("throw enemy", 1.0f, false, false, -1, 0);
						AudioManager.audioManager.Play("grab", 1.0f, false, false, -1, 0);
					}
					else
					{
						if(player.attackType == EnumAttackType.CounterAttack)
						{
							// The counter effects, including the skeleton and its 1-second timer,
							// need the enemy's animator to be active in the hierarchy.
							if(enemy.script.animator.gameObject.activeInHierarchy == true)
							{
								enemy.script.animator.SetFloat("Attack", (float)player.attackNumber);
								enemy.script.animator.Play("Counter Reaction", 0, 0.0f);

								CreateImpact(EnumImpactName.NinjutsuPoof, EnumImpactAction.WorldPosition, null, 360.0f, new Vector2(0.0f, 0.0f), true, 0, new Color());
								CreateImpact(EnumImpactName.Explode, EnumImpactAction.WorldPosition, null, 360.0f, new Vector2(0.0f, 0.0f), true, 0, new Color());

								AudioManager.audioManager.Play("attack dux ryu", 1.0f, false, false, -1, 0);
								AudioManager.audioManager.Play("bone", 1.0f, false, false, -1, 0);

								gameobjectSkeleton.SetActive(true);
								scriptSkeleton.scriptEnemy = enemy.script;
								scriptSkeleton.SetLayer(enemy.script.zLayer);
								skeletonTimer = 1.0f;
							}
						}
						else if(player.attackType == EnumAttackType.FaceSmash)
						{
							enemy.script.animator.Play(player.attackStats.responseAnimation, 0, 0.0f);

							// The face-smash victim is curved to 0.6 from the player on its own
							// side. propBreakable holds the prop index in x and the breakable
							// index in y, used as ints.
							if(enemy.script.zone == EnumZone.Left)
							{
								enemy.script.SetCurve(EnumCharacterAction.FaceSmash, (player.actor.transform.position.x - 0.6f));
							}
							else
							{
								enemy.script.SetCurve(EnumCharacterAction.FaceSmash, (player.actor.transform.position.x + 0.6f));
							}

							propList[(int)player.propBreakable.x].script.scriptBreakable[(int)player.propBreakable.y].Shake();
						}
						else
						{
							// Standard kills draw impacts only when no throwing weapons are queued
							// and not in Windmill. Weapons spark, or poof for DuxRyu. Former
							// weapons get no impact.
							if((player.throwingWeaponCue.Count == 0) && (specialType != EnumSpecialType.SpecialWindmill))
							{
								if(enemy.script.isWeapon == true)
								{
									if(player.martialArtStyle != EnumMartialArt.DuxRyu)
									{
										CreateImpact(EnumImpactName.Sparks, EnumImpactAction.WorldPosition, null, 360.0f, new Vector2((player.actor.transform.position.x - (0.3f * Mathf.Sign(player.actor.transform.position.x - enemy.actor.transform.position.x))), (PlayGlobal.groundY + 0.8f)), false, 0, new Color());
									}
									else
									{
										CreateImpact(EnumImpactName.NinjutsuPoof, EnumImpactAction.WorldPosition, null, 360.0f, new Vector2(0.0f, 0.0f), true, 0, new Color());
									}
								}
								else
								{
									if(enemy.script.wasWeapon == false)
									{
										PlayerBasicKillImpact(enemy);
									}
								}
							}
						}
					}



					// A weapon or former weapon plays its linked weapon's sound unless duckWeapon
					// is set. Otherwise tornado kicks sound as DuxRyu, and other hits use the
					// player's specific style.
					if(player.attackType != EnumAttackType.Grab)
					{
						if((enemy.script.isWeapon == true) || (enemy.script.wasWeapon == true)) //! martial art
						{
							if(player.duckWeapon == false)
							{
								AudioManager.audioManager.Hit(enemy.script.linkedThrowingWeapon.script.weaponStats.martialArt, EnumMartialArt.GetHit, true, true, false, false);
							}
						}
						else
						{
							if(tornadoKick == true)
							{
								AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit, false, false, false, false);
							}
							else
							{
								AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false, false);
							}
						}
					}
					else
					{
						AudioManager.audioManager.Play("grunt attack", 1.0f, false, false, -1, 0);
					}

					// Both shakes are skipped when the camera-shake option is off. The horizontal
					// shake follows the enemy's side of the player.
					if(GameControl.control.optionSettings.noCameraShake == false)
					{
						if(((player.throwingWeaponCue.Count == 0) && (player.attackType != EnumAttackType.Grab) && ((enemy.script.isWeapon == false) && (enemy.script.wasWeapon == false)))) //! camera shake horizontal
						{
							if(player.actor.transform.position.x < enemy.actor.transform.position.x)
							{
								setAnimator.Play("Camera Shake HL small", 1, 0.0f);
							}
							else
							{
								setAnimator.Play("Camera Shake HR small", 1, 0.0f);
							}
						}

						// Non-counter DuxRyu attacks with an angle above 130 add the large
						// vertical shake and the power sound.
						if((player.attackType != EnumAttackType.CounterAttack) && ((player.martialArtStyle == EnumMartialArt.DuxRyu) && (player.attackStats.angle > 130)))
						{
							AudioManager.audioManager.Play("power", 1.0f, false, false, -1, 0);

							setAnimator.Play("Camera Shake VD large", 1, 0.0f);
						}
					}

					// Standard blood is shown unless the death is one of the ten suffer types
					// listed.
					if(((enemy.script.deathStats.death != EnumDeath.sufferBack) && (enemy.script.deathStats.death != EnumDeath.sufferChest) && (enemy.script.deathStats.death != EnumDeath.sufferCrawl) && (enemy.script.deathStats.death != EnumDeath.sufferFace) && (enemy.script.deathStats.death != EnumDeath.sufferCrab) && (enemy.script.deathStats.death != EnumDeath.sufferGetUp) && (enemy.script.deathStats.death != EnumDeath.sufferParalyze) && (enemy.script.deathStats.death != EnumDeath.sufferSpin) && (enemy.script.deathStats.death != EnumDeath.sufferStagger) && (enemy.script.deathStats.death != EnumDeath.sufferGroin)))
					{
						ShowStandardBlood(enemy.script, false);
					}
				}
			}
		}
	}
}
