/*
 * Handles the pause menu, attack and swap input checks, round setup, the dialog-panel responses,
 * exits from the demo mode, directional cheat codes and screen scaling for GameControl. Input
 * checks send co-op Survival input to whichever partner is active. Every other mode reads player1.
 * PanelButtonPressed is the hub for confirm/cancel dialogs: it reads the panel name that
 * CreateTextPanel was given and runs the matching action, such as RestartRound or RoundSetup. The
 * shared PlayGlobal and PlayerSave statics carry state between these methods. AssignMainCanvases
 * must fill mainCanvasScalars before SetScreen can rescale them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using I2.Loc;
using UnityEngine.UI;

public partial class GameControl : MonoBehaviour
{
	public void ButtonPause()
	{
		// The pause menu toggles only when no text panel is up, pausing is allowed, the options
		// panel is closed and, in the play scene, the customize image is hidden.
		if (!textPanel.active && !PlayGlobal.disablePause && control.optionsPanel.activeSelf == false && (!isPlayScene || ScriptMain.SM.scriptUIPlay.imageCustomize1.gameObject.activeSelf == false))
		{
			// In the demo mode, pressing pause ends the demo and returns to the title instead of
			// opening the menu.
			if (PlayGlobal.showOffGame)
			{
				ShowOffEnd();
				return;
			}
			if (control.pausePanel.activeSelf)
			{
				// Unpausing sets a short unpause window and dontEscape before restoring normal
				// time scale.
				unpause = 0.1f;
				control.dontEscape = true;
				ScriptMain.SM.SetTimeScale(1f);
				control.pausePanel.SetActive(false);
				// Enemies are halted for 2 seconds after the first unpause of a round only.
				// RoundSetup clears freePauseHalt, so the next round gets the halt again.
				if (!PlayGlobal.freePauseHalt)
				{
					ScriptMain.SM.HaltEnemies(2f);
					PlayGlobal.freePauseHalt = true;
				}
			}
			else if (control.optionsPanel.activeSelf == false)
			{
				Pause();
				control.pausePanel.SetActive(true);
				// Survival sets the return label only for the four listed platforms. Any other
				// input leaves the previous label in place.
				if (PlayGlobal.gameMode == EnumGameMode.Survival)
				{
					if (control.inputInControl == EnumPlatform.KeyboardMouse)
					{
						control.textPausePanelReturnPC.SetTerm("return to tower");
					}
					if (control.inputInControl == EnumPlatform.Xbox1)
					{
						control.textPausePanelReturnXbox.SetTerm("return to tower");
					}
					if (control.inputInControl == EnumPlatform.PS4)
					{
						control.textPausePanelReturnPS4.SetTerm("return to tower");
					}
					if (control.inputInControl == EnumPlatform.Switch)
					{
						control.textPausePanelReturnSwitch.SetTerm("return to tower");
					}
				}
				else if (control.inputInControl == EnumPlatform.KeyboardMouse)
				{
					// The label is picked by the first matching case: NotRogue, then Rogue, then
					// map 9, then levels 632/633, then the map default. The same chain repeats for
					// each platform's text object.
					if (PlayGlobal.subMode == EnumSubMode.NotRogue)
					{
						control.textPausePanelReturnPC.SetTerm("exit");
					}
					else if (PlayGlobal.subMode == EnumSubMode.Rogue)
					{
						control.textPausePanelReturnPC.SetTerm("forfeit and quit");
					}
					else if (PlayerSave.mapNumber == 9)
					{
						control.textPausePanelReturnPC.SetTerm("return to plinko");
					}
					else if (ScriptMain.SM.level == 632 || ScriptMain.SM.level == 633)
					{
						control.textPausePanelReturnPC.SetTerm("return to title");
					}
					else
					{
						control.textPausePanelReturnPC.SetTerm("return to map");
					}
				}
				else if (control.inputInControl == EnumPlatform.PS4)
				{
					if (PlayGlobal.subMode == EnumSubMode.NotRogue)
					{
						control.textPausePanelReturnPS4.SetTerm("exit");
					}
					else if (PlayGlobal.subMode == EnumSubMode.Rogue)
					{
						control.textPausePanelReturnPS4.SetTerm("forfeit and quit");
					}
					else if (PlayerSave.mapNumber == 9)
					{
						control.textPausePanelReturnPS4.SetTerm("return to plinko");
					}
					else if (ScriptMain.SM.level == 632 || ScriptMain.SM.level == 633)
					{
						control.textPausePanelReturnPS4.SetTerm("return to title");
					}
					else
					{
						control.textPausePanelReturnPS4.SetTerm("return to map");
					}
				}
				else if (control.inputInControl == EnumPlatform.Switch)
				{
					if (PlayGlobal.subMode == EnumSubMode.NotRogue)
					{
						control.textPausePanelReturnSwitch.SetTerm("exit");
					}
					else if (PlayGlobal.subMode == EnumSubMode.Rogue)
					{
						control.textPausePanelReturnSwitch.SetTerm("forfeit and quit");
					}
					else if (PlayerSave.mapNumber == 9)
					{
						control.textPausePanelReturnSwitch.SetTerm("return to plinko");
					}
					else if (ScriptMain.SM.level == 632 || ScriptMain.SM.level == 633)
					{
						control.textPausePanelReturnSwitch.SetTerm("return to title");
					}
					else
					{
						control.textPausePanelReturnSwitch.SetTerm("return to map");
					}
				}
				else if (PlayGlobal.subMode == EnumSubMode.NotRogue)
				{
					control.textPausePanelReturnXbox.SetTerm("exit");
				}
				else if (PlayGlobal.subMode == EnumSubMode.Rogue)
				{
					control.textPausePanelReturnXbox.SetTerm("forfeit and quit");
				}
				else if (PlayerSave.mapNumber == 9)
				{
					control.textPausePanelReturnXbox.SetTerm("return to plinko");
				}
				else if (ScriptMain.SM.level == 632 || ScriptMain.SM.level == 633)
				{
					control.textPausePanelReturnXbox.SetTerm("return to title");
				}
				else
				{
					control.textPausePanelReturnXbox.SetTerm("return to map");
				}
			}
			// This block runs on both pause and unpause. Missions in Rogue hide every restart
			// button. Otherwise only the current platform's button is shown, with Xbox as the
			// fallback.
			if (PlayGlobal.gameMode == EnumGameMode.Missions && PlayGlobal.subMode == EnumSubMode.Rogue)
			{
				control.restartPC.SetActive(false);
				control.restartXbox.SetActive(false);
				control.restartPS4.SetActive(false);
				control.restartSwitch.SetActive(false);
			}
			else if (control.inputInControl == EnumPlatform.KeyboardMouse)
			{
				control.restartPC.SetActive(true);
				control.restartXbox.SetActive(false);
				control.restartPS4.SetActive(false);
				control.restartSwitch.SetActive(false);
			}
			else if (control.inputInControl == EnumPlatform.PS4)
			{
				control.restartPC.SetActive(false);
				control.restartXbox.SetActive(false);
				control.restartPS4.SetActive(true);
				control.restartSwitch.SetActive(false);
			}
			else if (control.inputInControl == EnumPlatform.Switch)
			{
				control.restartPC.SetActive(false);
				control.restartXbox.SetActive(false);
				control.restartPS4.SetActive(false);
				control.restartSwitch.SetActive(true);
			}
			else
			{
				control.restartPC.SetActive(false);
				control.restartXbox.SetActive(true);
				control.restartPS4.SetActive(false);
				control.restartSwitch.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns true only on the frame the attack button goes down. Any side other than Left is read
	/// as the right attack. In co-op Survival only the active partner's device counts, so the
	/// inactive player cannot attack. The demo mode always yields false.
	/// </summary>
	public bool IsAttack(EnumSide direction)
	{
		if (PlayGlobal.showOffGame)
		{
			return false;
		}
		if (direction == EnumSide.Left)
		{
			if (PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival)
			{
				if (coop.coopPlayer1Active)
				{
					if (player1.GetButtonDown("Attack Left"))
					{
						return true;
					}
				}
				else if (player2.GetButtonDown("Attack Left"))
				{
					return true;
				}
			}
			else if (player1.GetButtonDown("Attack Left"))
			{
				return true;
			}
		}
		else if (PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival)
		{
			if (coop.coopPlayer1Active)
			{
				if (player1.GetButtonDown("Attack Right"))
				{
					return true;
				}
			}
			else if (player2.GetButtonDown("Attack Right"))
			{
				return true;
			}
		}
		else if (player1.GetButtonDown("Attack Right"))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same routing as IsAttack, but it uses GetButton, so it stays true for every frame the button
	/// is held rather than only the first.
	/// </summary>
	public bool IsAttackHold(EnumSide direction)
	{
		if (PlayGlobal.showOffGame)
		{
			return false;
		}
		if (direction == EnumSide.Left)
		{
			if (PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival)
			{
				if (coop.coopPlayer1Active)
				{
					if (player1.GetButton("Attack Left"))
					{
						return true;
					}
				}
				else if (player2.GetButton("Attack Left"))
				{
					return true;
				}
			}
			else if (player1.GetButton("Attack Left"))
			{
				return true;
			}
		}
		else if (PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival)
		{
			if (coop.coopPlayer1Active)
			{
				if (player1.GetButton("Attack Right"))
				{
					return true;
				}
			}
			else if (player2.GetButton("Attack Right"))
			{
				return true;
			}
		}
		else if (player1.GetButton("Attack Right"))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reads the swap press from the currently active co-op partner only. Unlike the attack checks,
	/// it does not test the game mode or the demo flag.
	/// </summary>
	public bool IsSwap()
	{
		if (coop.coopPlayer1Active)
		{
			if (player1.GetButtonDown("Swap Coop"))
			{
				return true;
			}
		}
		else if (player2.GetButtonDown("Swap Coop"))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resets per-round state from the level's data. Levels are stored in groups of 50, so level
	/// 123 reads levelDataGroup[2].levelData[23].
	/// </summary>
	public void RoundSetup(int level)
	{
		PlayGlobal.misses = 0;
		PlayGlobal.freePauseHalt = false;
		PlayGlobal.multiRound = control.levelDataGroup[level / 50].levelData[level % 50].multiRound;
		// The round count is copied so multiRoundMax keeps the starting total while multiRound
		// itself can change.
		PlayGlobal.multiRoundMax = PlayGlobal.multiRound;
		if (PlayGlobal.multiRound > 0)
		{
			PlayGlobal.multiRoundMusicStart = true;
		}
		// If the level's playerLife matches none of the three cases, multiRoundLife keeps whatever
		// value it had before.
		if (control.levelDataGroup[level / 50].levelData[level % 50].playerLife == EnumPlayerLife.Ten)
		{
			PlayGlobal.multiRoundLife = 10;
		}
		if (control.levelDataGroup[level / 50].levelData[level % 50].playerLife == EnumPlayerLife.Five)
		{
			PlayGlobal.multiRoundLife = 5;
		}
		if (control.levelDataGroup[level / 50].levelData[level % 50].playerLife == EnumPlayerLife.Three)
		{
			PlayGlobal.multiRoundLife = 3;
		}
		// originalManualSpeed uses -1 to mean nothing is stored. Entering a level above 1 that has
		// multiple rounds or a round mod saves the player's manualSpeed once. Entering any other
		// level restores it and clears the stored value. For example, a save on level 120 followed
		// by a plain level 40 puts the speed back.
		if (level > 1 && (control.levelDataGroup[level / 50].levelData[level % 50].multiRound > 0 || control.levelDataGroup[level / 50].levelData[level % 50].roundMod != 0))
		{
			if (PlayGlobal.originalManualSpeed == -1f)
			{
				PlayGlobal.originalManualSpeed = PlayerSave.manualSpeed;
			}
		}
		else
		{
			if (PlayGlobal.originalManualSpeed > -1f)
			{
				PlayerSave.manualSpeed = PlayGlobal.originalManualSpeed;
			}
			PlayGlobal.originalManualSpeed = -1f;
		}
	}

	/// <summary>
	/// Opens a yes/no panel named "exit game". PanelButtonPressed quits the application when that
	/// panel is accepted.
	/// </summary>
	public void ButtonQuit()
	{
		CreateTextPanel(new List<string>
		{
			"exit game"
		}, "exit game", 0f, "no", "yes", false, true, false, null, new List<string>
		{
			"?"
		});
	}

	/// <summary>
	/// Runs once either flag is set. Each branch clears panelName before acting, so the same answer
	/// is not handled twice. Any name the action assigns, such as the follow-up "skill info 2"
	/// panel, is not wiped by this branch. Both flags end up false in every branch, and unknown
	/// names are simply cleared.
	/// </summary>
	private void PanelButtonPressed()
	{
		if (cancelPressed || acceptPressed)
		{
			if (textPanel.panelName == "replay level")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					ScriptLevelsMain.SLM.PlayLevel();
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "reset grid")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					ScriptRogueMain.SRM.UpdateGrid(true);
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "rogue quit")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					PlayGlobal.titleScreenMode = EnumTitleScreenMode.More;
					StartCoroutine("GotoState", "title");
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "reset gems")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					// For each skill button, the timer is updated while the skill still has stars.
					// The stars are then zeroed and the star icons and box sprites are reset to
					// their first look.
					for (int i = 0; i < ScriptSkillsMain.SSM.buttonStats.Length; i++)
					{
						if (PlayerSave.skillStars[i] > 0)
						{
							ScriptSkillsMain.SSM.UpdateTimer(i);
						}
						PlayerSave.skillStars[i] = 0;
						for (int j = 0; j < 3; j++)
						{
							ScriptSkillsMain.SSM.buttonStats[i].star[j].enabled = false;
						}
						ScriptSkillsMain.SSM.buttonStats[i].boxBack.sprite = ScriptSkillsMain.SSM.spriteBoxBack[0];
						ScriptSkillsMain.SSM.buttonStats[i].boxFront.sprite = ScriptSkillsMain.SSM.spriteBoxFront[0];
						ScriptSkillsMain.SSM.buttonStats[i].boxFront.SetNativeSize();
						ScriptSkillsMain.SSM.ManageButtonInteractable(false);
					}
					// The star total and its text are reset once, after all buttons have been
					// cleared.
					ScriptSkillsMain.SSM.myStarTotal = 0;
					ScriptSkillsMain.SSM.StarText();
					AudioManager.audioManager.Play("reset gems");
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "skill info 1")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					CreateTextPanel(new List<string>
					{
						"text panel/all skills are passive",
						"text panel/skills activate automatically over time"
					}, "skill info 2", 0f, "", "ok", false, true, true, null, null);
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "skill info 2")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					ScriptSkillsMain.SSM.showSkillPointsTimer = 1.5f;
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "replay tutorial")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					ScriptTutorialMain.STM.GotoPlay();
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "restart")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					RestartRound();
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "return")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					ScriptMain.SM.okToReturn = true;
					ScriptMain.SM.ButtonReturn();
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "revenge")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					// Accepting revenge spends one token. The first ever use also flags the
					// voice-over. The round is then rebuilt for the current level before returning
					// to play.
					PlayGlobal.revenge = true;
					if (!PlayerSave.firstRevengeTokenUsed)
					{
						PlayerSave.firstRevengeTokenUsed = true;
						PlayGlobal.playRevengeVoiceOver = true;
					}
					PlayerSave.revengeTokens--;
					RoundSetup(ScriptMain.SM.level);
					StartCoroutine("GotoState", "play");
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "revenge active")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					// Declining in an active revenge clears the flag and uses the normal return
					// path with okToReturn set.
					PlayGlobal.revenge = false;
					ScriptMain.SM.okToReturn = true;
					ScriptMain.SM.ButtonReturn();
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "text panel/coop controls")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					CreateTextPanel(new List<string>
					{
						"text panel/swap with your partner when your health is low",
						"text panel/this will regenerate your health"
					}, "text panel/coop controls 2", 0f, "", "ok", false, true, false, null, null);
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "text panel/coop controls 2")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					ScriptMain.SM.CreateMomentBanner("banner/press attack to start", 200f, ScriptMain.SM.scriptPlayStats.coopStats.coopPlayer1Color, 0f, false, false, 1f, "", "");
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "save error")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					LoadBackup();
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "remove save files")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					RemoveSaveFiles();
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "success")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					StartCoroutine("GotoState", "title");
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "round mod")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					ScriptMain.SM.scriptModTitle.releaseAnimation = true;
					// The listed round mods also play the "skills locked" animation and lock sound
					// when the mod title is accepted.
					if (ScriptMain.SM.roundMod == EnumRoundMod.DeathZone || ScriptMain.SM.roundMod == EnumRoundMod.SawBlade || ScriptMain.SM.roundMod == EnumRoundMod.Warlord || ScriptMain.SM.roundMod == EnumRoundMod.BladeStorm || ScriptMain.SM.roundMod == EnumRoundMod.WingChun || ScriptMain.SM.roundMod == EnumRoundMod.TotalBlindness)
					{
						ScriptMain.SM.scriptUIPlay.animatorCanvasGeneral.Play("skills locked", 0, 0f);
						AudioManager.audioManager.Play("UI lock");
					}
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "customize")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					Pause();
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "exit game")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					Application.Quit();
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "flick or eat title")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					StartCoroutine("GotoState", "flick or eat");
				}
				cancelPressed = false;
			}
			else if (textPanel.panelName == "flick or eat quit")
			{
				textPanel.panelName = "";
				if (acceptPressed)
				{
					acceptPressed = false;
					PlayGlobal.titleScreenMode = EnumTitleScreenMode.Title;
					StartCoroutine("GotoState", "title");
				}
				cancelPressed = false;
			}
			else
			{
				textPanel.panelName = "";
				acceptPressed = false;
				cancelPressed = false;
			}
			// The click sound plays for any accepted or cancelled panel, known or not.
			AudioManager.audioManager.Play("UI click");
		}
	}

	/// <summary>
	/// The sub-mode is adjusted before RoundSetup runs. Level 16 is forced to Tutorial, which also
	/// skips the NotRogue branch below. Levels 632/633 record themselves as bonusStage.
	/// </summary>
	public void RestartRound()
	{
		PlayGlobal.resetCombatMusic = true;
		if (ScriptMain.SM.level == 16)
		{
			PlayGlobal.subMode = EnumSubMode.Tutorial;
		}
		if (PlayGlobal.subMode == EnumSubMode.NotRogue)
		{
			// In NotRogue, tutorialLevel is set to one below the current level.
			PlayerSave.tutorialLevel = ScriptMain.SM.level - 1;
		}
		if (ScriptMain.SM.level == 632 || ScriptMain.SM.level == 633)
		{
			PlayGlobal.bonusStage = ScriptMain.SM.level;
		}
		RoundSetup(ScriptMain.SM.level);
		// Tutorial coroutines are stopped before switching to play, so none keep running into the
		// restarted round. Looping effects are stopped before the restart sound plays.
		StopAllTutorialCoroutines();
		StartCoroutine("GotoState", "play");
		AudioManager.audioManager.StopLoopingFX();
		AudioManager.audioManager.Play("restart level");
	}

	/// <summary>
	/// Leaves the demo mode by copying the skill stars kept in PlayGlobal back into PlayerSave and
	/// rebuilding skill timers from them.
	/// </summary>
	public void ShowOffEnd(bool playSound = true)
	{
		for (int i = 0; i < PlayerSave.skillStars.Length; i++)
		{
			PlayerSave.skillStars[i] = PlayGlobal.skillStars[i];
		}
		// Only the first 26 skills get their timers rebuilt. A skill with 0 stars keeps its
		// previous skillTimerMax, and each timer is then refilled to its max.
		for (int j = 0; j < 26; j++)
		{
			if (PlayerSave.skillStars[j] == 1)
			{
				PlayGlobal.skillTimerMax[j] = skillStats.timer[j].time1;
			}
			if (PlayerSave.skillStars[j] == 2)
			{
				PlayGlobal.skillTimerMax[j] = skillStats.timer[j].time2;
			}
			if (PlayerSave.skillStars[j] == 3)
			{
				PlayGlobal.skillTimerMax[j] = skillStats.timer[j].time3;
			}
			PlayGlobal.skillTimer[j] = PlayGlobal.skillTimerMax[j];
		}
		PlayGlobal.showOffGame = false;
		StartCoroutine("GotoState", "title");
		if (playSound)
		{
			AudioManager.audioManager.Play("UI demo over");
		}
		// Audio source 2 has looping turned off and is stopped. returnToTitleCounter is then set
		// to 180.
		AudioManager.audioManager.audioSources[2].source.loop = false;
		AudioManager.audioManager.audioSources[2].source.Stop();
		returnToTitleCounter = 180f;
	}

	/// <summary>
	/// Called every frame with the target code. Each directional press this frame appends U, D, L
	/// or R. Once the buffer reaches the code's length it either fires the action and clears, or
	/// just clears on a mismatch.
	/// </summary>
	public void SpecialCode(string code, string action)
	{
		if (player1.GetButtonDown("UI Up"))
		{
			specialCode += "U";
		}
		if (player1.GetButtonDown("UI Down"))
		{
			specialCode += "D";
		}
		if (player1.GetButtonDown("UI Left"))
		{
			specialCode += "L";
		}
		if (player1.GetButtonDown("UI Right"))
		{
			specialCode += "R";
		}
		if (specialCode.Length == code.Length)
		{
			if (specialCode == code)
			{
				specialCode = "";
				if (action == "portal")
				{
					PlayGlobal.showPortal = true;
				}
				if (action == "computer")
				{
					ScriptMainTitle.M.gameobjectComputer.SetActive(true);
					// The computer room is shown with its green button when speedAdjustment is 0,
					// and the red one otherwise.
					if (speedAdjustment == 0f)
					{
						ScriptMainTitle.M.ButtonGreen();
					}
					else
					{
						ScriptMainTitle.M.ButtonRed();
					}
					AudioManager.audioManager.Play("music computer room", 1f, false, false, 0, 0f);
					SetAchievements(EnumAchievementType.EnterComputer);
				}
				if (action == "minefield")
				{
					StartCoroutine("GotoState", "minefield");
				}
				if (action == "flick or eat")
				{
					StartCoroutine("GotoState", "flick or eat");
				}
				if (action == "revenge token")
				{
					PlayerSave.revengeTokens++;
					SetAchievements(EnumAchievementType.RevengeToken);
					AudioManager.audioManager.Play("UI revenge token click");
					CreateTextPanel(new List<string>
					{
						"text panel/revenge token"
					}, "revenge token code", 1f, "", "", false, true, false, null, null);
				}
				if (action == "music")
				{
					StartCoroutine("GotoState", "music");
				}
			}
			else
			{
				specialCode = "";
			}
		}
		else if (specialCode.Length != 0)
		{
			codeTimer -= Time.deltaTime;
			if (codeTimer < 0f)
			{
				specialCode = "";
			}
		}
		else
		{
			codeTimer = 1f;
		}
	}

	/// <summary>
	/// Collects every object tagged "Main Canvas" and caches its CanvasScaler. SetScreen works only
	/// on this cached set, so canvases created later are not rescaled until this runs again.
	/// </summary>
	public void AssignMainCanvases()
	{
		mainCanvases = GameObject.FindGameObjectsWithTag("Main Canvas");
		mainCanvasScalars = new CanvasScaler[mainCanvases.Length];
		for (int i = 0; i < mainCanvases.Length; i++)
		{
			mainCanvasScalars[i] = mainCanvases[i].GetComponent<CanvasScaler>();
		}
	}

	/// <summary>
	/// By default the scaling waits one fixed update through the coroutine. Passing false applies
	/// it at once.
	/// </summary>
	public void SetScreenScale(bool delayed = true)
	{
		if (delayed)
		{
			StartCoroutine("DelayedScreenScale");
			return;
		}
		SetScreen();
	}

	private IEnumerator DelayedScreenScale()
	{
		yield return new WaitForFixedUpdate();
		SetScreen();
	}

	/// <summary>
	/// Fullscreen scales both the camera and the canvases by screenScale. Windowed mode uses the
	/// base values: camera size 3.6 (or playCameraSize) and a 1280x720 reference.
	/// </summary>
	private void SetScreen()
	{
		if (Screen.fullScreen)
		{
			if (isPlayScene)
			{
				// The play camera is scaled relative to 3.6. With screenScale 4.5 the factor is
				// 1.25, and at 3.6 it stays unchanged.
				Camera.main.orthographicSize = PlayGlobal.playCameraSize * (PlayGlobal.screenScale / 3.6f);
			}
			else
			{
				Camera.main.orthographicSize = PlayGlobal.screenScale;
			}
			for (int i = 0; i < mainCanvasScalars.Length; i++)
			{
				// The reference height is screenScale × 200, so a screenScale of 3.6 gives the
				// same 720 as windowed mode.
				mainCanvasScalars[i].referenceResolution = new Vector2(1280f, PlayGlobal.screenScale * 100f * 2f);
			}
		}
		else
		{
			if (isPlayScene)
			{
				Camera.main.orthographicSize = PlayGlobal.playCameraSize;
			}
			else
			{
				Camera.main.orthographicSize = 3.6f;
			}
			for (int j = 0; j < mainCanvasScalars.Length; j++)
			{
				mainCanvasScalars[j].referenceResolution = new Vector2(1280f, 720f);
			}
		}
		// The black bars are resized after the camera and canvases change, so they size against
		// the new values.
		blackBarLeft.Size();
		blackBarRight.Size();
		blackBarTop.Size();
		blackBarBottom.Size();
	}
}
