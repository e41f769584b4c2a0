/*
 * Spawns enemies from a fixed pool of pre-made actors and decides when a mini-game round may
 * start. EnemyStreamMove reads and updates the shared enemyStream state: startup and gap timers,
 * the playlist cursor, the random-group count and the mini-game cue. Each spawn reactivates the
 * first inactive entry in enemyList, places it just beyond a camera edge and sets its combos,
 * role, weapons, headgear and special type. Replication levels either walk a scripted playlist or
 * roll enemies from the level's LevelData, while survival mode rolls from the current
 * survivalStats stage and tracks tier progress. The end of the same call checks the cue flags and
 * starts at most one mini-game coroutine when nothing in play blocks it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using Rewired;
using UnityEngine.Networking;
using TwitchChatter;
using Kartridge.Models;
using Kartridge.Achievements;

#pragma warning disable CS0168, CS0219, CS0414, CS0436, CS0649

public partial class ScriptMain : MonoBehaviour
{
	/// <summary>
	/// Every timer here drops by Time.deltaTime on each call, so spawning is paced by how often
	/// this runs. One call spawns at most one enemy, because each spawn loop breaks after the first
	/// inactive pool entry it sets up. If every pool entry is active, nothing spawns, even when the
	/// gap has run out.
	/// </summary>
	private void EnemyStreamMove()
	{
		// An enemy counts as live only when its actor is active and its script is not flagged
		// dead; an active actor flagged dead is not counted.
		int aliveEnemiesCount = 0;
		for (int i = 0; i < enemyList.Count; i++)
		{
			if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead)
			{
				aliveEnemiesCount++;
			}
		}

		// While startupTimer is above zero no enemy spawns, but the mini-game check at the end of
		// the method still runs.
		if (enemyStream.startupTimer > 0f)
		{
			enemyStream.startupTimer -= Time.deltaTime;
		}
		else
		{
			// Spawning pauses while 10 or more enemies are live, and during a brawl, a clearing
			// sequence or slow motion. The gap and special timers inside are not advanced during
			// the pause, so they resume where they stopped.
			if (aliveEnemiesCount < 10 && !brawl.active && !clearingActive && !routineSlowMotion.active)
			{
				// noEnemies only takes effect when useTestStats is on; without test stats the flag
				// is ignored.
				if (!scriptPlayStats.testStats.useTestStats || !scriptPlayStats.testStats.noEnemies)
				{
					// No spawn happens while the player is in the GetHit action or a text panel is
					// active.
					if (player.action != EnumCharacterAction.GetHit && !GameControl.control.textPanel.active)
					{
						if (PlayGlobal.gameMode == EnumGameMode.Replication)
						{
							// Level data is stored in groups of 50, so level 73 reads group 1,
							// entry 23.
							LevelData levelData = GameControl.control.levelDataGroup[level / 50].levelData[level % 50];
							// The scripted playlist is used only when the level defines one, no
							// random group is running, and the round mod is neither DeadlyTarget
							// nor HorrorShow. Otherwise the else branch rolls enemies from the
							// level's stats. A random marker in the playlist sets randomGroup
							// above zero, which sends control to that branch until the count drops
							// back to zero.
							if (levelData.enemyPlaylist.Length > 0 && enemyStream.randomGroup == 0 && roundMod != EnumRoundMod.DeadlyTarget && roundMod != EnumRoundMod.HorrorShow)
							{
								// Once the cursor passes the end of the playlist, this path spawns
								// nothing more.
								if (enemyStream.playListIndex < enemyStream.playlist.Count)
								{
									// ok says whether the current playlist entry may be consumed
									// on this call.
									bool ok = true;
									// After an all dead marker, the playlist waits until no live
									// enemy is left. Throwers already leaving the scene do not
									// hold it up. On level 1, during the first three multiRound
									// rounds, the wait is skipped.
									if (enemyStream.waitForAllDead)
									{
										if (level == 1 && PlayGlobal.multiRound < 3)
                                        {
											ok = true;
                                        }
                                        else
                                        {
											for (int i = 0; i < enemyList.Count; i++)
											{
												if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead)
												{
													if (!enemyList[i].script.isThrower || !enemyList[i].script.throwerLeavingScene)
													{
														ok = false;
														break;
													}
												}
											}
                                        }
									}
									else
									{
										// Between entries the gap timer counts down, scaled by
										// FindSpeed(). The entry waits while any time is left.
										enemyStream.gapTimer -= Time.deltaTime * FindSpeed();
										if (enemyStream.gapTimer > 0f)
										{
											ok = false;
										}
									}

									if (ok)
									{
										// Consuming any entry ends an all-dead wait; only the all
										// dead marker below sets it again.
										enemyStream.waitForAllDead = false;
										// Each playlist entry is one of four kinds: a random-group
										// marker, an all dead marker, a number that sets the next
										// gap, or an enemy to spawn. Marker entries only change
										// stream state and advance the cursor. The entry after a
										// marker is therefore read on a later call.
										if (enemyStream.playlist[enemyStream.playListIndex].name.Contains("random"))
										{
											// The first seven characters are removed and the rest
											// is parsed as the group size, so a name such as
											// random 4 gives 4, and four random spawns follow
											// before the playlist resumes. int.Parse throws if the
											// rest is not an integer.
											string randomGroupString = enemyStream.playlist[enemyStream.playListIndex].name.Remove(0, 7);
											enemyStream.randomGroup = int.Parse(randomGroupString);
											enemyStream.playListIndex++;
										}
										else if (enemyStream.playlist[enemyStream.playListIndex].name == "all dead")
										{
											enemyStream.waitForAllDead = true;
											enemyStream.playListIndex++;
										}
										else if (float.TryParse(enemyStream.playlist[enemyStream.playListIndex].name, out float gapTimerFloat))
										{
											enemyStream.gapTimer = gapTimerFloat;
											if (level == 1 && PlayGlobal.multiRound < 3)
											{
												enemyStream.gapTimer = 2f;
											}
											enemyStream.playListIndex++;
										}
										else
										{
											// Under BladeStorm the entry's enemy data is not read.
											// CreateBladeStormEnemy builds the spawn, and this
											// method does not advance the cursor or reset the gap
											// in that case.
											if (roundMod == EnumRoundMod.BladeStorm)
											{
												CreateBladeStormEnemy(true);
											}
											else
											{
												// The first inactive actor in the pool is reused,
												// and the loop breaks once it has been set up.
												for (int i = 0; i < enemyList.Count; i++)
												{
													if (!enemyList[i].actor.activeSelf)
													{
														EnemyList scriptEnemyList = enemyList[i];
														// noLooping is set when this spawn turns into a ball
														// of death. The cursor then stays on the same entry,
														// so that entry spawns again after the gap.
														bool noLooping = false;
														scriptEnemyList.actor.SetActive(true);
														scriptEnemyList.script.specialEnemy = enemyStream.playlist[enemyStream.playListIndex].specialEnemy;
														scriptEnemyList.script.ignoreGreyOut = enemyStream.playlist[enemyStream.playListIndex].brawler.ignoreGreyOut;
														// A plain entry can still become special.
														// SpecialEnemySkills is given this pool slot, and
														// specialEnemy is read again right afterwards to
														// catch a BallOfDeath result. Entries that are
														// already special get their effect from
														// CreateSpecialEnemyEffect instead.
														if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None)
														{
															SpecialEnemySkills(scriptEnemyList.script.poolNumber);
															if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.BallOfDeath)
															{
																noLooping = true;
															}
														}
														else
														{
															CreateSpecialEnemyEffect(scriptEnemyList);
														}

														// The enemy script gets a reference back to its own
														// pool entry.
														scriptEnemyList.script.enemyList = scriptEnemyList;

														// The spawn x is the camera x plus or minus
														// cameraWidth plus one unit, at groundY. Warlord
														// always uses the right side; otherwise the entry's
														// side decides.
														if (roundMod == EnumRoundMod.Warlord)
														{
															scriptEnemyList.actor.transform.position = new Vector3(MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f, PlayGlobal.groundY, 0f);
														}
														else
														{
															if (enemyStream.playlist[enemyStream.playListIndex].side == EnumSide.Left)
															{
																scriptEnemyList.actor.transform.position = new Vector3(MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f, PlayGlobal.groundY, 0f);
															}
															else
															{
																scriptEnemyList.actor.transform.position = new Vector3(MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f, PlayGlobal.groundY, 0f);
															}
														}

														EnumCombo comboTransfer;
														// MysteryCombo picks any combo from a up to, but not
														// including, NUMBERCOMBOS. A plain enemy outside
														// grey-out takes the entry's combo1. Every other
														// special enemy, and any enemy during grey-out, gets
														// the single combo o.
														if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.MysteryCombo)
														{
															comboTransfer = (EnumCombo)Random.Range((int)EnumCombo.a, (int)EnumCombo.NUMBERCOMBOS);
														}
														else
														{
															if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None && !greyOut)
															{
																comboTransfer = enemyStream.playlist[enemyStream.playListIndex].combo1;
															}
															else
															{
																comboTransfer = EnumCombo.o;
															}
														}

														scriptEnemyList.script.combo1 = comboTransfer;

														// combo2 is copied from the entry unchanged, and
														// dualColor is set even when that copy is NONE.
														scriptEnemyList.script.combo2 = enemyStream.playlist[enemyStream.playListIndex].combo2;
														scriptEnemyList.script.dualColor = true;
														// comboString holds one string per character of the
														// combo's enum name, so xo becomes x then o. The
														// list is cleared first so that entries from an
														// earlier use of this pooled script do not remain.
														char[] comboChar = comboTransfer.ToString().ToCharArray();
														scriptEnemyList.script.comboString.Clear();
														for (int r = 0; r < comboChar.Length; r++)
														{
															scriptEnemyList.script.comboString.Add(comboChar[r].ToString());
														}

														// Runs only after combo1 and comboString are filled
														// in for this pool slot.
														ActionUpdateTriggerComboRotation(scriptEnemyList.script.poolNumber);

														// Each spawn lands on the back or front enemy layer
														// with even odds.
														if (UnityEngine.Random.Range(0, 2) == 0)
														{
															SetZLayer(scriptEnemyList.script, "enemy back");
														}
														else
														{
															SetZLayer(scriptEnemyList.script, "enemy front");
														}

														// Thrower, brawler and boss roles from the entry
														// apply only to plain enemies. During grey-out they
														// apply only if the entry sets ignoreGreyOut. When
														// an entry sets more than one role, thrower wins
														// over brawler, and brawler wins over boss.
														if (!greyOut || scriptEnemyList.script.ignoreGreyOut)
														{
															if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None)
															{
																if (enemyStream.playlist[enemyStream.playListIndex].thrower.isThrower)
																{
																	// Throw is started by name as a coroutine on the
																	// enemy's own script, with the entry's thrower
																	// details as its argument.
																	scriptEnemyList.script.StartCoroutine("Throw", enemyStream.playlist[enemyStream.playListIndex].thrower);
																}
																else if (enemyStream.playlist[enemyStream.playListIndex].brawler.isBrawler)
																{
																	scriptEnemyList.script.SetBrawler(enemyStream.playlist[enemyStream.playListIndex].brawler.combo, enemyStream.playlist[enemyStream.playListIndex].brawler.noSwap);
																}
																else if (enemyStream.playlist[enemyStream.playListIndex].boss.isBoss)
																{
																	scriptEnemyList.script.SetBoss(enemyStream.playlist[enemyStream.playListIndex].boss.life, enemyStream.playlist[enemyStream.playListIndex].boss.types, enemyStream.playlist[enemyStream.playListIndex].boss.minComboNumber, enemyStream.playlist[enemyStream.playListIndex].boss.maxComboNumber);
																}
															}
														}

														// FindEnemyColor runs only after the combo, special
														// and role fields on the script have been set.
														FindEnemyColor(scriptEnemyList.script);

														// Weapon setup covers only plain entries that are
														// not throwers. The first listed throwing weapon
														// goes through SetThrowingWeapons and the rest are
														// appended in order. The sniper rifle skill can
														// supply a weapon only when the entry lists none.
														if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None && !enemyStream.playlist[enemyStream.playListIndex].thrower.isThrower)
														{
															if (enemyStream.playlist[enemyStream.playListIndex].throwingWeapons.Length > 0)
															{
																scriptEnemyList.script.SetThrowingWeapons(new List<ThrowingWeaponCue>() { new ThrowingWeaponCue(enemyStream.playlist[enemyStream.playListIndex].throwingWeapons[0], Vector3.zero) });
																if (enemyStream.playlist[enemyStream.playListIndex].throwingWeapons.Length > 1)
																{
																	for (int j = 1; j < enemyStream.playlist[enemyStream.playListIndex].throwingWeapons.Length; j++)
																	{
																		scriptEnemyList.script.throwingWeaponCue.Add(new ThrowingWeaponCue(enemyStream.playlist[enemyStream.playListIndex].throwingWeapons[j], Vector3.zero));
																	}
																}
															}
															else if (!skills.sniperRifleDelivering && PlayerSave.skillStars[(int)EnumSkillName.GetSniperRifle] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.GetSniperRifle] < 0f && SkillsCanBeUsed(EnumSkillName.GetSniperRifle))
															{
																// Setting the delivering flag stops any other spawn
																// from receiving a sniper rifle until the flag is
																// cleared.
																skills.sniperRifleDelivering = true;
																scriptEnemyList.script.SetThrowingWeapons(new List<ThrowingWeaponCue>() { new ThrowingWeaponCue(EnumMartialArt.SniperRifle, Vector3.zero) });
															}

															// The entry's melee weapon is set first, and at most
															// one skill weapon may then replace it. The order is
															// chainsaw, then red light sword, then the
															// weapon-rack sword. Each skill needs at least one
															// star, its skillTimer below zero, and
															// SkillsCanBeUsed to agree.
															scriptEnemyList.script.martialArtStyleTarget = enemyStream.playlist[enemyStream.playListIndex].weapon;

															// Chainsaw and light sword are handed out only while
															// no glory sword is active and the player's
															// martialArtStyleTarget is neither the chainsaw nor
															// any light sword colour. This stops a second blade
															// being delivered while the player already has one.
															if (!skills.chainsawDelivering && !glorySwordActive && PlayerSave.skillStars[(int)EnumSkillName.GetAChainsaw] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.GetAChainsaw] < 0f && player.martialArtStyleTarget != EnumMartialArt.Chainsaw && player.martialArtStyleTarget != EnumMartialArt.LightSword && player.martialArtStyleTarget != EnumMartialArt.LightSwordBlue && player.martialArtStyleTarget != EnumMartialArt.LightSwordPurple && player.martialArtStyleTarget != EnumMartialArt.LightSwordRed && SkillsCanBeUsed(EnumSkillName.GetAChainsaw))
															{
																skills.chainsawDelivering = true;
																scriptEnemyList.script.martialArtStyleTarget = EnumMartialArt.Chainsaw;
															}
															else if (!skills.lightSwordDelivering && !glorySwordActive && PlayerSave.skillStars[(int)EnumSkillName.GetALightSword] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.GetALightSword] < 0f && player.martialArtStyleTarget != EnumMartialArt.Chainsaw && player.martialArtStyleTarget != EnumMartialArt.LightSword && player.martialArtStyleTarget != EnumMartialArt.LightSwordBlue && player.martialArtStyleTarget != EnumMartialArt.LightSwordPurple && player.martialArtStyleTarget != EnumMartialArt.LightSwordRed && SkillsCanBeUsed(EnumSkillName.GetALightSword))
															{
																skills.lightSwordDelivering = true;
																scriptEnemyList.script.martialArtStyleTarget = EnumMartialArt.LightSwordRed;
															}
															else if (!skills.weaponRackDelivering && skills.weaponRackPickedUp && PlayerSave.skillStars[(int)EnumSkillName.WeaponRack] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.WeaponRack] < 0f && SkillsCanBeUsed(EnumSkillName.WeaponRack))
															{
																// The rack sword also needs weaponRackPickedUp,
																// which is consumed here, so each pickup delivers
																// one sword.
																scriptEnemyList.script.martialArtStyleTarget = EnumMartialArt.Sword;
																skills.weaponRackDelivering = true;
																skills.weaponRackPickedUp = false;
															}
														}

														// Headgear: bosses get a crown. Brawlers get a
														// headband in a random colour, plus the matching
														// HeadBandStart, but only while capeRenderer is
														// disabled. Other enemies may get a hat.
														if (scriptEnemyList.script.isBoss)
														{
															AttachHat(scriptEnemyList.script, prefabCrown, 0.25f, Color.white);
														}
														else if (scriptEnemyList.script.isBrawler)
														{
															if (!capeRenderer.enabled)
															{
																Color c = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
																AttachHat(scriptEnemyList.script, prefabHeadBand, 0.06f, c);
																HeadBandStart(scriptEnemyList.script, scriptEnemyList.script.zLayer, c);
															}
														}
														else if (scriptEnemyList.script.combo2 != EnumCombo.NONE || UnityEngine.Random.Range(0, 5) == 0 && enemyStream.playlist[enemyStream.playListIndex].special != EnumSpecialType.SpecialSkullSmash)
														{
															AttachHat(scriptEnemyList.script, prefabHat, 0.1f, Color.white);
														}

														// Horse, throw-round and run-round specials only
														// raise cue flags, which the mini-game section at
														// the end acts on. SpecialMiniFight starts, right
														// away, the coroutine named after its enum value,
														// passing this pool slot. Any other special is
														// stored on the enemy.
														if (enemyStream.playlist[enemyStream.playListIndex].special == EnumSpecialType.SpecialHorse ||
															enemyStream.playlist[enemyStream.playListIndex].special == EnumSpecialType.SpecialThrowRound ||
															enemyStream.playlist[enemyStream.playListIndex].special == EnumSpecialType.SpecialRunRound ||
															enemyStream.playlist[enemyStream.playListIndex].special == EnumSpecialType.SpecialMiniFight)
														{
															if (enemyStream.playlist[enemyStream.playListIndex].special == EnumSpecialType.SpecialHorse)
															{
																horseMiniGameCued = true;
															}
															else if (enemyStream.playlist[enemyStream.playListIndex].special == EnumSpecialType.SpecialThrowRound)
															{
																throwingMiniGameCued = true;
															}
															else if (enemyStream.playlist[enemyStream.playListIndex].special == EnumSpecialType.SpecialRunRound)
															{
																runningMiniGameCued = true;
															}
															else
															{
																StartCoroutine(enemyStream.playlist[enemyStream.playListIndex].special.ToString(), scriptEnemyList.script.poolNumber);
															}
														}
														else
														{
															scriptEnemyList.script.mySpecialType = enemyStream.playlist[enemyStream.playListIndex].special;
														}

														// CreateBallOfDeath is called with this pool slot
														// for every playlist spawn.
														CreateBallOfDeath(scriptEnemyList.script.poolNumber);

														// After a normal spawn the cursor advances. The gap
														// is the entry's overrideDensity when that is
														// positive; otherwise it is a random value from a
														// third of the level density up to the full density,
														// so density 6 gives 2 to 6 seconds. After a ball of
														// death the cursor stays put and only the random gap
														// is set.
														if (!noLooping)
														{
															if (enemyStream.playlist[enemyStream.playListIndex].overrideDensity > 0f)
															{
																enemyStream.gapTimer = enemyStream.playlist[enemyStream.playListIndex].overrideDensity;
															}
															else
															{
																enemyStream.gapTimer = UnityEngine.Random.Range(GameControl.control.levelDataGroup[level / 50].levelData[level % 50].density / 3f, GameControl.control.levelDataGroup[level / 50].levelData[level % 50].density);
															}
															enemyStream.playListIndex++;
														}
														else
														{
															enemyStream.gapTimer = UnityEngine.Random.Range(GameControl.control.levelDataGroup[level / 50].levelData[level % 50].density / 3f, GameControl.control.levelDataGroup[level / 50].levelData[level % 50].density);
														}

														// On levels 6 to 16, every gap gets one extra second
														// while manualSpeed is 0.
														if (level >= 6 && level <= 16 && PlayerSave.manualSpeed == 0f)
														{
															enemyStream.gapTimer += 1f;
														}

														if (roundMod == EnumRoundMod.DeadlyTarget && scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None && !scriptEnemyList.script.isThrower && UnityEngine.Random.Range(0, 5) == 0 && !scriptEnemyList.script.isBrawler && !scriptEnemyList.script.isBoss)
														{
															scriptEnemyList.script.isDeadlyTarget = true;
															GameObject deadlyTargetInstance = Instantiate(prefabTarget, scriptEnemyList.script.transformBodyUpper.position, Quaternion.identity);
															deadlyTargetInstance.GetComponent<ScriptDeadlyTarget>().scriptEnemy = scriptEnemyList.script;
															deadlyTargetInstance.transform.parent = scriptEnemyList.script.transformBodyUpper;
															if (PlayerPrefs.GetInt("hide signs") == 0)
															{
																scriptEnemyList.script.canvasSign.enabled = true;
															}
															scriptEnemyList.script.signEnabled = true;
															scriptEnemyList.script.loc.SetTerm("target");
															scriptEnemyList.script.imageSign.color = Color.white;
														}

														TwitchFightMe(scriptEnemyList);

														break;
													}
												}
											}
										}
									}
								}
							}
							else
							{
								// Special-enemy timers drop by Time.deltaTime only. The spawn gap
								// below is also scaled by FindSpeed().
								for (int i = 0; i < specialEnemyTimers.Count; i++)
								{
									specialEnemyTimers[i] -= Time.deltaTime;
								}

								enemyStream.gapTimer -= Time.deltaTime * FindSpeed();
								if (enemyStream.gapTimer < 0f)
								{
									// A new gap is rolled as soon as the old one runs out, before
									// the pool is searched. A call that finds no free pool entry
									// therefore still waits a full new gap.
									enemyStream.gapTimer = UnityEngine.Random.Range(GameControl.control.levelDataGroup[level / 50].levelData[level % 50].density / 3f, GameControl.control.levelDataGroup[level / 50].levelData[level % 50].density);
									if (level >= 6 && level <= 16 && PlayerSave.manualSpeed == 0f)
									{
										enemyStream.gapTimer += 1f;
									}

									// These count live enemies still beyond the spawn points, off
									// camera to the left or to the right. The side choice below
									// uses them.
									int leftEnemiesCount = 0;
									int rightEnemiesCount = 0;
									for (int j = 0; j < enemyList.Count; j++)
									{
										if (enemyList[j].actor.activeSelf && !enemyList[j].script.isDead)
										{
											if (enemyList[j].actor.transform.position.x < MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f)
											{
												leftEnemiesCount++;
											}
										}
									}
									for (int j = 0; j < enemyList.Count; j++)
									{
										if (enemyList[j].actor.activeSelf && !enemyList[j].script.isDead)
										{
											if (enemyList[j].actor.transform.position.x > MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f)
											{
												rightEnemiesCount++;
											}
										}
									}

									if (roundMod == EnumRoundMod.BladeStorm)
									{
										// In BladeStorm, CreateBladeStormEnemy(false) takes the
										// place of the whole pool setup below.
										CreateBladeStormEnemy(false);
									}
									else
									{
										for (int i = 0; i < enemyList.Count; i++)
										{
											if (!enemyList[i].actor.activeSelf)
											{
												EnemyList scriptEnemyList = enemyList[i];
												bool noLooping = false;
												scriptEnemyList.actor.SetActive(true);
												// The first expired special timer whose
												// CancelSpecialEnemy check for this slot returns
												// false makes this spawn special. That timer is
												// rerolled between timerMin and timerMax and its
												// type is applied. In Practice no special is
												// assigned, and expired timers stay expired.
												for (int j = 0; j < specialEnemyTimers.Count; j++)
												{
													if (specialEnemyTimers[j] < 0f && !CancelSpecialEnemy(scriptEnemyList.script.poolNumber))
													{
														if (PlayGlobal.subMode != EnumSubMode.Practice)
														{
															specialEnemyTimers[j] = UnityEngine.Random.Range(GameControl.control.levelDataGroup[level / 50].levelData[level % 50].specialEnemyStats[j].timerMin, GameControl.control.levelDataGroup[level / 50].levelData[level % 50].specialEnemyStats[j].timerMax);
															scriptEnemyList.script.specialEnemy = GameControl.control.levelDataGroup[level / 50].levelData[level % 50].specialEnemyStats[j].type;
															// Under the Ghost mod, a Time special is turned back
															// into a plain enemy.
															if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.Time && roundMod == EnumRoundMod.Ghost)
															{
																scriptEnemyList.script.specialEnemy = EnumSpecialEnemy.None;
															}
															break;
														}
													}
												}

												if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None)
												{
													SpecialEnemySkills(scriptEnemyList.script.poolNumber);
													if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.BallOfDeath)
													{
														noLooping = true;
													}
												}
												else
												{
													CreateSpecialEnemyEffect(scriptEnemyList);
												}

												scriptEnemyList.script.enemyList = scriptEnemyList;

												// Side order: Warlord forces the right side, and
												// test stats can force either side. If 5 or more
												// enemies wait past one edge while fewer than 5 wait
												// past the other, the spawn goes to the emptier
												// side; otherwise a coin flip decides. With 6
												// waiting left and 2 right, it goes right; with 5
												// and 5, it is random.
												EnumSide randomSide;
												if (roundMod == EnumRoundMod.Warlord)
												{
													randomSide = EnumSide.Right;
												}
												else
												{
													if (scriptPlayStats.testStats.useTestStats && scriptPlayStats.testStats.enemySide == EnumSide.Left)
													{
														randomSide = EnumSide.Left;
													}
													else if (scriptPlayStats.testStats.useTestStats && scriptPlayStats.testStats.enemySide == EnumSide.Right)
													{
														randomSide = EnumSide.Right;
													}
													else if (leftEnemiesCount >= 5 && rightEnemiesCount < 5)
													{
														randomSide = EnumSide.Right;
													}
													else if (rightEnemiesCount >= 5 && leftEnemiesCount < 5)
													{
														randomSide = EnumSide.Left;
													}
													else if (UnityEngine.Random.Range(0, 2) == 0)
													{
														randomSide = EnumSide.Left;
													}
													else
                                                    {
														randomSide = EnumSide.Right;
													}
												}

												if (randomSide == EnumSide.Left)
												{
													scriptEnemyList.actor.transform.position = new Vector3(MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f, PlayGlobal.groundY, 0f);
												}
												else
												{
													scriptEnemyList.actor.transform.position = new Vector3(MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f, PlayGlobal.groundY, 0f);
												}

												EnumCombo comboTransfer;
												if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.MysteryCombo)
												{
													comboTransfer = (EnumCombo)UnityEngine.Random.Range((int)EnumCombo.a, (int)EnumCombo.NUMBERCOMBOS);
												}
												else
												{
													if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None && !greyOut)
													{
														// Row 0 of enemyStream.percent maps a roll from 0 to
														// 99 to an index into enemyStats. Stats that fill
														// more cells of the row come up more often.
														comboTransfer = GameControl.control.levelDataGroup[level / 50].levelData[level % 50].enemyStats[enemyStream.percent[0, UnityEngine.Random.Range(0, 100)]].combo;
													}
													else
													{
														comboTransfer = EnumCombo.o;
													}
												}

												scriptEnemyList.script.combo1 = comboTransfer;

												// chanceOfCombo2 is a percent. The second combo is
												// rerolled from e up to NUMBERCOMBOS until it
												// differs from combo1. SpecialWindmill, special
												// enemies and grey-out all prevent a second combo.
												if (UnityEngine.Random.Range(0, 100) < GameControl.control.levelDataGroup[level / 50].levelData[level % 50].chanceOfCombo2 && specialType != EnumSpecialType.SpecialWindmill && scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None && !greyOut)
												{
													do
													{
														scriptEnemyList.script.combo2 = (EnumCombo)UnityEngine.Random.Range((int)EnumCombo.e, (int)EnumCombo.NUMBERCOMBOS);
													}
													while (scriptEnemyList.script.combo2 == scriptEnemyList.script.combo1);
													scriptEnemyList.script.dualColor = true;
												}
												else
												{
													scriptEnemyList.script.combo2 = EnumCombo.NONE;
												}

												char[] comboChar = comboTransfer.ToString().ToCharArray();
												scriptEnemyList.script.comboString.Clear();
												for (int r = 0; r < comboChar.Length; r++)
												{
													scriptEnemyList.script.comboString.Add(comboChar[r].ToString());
												}

												ActionUpdateTriggerComboRotation(scriptEnemyList.script.poolNumber);

												if (UnityEngine.Random.Range(0, 2) == 0)
												{
													SetZLayer(scriptEnemyList.script, "enemy back");
												}
												else
												{
													SetZLayer(scriptEnemyList.script, "enemy front");
												}

												if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None)
												{
													// weaponReactionPercent maps a 0 to 99 roll to a
													// reaction. Any reaction other than None, outside
													// grey-out, makes this a thrower on the spawn side,
													// with its weapon taken from throwingWeaponPercent.
													// Otherwise a brawler and then a boss are rolled at
													// the level's percent chances, both only for
													// single-combo enemies.
													EnumWeaponReaction weaponReaction = weaponReactionPercent[UnityEngine.Random.Range(0, 100)];
													if (weaponReaction != EnumWeaponReaction.None && !greyOut)
													{
														ThrowerDetails newThrower = new ThrowerDetails();
														newThrower.side = randomSide;
														newThrower.weapon = new ThrowerDetails.ThrowerDetailsWeapon[1];
														newThrower.weapon[0] = new ThrowerDetails.ThrowerDetailsWeapon();
														newThrower.weapon[0].reaction = weaponReaction;
														newThrower.weapon[0].weapon = throwingWeaponPercent[UnityEngine.Random.Range(0, 100)];
														scriptEnemyList.script.StartCoroutine("Throw", newThrower);
													}
													else if (UnityEngine.Random.Range(0, 100) < GameControl.control.levelDataGroup[level / 50].levelData[level % 50].chanceOfBrawler && scriptEnemyList.script.combo2 == EnumCombo.NONE && !greyOut)
													{
														// Only one live brawler is allowed: a new one is
														// made only when no active, living brawler exists.
														// The bool passed to SetBrawler is chosen at even
														// odds.
														bool brawlerExists = false;

														for (int j = 0; j < enemyList.Count; j++)
														{
															if (enemyList[j].actor.activeSelf && !enemyList[j].script.isDead && enemyList[j].script.isBrawler)
															{
																brawlerExists = true;
																break;
															}
														}

														if (!brawlerExists)
														{
															if (UnityEngine.Random.Range(0, 2) == 0)
															{
																scriptEnemyList.script.SetBrawler(null, false);
															}
															else
															{
																scriptEnemyList.script.SetBrawler(null, true);
															}
														}
													}
													else if (UnityEngine.Random.Range(0, 100) < GameControl.control.levelDataGroup[level / 50].levelData[level % 50].chanceOfBoss && scriptEnemyList.script.combo2 == EnumCombo.NONE && !greyOut)
													{
														// A random-branch boss takes its life, types and
														// combo-count range from the level data.
														scriptEnemyList.script.SetBoss(GameControl.control.levelDataGroup[level / 50].levelData[level % 50].life, GameControl.control.levelDataGroup[level / 50].levelData[level % 50].types, GameControl.control.levelDataGroup[level / 50].levelData[level % 50].minComboNumber, GameControl.control.levelDataGroup[level / 50].levelData[level % 50].maxComboNumber);
													}
												}

												FindEnemyColor(scriptEnemyList.script);

												if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None && !scriptEnemyList.script.isThrower)
												{
													// A percent roll on chanceOfThrowingWeapon assigns a
													// weapon from throwingWeaponPercent. Handguns and
													// shotguns are queued twice, so the enemy carries
													// two of them.
													if (UnityEngine.Random.Range(0, 100) < GameControl.control.levelDataGroup[level / 50].levelData[level % 50].chanceOfThrowingWeapon)
													{
														EnumMartialArt newThrowingWeapon = throwingWeaponPercent[UnityEngine.Random.Range(0, 100)];
														scriptEnemyList.script.SetThrowingWeapons(new List<ThrowingWeaponCue>() { new ThrowingWeaponCue(newThrowingWeapon, Vector3.zero) });
														if (newThrowingWeapon == EnumMartialArt.HandGun)
														{
															scriptEnemyList.script.throwingWeaponCue.Add(new ThrowingWeaponCue(EnumMartialArt.HandGun, Vector3.zero));
														}
														if (newThrowingWeapon == EnumMartialArt.Shotgun)
														{
															scriptEnemyList.script.throwingWeaponCue.Add(new ThrowingWeaponCue(EnumMartialArt.Shotgun, Vector3.zero));
														}
													}
													else if (!skills.sniperRifleDelivering && PlayerSave.skillStars[(int)EnumSkillName.GetSniperRifle] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.GetSniperRifle] < 0f && SkillsCanBeUsed(EnumSkillName.GetSniperRifle))
													{
														skills.sniperRifleDelivering = true;
														scriptEnemyList.script.SetThrowingWeapons(new List<ThrowingWeaponCue>() { new ThrowingWeaponCue(EnumMartialArt.SniperRifle, Vector3.zero) });
													}

													if (!skills.chainsawDelivering && !glorySwordActive && PlayerSave.skillStars[(int)EnumSkillName.GetAChainsaw] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.GetAChainsaw] < 0f && player.martialArtStyleTarget != EnumMartialArt.Chainsaw && player.martialArtStyleTarget != EnumMartialArt.LightSword && player.martialArtStyleTarget != EnumMartialArt.LightSwordBlue && player.martialArtStyleTarget != EnumMartialArt.LightSwordPurple && player.martialArtStyleTarget != EnumMartialArt.LightSwordRed && SkillsCanBeUsed(EnumSkillName.GetAChainsaw))
													{
														skills.chainsawDelivering = true;
														scriptEnemyList.script.martialArtStyleTarget = EnumMartialArt.Chainsaw;
													}
													else if (!skills.lightSwordDelivering && !glorySwordActive && PlayerSave.skillStars[(int)EnumSkillName.GetALightSword] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.GetALightSword] < 0f && player.martialArtStyleTarget != EnumMartialArt.Chainsaw && player.martialArtStyleTarget != EnumMartialArt.LightSword && player.martialArtStyleTarget != EnumMartialArt.LightSwordBlue && player.martialArtStyleTarget != EnumMartialArt.LightSwordPurple && player.martialArtStyleTarget != EnumMartialArt.LightSwordRed && SkillsCanBeUsed(EnumSkillName.GetALightSword))
													{
														skills.lightSwordDelivering = true;
														scriptEnemyList.script.martialArtStyleTarget = EnumMartialArt.LightSwordRed;
													}
													else if (!skills.weaponRackDelivering && skills.weaponRackPickedUp && PlayerSave.skillStars[(int)EnumSkillName.WeaponRack] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.WeaponRack] < 0f && SkillsCanBeUsed(EnumSkillName.WeaponRack))
													{
														scriptEnemyList.script.martialArtStyleTarget = EnumMartialArt.Sword;
														skills.weaponRackDelivering = true;
														skills.weaponRackPickedUp = false;
													}
													else
													{
														// ChooseWeapon picks the enemy's weapon only when no
														// skill weapon was handed out.
														scriptEnemyList.script.ChooseWeapon();
													}
												}

												if (scriptEnemyList.script.isBoss)
												{
													AttachHat(scriptEnemyList.script, prefabCrown, 0.25f, Color.white);
												}
												else if (scriptEnemyList.script.isBrawler)
												{
													if (!capeRenderer.enabled)
													{
														// Brawlers in the random branch always get a red
														// headband.
														AttachHat(scriptEnemyList.script, prefabHeadBand, 0.06f, Color.red);
														HeadBandStart(scriptEnemyList.script, scriptEnemyList.script.zLayer, Color.red);
													}
												}
												else if (scriptEnemyList.script.combo2 != EnumCombo.NONE || UnityEngine.Random.Range(0, 5) == 0)
												{
													AttachHat(scriptEnemyList.script, prefabHat, 0.1f, Color.white);
												}

												// chanceMiniGamePermill is per thousand, so a value
												// of 20 cues a mini-game on about 2% of spawns. The
												// cue is set only after minigameCooldown has run out
												// and while no special round is active. The
												// mini-game section at the end acts on it.
												if (minigameCooldown < 0f && specialType == EnumSpecialType.None && UnityEngine.Random.Range(0, 1000) < GameControl.control.levelDataGroup[level / 50].levelData[level % 50].chanceMiniGamePermill)
												{
													enemyStream.minigameCued = true;
												}

												CreateBallOfDeath(scriptEnemyList.script.poolNumber);

												if (!noLooping)
												{
													// Each spawn that is not a ball of death uses up one
													// place in a random group started by the playlist.
													// At zero, the playlist path takes over again.
													if (scriptEnemyList.script.specialEnemy != EnumSpecialEnemy.BallOfDeath && enemyStream.randomGroup > 0)
													{
														enemyStream.randomGroup--;
													}
												}

												// DeadlyTarget marks about 1 in 5 spawns as a
												// target, counting only plain enemies that are not
												// throwers, brawlers or bosses. The target prefab is
												// parented to the upper body. The sign canvas shows
												// only when the hide signs preference is 0, while
												// signEnabled is set either way.
												if (roundMod == EnumRoundMod.DeadlyTarget && scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None && !scriptEnemyList.script.isThrower && UnityEngine.Random.Range(0, 5) == 0 && !scriptEnemyList.script.isBrawler && !scriptEnemyList.script.isBoss)
												{
													scriptEnemyList.script.isDeadlyTarget = true;
													GameObject deadlyTargetInstance = Instantiate(prefabTarget, scriptEnemyList.script.transformBodyUpper.position, Quaternion.identity);
													deadlyTargetInstance.GetComponent<ScriptDeadlyTarget>().scriptEnemy = scriptEnemyList.script;
													deadlyTargetInstance.transform.parent = scriptEnemyList.script.transformBodyUpper;
													if (PlayerPrefs.GetInt("hide signs") == 0)
													{
														scriptEnemyList.script.canvasSign.enabled = true;
													}
													scriptEnemyList.script.signEnabled = true;
													scriptEnemyList.script.loc.SetTerm("target");
													scriptEnemyList.script.imageSign.color = Color.white;
												}

												// TwitchFightMe is given every enemy this branch
												// spawns.
												TwitchFightMe(scriptEnemyList);

												break;
											}
										}
									}
								}

								// Runs on every pass through this branch, whether or not the gap
								// ran out on this call.
								CheckForTimeEnemy();
							}
						}
						else if (PlayGlobal.subMode != EnumSubMode.CoopSurvival || GameControl.control.coop.player1Ready)
						{
							for (int i = 0; i < specialEnemyTimers.Count; i++)
							{
								specialEnemyTimers[i] -= Time.deltaTime;
							}

							enemyStream.gapTimer -= Time.deltaTime * FindSpeed();
							if (enemyStream.gapTimer < 0f)
							{
								// Survival gaps come only from the current stage's density, with
								// no level bonus.
								enemyStream.gapTimer = UnityEngine.Random.Range(scriptPlayStats.survivalStats[survivalStage].density / 3f, scriptPlayStats.survivalStats[survivalStage].density);
	
								int leftEnemiesCount = 0;
								int rightEnemiesCount = 0;
								for (int j = 0; j < enemyList.Count; j++)
								{
									if (enemyList[j].actor.activeSelf && !enemyList[j].script.isDead)
									{
										if (enemyList[j].actor.transform.position.x < MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f)
										{
											leftEnemiesCount++;
										}
									}
								}
								for (int j = 0; j < enemyList.Count; j++)
								{
									if (enemyList[j].actor.activeSelf && !enemyList[j].script.isDead)
									{
										if (enemyList[j].actor.transform.position.x > MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f)
										{
											rightEnemiesCount++;
										}
									}
								}

								for (int i = 0; i < enemyList.Count; i++)
								{
									if (!enemyList[i].actor.activeSelf)
									{
										EnemyList scriptEnemyList = enemyList[i];
										bool noLooping = false;

										scriptEnemyList.actor.SetActive(true);
										for (int j = 0; j < specialEnemyTimers.Count; j++)
										{
											if (specialEnemyTimers[j] < 0f && !CancelSpecialEnemy(scriptEnemyList.script.poolNumber))
											{
												// Unlike the replication branch, survival assigns
												// specials in every submode and has no Ghost check.
												specialEnemyTimers[j] = UnityEngine.Random.Range(scriptPlayStats.survivalStats[survivalStage].specialEnemyStats[j].timerMin, scriptPlayStats.survivalStats[survivalStage].specialEnemyStats[j].timerMax);
												scriptEnemyList.script.specialEnemy = scriptPlayStats.survivalStats[survivalStage].specialEnemyStats[j].type;
												break;
											}
										}

										if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None)
										{
											SpecialEnemySkills(scriptEnemyList.script.poolNumber);
											if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.BallOfDeath)
											{
												noLooping = true;
											}
										}
										else
										{
											CreateSpecialEnemyEffect(scriptEnemyList);
										}

										scriptEnemyList.script.enemyList = scriptEnemyList;

										EnumSide randomSide;
										if (scriptPlayStats.testStats.useTestStats && scriptPlayStats.testStats.enemySide == EnumSide.Left)
										{
											randomSide = EnumSide.Left;
										}
										else if (scriptPlayStats.testStats.useTestStats && scriptPlayStats.testStats.enemySide == EnumSide.Right)
										{
											randomSide = EnumSide.Right;
										}
										else if (leftEnemiesCount >= 5 && rightEnemiesCount < 5)
										{
											randomSide = EnumSide.Right;
										}
										else if (rightEnemiesCount >= 5 && leftEnemiesCount < 5)
										{
											randomSide = EnumSide.Left;
										}
										else if (UnityEngine.Random.Range(0, 2) == 0)
										{
											randomSide = EnumSide.Left;
										}
										else
										{
											randomSide = EnumSide.Right;
										}
										if (randomSide == EnumSide.Left)
										{
											scriptEnemyList.actor.transform.position = new Vector3(MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f, PlayGlobal.groundY, 0f);
										}
										else
										{
											scriptEnemyList.actor.transform.position = new Vector3(MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f, PlayGlobal.groundY, 0f);
										}

										EnumCombo comboTransfer;
										if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.MysteryCombo)
										{
											comboTransfer = (EnumCombo)UnityEngine.Random.Range((int)EnumCombo.a, (int)EnumCombo.NUMBERCOMBOS);
										}
										else
										{
											if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None && !greyOut)
											{
												// Picks the enemyPercent bracket whose enemyNumber
												// range holds tierEnemyNumber, and defaults to the
												// last bracket. With enemyNumbers 0, 50 and 120, a
												// tierEnemyNumber of 70 gives bracket 1, and 130
												// keeps bracket 2.
												int enemyStatsPointer = scriptPlayStats.survivalStats[survivalStage].enemyPercent.Length - 1;
												for (int j = 0; j < scriptPlayStats.survivalStats[survivalStage].enemyPercent.Length - 1; j++)
												{
													if (tierEnemyNumber >= scriptPlayStats.survivalStats[survivalStage].enemyPercent[j].enemyNumber && tierEnemyNumber < scriptPlayStats.survivalStats[survivalStage].enemyPercent[j + 1].enemyNumber)
													{
														enemyStatsPointer = j;
													}
												}
												// The roll selects a class. Values 0, 1 and 2 give
												// the fixed combos o, oo and xo. A value of 3 draws
												// from the rotating three list, and any higher value
												// draws from the four list.
												int randomEnemyStat = enemyStream.percent[enemyStatsPointer, UnityEngine.Random.Range(0, 100)];
												if (randomEnemyStat == 0)
												{
													comboTransfer = EnumCombo.o;
												}
												else if (randomEnemyStat == 1)
												{
													comboTransfer = EnumCombo.oo;
												}
												else if (randomEnemyStat == 2)
												{
													comboTransfer = EnumCombo.xo;
												}
												else if (randomEnemyStat == 3)
												{
													// Each entry of survivalMode.three is used change3
													// times before the pointer advances, wrapping at the
													// end. With change3 at 3 and two entries, the first
													// is used three times, then the second three times,
													// then the first again.
													comboTransfer = survivalMode.three[survivalMode.pointerThree];
													survivalMode.counterThree--;
													if (survivalMode.counterThree == 0)
													{
														survivalMode.counterThree = scriptPlayStats.survivalStats[survivalStage].enemyPercent[enemyStatsPointer].change3;
														survivalMode.pointerThree++;
														if (survivalMode.pointerThree == survivalMode.three.Count)
														{
															survivalMode.pointerThree = 0;
														}
													}
												}
												else
												{
													// The four list rotates the same way, using change4
													// and its own counter and pointer.
													comboTransfer = survivalMode.four[survivalMode.pointerFour];
													survivalMode.counterFour--;
													if (survivalMode.counterFour == 0)
													{
														survivalMode.counterFour = scriptPlayStats.survivalStats[survivalStage].enemyPercent[enemyStatsPointer].change4;
														survivalMode.pointerFour++;
														if (survivalMode.pointerFour == survivalMode.four.Count)
														{
															survivalMode.pointerFour = 0;
														}
													}
												}
											}
											else
											{
												comboTransfer = EnumCombo.o;
											}
										}

										scriptEnemyList.script.combo1 = comboTransfer;

										if (UnityEngine.Random.Range(0, 100) < scriptPlayStats.survivalStats[survivalStage].chanceOfCombo2 && specialType != EnumSpecialType.SpecialWindmill && scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None && !greyOut)
										{
											do
											{
												scriptEnemyList.script.combo2 = (EnumCombo)UnityEngine.Random.Range((int)EnumCombo.e, (int)EnumCombo.NUMBERCOMBOS);
											}
											while (scriptEnemyList.script.combo2 == scriptEnemyList.script.combo1);
											scriptEnemyList.script.dualColor = true;
										}
										else
										{
											scriptEnemyList.script.combo2 = EnumCombo.NONE;
										}

										char[] comboChar = comboTransfer.ToString().ToCharArray();
										scriptEnemyList.script.comboString.Clear();
										for (int r = 0; r < comboChar.Length; r++)
										{
											scriptEnemyList.script.comboString.Add(comboChar[r].ToString());
										}

										ActionUpdateTriggerComboRotation(scriptEnemyList.script.poolNumber);

										if (UnityEngine.Random.Range(0, 2) == 0)
										{
											SetZLayer(scriptEnemyList.script, "enemy back");
										}
										else
										{
											SetZLayer(scriptEnemyList.script, "enemy front");
										}

										if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None)
										{
											// Random throwers are capped in survival: a new one is
											// made only while fewer than 4 live throwers exist.
											int throwersCount = 0;
											for (int j = 0; j < enemyList.Count; j++)
											{
												if (enemyList[j].actor.activeSelf && !enemyList[j].script.isDead && enemyList[j].script.isThrower)
												{
													throwersCount++;
												}
											}
											EnumWeaponReaction weaponReaction = weaponReactionPercent[UnityEngine.Random.Range(0, 100)];
											if (weaponReaction != EnumWeaponReaction.None && throwersCount < 4 && !greyOut)
											{
												ThrowerDetails newThrower = new ThrowerDetails();
												newThrower.side = randomSide;
												newThrower.weapon = new ThrowerDetails.ThrowerDetailsWeapon[1];
												newThrower.weapon[0] = new ThrowerDetails.ThrowerDetailsWeapon();
												newThrower.weapon[0].reaction = weaponReaction;
												newThrower.weapon[0].weapon = throwingWeaponPercent[UnityEngine.Random.Range(0, 100)];
												scriptEnemyList.script.StartCoroutine("Throw", newThrower);
											}
											else if (UnityEngine.Random.Range(0, 100) < scriptPlayStats.survivalStats[survivalStage].chanceOfBrawler && scriptEnemyList.script.combo2 == EnumCombo.NONE && !greyOut)
											{
												bool brawlerExists = false;

												for (int j = 0; j < enemyList.Count; j++)
												{
													if (enemyList[j].actor.activeSelf && !enemyList[j].script.isDead && enemyList[j].script.isBrawler)
													{
														brawlerExists = true;
														break;
													}
												}

												if (!brawlerExists)
												{
													if (UnityEngine.Random.Range(0, 2) == 0)
													{
														scriptEnemyList.script.SetBrawler(null, false);
													}
													else
													{
														scriptEnemyList.script.SetBrawler(null, true);
													}
												}
											}
											else if (UnityEngine.Random.Range(0, 100) < scriptPlayStats.survivalStats[survivalStage].chanceOfBoss && scriptEnemyList.script.combo2 == EnumCombo.NONE && !greyOut)
											{
												// Survival bosses get a life from 4 to 8, since the
												// integer upper bound is exclusive, types 1 to 14,
												// and combo counts from 1 to 3.
												scriptEnemyList.script.SetBoss(UnityEngine.Random.Range(4, 9), new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 }, 1, 3);
											}
										}

										FindEnemyColor(scriptEnemyList.script);

										if (scriptEnemyList.script.specialEnemy == EnumSpecialEnemy.None && !scriptEnemyList.script.isThrower)
										{
											if (UnityEngine.Random.Range(0, 100) < scriptPlayStats.survivalStats[survivalStage].chanceOfThrowingWeapon)
											{
												EnumMartialArt newThrowingWeapon = throwingWeaponPercent[UnityEngine.Random.Range(0, 100)];
												scriptEnemyList.script.SetThrowingWeapons(new List<ThrowingWeaponCue>() { new ThrowingWeaponCue(newThrowingWeapon, Vector3.zero) });
												if (newThrowingWeapon == EnumMartialArt.HandGun)
												{
													scriptEnemyList.script.throwingWeaponCue.Add(new ThrowingWeaponCue(EnumMartialArt.HandGun, Vector3.zero));
												}
												if (newThrowingWeapon == EnumMartialArt.Shotgun)
												{
													scriptEnemyList.script.throwingWeaponCue.Add(new ThrowingWeaponCue(EnumMartialArt.Shotgun, Vector3.zero));
												}
											}
											else if (!skills.sniperRifleDelivering && PlayerSave.skillStars[(int)EnumSkillName.GetSniperRifle] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.GetSniperRifle] < 0f && SkillsCanBeUsed(EnumSkillName.GetSniperRifle))
											{
												skills.sniperRifleDelivering = true;
												scriptEnemyList.script.SetThrowingWeapons(new List<ThrowingWeaponCue>() { new ThrowingWeaponCue(EnumMartialArt.SniperRifle, Vector3.zero) });
											}

											if (!skills.chainsawDelivering && !glorySwordActive && PlayerSave.skillStars[(int)EnumSkillName.GetAChainsaw] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.GetAChainsaw] < 0f && player.martialArtStyleTarget != EnumMartialArt.Chainsaw && player.martialArtStyleTarget != EnumMartialArt.LightSword && player.martialArtStyleTarget != EnumMartialArt.LightSwordBlue && player.martialArtStyleTarget != EnumMartialArt.LightSwordPurple && player.martialArtStyleTarget != EnumMartialArt.LightSwordRed && SkillsCanBeUsed(EnumSkillName.GetAChainsaw))
											{
												skills.chainsawDelivering = true;
												scriptEnemyList.script.martialArtStyleTarget = EnumMartialArt.Chainsaw;
											}
											else if (!skills.lightSwordDelivering && !glorySwordActive && PlayerSave.skillStars[(int)EnumSkillName.GetALightSword] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.GetALightSword] < 0f && player.martialArtStyleTarget != EnumMartialArt.Chainsaw && player.martialArtStyleTarget != EnumMartialArt.LightSword && player.martialArtStyleTarget != EnumMartialArt.LightSwordBlue && player.martialArtStyleTarget != EnumMartialArt.LightSwordPurple && player.martialArtStyleTarget != EnumMartialArt.LightSwordRed && SkillsCanBeUsed(EnumSkillName.GetALightSword))
											{
												skills.lightSwordDelivering = true;
												scriptEnemyList.script.martialArtStyleTarget = EnumMartialArt.LightSwordRed;
											}
											else if (!skills.weaponRackDelivering && skills.weaponRackPickedUp && PlayerSave.skillStars[(int)EnumSkillName.WeaponRack] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.WeaponRack] < 0f && SkillsCanBeUsed(EnumSkillName.WeaponRack))
											{
												scriptEnemyList.script.martialArtStyleTarget = EnumMartialArt.Sword;
												skills.weaponRackDelivering = true;
												skills.weaponRackPickedUp = false;
											}
											else
											{
												scriptEnemyList.script.ChooseWeapon();
											}
										}

										if (scriptEnemyList.script.isBoss)
										{
											AttachHat(scriptEnemyList.script, prefabCrown, 0.25f, Color.white);
										}
										else if (scriptEnemyList.script.isBrawler)
										{
											if (!capeRenderer.enabled)
											{
												AttachHat(scriptEnemyList.script, prefabHeadBand, 0.06f, Color.red);
												HeadBandStart(scriptEnemyList.script, scriptEnemyList.script.zLayer, Color.red);
											}
										}
										else if (scriptEnemyList.script.combo2 != EnumCombo.NONE || UnityEngine.Random.Range(0, 5) == 0)
										{
											AttachHat(scriptEnemyList.script, prefabHat, 0.1f, Color.white);
										}

										if (minigameCooldown < 0f && specialType == EnumSpecialType.None && UnityEngine.Random.Range(0, 1000) < scriptPlayStats.survivalStats[survivalStage].chanceMiniGamePermill)
										{
											enemyStream.minigameCued = true;
										}

										CreateBallOfDeath(scriptEnemyList.script.poolNumber);

										// Tier progress counts only spawns that are not balls of
										// death.
										if (!noLooping)
										{
											// Below survivalLevel 9, a banner, the crowd and a
											// voice line mark the spawn at which tierData minus
											// tierCounter is exactly 100, 50 or 20. The check runs
											// before tierCounter is incremented.
											if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] < 9)
											{
												if (scriptUIPlay.tierData[(int)PlayerSave.survivalMode, PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]] - scriptUIPlay.tierCounter == 100)
												{
													CreateMomentBanner("banner/kills until next tier", 200f, Color.blue, 2f, false, false, 1f, "100 ", string.Empty);
													scriptUIPlay.gameobjectCrowd.SetActive(true);
													AudioManager.audioManager.Play("voice2 next 100", 1f, false, false, -1, 0f);
												}
												if (scriptUIPlay.tierData[(int)PlayerSave.survivalMode, PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]] - scriptUIPlay.tierCounter == 50)
												{
													CreateMomentBanner("banner/kills until next tier", 200f, Color.blue, 2f, false, false, 1f, "50 ", string.Empty);
													scriptUIPlay.gameobjectCrowd.SetActive(true);
													AudioManager.audioManager.Play("voice2 next 50", 1f, false, false, -1, 0f);
												}
												if (scriptUIPlay.tierData[(int)PlayerSave.survivalMode, PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]] - scriptUIPlay.tierCounter == 20)
												{
													CreateMomentBanner("banner/kills until next tier", 200f, Color.blue, 2f, false, false, 1f, "20 ", string.Empty);
													scriptUIPlay.gameobjectCrowd.SetActive(true);
													AudioManager.audioManager.Play("voice2 next 20", 1f, false, false, -1, 0f);
												}
											}

											tierEnemyNumber++;
											scriptUIPlay.tierCounter++;

											// killRequirementCounter counts the spawns in this
											// stage. The stage advances when the counter equals
											// the stage's killRequirement, but never beyond
											// level[9].targetTier.
											enemyStream.killRequirementCounter++;
											if (enemyStream.killRequirementCounter == scriptPlayStats.survivalStats[survivalStage].killRequirement && survivalStage < scriptPlayStats.survivalTower[(int)PlayerSave.survivalMode].level[9].targetTier)
											{
												survivalStage++;
												// Special timers are rebuilt for the new stage's
												// specials, each starting at its timerMax.
												specialEnemyTimers.Clear();
												for (int j = 0; j < scriptPlayStats.survivalStats[survivalStage].specialEnemyStats.Length; j++)
												{
													specialEnemyTimers.Add(scriptPlayStats.survivalStats[survivalStage].specialEnemyStats[j].timerMax);
												}

												// In demo mode, reaching stage 4 switches to the
												// demo video instead of continuing tier handling;
												// showOffGame turns this off.
												if (GameControl.control.demoMode && !PlayGlobal.showOffGame && survivalStage == 4)
												{
													PlayGlobal.video = EnumVideo.Demo;
													GameControl.control.StartCoroutine("GotoState", "video");
												}
												else
												{
													tierEnemyNumber = 0;

													// If the new stage is the targetTier of one of the
													// ten tower levels, that tier is reached. The three
													// tier images swap between green and red tints,
													// tierCounter resets, survivalLevel rises, and the
													// attempt count and unlock flag are set for the new
													// level. Sounds, the next-tier object, the crowd and
													// the achievement follow.
													for (int j = 0; j < 10; j++)
													{
														if (survivalStage == scriptPlayStats.survivalTower[(int)PlayerSave.survivalMode].level[j].targetTier)
														{
															if (scriptUIPlay.tierGreen)
															{
																scriptUIPlay.imageTier1.color = new Color(1f, 0.5f, 0.5f);
																scriptUIPlay.imageTier2.color = new Color(0.5f, 1f, 0.5f);
																scriptUIPlay.imageTier3.color = new Color(1f, 0.5f, 0.5f);
															}
															else
															{
																scriptUIPlay.imageTier1.color = new Color(0.5f, 1f, 0.5f);
																scriptUIPlay.imageTier2.color = new Color(1f, 0.5f, 0.5f);
																scriptUIPlay.imageTier3.color = new Color(0.5f, 1f, 0.5f);
															}
															scriptUIPlay.tierGreen = !scriptUIPlay.tierGreen;

															scriptUIPlay.tierCounter = 0f;
															PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]++;
															PlayerSave.attempts[(int)PlayerSave.survivalMode, PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]]++;
															PlayerSave.survivalTowerUnlocked[(int)PlayerSave.survivalMode, PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]] = true;
															AudioManager.audioManager.Play("next tier unlocked in play scene", 1f, false, false, -1, 0f);
															AudioManager.audioManager.Play("voice2 next tier unlocked", 1f, false, false, -1, 0f);
															gameobjectNextTier.SetActive(true);
															scriptUIPlay.gameobjectCrowd.SetActive(true);
															GameControl.control.SetAchievements(EnumAchievementType.SurvivalTowerTier);

															break;
														}
													}

													// Reaching the last tower level's target unlocks the
													// first level of the matching blind variant for
													// Simpleton, Luca and Coop.
													if (survivalStage == scriptPlayStats.survivalTower[(int)PlayerSave.survivalMode].level[9].targetTier)
													{
														if (PlayerSave.survivalMode == EnumSurvivalMode.Simpleton)
														{
															PlayerSave.survivalTowerUnlocked[(int)EnumSurvivalMode.Blind, 0] = true;
															CreateMomentBanner("banner/blind mode unlocked", -200f, Color.red, 1f, false, false, 1f, string.Empty, string.Empty);
														}
														if (PlayerSave.survivalMode == EnumSurvivalMode.Luca)
														{
															PlayerSave.survivalTowerUnlocked[(int)EnumSurvivalMode.LucaBlind, 0] = true;
															CreateMomentBanner("banner/no luca no blind mode unlocked", -200f, Color.red, 1f, false, false, 1f, string.Empty, string.Empty);
														}
														if (PlayerSave.survivalMode == EnumSurvivalMode.Coop)
														{
															PlayerSave.survivalTowerUnlocked[(int)EnumSurvivalMode.CoopBlind, 0] = true;
															CreateMomentBanner("banner/coop blind mode unlocked", -200f, Color.red, 1f, false, false, 1f, string.Empty, string.Empty);
														}
													}

													// EnemyStreamInit runs after every stage advance
													// outside the demo path, whether or not a tier was
													// reached.
													EnemyStreamInit();
												}
											}

											// The survival map is refreshed after every counted
											// spawn.
											scriptUIPlay.UpdateSurvivalMap();
										}

										TwitchFightMe(scriptEnemyList);

										break;
									}
								}

								CheckForTimeEnemy();
							}
						}
					}
				}
			}
		}

		if (!PlayGlobal.showOffGame)
		{
			// Skill-driven horse and throwing mini-games are cued only while the player's life is
			// below its maximum. Neither is cued while the other is pending, and neither while its
			// own special round is active.
			if (!skills.horseMiniGameCued && !skills.throwingMiniGameCued && specialType != EnumSpecialType.SpecialHorse && PlayerSave.skillStars[(int)EnumSkillName.HorseMiniGame] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.HorseMiniGame] < 0f && player.lifeSlider.value < player.lifeSlider.maxValue && SkillsCanBeUsed(EnumSkillName.HorseMiniGame))
			{
				skills.horseMiniGameCued = true;
			}
			if (!skills.throwingMiniGameCued && !skills.horseMiniGameCued && specialType != EnumSpecialType.SpecialThrowRound && PlayerSave.skillStars[(int)EnumSkillName.ThrowingMiniGame] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.ThrowingMiniGame] < 0f && player.lifeSlider.value < player.lifeSlider.maxValue && SkillsCanBeUsed(EnumSkillName.ThrowingMiniGame))
			{
				skills.throwingMiniGameCued = true;
			}

			// Any cue source leads to a start attempt. Cues that are not started stay set, so the
			// attempt repeats on later calls.
			if (enemyStream.minigameCued || skills.horseMiniGameCued || skills.throwingMiniGameCued || horseMiniGameCued || throwingMiniGameCued || runningMiniGameCued)
			{
				bool ok = true;

				// Blocked while any live enemy is a thrower, carries a weapon, or is swapping.
				for (int i = 0; i < enemyList.Count; i++)
				{
					if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead)
					{
						if (enemyList[i].script.isThrower || enemyList[i].script.isWeapon || enemyList[i].script.isSwapping)
						{
							ok = false;
							break;
						}
					}
				}

				if (player.animatorInfo.IsTag("Throw"))
                {
					ok = false;
				}
				// While the player has a weapon style target, the safety timer is held at 1. Once
				// the weapon is gone, the timer still delays the mini-game by about one second.
				if (player.martialArtStyleTarget != EnumMartialArt.None)
                {
					player.miniGameWeaponSafetyTimer = 1f;
                }
				if (player.miniGameWeaponSafetyTimer > 0f)
                {
					player.miniGameWeaponSafetyTimer -= Time.deltaTime;
                }
				// Also blocked during a boss or brawl, a curve move, a throw, HorrorShow, any
				// special round, or a Replication level with 10 or fewer enemies left to kill.
				if (boss.active || brawl.active || player.curveMoveTime > 0f || player.animatorInfo.IsTag("Throw") || roundMod == EnumRoundMod.HorrorShow || player.miniGameWeaponSafetyTimer > 0f || specialType != EnumSpecialType.None || (PlayGlobal.gameMode == EnumGameMode.Replication && numberOfEnemies - enemiesKilled <= 10))
				{
					ok = false;
				}

				if (ok)
				{
					// The random pick is overridden by the cues, and later assignments win. The
					// order of precedence is run, then throw, then horse. For example, with the
					// horse skill cue and throwingMiniGameCued both set, type 1 runs.
					int miniGameType = UnityEngine.Random.Range(0, 3);
					if (skills.horseMiniGameCued)
					{
						miniGameType = 0;
					}
					if (skills.throwingMiniGameCued)
					{
						miniGameType = 1;
					}
					if (horseMiniGameCued)
					{
						miniGameType = 0;
					}
					if (throwingMiniGameCued)
					{
						miniGameType = 1;
					}
					if (runningMiniGameCued)
					{
						miniGameType = 2;
					}

					// The horse round also needs no active weapon prop. If one exists, nothing
					// starts, and the cues remain set for a later call.
					if (miniGameType == 0)
					{
						ok = true;
						for (int i = 0; i < propList.Count; i++)
						{
							if (propList[i].actor.activeSelf && propList[i].script.isWeapon)
							{
								ok = false;
								break;
							}
						}

						if (ok)
						{
							StartCoroutine("SpecialHorse");
							if (skills.horseMiniGameCued)
							{
								GameControl.control.godHorse.SetActive(true);
								GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
								if (UnityEngine.Random.Range(0, 5) == 0)
								{
									AudioManager.audioManager.Play("voice2 19", 1f, false, false, -1, 0f);
								}
								// The skill's cooldown comes from the timer entry that matches its
								// star count, from 1 to 3.
								if (PlayerSave.skillStars[(int)EnumSkillName.HorseMiniGame] == 1)
								{
									PlayGlobal.skillTimer[(int)EnumSkillName.HorseMiniGame] = GameControl.control.skillStats.timer[(int)EnumSkillName.HorseMiniGame].time1;
								}
								if (PlayerSave.skillStars[(int)EnumSkillName.HorseMiniGame] == 2)
								{
									PlayGlobal.skillTimer[(int)EnumSkillName.HorseMiniGame] = GameControl.control.skillStats.timer[(int)EnumSkillName.HorseMiniGame].time2;
								}
								if (PlayerSave.skillStars[(int)EnumSkillName.HorseMiniGame] == 3)
								{
									PlayGlobal.skillTimer[(int)EnumSkillName.HorseMiniGame] = GameControl.control.skillStats.timer[(int)EnumSkillName.HorseMiniGame].time3;
								}
								// skillTimerMax keeps the star-based time; the extra 2.17 seconds
								// are added only to the running timer.
								PlayGlobal.skillTimerMax[(int)EnumSkillName.HorseMiniGame] = PlayGlobal.skillTimer[(int)EnumSkillName.HorseMiniGame];
								PlayGlobal.skillTimer[(int)EnumSkillName.HorseMiniGame] += 2.17f;
								// With fewer than 101 siblings, this moves the skill icon to the
								// end of its sibling list, which Unity UI draws on top.
								scriptUIPlay.imageSkillTimer[(int)EnumSkillName.HorseMiniGame].transform.parent.SetSiblingIndex(100);
								scriptUIPlay.animatorSkill[(int)EnumSkillName.HorseMiniGame].Play("skill ui (right)", 0, 0f);
								skills.horseMiniGameCued = false;
							}
							// The cooldown and the horse cues are reset only when the horse round
							// actually starts.
							minigameCooldown = scriptPlayStats.minigameStats.cooldown;
							enemyStream.minigameCued = false;
							horseMiniGameCued = false;
						}
					}
					else if (miniGameType == 1)
					{
						// Throw and run rounds start without the weapon-prop check, and each
						// resets the cooldown and its own cue.
						StartCoroutine("SpecialThrowRound");
						if (skills.throwingMiniGameCued)
						{
							GameControl.control.godThrow.SetActive(true);
							GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
							if (UnityEngine.Random.Range(0, 5) == 0)
							{
								AudioManager.audioManager.Play("voice2 20", 1f, false, false, -1, 0f);
							}
							if (PlayerSave.skillStars[(int)EnumSkillName.ThrowingMiniGame] == 1)
							{
								PlayGlobal.skillTimer[(int)EnumSkillName.ThrowingMiniGame] = GameControl.control.skillStats.timer[(int)EnumSkillName.ThrowingMiniGame].time1;
							}
							if (PlayerSave.skillStars[(int)EnumSkillName.ThrowingMiniGame] == 2)
							{
								PlayGlobal.skillTimer[(int)EnumSkillName.ThrowingMiniGame] = GameControl.control.skillStats.timer[(int)EnumSkillName.ThrowingMiniGame].time2;
							}
							if (PlayerSave.skillStars[(int)EnumSkillName.ThrowingMiniGame] == 3)
							{
								PlayGlobal.skillTimer[(int)EnumSkillName.ThrowingMiniGame] = GameControl.control.skillStats.timer[(int)EnumSkillName.ThrowingMiniGame].time3;
							}
							PlayGlobal.skillTimerMax[(int)EnumSkillName.ThrowingMiniGame] = PlayGlobal.skillTimer[(int)EnumSkillName.ThrowingMiniGame];
							PlayGlobal.skillTimer[(int)EnumSkillName.ThrowingMiniGame] += 2.17f;
							scriptUIPlay.imageSkillTimer[(int)EnumSkillName.ThrowingMiniGame].transform.parent.SetSiblingIndex(100);
							scriptUIPlay.animatorSkill[(int)EnumSkillName.ThrowingMiniGame].Play("skill ui (right)", 0, 0f);
							skills.throwingMiniGameCued = false;
						}
						minigameCooldown = scriptPlayStats.minigameStats.cooldown;
						enemyStream.minigameCued = false;
						throwingMiniGameCued = false;
					}
					else if (miniGameType == 2)
					{
						StartCoroutine("SpecialRunRound");
						minigameCooldown = scriptPlayStats.minigameStats.cooldown;
						enemyStream.minigameCued = false;
						runningMiniGameCued = false;
					}
				}
			}
		}
	}
}
