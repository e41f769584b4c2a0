/*
 * Runs one frame of the play scene and routes input and simulation through a chain of overlays in
 * priority order: the pause menu, the brawler tutorial, the button-mash warning, the round-over
 * panels, the round-mod instructions, and finally the live round. The live round covers enemies,
 * throwing weapons, drops, the player, skills and the per-frame timers. After that chain, and
 * whichever branch ran, the frame also handles the cursor glow and fade zone, music muting,
 * banners, pause and restart input, the FreePlay win check and the show-off timeout. State is
 * shared through this partial class's fields, the static PlayGlobal and the GameControl.control
 * singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using Kino;
using UnityEngine.UI;

public partial class ScriptMain : MonoBehaviour 
{
	/// <summary>
	/// Because each branch below returns control to the shared tail of the frame, a branch that
	/// must stop simulation does so by being chosen, not by returning early.
	/// </summary>
	void Update()
	{
		// While a scene change or a screen resize is in progress the whole frame is skipped,
		// including the timeScale assignment, so timeScale keeps whatever value it last had.
		if (GameControl.control.changingScene == false && GameControl.control.optionSettings.resizingScreen == false)
		{
			// The flag is consumed here: the frame on which it is found set does no other work,
			// and clearing it means only that one frame is skipped.
			if (PlayGlobal.customizePanelClosed == true)
			{
				PlayGlobal.customizePanelClosed = false;
			}
			else
			{
				// The layer-0 state is cached once per frame, and every later tag test in this
				// frame (Get Hit, Throw, Weapon, Idle) reads this snapshot rather than any state
				// reached after calls made during the frame.
				player.animatorInfo = player.animator.GetCurrentAnimatorStateInfo(0);
				if (PlayGlobal.paused == true)
				{
					// A tiny scale rather than zero keeps Time.deltaTime positive but negligible:
					// at 60 fps it is about 0.0000017 s, so scaled timers below practically stop
					// while unscaledDeltaTime still runs at real speed.
					Time.timeScale = 0.0001f;
				}
				else
				{
					Time.timeScale = 1f;
				}
				// The whole input and simulation chain is skipped while the do-not-press overlay
				// is up; the cursor, music, banner and pause handling after this block still run.
				if (scriptUIPlay.gameobjectDontPressButton.activeSelf == false)
				{
					if (PlayGlobal.paused == true)
					{
						// Like the customize flag, this one swallows a single paused frame and is
						// then cleared.
						if (buttonPanelPressed == true)
						{
							buttonPanelPressed = false;
						}
						else
						{
							// Pause-menu shortcuts are read only when the pause panel is the top
							// layer, with no text panel or customize panel over it.
							if (GameControl.control.textPanel.active == false && GameControl.control.customizePanel.activeSelf == false && GameControl.control.pausePanel.activeSelf == true)
							{
								if (GameControl.control.player1.GetButtonDown("UI Restart Level") == true)
								{
									ButtonRestart();
								}
								if (GameControl.control.player1.GetButtonDown("UI Button Left") == true)
								{
									GameControl.control.Options(EnumOptionsTab.Graphics);
								}
								// Accept opens the return prompt only while the options panel is
								// closed, so Accept inside options is left to that panel.
								if (GameControl.control.optionsPanel.activeSelf == false)
								{
									if (GameControl.control.player1.GetButtonDown("UI Accept") == true)
									{
										GameControl.control.CreateReturnTextPanel();
									}
								}
							}
						}
						// Bars and themes keep updating while paused, even though the round itself
						// is frozen.
						scriptBar.ExtendBars();
						SwitchThemes();
					}
					else
					{
						if (showBrawlerTutorialImage == true)
						{
							// The first pass activates the tutorial and builds its caption; every
							// later pass, with the tutorial already active, only waits for Accept
							// to finish it.
							if (scriptUIPlay.gameobjectBrawlerTutorial.activeSelf == false)
							{
								scriptUIPlay.gameobjectBrawlerTutorial.SetActive(true);
								cinematicText = (GameObject)Instantiate(GameControl.control.prefabCinematicText);
								// Passing false keeps the prefab's local layout relative to the
								// tutorial object instead of preserving its world position; the
								// caption is then set 24 units below the anchor.
								cinematicText.transform.SetParent(scriptUIPlay.gameobjectBrawlerTutorial.transform, false);
								ScriptCinematicText s = cinematicText.GetComponent<ScriptCinematicText>();
								s.rectTransform.anchoredPosition = new Vector2(0f, -24f);
								s.loc.SetTerm("attack only once for each bar");
								AudioManager.audioManager.Play("voice3 4");
							}
							else
							{
								if (GameControl.control.optionsPanel.activeSelf == false)
								{
									if (GameControl.control.player1.GetButtonDown("UI Accept") == true)
									{
										ButtonTutorialComplete();
									}
								}
							}
						}
						else
						{
							// The warning fires at most once, since showedButtonMash is set as it
							// opens; it needs no sub mode, level 1 and multiRound equal to 3.
							if (showedButtonMash == false && doNotButtonMash.activeSelf == false && PlayGlobal.subMode == EnumSubMode.None && level == 1 && PlayGlobal.multiRound == 3)
							{
								showedButtonMash = true;
								doNotButtonMash.SetActive(true);
							}
							else
							{
								// While the warning is visible the round does not advance; only
								// Accept, through ButtonDontMash, leaves this state.
								if (doNotButtonMash.activeSelf == true)
								{
									if (GameControl.control.player1.GetButtonDown("UI Accept") == true)
									{
										ButtonDontMash();
									}
								}
								else
								{
									// Once any end-of-round panel is open, input is read for those
									// panels and enemies keep their visual updates, but the full
									// simulation below does not run.
									if (scriptUIPlay.gameobjectRoundOverPanel.activeSelf == true || scriptUIPlay.gameobjectSurvivalPanel.activeSelf == true || scriptUIPlay.gameobjectMultiRoundPanel.activeSelf == true)
									{
										if (GameControl.control.textPanel.active == false)
										{
											// Controller input maps several face buttons to panel
											// actions; the PC branch further down reacts to Accept
											// alone.
											if (GameControl.control.inputInControl != EnumPlatform.PC)
											{
												if (scriptUIPlay.gameobjectMultiRoundPanel.activeSelf == true)
												{
													// multiRound counts down toward 1, so Accept
													// advances only while rounds remain; at multiRound
													// 1, the final round, Accept does nothing on this
													// panel.
													if (GameControl.control.player1.GetButtonDown("UI Accept") == true && PlayGlobal.multiRound > 1)
													{
														NextRound();
													}
												}
												else
												{
													// After a win, Accept returns and Up restarts.
													if (roundWon == true)
													{
														if (GameControl.control.player1.GetButtonDown("UI Accept") == true)
														{
															ButtonReturn();
														}
														if (GameControl.control.player1.GetButtonDown("UI Button Up") == true)
														{
															ButtonRestart();
														}
													}
													else
													{
														// After a Survival loss, Up restarts, Accept returns
														// and the left bumper opens leaderboards.
														if (PlayGlobal.gameMode == EnumGameMode.Survival)
														{
															if (GameControl.control.player1.GetButtonDown("UI Button Up") == true)
															{
																ButtonRestart();
															}
															if (GameControl.control.player1.GetButtonDown("UI Accept") == true)
															{
																ButtonReturn();
															}
															if (GameControl.control.player1.GetButtonDown("UI Bumper Left") == true)
															{
																// The coroutine is started by name on GameControl,
																// so it belongs to that object rather than to this
																// one.
																GameControl.control.StartCoroutine("GotoState", "leaderboards");
															}
														}
														else
														{
															// After any other loss the mapping is swapped from
															// the win case: Up returns and Accept restarts.
															if (GameControl.control.player1.GetButtonDown("UI Button Up") == true)
															{
																ButtonReturn();
															}
															if (GameControl.control.player1.GetButtonDown("UI Accept") == true)
															{
																ButtonRestart();
															}
														}
													}
													
													// Both the revenge and the skills action can fire
													// from the same press if both buttons are showing.
													if (GameControl.control.player1.GetButtonDown("UI Button Left") == true)
													{
														if (scriptUIPlay.gameobjectRevengeButton.activeSelf == true)
														{
															RevengeToken();
														}
														if (scriptUIPlay.gameobjectButtonSkills.activeSelf == true)
														{
															ButtonSkills();
														}
													}
												}
											}
											else
											{
												if (scriptUIPlay.gameobjectMultiRoundPanel.activeSelf == true)
												{
													if (GameControl.control.player1.GetButtonDown("UI Accept") == true && PlayGlobal.multiRound > 1)
													{
														NextRound();
													}
												}
												else
												{
													// On PC a win maps Accept to return, a Survival loss
													// maps Accept to return, and any other loss maps
													// Accept to restart.
													if (roundWon == true)
													{
														if (GameControl.control.player1.GetButtonDown("UI Accept") == true)
														{
															ButtonReturn();
														}
													}
													else
													{
														if (PlayGlobal.gameMode == EnumGameMode.Survival)
														{
															if (GameControl.control.player1.GetButtonDown("UI Accept") == true)
															{
																ButtonReturn();
															}
														}
														else
														{
															if (GameControl.control.player1.GetButtonDown("UI Accept") == true)
															{
																ButtonRestart();
															}
														}
													}
												}
											}
										}
										// Enemies still animate during the end panels: dead ones
										// keep their full update, while living ones only blink.
										for (int i = 0; i < enemyList.Count; i++)
										{
											if (enemyList[i].actor.activeSelf == true)
											{
												enemyList[i].script.ColorFadeCounter();
												if (enemyList[i].script.isDead == true)
												{
													enemyList[i].script.MyUpdate();
												}
												else
												{
													enemyList[i].script.BlinkTimer();
												}
											}
										}
									}
									else
									{
										// Round-mod instructions show once per round because the
										// flag is cleared first; at most one panel is created
										// since roundMod holds a single value. Any mod not listed
										// still shows the title and unpauses without a panel.
										if (showRoundModInstructions == true)
										{
											showRoundModInstructions = false;
											gameobjectModTitle.SetActive(true);
											if (roundMod == EnumRoundMod.Acceleration)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/round speed increases over time", "text panel/player's life is one (sudden death)"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.BallOfDeath)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/execute ball-of-death kills to complete round"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.BladeStorm)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/defend yourself from a throwing weapon assault"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.DeadlyTarget)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/kill targeted enemies"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.DeathZone)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/stay within the marked play area", "text panel/missing does not count and recovers faster"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.DrunkenMaster)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/player zone continuously moves from side to side"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.Ghost)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/player is invisible and zone is extended by 25%"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.HorrorShow)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/kill enemies into moving props to complete level"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.Perfection)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/complete round without missing", "text panel/a miss will kill you instantly"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.PowerWeapon)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/player will be given a power weapon"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.SawBlade)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/saw blades will kill you instantly", "text panel/missing does not count and recovers faster"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.TotalBlindness)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/enemies are invisible", "text panel/player will face the closest enemy", "text panel/attack when the box below the player turns red"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.Warlord)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/defeat the warlord using throwing weapons", "text panel/avoid the saw blades", "text panel/missing does not count and recovers faster"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											if (roundMod == EnumRoundMod.WingChun)
											{
												GameControl.control.CreateTextPanel(new List<string>{"text panel/player zone is 50% smaller"}, "round mod", 0f, string.Empty, "ok", true, true, false, null, null);
											}
											// Unpausing here lets the round start behind the
											// instruction panel, whose open state other checks in
											// this method test.
											PlayGlobal.paused = false;
										}
										else
										{
											// While ghosting, the whole live-round block is
											// skipped, leaving only the shared tail of the frame.
											if (isGhosting == false)
											{
												if (PlayGlobal.gameMode != EnumGameMode.Survival)
												{
													// The banner stays pending while level is 1 and is
													// shown on the first frame with level above 1; the
													// flag is then cleared even when no numbered case
													// matches.
													if (showMultiRoundBanner == true)
													{
														if (PlayGlobal.multiRoundMax > 0)
														{
															if (level > 1)
															{
																showMultiRoundBanner = false;
																// Because multiRound counts down, the round number
																// is multiRoundMax minus multiRound plus one; for
																// example with a maximum of 5, multiRound 5 shows
																// round 1 and multiRound 4 shows round 2. multiRound
																// 1 is checked first and always shows the
																// final-round banner instead of a number.
																// Differences above 5 show nothing.
																if (PlayGlobal.multiRound == 1)
																{
																	CreateMomentBanner("banner/final round", -200f, Color.yellow, 2f);
																	AudioManager.audioManager.Play("voice 48");
																}
																else
																{
																	if (PlayGlobal.multiRoundMax - PlayGlobal.multiRound == 0)
																	{
																		CreateMomentBanner("banner/round", -200f, Color.yellow, 2f, false, false, 1f, string.Empty, " 1");
																		AudioManager.audioManager.Play("voice 42");
																	}
																	else
																	{
																		if (PlayGlobal.multiRoundMax - PlayGlobal.multiRound == 1)
																		{
																			CreateMomentBanner("banner/round", -200f, Color.yellow, 2f, false, false, 1f, string.Empty, " 2");
																			AudioManager.audioManager.Play("voice 43");
																		}
																		else
																		{
																			if (PlayGlobal.multiRoundMax - PlayGlobal.multiRound == 2)
																			{
																				CreateMomentBanner("banner/round", -200f, Color.yellow, 2f, false, false, 1f, string.Empty, " 3");
																				AudioManager.audioManager.Play("voice 44");
																			}
																			else
																			{
																				if (PlayGlobal.multiRoundMax - PlayGlobal.multiRound == 3)
																				{
																					CreateMomentBanner("banner/round", -200f, Color.yellow, 2f, false, false, 1f, string.Empty, " 4");
																					AudioManager.audioManager.Play("voice 45");
																				}
																				else
																				{
																					if (PlayGlobal.multiRoundMax - PlayGlobal.multiRound == 4)
																					{
																						CreateMomentBanner("banner/round", -200f, Color.yellow, 2f, false, false, 1f, string.Empty, " 5");
																						AudioManager.audioManager.Play("voice 46");
																					}
																					else
																					{
																						if (PlayGlobal.multiRoundMax - PlayGlobal.multiRound == 5)
																						{
																							CreateMomentBanner("banner/round", -200f, Color.yellow, 2f, false, false, 1f, string.Empty, " 6");
																							AudioManager.audioManager.Play("voice 47");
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
												}
												// The bar colours are reset to the player colour
												// every frame, overriding any colour set on them
												// earlier in the frame.
												scriptBar.spriteRendererBarLeft.color = scriptPlayStats.playerBarColor;
												scriptBar.spriteRendererBarRite.color = scriptPlayStats.playerBarColor;
												if (slowSwapTimer > 0f)
												{
													// The timer drains at four times scaled time;
													// starting at 1, controls stay locked for the first
													// half, about 0.125 s of scaled time, then unlock
													// for the second half with the last SetSlowTime
													// argument switched to true.
													slowSwapTimer -= Time.deltaTime * 4f;
													if (slowSwapTimer > 0.5f)
													{
														lockControls = true;
														SetSlowTime(0f, 0.15f, 0f, 1f, 0f, false);
													}
													else
													{
														lockControls = false;
														SetSlowTime(0f, 0.15f, 0f, 1f, 0f, true);
													}
													// The timer is left negative rather than clamped, so
													// the guard above keeps this whole block, and the
													// blur shutdown, from running again.
													if (slowSwapTimer < 0f)
													{
														scriptMotionBlur.enabled = false;
													}
												}
												GreyOut();
												if (GameControl.control.optionsPanel.activeSelf == false && GameControl.control.textPanel.active == false)
												{
													// A co-op swap starts only in co-op Survival with no
													// options or text panel open, a swap input, no swap
													// already running, and both life bars above zero.
													if (PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival)
													{
														if (GameControl.control.IsSwap() == true && GameControl.control.coop.coopPlayersSwapping == false)
														{
															if (scriptUIPlay.sliderLifeBar3CoopPlayer2.value > 0f && player.lifeSlider.value > 0f)
															{
																StartCoroutine("SwapPlayers");
															}
														}
													}
												}
												
												
												// With the player dead, enemies freeze; only the
												// player's movement and the active throwing weapons
												// keep updating.
												if (player.action == EnumCharacterAction.Dead)
												{
													PlayerMove();
													for (int i = 0; i < throwingWeaponList.Count; i++)
													{
														if (throwingWeaponList[i].actor.activeSelf == true)
														{
															throwingWeaponList[i].script.MyUpdate(true);
														}
													}
												}
												else
												{
													// Ordinary rounds and the windmill and mini-fight
													// specials run the full simulation in a fixed order:
													// flags are reset, then weapons, enemies,
													// separation, drops, zones, bars, player, boss,
													// brawl and streams.
													if (specialType == EnumSpecialType.None || specialType == EnumSpecialType.SpecialWindmill || specialType == EnumSpecialType.SpecialMiniFight)
													{
														// The flags are cleared before the throwing-weapon
														// pass, so anything that pass sets is seen by the
														// enemy pass in the same frame and no mark survives
														// from the previous frame.
														for (int i = 0; i < enemyList.Count; i++)
														{
															if (enemyList[i].actor.activeSelf == true)
															{
																enemyList[i].script.aboutToBeHitByThrowingWeapon = false;
															}
														}
														for (int i = 0; i < throwingWeaponList.Count; i++)
														{
															if (throwingWeaponList[i].actor.activeSelf == true)
															{
																throwingWeaponList[i].script.MyUpdate(true);
															}
														}
														for (int i = 0; i < enemyList.Count; i++)
														{
															if (enemyList[i].actor.activeSelf == true)
															{
																enemyList[i].script.MyUpdate();
															}
														}
														// Living melee enemies that are not the ball of
														// death are pushed apart pairwise so each keeps 0.6
														// plus distanceBetweenEnemies from its neighbour on
														// the same side of the player. Positions change in
														// place, so later pairs see earlier moves and the
														// result depends on list order.
														for (int i = 0; i < enemyList.Count; i++)
														{
															if (enemyList[i].actor.activeSelf == true)
															{
																if (enemyList[i].script.isDead == false)
																{
																	if (enemyList[i].script.isThrower == false)
																	{
																		if (enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
																		{
																			for (int j = 0; j < enemyList.Count; j++)
																			{
																				if (enemyList[j].script != enemyList[i].script)
																				{
																					if (enemyList[j].actor.activeSelf == true)
																					{
																						if (enemyList[j].script.isDead == false)
																						{
																							if (enemyList[j].script.isThrower == false)
																							{
																								if (enemyList[j].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
																								{
																									// On the player's left, when j is at or nearer the
																									// player than i and they overlap, i is pushed
																									// outward. Example with spacing 0.2 and j at -1: i
																									// at -1.4 gives -1.1 > -1.5, so i moves to -1.8,
																									// leaving 0.8 between centres.
																									if (enemyList[i].actor.transform.position.x - 0.3f < player.actor.transform.position.x)
																									{
																										if (enemyList[j].actor.transform.position.x - 0.3f < player.actor.transform.position.x)
																										{
																											if (enemyList[j].actor.transform.position.x >= enemyList[i].script.transform.position.x)
																											{
																												if (enemyList[i].script.transform.position.x + 0.3f > enemyList[j].actor.transform.position.x - 0.3f - scriptPlayStats.distanceStats.distanceBetweenEnemies)
																												{
																													enemyList[i].script.transform.position = new Vector3(enemyList[j].actor.transform.position.x - 0.6f - scriptPlayStats.distanceStats.distanceBetweenEnemies, enemyList[i].script.transform.position.y, 0f);
																												}
																											}
																										}
																									}
																									// The right side mirrors this: when j is at or
																									// nearer the player than i from the right and they
																									// overlap, i is pushed to j + 0.6 + spacing.
																									if (enemyList[i].actor.transform.position.x + 0.3f > player.actor.transform.position.x)
																									{
																										if (enemyList[j].actor.transform.position.x + 0.3f > player.actor.transform.position.x)
																										{
																											if (enemyList[j].actor.transform.position.x <= enemyList[i].script.transform.position.x)
																											{
																												if (enemyList[i].script.transform.position.x - 0.3f < enemyList[j].actor.transform.position.x + 0.3f + scriptPlayStats.distanceStats.distanceBetweenEnemies)
																												{
																													enemyList[i].script.transform.position = new Vector3(enemyList[j].actor.transform.position.x + 0.6f + scriptPlayStats.distanceStats.distanceBetweenEnemies, enemyList[i].script.transform.position.y, 0f);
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
																		}
																	}
																}
															}
														}
														for (int i = 0; i < weaponDropList.Count; i++)
														{
															if (weaponDropList[i].actor.activeSelf == true)
															{
																weaponDropList[i].script.MyUpdate();
															}
														}
														for (int i = 0; i < weaponZoneList.Count; i++)
														{
															if (weaponZoneList[i].actor.activeSelf == true)
															{
																weaponZoneList[i].script.MyUpdate();
															}
														}
														scriptBar.ExtendBars();
														// Attack input is handled before movement, and
														// movement is skipped once the round is over while
														// bosses, brawl and streams keep moving.
														PlayerAttackClick();
														if (roundOver == false)
														{
															PlayerMove();
														}
														BossMove();
														BrawlMove();
														PropStreamMove();
														EnemyStreamMove();
													}
													else
													{
														// In all other specials, enemies only clear and
														// fade, dead ones finish their update, and throwers
														// hold their distance; they are not otherwise
														// simulated.
														for (int i = 0; i < enemyList.Count; i++)
														{
															if (enemyList[i].actor.activeSelf == true)
															{
																enemyList[i].script.Clearing();
																enemyList[i].script.ColorFadeCounter();
																if (enemyList[i].script.isDead == true)
																{
																	enemyList[i].script.MyUpdate();
																}
																else
																{
																	if (enemyList[i].script.isThrower == true)
																	{
																		enemyList[i].script.ThrowerKeepDistance();
																	}
																}
															}
														}
														scriptBar.ExtendBars();
														for (int i = 0; i < weaponDropList.Count; i++)
														{
															if (weaponDropList[i].actor.activeSelf == true)
															{
																weaponDropList[i].script.MyUpdate();
															}
														}
														for (int i = 0; i < throwingWeaponList.Count; i++)
														{
															if (throwingWeaponList[i].actor.activeSelf == true)
															{
																throwingWeaponList[i].script.AmmoNotShown();
																// Throwing weapons are fully updated only in run,
																// horse and throw rounds, and there with false
																// instead of the true passed in ordinary rounds.
																if (specialType == EnumSpecialType.SpecialRunRound || specialType == EnumSpecialType.SpecialHorse || specialType == EnumSpecialType.SpecialThrowRound)
																{
																	throwingWeaponList[i].script.MyUpdate(false);
																}
															}
														}
													}
												}
												// Spin and backdrop animations run on unscaled time,
												// so they play at real speed during slow motion.
												for (int i = 0; i < throwingWeaponList.Count; i++)
												{
													if (throwingWeaponList[i].actor.activeSelf == true)
													{
														if (throwingWeaponList[i].script.spinCounter > 0f)
														{
															// spinCounter drains at 3 per second, a third of a
															// second from 1, and is clamped at 0 so the final
															// pose is exact. As it falls the angle moves through
															// one full turn: daggers go from -540 to -180, other
															// weapons from -360 to 0.
															throwingWeaponList[i].script.spinCounter -= Time.unscaledDeltaTime * 3f;
															if (throwingWeaponList[i].script.spinCounter < 0f)
															{
																throwingWeaponList[i].script.spinCounter = 0f;
															}
															if (throwingWeaponList[i].script.weaponStats.martialArt == EnumMartialArt.Dagger)
															{
																throwingWeaponList[i].script.transformCenter.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(-180f, -540f, throwingWeaponList[i].script.spinCounter));
															}
															else
															{
																throwingWeaponList[i].script.transformCenter.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(0f, -360f, throwingWeaponList[i].script.spinCounter));
															}
														}
														if (throwingWeaponList[i].script.scaleCounter > 0f)
														{
															// scaleCounter drains at 2 per second; as it falls
															// from 1 to 0 the backdrop shrinks from 8 times to
															// normal size while its alpha rises from 0 to 1.
															throwingWeaponList[i].script.scaleCounter -= Time.unscaledDeltaTime * 2f;
															if (throwingWeaponList[i].script.scaleCounter < 0f)
															{
																throwingWeaponList[i].script.scaleCounter = 0f;
															}
															throwingWeaponList[i].script.backdropRenderer.transform.localScale = new Vector3(Mathf.Lerp(1f, 8f, throwingWeaponList[i].script.scaleCounter), Mathf.Lerp(1f, 8f, throwingWeaponList[i].script.scaleCounter), 1f);
															throwingWeaponList[i].script.backdropRenderer.color = new Color(throwingWeaponList[i].script.backdropRenderer.color.r, throwingWeaponList[i].script.backdropRenderer.color.g, throwingWeaponList[i].script.backdropRenderer.color.b, Mathf.Lerp(1f, 0f, throwingWeaponList[i].script.scaleCounter));
														}
													}
												}
												for (int i = 0; i < enemyList.Count; i++)
												{
													if (enemyList[i].actor.activeSelf == true)
													{
														// Each active enemy's sign is placed at 10 units up
														// while GodIsActive returns true, and at 2.44
														// otherwise.
														if (PlayGlobal.GodIsActive())
														{
															enemyList[i].script.canvasSign.transform.localPosition = new Vector3(0f, 10f, 0f);
														}
														else
														{
															enemyList[i].script.canvasSign.transform.localPosition = new Vector3(0f, 2.44f, 0f);
														}
													}
												}
												HaltUpdate();
												SlowMotionMove();
												SlowTimeUpdate();
												// missTimer is not clamped. Once it runs out, each
												// miss marker is hidden, but not while the player's
												// snapshot is tagged Get Hit, so a marker can
												// outlast the timer.
												if (scriptBar.missTimer > 0f)
												{
													scriptBar.missTimer -= Time.deltaTime;
												}
												else
												{
													if (scriptBar.missLeft.enabled == true)
													{
														if (player.animatorInfo.IsTag("Get Hit") == false)
														{
															scriptBar.missLeft.enabled = false;
														}
													}
													if (scriptBar.missRight.enabled == true)
													{
														if (player.animatorInfo.IsTag("Get Hit") == false)
														{
															scriptBar.missRight.enabled = false;
														}
													}
												}
												
												// Mini-fight skips this block, so the player box
												// colour and blindness hints are not updated there.
												if (specialType != EnumSpecialType.SpecialMiniFight)
												{
													int enemyIndex = -1;
													float distanceToClosestEnemy = float.MaxValue;
													for (int i = 0; i < enemyList.Count; i++)
													{
														if (enemyList[i].actor.activeSelf == true)
														{
															if (enemyList[i].script.isDead == false)
															{
																// In horse rounds only enemies strictly to the
																// player's right are considered, so anything at or
																// behind the player is ignored.
																if (specialType == EnumSpecialType.SpecialHorse)
																{
																	if (enemyList[i].actor.transform.position.x <= player.actor.transform.position.x)
																	{
																		continue;
																	}
																}
																if (Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) < distanceToClosestEnemy)
																{
																	distanceToClosestEnemy = Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x);
																	enemyIndex = i;
																}
															}
														}
													}
													if (enemyIndex > -1)
													{
														// Under Total Blindness the arrow is placed and
														// mirrored toward the side of the closest living
														// enemy.
														if (roundMod == EnumRoundMod.TotalBlindness)
														{
															if (enemyList[enemyIndex].actor.transform.position.x < player.actor.transform.position.x)
															{
																scriptBar.blindnessArrow.transform.localPosition = new Vector3(-0.3f, 0f, 0f);
																scriptBar.blindnessArrow.transform.localScale = new Vector3(-1f, 1f, 1f);
															}
															else
															{
																scriptBar.blindnessArrow.transform.localPosition = new Vector3(0.3f, 0f, 0f);
																scriptBar.blindnessArrow.transform.localScale = new Vector3(1f, 1f, 1f);
															}
														}
													}
													Color c;
													if (enemyIndex > -1 && distanceToClosestEnemy < 2.6f)
													{
														// The colour runs red to white over distance 0.6 to
														// 2.6: at 1.6 it is halfway, and Lerp clamps, so
														// anything nearer than 0.6 stays fully red. The 2.6
														// cutoff equals t = 1, so the colour is continuous
														// at the edge.
														c = Color.Lerp(Color.red, Color.white, (distanceToClosestEnemy - 0.6f) / 2f);
													}
													else
													{
														c = Color.white;
													}
													// Being hit forces a white box except in horse
													// rounds; during a halt return the box blends from
													// white, at the full ratio, back to the distance
													// colour as the ratio falls to 0.
													if (player.action == EnumCharacterAction.GetHit && specialType != EnumSpecialType.SpecialHorse)
													{
														player.boxRenderer.color = Color.white;
													}
													else
													{
														if (haltSpeedReturnTime > 0f)
														{
															player.boxRenderer.color = Color.Lerp(c, Color.white, haltSpeedReturnTime / haltSpeedReturnTimeMax);
														}
														else
														{
															player.boxRenderer.color = c;
														}
													}
													if (roundMod == EnumRoundMod.TotalBlindness)
													{
														// The blind-attack prompt follows the distance
														// colour c, not the box colour, so it shows whenever
														// a living closest enemy is nearer than 2.6 even
														// while the box is forced white.
														if (c == Color.white)
														{
															scriptUIPlay.gameobjectTextBlindAttack.SetActive(false);
														}
														else
														{
															scriptUIPlay.gameobjectTextBlindAttack.SetActive(true);
														}
													}
												}
												
												
												
												// The flag is reset and recomputed each frame: it is
												// true when the linked prop follows the ground
												// anchor, or, with no linked prop, when the
												// right-hand weapon does.
												player.weaponInGround = false;
												if ((player.linkedProp != null && player.linkedProp.followTarget == transformWeaponInGround) || (player.linkedProp == null && player.scriptWeaponDropRight != null && player.scriptWeaponDropRight.followTarget == transformWeaponInGround))
												{
													player.weaponInGround = true;
												}
												// One of these two calls runs on every live frame,
												// so both are invoked repeatedly rather than once
												// per throw.
												if (player.animatorInfo.IsTag("Throw") == true)
												{
													StickWeaponInGround();
												}
												else
												{
													PullWeaponFromGround();
												}
												
												
												
												// The timer is left negative once it passes zero, so
												// the eyes-open texture is applied on that single
												// frame and only when the show-eyes toggle is on.
												if (player.blinkTimer > 0f)
												{
													player.blinkTimer -= Time.deltaTime;
													if (player.blinkTimer < 0f)
													{
														if (GameControl.control.toggleShowEyes.isOn == true)
														{
															player.meshRendererEyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesOpen);
														}
													}
												}
												if (player.scriptWeaponDropRight != null)
												{
													// Trails are on only in Weapon or Idle states
													// without noWeaponTrail, and reverseBlade flips the
													// sprite only then; otherwise trails go off and the
													// flip is reset. The left-hand weapon is optional.
													if (player.noWeaponTrail == false && (player.animatorInfo.IsTag("Weapon") == true || player.animatorInfo.IsTag("Idle") == true))
													{
														player.scriptWeaponDropRight.trailRenderer.enabled = true;
														player.scriptWeaponDropRight.trailRenderer2.enabled = true;
														if (player.scriptWeaponDropLeft != null)
														{
															player.scriptWeaponDropLeft.trailRenderer.enabled = true;
															player.scriptWeaponDropLeft.trailRenderer2.enabled = true;
														}
														if (player.attackStats.reverseBlade == true)
														{
															player.scriptWeaponDropRight.imageMain.flipX = true;
														}
														else
														{
															player.scriptWeaponDropRight.imageMain.flipX = false;
														}
													}
													else
													{
														player.scriptWeaponDropRight.trailRenderer.enabled = false;
														player.scriptWeaponDropRight.trailRenderer2.enabled = false;
														if (player.scriptWeaponDropLeft != null)
														{
															player.scriptWeaponDropLeft.trailRenderer.enabled = false;
															player.scriptWeaponDropLeft.trailRenderer2.enabled = false;
														}
														player.scriptWeaponDropRight.imageMain.flipX = false;
													}
												}
												
												if (skeletonTimer > 0f)
												{
													skeletonTimer -= Time.deltaTime;
													if (skeletonTimer < 0f)
													{
														gameobjectSkeleton.SetActive(false);
													}
													else
													{
														// The power 0.2 keeps the skeleton nearly opaque for
														// most of its time: at 0.5 s left alpha is about
														// 0.87, and at 0.01 s it is still about 0.40.
														scriptSkeleton.SetColor(Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, Mathf.Pow(skeletonTimer, 0.2f)));
													}
												}
												
												if (SkillsCanBeUsed(EnumSkillName.ArrowAmmo, true))
												{
													// Only skills with at least one star tick, but every
													// skill's fill is refreshed. Skills 14 and 24 pause
													// their countdown while a weapon cue is queued or
													// the zone timer runs, unless the timer is above its
													// maximum.
													for (int i = 0; i < PlayGlobal.skillTimer.Length; i++)
													{
														if (PlayerSave.skillStars[i] > 0)
														{
															if (PlayGlobal.skillTimer[i] > 0f)
															{
																if (i == 14)
																{
																	if (player.weaponDropCue.Count == 0 || PlayGlobal.skillTimer[i] > PlayGlobal.skillTimerMax[i])
																	{
																		PlayGlobal.skillTimer[i] -= Time.deltaTime;
																	}
																}
																else
																{
																	if (i == 24)
																	{
																		if (skills.zoneTimer <= 0f || PlayGlobal.skillTimer[i] > PlayGlobal.skillTimerMax[i])
																		{
																			PlayGlobal.skillTimer[i] -= Time.deltaTime;
																		}
																	}
																	else
																	{
																		PlayGlobal.skillTimer[i] -= Time.deltaTime;
																	}
																}
															}
														}
														// A timer above its maximum is a lead-in shown as an
														// empty fill; a zero maximum shows full to avoid
														// dividing by zero; otherwise the fill is the ratio,
														// so max 10 and timer 4 gives 0.4.
														if (PlayGlobal.skillTimer[i] > PlayGlobal.skillTimerMax[i])
														{
															scriptUIPlay.imageSkillTimer[i].fillAmount = 0f;
														}
														else
														{
															if (PlayGlobal.skillTimerMax[i] == 0f)
															{
																scriptUIPlay.imageSkillTimer[i].fillAmount = 1f;
															}
															else
															{
																scriptUIPlay.imageSkillTimer[i].fillAmount = Mathf.Lerp(0f, 1f, PlayGlobal.skillTimer[i] / PlayGlobal.skillTimerMax[i]);
															}
														}
													}
													if (skills.greyOutTimer > 0f)
													{
														skills.greyOutTimer -= Time.deltaTime;
													}
													
													// Skill 25 fires when its timer is below zero
													// outside horse, run and throw rounds. The first
													// frame lights up and sets one pulse per star; later
													// frames wait out lightUpTimer and fire a pulse each
													// time it empties.
													if (PlayerSave.skillStars[25] > 0)
													{
														if (PlayGlobal.skillTimer[25] < 0f)
														{
															if (specialType != EnumSpecialType.SpecialHorse)
															{
																if (specialType != EnumSpecialType.SpecialRunRound)
																{
																	if (specialType != EnumSpecialType.SpecialThrowRound)
																	{
																		if (SkillsCanBeUsed(EnumSkillName.LightUp, false))
																		{
																			if (skills.lightUpTimer > 0f)
																			{
																				skills.lightUpTimer -= Time.deltaTime;
																			}
																			else
																			{
																				if (skills.lightUpPulses > 0)
																				{
																					skills.lightUpPulses--;
																					// Pulses repeat every lightUpTimerMax until the last
																					// one, which restarts the cooldown; with two stars
																					// there are two LightUpEnemies calls separated by
																					// one full lightUpTimerMax.
																					if (skills.lightUpPulses > 0)
																					{
																						skills.lightUpTimer = skills.lightUpTimerMax;
																					}
																					else
																					{
																						PlayGlobal.skillTimer[25] = GameControl.control.skillStats.timer[25].time1;
																						PlayGlobal.skillTimerMax[25] = PlayGlobal.skillTimer[25];
																						// Adding 2.17 after the maximum is recorded leaves
																						// the timer above its maximum, so the fill shows
																						// empty for 2.17 s before draining from full.
																						PlayGlobal.skillTimer[25] += 2.17f;
																						// A high sibling index moves the icon's parent after
																						// its siblings in draw order, so it renders on top
																						// of them.
																						scriptUIPlay.imageSkillTimer[25].transform.parent.SetSiblingIndex(100);
																						scriptUIPlay.animatorSkill[25].Play("skill ui (right)", 0, 0f);
																					}
																					LightUpEnemies(false, true);
																				}
																				else
																				{
																					GameControl.control.godLightUp.SetActive(true);
																					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
																					// Random.Range with integers excludes the upper
																					// bound, so the voice line plays on about one
																					// activation in five.
																					if (Random.Range(0, 5) == 0)
																					{
																						AudioManager.audioManager.Play("voice2 25");
																					}
																					if (PlayerSave.skillStars[25] == 1)
																					{
																						skills.lightUpPulses = 1;
																					}
																					if (PlayerSave.skillStars[25] == 2)
																					{
																						skills.lightUpPulses = 2;
																					}
																					if (PlayerSave.skillStars[25] == 3)
																					{
																						skills.lightUpPulses = 3;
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
												
												if (enemyWalkFactor < 1f)
												{
													// The walk factor rises by half a unit per scaled
													// second and caps at 1, so a reset to 0 takes 2 s to
													// recover.
													enemyWalkFactor += Time.deltaTime / 2f;
													if (enemyWalkFactor > 1f)
													{
														enemyWalkFactor = 1f;
													}
												}
												if (specialType == EnumSpecialType.SpecialHorse)
												{
													// In horse rounds the mash timer is forced to 0, so
													// the countdown and the hide step below are skipped
													// there.
													buttonMashTimer = 0f;
												}
												if (buttonMashTimer > 0f)
												{
													buttonMashTimer -= Time.deltaTime;
													// The mash notice is hidden on the frame the timer
													// crosses below zero; the timer is not clamped, so
													// this happens once.
													if (buttonMashTimer < 0f)
													{
														scriptUIPlay.gameObjectButtonMashDetected.SetActive(false);
													}
												}
												if (brawl.postBrawlTimer > 0f)
												{
													brawl.postBrawlTimer -= Time.deltaTime;
												}
												if (buttonMashTimer2 > 0f)
												{
													buttonMashTimer2 -= Time.deltaTime;
													// Crossing zero hides both the look-at-bars hint and
													// the do-not-mash notice together.
													if (buttonMashTimer2 < 0f)
													{
														scriptUIPlay.gameobjectLookAtBars.SetActive(false);
														scriptUIPlay.gameobjectDoNotButtonMash.SetActive(false);
													}
												}
												if (summonSpiritMulti == false)
												{
													if (spiritMultiWarning > 0f)
													{
														// The warning counts down only outside throws and
														// specials; once it crosses zero summonSpiritMulti
														// is set, which stops further countdown.
														if (player.animatorInfo.IsTag("Throw") == false)
														{
															if (specialType == EnumSpecialType.None)
															{
																
																spiritMultiWarning -= Time.deltaTime;
																if (spiritMultiWarning < 0f)
																{
																	summonSpiritMulti = true;
																}
															}
														}
													}
												}
												
												// On level 1 with controller input and attacks
												// unlocked, four Accept presses, five right-stick
												// flicks or five left-stick flicks open the
												// do-not-press overlay. That overlay stops the main
												// chain from the next frame on.
												if (level == 1)
												{
													if (PlayGlobal.paused == false)
													{
														if (GameControl.control.attackLeftLocked == false)
														{
															if (GameControl.control.attackRightLocked == false)
															{
																if (scriptUIPlay.gameobjectDontPressButton.activeSelf == false)
																{
																	if (GameControl.control.inputInControl != EnumPlatform.PC)
																	{
																		if (GameControl.control.player1.GetButtonDown("UI Accept") == true)
																		{
																			// Each counter keeps its count across frames and
																			// resets only when it triggers; the right-stick flag
																			// records which hint was triggered.
																			dontPressButtonDown++;
																			if (dontPressButtonDown == 4)
																			{
																				dontPressButtonDown = 0;
																				PlayGlobal.dontPressButtonShowRightStick = false;
																				scriptUIPlay.gameobjectDontPressButton.SetActive(true);
																				gameobjectHelpButtonLeft.SetActive(true);
																				gameobjectHelpButtonRight.SetActive(true);
																			}
																		}
																		if (GameControl.control.player1.GetButtonDown("Right Stick Move Right") == true || GameControl.control.player1.GetNegativeButtonDown("Right Stick Move Left") == true)
																		{
																			dontPressRightStick++;
																			if (dontPressRightStick == 5)
																			{
																				dontPressRightStick = 0;
																				PlayGlobal.dontPressButtonShowRightStick = true;
																				scriptUIPlay.gameobjectDontPressButton.SetActive(true);
																				gameobjectHelpButtonLeft.SetActive(true);
																				gameobjectHelpButtonRight.SetActive(true);
																			}
																		}
																		if (GameControl.control.player1.GetButtonDown("Left Stick Move Right") == true || GameControl.control.player1.GetNegativeButtonDown("Left Stick Move Left") == true)
																		{
																			dontPressLeftStick++;
																			if (dontPressLeftStick == 5)
																			{
																				dontPressLeftStick = 0;
																				PlayGlobal.dontPressButtonShowLeftStick = true;
																				scriptUIPlay.gameobjectDontPressButton.SetActive(true);
																				gameobjectHelpButtonLeft.SetActive(true);
																				gameobjectHelpButtonRight.SetActive(true);
																			}
																		}
																	}
																}
															}
														}
													}
												}
												if (PlayGlobal.gameMode == EnumGameMode.Survival)
												{
													if (PlayGlobal.subMode == EnumSubMode.CoopSurvival)
													{
														// The co-op bar mirrors the partner who is not
														// active: while player 1 is active it shows player
														// 2's regen fill and colour, and the reverse
														// otherwise.
														if (GameControl.control.coop.coopPlayer1Active == true)
														{
															imageCoopLife.fillAmount = scriptUIPlay.imagePlayer2Regen.fillAmount;
															imageCoopLife.color = scriptPlayStats.coopStats.coopPlayer2Color;
														}
														else
														{
															imageCoopLife.fillAmount = scriptUIPlay.imagePlayer1Regen3.fillAmount;
															imageCoopLife.color = scriptPlayStats.coopStats.coopPlayer1Color;
														}
													}
												}
												
												// The miss-forgive timers freeze while a text panel
												// is open and are not clamped at zero.
												if (GameControl.control.textPanel.active == false)
												{
													if (player.missForgiveLeftTimer > 0f)
													{
														player.missForgiveLeftTimer -= Time.deltaTime;
													}
													if (player.missForgiveRightTimer > 0f)
													{
														player.missForgiveRightTimer -= Time.deltaTime;
													}
													if (player.missForgiveBrawlerTimer > 0f)
													{
														player.missForgiveBrawlerTimer -= Time.deltaTime;
													}
													if (player.missForgiveBrawlerCooldown > 0f)
													{
														player.missForgiveBrawlerCooldown -= Time.deltaTime;
													}
												}
												if (player.grabThrowingWeaponTimer > 0f)
												{
													// Unscaled time keeps the grab window at real-time
													// length during slow motion.
													player.grabThrowingWeaponTimer -= Time.unscaledDeltaTime;
												}
												if (buttonTimescaleRamp > 0f)
												{
													buttonTimescaleRamp -= Time.deltaTime;
												}
												
												if (breakableWaitTimer > 0f)
												{
													breakableWaitTimer -= Time.deltaTime;
												}
												// The minigame cooldown is frozen during horse, run
												// and throw rounds, and the windmill cooldown is
												// frozen during windmill rounds.
												if (specialType != EnumSpecialType.SpecialHorse)
												{
													if (specialType != EnumSpecialType.SpecialRunRound)
													{
														if (specialType != EnumSpecialType.SpecialThrowRound)
														{
															if (minigameCooldown > 0f)
															{
																minigameCooldown -= Time.deltaTime;
															}
														}
													}
												}
												if (specialType != EnumSpecialType.SpecialWindmill)
												{
													if (windmillDanceCooldown > 0f)
													{
														windmillDanceCooldown -= Time.deltaTime;
													}
												}
												
												if (tornadoKick == true)
												{
													// Visibility is set only when it differs, keeping
													// the counter in step with tornadoKick.
													if (scriptUIPlay.textTornadoKickCounter.enabled == false)
													{
														scriptUIPlay.textTornadoKickCounter.enabled = true;
													}
												}
												if (tornadoKick == false)
												{
													if (scriptUIPlay.textTornadoKickCounter.enabled == true)
													{
														scriptUIPlay.textTornadoKickCounter.enabled = false;
													}
												}
												
												
												
												if (roundMod == EnumRoundMod.Acceleration)
												{
													// Speed grows by 0.1 per scaled second, so after 30
													// s of play it is 3.0 higher, and slow time slows
													// the ramp.
													accelerationRoundSpeed += Time.deltaTime / 10f;
												}
												
												scriptUIPlay.HideOrShowUI();
												SwitchThemes();
											}
										}
									}
								}
							}
						}
					}
					// The mouse is turned into centred viewport coordinates in -1 to 1, scaled by
					// screenScale over 3.6; at a screenScale of 3.6, a mouse at 95% of the width
					// gives x = 0.9.
					Vector3 pos = (MainCamera.ScreenToViewportPoint(Input.mousePosition) - new Vector3(0.5f, 0.5f, 0f)) * 2f * (PlayGlobal.screenScale / 3.6f);
					if (GameControl.control.optionSettings.hideCursorHighlight == false)
					{
						if (Cursor.visible == true)
						{
							// The glow follows the mouse only near the screen edge, at 0.8 or more
							// on either axis, and only while the player lives; otherwise it is
							// parked at (0, -5).
							if (Mathf.Abs(pos.x) >= 0.8f || Mathf.Abs(pos.y) >= 0.8f)
							{
								if (player.action != EnumCharacterAction.Dead)
								{
									Vector3 pos2 = MainCamera.ScreenToWorldPoint(Input.mousePosition);
									GameControl.control.cursorGlow.position = new Vector3(pos2.x, pos2.y, 0f);
								}
								else
								{
									GameControl.control.cursorGlow.position = new Vector3(0f, -5f, 0f);
								}
							}
							else
							{
								GameControl.control.cursorGlow.position = new Vector3(0f, -5f, 0f);
							}
						}
						else
						{
							GameControl.control.cursorGlow.position = new Vector3(0f, -5f, 0f);
						}
					}
					if (GameControl.control.optionSettings.hideCursorFade == false)
					{
						// The fade zone is the central ±0.3 square, valid only while no menu is
						// open, the player is alive and the round is running. cursorInZone makes
						// the enter and exit calls fire once per transition.
						if (Cursor.visible == true && Mathf.Abs(pos.x) <= 0.3f && Mathf.Abs(pos.y) <= 0.3f && player.action != EnumCharacterAction.Dead && GameControl.control.optionsPanel.activeSelf == false && GameControl.control.pausePanel.activeSelf == false && GameControl.control.customizePanel.activeSelf == false && roundOver == false)
						{
							if (cursorInZone == false)
							{
								cursorInZone = true;
								CursorEnterZone();
							}
						}
						else if (cursorInZone == true)
						{
							cursorInZone = false;
							CursorExitZone();
						}
					}
					if (specialType != EnumSpecialType.SpecialMiniFight)
					{
						// Music is treated as slow-motion during a slow swap, while the
						// slow-motion routine runs, or in any special other than the ones listed
						// below.
						bool isSlowMotionMusic = false;
						if (slowSwapTimer > 0f)
						{
							isSlowMotionMusic = true;
						}
						if (routineSlowMotion.active == true)
						{
							isSlowMotionMusic = true;
						}
						if (specialType != EnumSpecialType.None)
						{
							if (specialType != EnumSpecialType.SpecialHorse)
							{
								if (specialType != EnumSpecialType.SpecialThrowRound)
								{
									if (specialType != EnumSpecialType.SpecialRunRound)
									{
										if (specialType != EnumSpecialType.SpecialWindmill)
										{
											if (specialType != EnumSpecialType.SpecialMiniFight)
											{
												if (specialType != EnumSpecialType.SpecialSpirit)
												{
													if (specialType != EnumSpecialType.SpecialGlorySword)
													{
														isSlowMotionMusic = true;
													}
												}
											}
										}
									}
								}
							}
						}
						
						// The cooldown runs on scaled time and is never clamped. Muting needs it
						// below zero and then sets it to 20, so a new mute comes at least 20
						// scaled seconds after the last; unmuting happens at once when slow-motion
						// music ends.
						muteCooldown -= Time.deltaTime;
						if (muteCooldown < 0f || isSlowMotionMusic == false)
						{
							if (isSlowMotionMusic == true)
							{
								if (isMuted == false)
								{
									isMuted = true;
									muteCooldown = 20f;
									AudioManager.audioManager.audioMixer.SetFloat("Music Volume", -80f);
								}
							}
							if (isSlowMotionMusic == false)
							{
								if (isMuted == true)
								{
									isMuted = false;
									// The restored volume maps the music slider through a power of
									// 0.25 onto -80 to -3: a slider of 0.5 gives about -15.3 dB, 0
									// gives -80 and 1 gives -3.
									AudioManager.audioManager.audioMixer.SetFloat("Music Volume", Mathf.Lerp(-80f, -3f, Mathf.Pow(GameControl.control.sliderMusic.value, 0.25f)));
								}
							}
						}
					}
					// Banners keep updating on every frame that is not skipped, paused ones
					// included.
					MomentBannerUpdate();
					if (scriptUIPlay.imageCustomize1.gameObject.activeSelf == false)
					{
						// With the pause panel open, Start or the right button toggles pause;
						// otherwise only Start opens it. None of this runs while the first
						// customize image is active.
						if (GameControl.control.pausePanel.activeSelf == true)
						{
							if (GameControl.control.player1.GetButtonDown("UI Start") == true || GameControl.control.player1.GetButtonDown("UI Button Right") == true)
							{
								GameControl.control.ButtonPause();
							}
						}
						else
						{
							if (GameControl.control.player1.GetButtonDown("UI Start") == true)
							{
								GameControl.control.ButtonPause();
							}
						}
						if (PlayGlobal.gameMode == EnumGameMode.FreePlay)
						{
							if (GameControl.control.player1.GetButtonDown("UI Restart Level") == true)
							{
								ButtonRestart();
							}
						}
						// Escape handling gets ButtonPause as its callback.
						GameControl.control.EscapeOptions(new System.Action(GameControl.control.ButtonPause));
					}
					if (PlayGlobal.gameMode == EnumGameMode.FreePlay)
					{
						if (specialType != EnumSpecialType.SpecialHorse)
						{
							if (specialType != EnumSpecialType.SpecialThrowRound)
							{
								if (specialType != EnumSpecialType.SpecialRunRound)
								{
									if (roundMod != EnumRoundMod.DeadlyTarget && roundMod != EnumRoundMod.BallOfDeath && roundMod != EnumRoundMod.HorrorShow && roundMod != EnumRoundMod.Warlord)
									{
										// In FreePlay standard rounds the win comes when kills
										// equal the enemy count exactly; roundOver ensures
										// LevelWin is called only once.
										if (numberOfEnemies - enemiesKilled == 0)
										{
											if (roundOver == false)
											{
												LevelWin();
											}
										}
									}
									else
									{
										// The kill-target mods win once kills reach the level's
										// specialKills and Warlord wins at zero warlord life, both
										// only outside a brawl. Level data is split into groups of
										// 50, so level 73 reads group 1, entry 23.
										if ((roundMod != EnumRoundMod.Warlord && brawl.active == false && GameControl.control.levelDataGroup[level / 50].levelData[level % 50].modStats.specialKills - enemiesKilled <= 0) || (roundMod == EnumRoundMod.Warlord && brawl.active == false && scriptWarlord.life == 0))
										{
											if (roundOver == false)
											{
												LevelWin();
											}
										}
									}
								}
							}
						}
					}
					if (PlayGlobal.showOffGame == true)
					{
						// The show-off timer uses scaled time, so it barely moves while paused at
						// the tiny timeScale.
						GameControl.control.showOffTimer -= Time.deltaTime;
						if (GameControl.control.showOffTimer < 0f)
						{
							GameControl.control.ShowOffEnd(true);
						}
						else
						{
							// Before timeout, the show-off ends on a left or right mouse click
							// with PC input, or on any of four face buttons with controller input.
							if (GameControl.control.inputInControl == EnumPlatform.PC)
							{
								if (Input.GetMouseButtonDown(0) == true || Input.GetMouseButtonDown(1) == true)
								{
									GameControl.control.ShowOffEnd(true);
								}
							}
							else
							{
								if (GameControl.control.player1.GetButtonDown("UI Button Up") == true || GameControl.control.player1.GetButtonDown("UI Accept") == true || GameControl.control.player1.GetButtonDown("UI Button Left") == true || GameControl.control.player1.GetButtonDown("UI Button Right") == true)
								{
									GameControl.control.ShowOffEnd(true);
								}
							}
						}
					}
				}
			}
		}
	}
}
