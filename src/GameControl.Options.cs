/*
 * Copies a loaded PlayerData into the static PlayerSave fields, resets PlayerSave to new-game
 * defaults, and drives the options panel: opening and closing it with a pause, switching tabs,
 * setting audio mixer volumes, and applying display, resolution, quality and toggle choices.
 * Nearly every options handler both applies its setting and writes it to PlayerPrefs under a
 * string key. Opening the panel calls ChangeTab, which dispatches to one OptionsTab* method.
 * Closing the panel flushes PlayerPrefs to disk. TransferData writes into PlayerSave's existing
 * arrays element by element, so those arrays must already be allocated at least as large as the
 * loop bounds, as ClearData allocates them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using TMPro;
using Rewired;
using Kartridge.Achievements;
using Kartridge.OfflineZones;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public partial class GameControl : MonoBehaviour
{
  // SAVE MANAGEMENT
  private void TransferData(PlayerData data)
  {
    // Scalars are copied straight across with no validation; only plinkoLevel is range-checked
    // further down.
    PlayerSave.manualSpeed = data.manualSpeed;
    PlayerSave.totalKills = data.totalKills;
    PlayerSave.titleVersion = data.titleVersion;

    PlayerSave.firstEnterSkillsScreen = data.firstEnterSkillsScreen;
    PlayerSave.firstEnterBonusRound = data.firstEnterBonusRound;
    PlayerSave.firstEnterFAQLevel = data.firstEnterFAQLevel;
    PlayerSave.firstEnterCoopSurvival = data.firstEnterCoopSurvival;
    PlayerSave.firstEnterRogueMode = data.firstEnterRogueMode;
    PlayerSave.firstBlindRound = data.firstBlindRound;
    PlayerSave.firstRevengeTokenCollected = data.firstRevengeTokenCollected;
    PlayerSave.firstRevengeTokenUsed = data.firstRevengeTokenUsed;
    PlayerSave.firstEnterTutorial = data.firstEnterTutorial;

    PlayerSave.tutorialLevel = data.tutorialLevel;
    // The fixed bound of 16 matches the 16-element tutorial arrays ClearData creates; a saved
    // array shorter than 16 throws IndexOutOfRangeException partway through the copy.
    for (int i = 0; i < 16; i++)
      PlayerSave.tutorialLevelLocked[i] = data.tutorialLevelLocked[i];
    for (int i = 0; i < 16; i++)
      PlayerSave.tutorialLevelBeaten[i] = data.tutorialLevelBeaten[i];
    for (int i = 0; i < 16; i++)
      PlayerSave.tutorialLevelPerfect[i] = data.tutorialLevelPerfect[i];
    for (int i = 0; i < 16; i++)
      PlayerSave.tutorialLevelStars[i] = data.tutorialLevelStars[i];
    for (int i = 0; i < 16; i++)
      PlayerSave.tutorialLevelMisses[i] = data.tutorialLevelMisses[i];
    PlayerSave.mapNumber = data.mapNumber;
    PlayerSave.mapLevel = data.mapLevel;

    // The 9 by 31 bounds match the new bool[9, 31] and int[9, 31] grids allocated by ClearData.
    for (int i = 0; i < 9; i++)
      for (int j = 0; j < 31; j++)
      {
        PlayerSave.mapLevelBeaten[i, j] = data.mapLevelBeaten[i, j];
        PlayerSave.mapLevelStars[i, j] = data.mapLevelStars[i, j];
      }

    // The bound comes from PlayerSave's array, not from data, so data.mapUnlocked must be at least
    // that long (9 after ClearData); any extra saved entries are ignored.
    for (int i = 0; i < PlayerSave.mapUnlocked.Length; i++)
      PlayerSave.mapUnlocked[i] = data.mapUnlocked[i];
    PlayerSave.plinkoLevel = data.plinkoLevel;
    // Clamps to 34, the last index of the 35-entry plinko arrays, so a saved 40 becomes 34;
    // negative values are left as they are.
    if (PlayerSave.plinkoLevel > 34)
      PlayerSave.plinkoLevel = 34;
    // Like mapUnlocked, the loop length comes from PlayerSave (35 entries after ClearData), and
    // data must supply at least that many.
    for (int i = 0; i < PlayerSave.plinkLevelUnlocked.Length; i++)
      PlayerSave.plinkLevelUnlocked[i] = data.plinkLevelUnlocked[i];
    for (int i = 0; i < PlayerSave.plinkoStars.Length; i++)
      PlayerSave.plinkoStars[i] = data.plinkoStars[i];
    PlayerSave.survivalMode = data.survivalMode;
    // Attempts and tower unlocks share one 6 by 10 grid shape, so one nested loop copies both.
    for (int i = 0; i < 6; i++)
      for (int j = 0; j < 10; j++)
      {
        PlayerSave.attempts[i, j] = data.attempts[i, j];
        PlayerSave.survivalTowerUnlocked[i, j] = data.survivalTowerUnlocked[i, j];
      }
    for (int i = 0; i < 6; i++)
      PlayerSave.survivalLevel[i] = data.survivalLevel[i];
    for (int i = 0; i < 6; i++)
      PlayerSave.highScore[i] = data.highScore[i];

    PlayerSave.rogueBlindLocked = data.rogueBlindLocked;
    PlayerSave.rogueLifeNormal = data.rogueLifeNormal;
    PlayerSave.rogueLifeBlind = data.rogueLifeBlind;
    PlayerSave.rogueInNormalMode = data.rogueInNormalMode;
    PlayerSave.rogueNormalMapExists = data.rogueNormalMapExists;
    PlayerSave.rogueBlindMapExists = data.rogueBlindMapExists;
    // Twelve parallel 30 by 3 grids, one Normal and one Blind copy for each property, are copied
    // together under the same indices.
    for (int i = 0; i < 30; i++)
      for (int j = 0; j < 3; j++)
      {
        PlayerSave.rogueGridNormalImage[i, j] = data.rogueGridNormalImage[i, j];
        PlayerSave.rogueGridBlindImage[i, j] = data.rogueGridBlindImage[i, j];
        PlayerSave.rogueGridNormalBeaten[i, j] = data.rogueGridNormalBeaten[i, j];
        PlayerSave.rogueGridBlindBeaten[i, j] = data.rogueGridBlindBeaten[i, j];
        PlayerSave.rogueGridNormalBarrier[i, j] = data.rogueGridNormalBarrier[i, j];
        PlayerSave.rogueGridBlindBarrier[i, j] = data.rogueGridBlindBarrier[i, j];
        PlayerSave.rogueGridNormalGameControlLevel[i, j] = data.rogueGridNormalGameControlLevel[i, j];
        PlayerSave.rogueGridBlindGameControlLevel[i, j] = data.rogueGridBlindGameControlLevel[i, j];
        PlayerSave.rogueGridNormalDifficulty[i, j] = data.rogueGridNormalDifficulty[i, j];
        PlayerSave.rogueGridBlindDifficulty[i, j] = data.rogueGridBlindDifficulty[i, j];
        PlayerSave.rogueGridNormalHeal[i, j] = data.rogueGridNormalHeal[i, j];
        PlayerSave.rogueGridBlindHeal[i, j] = data.rogueGridBlindHeal[i, j];
      }
    // The save stores each Vector2 as separate X and Y floats, and they are reassembled here.
    PlayerSave.rogueTilePanelPositionNormal = new Vector2(data.rogueTilePanelPositionNormalX, data.rogueTilePanelPositionNormalY);
    PlayerSave.rogueTilePanelPositionBlind = new Vector2(data.rogueTilePanelPositionBlindX, data.rogueTilePanelPositionBlindY);
    PlayerSave.rogueMarkerPositionNormal = new Vector2(data.rogueMarkerPositionNormalX, data.rogueMarkerPositionNormalY);
    PlayerSave.rogueMarkerPositionBlind = new Vector2(data.rogueMarkerPositionBlindX, data.rogueMarkerPositionBlindY);
    PlayerSave.roguePlayerPositionNormal = new Vector2(data.roguePlayerPositionNormalX, data.roguePlayerPositionNormalY);
    PlayerSave.roguePlayerPositionBlind = new Vector2(data.roguePlayerPositionBlindX, data.roguePlayerPositionBlindY);

    // For each of the 26 skills, the saved star count chooses the skill's maximum timer from
    // skillStats. For example, skillStars[4] == 2 sets skillTimerMax[4] to
    // skillStats.timer[4].time2.
    for (int i = 0; i < 26; i++)
    {
      PlayerSave.skillStars[i] = data.skillStars[i];
      // A star value outside 1–3, such as 0, matches no branch, so skillTimerMax[i] keeps whatever
      // it already held.
      if (PlayerSave.skillStars[i] == 1)
        PlayGlobal.skillTimerMax[i] = skillStats.timer[i].time1;
      if (PlayerSave.skillStars[i] == 2)
        PlayGlobal.skillTimerMax[i] = skillStats.timer[i].time2;
      if (PlayerSave.skillStars[i] == 3)
        PlayGlobal.skillTimerMax[i] = skillStats.timer[i].time3;
      // Each skill's running timer starts at its maximum after a load, even for the 0-star case
      // that kept the previous maximum.
      PlayGlobal.skillTimer[i] = PlayGlobal.skillTimerMax[i];
    }

    PlayerSave.skillUnusedStars = data.skillUnusedStars;
    PlayerSave.revengeTokens = data.revengeTokens;
    // The bound of 30 matches the 30-entry trophyLocked array built in ClearData.
    for (int i = 0; i < 30; i++)
      PlayerSave.trophyLocked[i] = data.trophyLocked[i];
    // The bound is PlayerSave.prizeGiven.Length, which is 636 after ClearData, so the saved array
    // must be at least that long.
    for (int i = 0; i < PlayerSave.prizeGiven.Length; i++)
      PlayerSave.prizeGiven[i] = data.prizeGiven[i];

    // Counters and flags prefixed a_ are copied one by one; a field added to PlayerSave must also
    // be added here and in ClearData, or it will not load or reset.
    PlayerSave.a_highestCombo = data.a_highestCombo;
    PlayerSave.a_manualSpeed20 = data.a_manualSpeed20;
    PlayerSave.a_manualSpeed40 = data.a_manualSpeed40;
    PlayerSave.a_manualSpeed60 = data.a_manualSpeed60;
    PlayerSave.a_manualSpeed80 = data.a_manualSpeed80;
    PlayerSave.a_manualSpeed100 = data.a_manualSpeed100;
    PlayerSave.a_revengeTokensGained = data.a_revengeTokensGained;
    PlayerSave.a_skillPointsGained = data.a_skillPointsGained;
    PlayerSave.a_tornadoKick = data.a_tornadoKick;
    PlayerSave.a_getADanceParty = data.a_getADanceParty;
    PlayerSave.a_perfectRounds = data.a_perfectRounds;
    PlayerSave.a_3StarRounds = data.a_3StarRounds;
    PlayerSave.a_4StarRounds = data.a_4StarRounds;
    PlayerSave.a_5StarRounds = data.a_5StarRounds;
    PlayerSave.a_timesSkillUsed = data.a_timesSkillUsed;
    PlayerSave.a_brawlersKilled = data.a_brawlersKilled;
    PlayerSave.a_bossesKilled = data.a_bossesKilled;
    PlayerSave.a_greysKilled = data.a_greysKilled;
    PlayerSave.a_greensKilled = data.a_greensKilled;
    PlayerSave.a_bluesKilled = data.a_bluesKilled;
    PlayerSave.a_timesLostRound = data.a_timesLostRound;
    PlayerSave.a_spiritAttacks = data.a_spiritAttacks;
    PlayerSave.a_nemesisKilled = data.a_nemesisKilled;
    PlayerSave.a_weaponsCaught = data.a_weaponsCaught;
    PlayerSave.a_damageTaken = data.a_damageTaken;
    PlayerSave.a_timesMissed = data.a_timesMissed;
    PlayerSave.a_ballOfDeathKills = data.a_ballOfDeathKills;
    PlayerSave.a_regularWeaponKills = data.a_regularWeaponKills;
    PlayerSave.a_powerWeaponKills = data.a_powerWeaponKills;
    PlayerSave.a_chainsawKills = data.a_chainsawKills;
    PlayerSave.a_survivalModePlays = data.a_survivalModePlays;
    PlayerSave.a_minefieldStagesComplete = data.a_minefieldStagesComplete;
    PlayerSave.a_boogersCollected = data.a_boogersCollected;
    PlayerSave.a_enterMusicTest = data.a_enterMusicTest;
    PlayerSave.a_enterComputerRoom = data.a_enterComputerRoom;
    PlayerSave.a_summonMan = data.a_summonMan;
    PlayerSave.a_useRevengeToken = data.a_useRevengeToken;

    // The flag is set only after every copy finishes. If an index throws earlier, saveFileLoaded
    // keeps its previous value.
    saveFileLoaded = true;
  }

  /// <summary>
  /// Resets PlayerSave to a fresh game. Arrays are replaced with new instances rather than cleared
  /// in place, so any reference to an old array held elsewhere keeps the old values. Unlike
  /// TransferData, it leaves PlayGlobal.skillTimerMax and skillTimer untouched.
  /// </summary>
  public void ClearData()
  {
    PlayerSave.manualSpeed = 1;
    PlayerSave.totalKills = 0;
    PlayerSave.titleVersion = 0;
    PlayerSave.firstEnterSkillsScreen = false;
    PlayerSave.firstEnterBonusRound = false;
    PlayerSave.firstEnterFAQLevel = false;
    PlayerSave.firstEnterCoopSurvival = false;
    PlayerSave.firstEnterRogueMode = false;
    PlayerSave.firstBlindRound = false;
    PlayerSave.firstRevengeTokenCollected = false;
    PlayerSave.firstRevengeTokenUsed = false;
    PlayerSave.firstEnterTutorial = false;
    PlayerSave.tutorialLevel = 0;
    // Only tutorial level 0 starts unlocked; the other 15 entries are locked.
    PlayerSave.tutorialLevelLocked = new bool[] { false, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true };
    PlayerSave.tutorialLevelBeaten = new bool[16];
    PlayerSave.tutorialLevelPerfect = new bool[16];
    PlayerSave.tutorialLevelStars = new int[16];
    PlayerSave.tutorialLevelMisses = new int[16];
    PlayerSave.mapNumber = 0;
    PlayerSave.mapLevel = 0;
    PlayerSave.mapLevelBeaten = new bool[9, 31];
    PlayerSave.mapLevelStars = new int[9, 31];
    // Of the 9 maps, only map 0 starts unlocked.
    PlayerSave.mapUnlocked = new bool[] { true, false, false, false, false, false, false, false, false };
    PlayerSave.plinkoLevel = 0;
    // 35 entries, one for each plinko level 0–34, the range TransferData clamps to; only the first
    // is unlocked.
    PlayerSave.plinkLevelUnlocked = new bool[] { true, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
    PlayerSave.plinkoStars = new int[35];
    PlayerSave.survivalMode = EnumSurvivalMode.Normal;
    // Rows 0, 2 and 4 start with their first tower unlocked, while rows 1, 3 and 5 start fully
    // locked.
    PlayerSave.survivalTowerUnlocked = new bool[6, 10] { { true, false, false, false, false, false, false, false, false, false }, { false, false, false, false, false, false, false, false, false, false }, { true, false, false, false, false, false, false, false, false, false }, { false, false, false, false, false, false, false, false, false, false }, { true, false, false, false, false, false, false, false, false, false }, { false, false, false, false, false, false, false, false, false, false } };
    PlayerSave.survivalLevel = new int[6];
    PlayerSave.attempts = new int[6, 10];
    // Each of the 6 survival high scores starts at 10 rather than 0.
    PlayerSave.highScore = new int[] { 10, 10, 10, 10, 10, 10 };

    // Rogue state starts in normal mode with 10 life for each variant, blind locked, and no
    // generated maps, so the 30 by 3 grids below are all zero or false.
    PlayerSave.rogueBlindLocked = true;
    PlayerSave.rogueLifeNormal = 10;
    PlayerSave.rogueLifeBlind = 10;
    PlayerSave.rogueInNormalMode = true;
    PlayerSave.rogueNormalMapExists = false;
    PlayerSave.rogueBlindMapExists = false;
    PlayerSave.rogueGridNormalImage = new int[30, 3];
    PlayerSave.rogueGridBlindImage = new int[30, 3];
    PlayerSave.rogueGridNormalBeaten = new bool[30, 3];
    PlayerSave.rogueGridBlindBeaten = new bool[30, 3];
    PlayerSave.rogueGridNormalBarrier = new bool[30, 3];
    PlayerSave.rogueGridBlindBarrier = new bool[30, 3];
    PlayerSave.rogueGridNormalGameControlLevel = new int[30, 3];
    PlayerSave.rogueGridBlindGameControlLevel = new int[30, 3];
    PlayerSave.rogueGridNormalDifficulty = new int[30, 3];
    PlayerSave.rogueGridBlindDifficulty = new int[30, 3];
    PlayerSave.rogueGridNormalHeal = new int[30, 3];
    PlayerSave.rogueGridBlindHeal = new int[30, 3];
    PlayerSave.rogueTilePanelPositionNormal = Vector2.zero;
    PlayerSave.rogueTilePanelPositionBlind = Vector2.zero;
    PlayerSave.rogueMarkerPositionNormal = Vector2.zero;
    PlayerSave.rogueMarkerPositionBlind = Vector2.zero;
    PlayerSave.roguePlayerPositionNormal = Vector2.zero;
    PlayerSave.roguePlayerPositionBlind = Vector2.zero;

    // Every skill starts at 0 stars, with 6 unused stars available to spend.
    PlayerSave.skillStars = new int[26];
    PlayerSave.skillUnusedStars = 6;
    PlayerSave.revengeTokens = 0;
    // All 30 trophies start locked.
    PlayerSave.trophyLocked = new bool[] { true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true };
    // 636 entries, matching the length TransferData copies after a reset.
    PlayerSave.prizeGiven = new bool[636];

    PlayerSave.a_highestCombo = 0;
    PlayerSave.a_manualSpeed20 = false;
    PlayerSave.a_manualSpeed40 = false;
    PlayerSave.a_manualSpeed60 = false;
    PlayerSave.a_manualSpeed80 = false;
    PlayerSave.a_manualSpeed100 = false;
    PlayerSave.a_revengeTokensGained = 0;
    PlayerSave.a_skillPointsGained = 0;
    PlayerSave.a_tornadoKick = 0;
    PlayerSave.a_getADanceParty = false;
    PlayerSave.a_perfectRounds = 0;
    PlayerSave.a_3StarRounds = 0;
    PlayerSave.a_4StarRounds = 0;
    PlayerSave.a_5StarRounds = 0;
    PlayerSave.a_timesSkillUsed = 0;
    PlayerSave.a_brawlersKilled = 0;
    PlayerSave.a_bossesKilled = 0;
    PlayerSave.a_greysKilled = 0;
    PlayerSave.a_greensKilled = 0;
    PlayerSave.a_bluesKilled = 0;
    PlayerSave.a_timesLostRound = 0;
    PlayerSave.a_spiritAttacks = 0;
    PlayerSave.a_nemesisKilled = 0;
    PlayerSave.a_weaponsCaught = 0;
    PlayerSave.a_damageTaken = 0;
    PlayerSave.a_timesMissed = 0;
    PlayerSave.a_ballOfDeathKills = 0;
    PlayerSave.a_regularWeaponKills = 0;
    PlayerSave.a_powerWeaponKills = 0;
    PlayerSave.a_chainsawKills = 0;
    PlayerSave.a_survivalModePlays = 0;
    PlayerSave.a_minefieldStagesComplete = 0;
    PlayerSave.a_boogersCollected = 0;
    PlayerSave.a_enterMusicTest = false;
    PlayerSave.a_enterComputerRoom = false;
    PlayerSave.a_summonMan = false;
    PlayerSave.a_useRevengeToken = false;
  }

  // OPTIONS
  public void OptionsButton()
  {
    Options();
  }

  /// <summary>
  /// Toggles the options panel: a call while it is open closes it, and any other call opens it.
  /// Nothing happens, not even the click sound, while the text panel is active or while the play
  /// scene's customize image is showing.
  /// </summary>
  public void Options(EnumOptionsTab tab = EnumOptionsTab.Graphics)
  {
    if (textPanel.active == true)
      return;
    if (isPlayScene == true && ScriptMain.SM.scriptUIPlay.imageCustomize1.gameObject.activeSelf == true)
      return;

    // Closing branch.
    if (optionsPanel.activeSelf == true)
    {
      optionsPanel.SetActive(false);
      // The game resumes only when no pause panel is under the options panel. Closing options
      // opened from the pause menu leaves the game paused.
      if (isPlayScene == false || control.pausePanel.activeSelf == false)
      {
        unpause = 0.1f;
        if (isPlayScene == true)
          ReturnToPlayScene();
      }
      // Writes every PlayerPrefs change made by the option handlers to disk in one flush on close.
      PlayerPrefs.Save();
    }
    else
    {
      optionsPanel.SetActive(true);
      // ChangeTab shows the tab stored in PlayGlobal.optionsTab and resets field editing and the
      // alternate-controls view.
      ChangeTab();
      optionSettings.editingField = false;
      // The header sprite follows the device currently in control. If inputInControl matches none
      // of the three cases, the previous sprite stays.
      if (inputInControl == EnumPlatform.PC)
      {
        imageOptions.sprite = spriteOptionsPC;
      }
      if (inputInControl == EnumPlatform.Xbox1)
      {
        imageOptions.sprite = spriteOptionsXbox;
      }
      if (inputInControl == EnumPlatform.PS4)
      {
        imageOptions.sprite = spriteOptionsPS4;
      }
      // The PC-only graphics and cursor controls depend on the build platform
      // (PlayGlobal.platform), not on the input device checked above.
      if (PlayGlobal.platform == EnumPlatform.PC)
      {
        panelPCGraphics.SetActive(true);
        toggleGamepadDiscovery.gameObject.SetActive(true);
        toggleCursorFade.gameObject.SetActive(true);
        toggleCursorHighlight.gameObject.SetActive(true);
        sliderCursor.gameObject.SetActive(true);
      }
      else
      {
        panelPCGraphics.SetActive(false);
        toggleGamepadDiscovery.gameObject.SetActive(false);
        toggleCursorFade.gameObject.SetActive(false);
        toggleCursorHighlight.gameObject.SetActive(false);
        sliderCursor.gameObject.SetActive(false);
      }
      // Resizes the image to the sprite just assigned, since the PC, Xbox and PS4 sprites can
      // differ in size.
      imageOptions.SetNativeSize();
      Pause();
    }
    // The click sound plays on both opening and closing.
    AudioManager.audioManager.Play("UI click");
  }

  /// <summary>
  /// Maps the 0–1 slider to mixer decibels through a fourth root and then a lerp from -80 to -3.
  /// For example, slider 0.5 gives 0.5^0.25 ≈ 0.841 and -80 + 77 × 0.841 ≈ -15.2 dB, while the
  /// label reads 50%. The fourth root lifts low slider values so the quiet end does not drop off
  /// sharply.
  /// </summary>
  public void MusicVolume()
  {
    AudioManager.audioManager.audioMixer.SetFloat("Music Volume", Mathf.Lerp(-80, -3, Mathf.Pow(sliderMusic.value, 0.25f)));
    textMusic.text = ((int)Mathf.Lerp(0, 100, sliderMusic.value)) + "%";
    PlayerPrefs.SetFloat("music", sliderMusic.value);
  }

  /// <summary>
  /// Same curve as music but capped at -7 dB. Slider 0.5 gives -80 + 73 × 0.841 ≈ -18.6 dB.
  /// </summary>
  public void FXVolume()
  {
    AudioManager.audioManager.audioMixer.SetFloat("FX Volume", Mathf.Lerp(-80, -7, Mathf.Pow(sliderFX.value, 0.25f)));
    textFX.text = ((int)Mathf.Lerp(0, 100, sliderFX.value)) + "%";
    PlayerPrefs.SetFloat("fx", sliderFX.value);
  }

  /// <summary>
  /// Same curve and -3 dB ceiling as MusicVolume, applied to the master group.
  /// </summary>
  public void MasterVolume()
  {
    AudioManager.audioManager.audioMixer.SetFloat("Master Volume", Mathf.Lerp(-80, -3, Mathf.Pow(sliderMaster.value, 0.25f)));
    textMaster.text = ((int)Mathf.Lerp(0, 100, sliderMaster.value)) + "%";
    PlayerPrefs.SetFloat("master", sliderMaster.value);
  }

  /// <summary>
  /// Muting sets the voice group to -80 dB, and unmuting sets +4 dB. The stored value 1 means
  /// muted.
  /// </summary>
  public void MuteVoice()
  {
    if (toggleMuteVoice.isOn == true)
    {
      AudioManager.audioManager.audioMixer.SetFloat("Voice (duck) Volume", -80);
      PlayerPrefs.SetInt("voice", 1);
    }
    else
    {
      AudioManager.audioManager.audioMixer.SetFloat("Voice (duck) Volume", 4);
      PlayerPrefs.SetInt("voice", 0);
    }
  }

  // CHANGE TAB
  private void ChangeTab()
  {
    // The branches are mutually exclusive because optionsTab holds a single enum value, so exactly
    // one tab method runs per call (when the value is one of these five).
    if (PlayGlobal.optionsTab == EnumOptionsTab.Graphics)
      OptionsTabGraphics();
    if (PlayGlobal.optionsTab == EnumOptionsTab.Audio)
      OptionsTabAudio();
    if (PlayGlobal.optionsTab == EnumOptionsTab.Controls)
      OptionsTabControls();
    if (PlayGlobal.optionsTab == EnumOptionsTab.Customize)
      OptionsTabCustomize();
    if (PlayGlobal.optionsTab == EnumOptionsTab.System)
      OptionsTabSystem();
    optionSettings.editingField = false;
    // The gamepad selection animation restarts at frame 0 of "idle", but only when its object is
    // active in the hierarchy.
    if (animatorGamepadSelection.gameObject.activeInHierarchy == true)
      animatorGamepadSelection.Play("idle", 0, 0f);
    OptionsAlternateControlsClose();
  }

  /// <summary>
  /// Each tab method sets the field index the gamepad selection starts on (0 here, then 13, 44, 18
  /// and 22 for the other tabs), colours its own label yellow and the others beige (219, 209, 175),
  /// and shows only its own tab object.
  /// </summary>
  public void OptionsTabGraphics()
  {
    optionSettings.selectedField = 0;
    textTabGraphics.color = Color.yellow;
    textTabAudio.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabControls.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabCustomize.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabSystem.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    tabGraphics.SetActive(true);
    tabAudio.SetActive(false);
    tabControls.SetActive(false);
    tabCustomize.SetActive(false);
    tabSystem.SetActive(false);
    AudioManager.audioManager.Play("UI slide");
  }

  public void OptionsTabAudio()
  {
    optionSettings.selectedField = 13;
    textTabGraphics.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabAudio.color = Color.yellow;
    textTabControls.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabCustomize.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabSystem.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    tabGraphics.SetActive(false);
    tabAudio.SetActive(true);
    tabControls.SetActive(false);
    tabCustomize.SetActive(false);
    tabSystem.SetActive(false);
    AudioManager.audioManager.Play("UI slide");
  }

  public void OptionsTabControls()
  {
    optionSettings.selectedField = 44;
    textTabGraphics.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabAudio.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabControls.color = Color.yellow;
    textTabCustomize.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabSystem.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    tabGraphics.SetActive(false);
    tabAudio.SetActive(false);
    tabControls.SetActive(true);
    tabCustomize.SetActive(false);
    tabSystem.SetActive(false);
    AudioManager.audioManager.Play("UI slide");
  }

  public void OptionsTabCustomize()
  {
    optionSettings.selectedField = 18;
    textTabGraphics.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabAudio.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabControls.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabCustomize.color = Color.yellow;
    textTabSystem.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    tabGraphics.SetActive(false);
    tabAudio.SetActive(false);
    tabControls.SetActive(false);
    tabCustomize.SetActive(true);
    tabSystem.SetActive(false);
    AudioManager.audioManager.Play("UI slide");
  }

  public void OptionsTabSystem()
  {
    optionSettings.selectedField = 22;
    textTabGraphics.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabAudio.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabControls.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabCustomize.color = new Color(219f / 255f, 209f / 255f, 175f / 255f);
    textTabSystem.color = Color.yellow;
    tabGraphics.SetActive(false);
    tabAudio.SetActive(false);
    tabControls.SetActive(false);
    tabCustomize.SetActive(false);
    tabSystem.SetActive(true);
    AudioManager.audioManager.Play("UI slide");
  }

  ////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
  // OPTIONS TAB GRAPHICS
  ////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

  public void OptionsDisplayModeWindowed()
  {
    // A one-shot skip: when dontUpdatePlayerPrefs is set, this call only clears the flag and
    // returns, applying no resolution and saving no display mode.
    if (dontUpdatePlayerPrefs == true)
    {
      dontUpdatePlayerPrefs = false;
      return;
    }
    // Reapplies the stored windowed resolution before recording windowed mode.
    SetResolution();
    PlayerPrefs.SetInt("display mode", 0);
  }

  public void OptionsDisplayModeFullScreen()
  {
    // Full screen always uses the monitor's current resolution rather than the stored windowed
    // size.
    Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
    PlayerPrefs.SetInt("display mode", 1);
    SetScreenScale(true);
  }

  // RESOLUTION
  private void SetResolution()
  {
    // PlayerPrefs.GetInt returns 0 for a missing key, so a first run gets 768x432. A stored value
    // outside 0–5 changes no resolution, but SetScreenScale still runs.
    int resolution = PlayerPrefs.GetInt("resolution");
    if (resolution == 0)
      OptionsRez1();
    else if (resolution == 1)
      OptionsRez2();
    else if (resolution == 2)
      OptionsRez3();
    else if (resolution == 3)
      OptionsRez4();
    else if (resolution == 4)
      OptionsRez5();
    else if (resolution == 5)
      OptionsRez6();
    SetScreenScale(true);
  }

  /// <summary>
  /// The six OptionsRez methods set fixed 16:9 windowed sizes and store indices 0–5, the same
  /// mapping SetResolution reads back. With toggle true, the windowed toggle is also switched on;
  /// setting Toggle.isOn raises its onValueChanged event when the value actually changes.
  /// </summary>
  public void OptionsRez1(bool toggle = false)
  {
    Screen.SetResolution(768, 432, false);
    PlayerPrefs.SetInt("resolution", 0);
    if (toggle == true)
      toggleDisplayWindowed.isOn = true;
  }

  public void OptionsRez2(bool toggle = false)
  {
    Screen.SetResolution(1024, 576, false);
    PlayerPrefs.SetInt("resolution", 1);
    if (toggle == true)
      toggleDisplayWindowed.isOn = true;
  }

  public void OptionsRez3(bool toggle = false)
  {
    Screen.SetResolution(1280, 720, false);
    PlayerPrefs.SetInt("resolution", 2);
    if (toggle == true)
      toggleDisplayWindowed.isOn = true;
  }

  public void OptionsRez4(bool toggle = false)
  {
    Screen.SetResolution(1600, 900, false);
    PlayerPrefs.SetInt("resolution", 3);
    if (toggle == true)
      toggleDisplayWindowed.isOn = true;
  }

  public void OptionsRez5(bool toggle = false)
  {
    Screen.SetResolution(1920, 1080, false);
    PlayerPrefs.SetInt("resolution", 4);
    if (toggle == true)
      toggleDisplayWindowed.isOn = true;
  }

  public void OptionsRez6(bool toggle = false)
  {
    Screen.SetResolution(2560, 1440, false);
    PlayerPrefs.SetInt("resolution", 5);
    if (toggle == true)
      toggleDisplayWindowed.isOn = true;
  }

  // QUALITY
  private void SetQuality()
  {
    // The stored index runs opposite to Unity's quality level: 0 selects level 2, 1 selects level
    // 1, and 2 selects level 0. A missing key reads as 0 and so gives level 2. Passing true also
    // applies expensive changes such as anti-aliasing.
    int quality = PlayerPrefs.GetInt("quality");
    if (quality == 0)
      QualitySettings.SetQualityLevel(2, true);
    else if (quality == 1)
      QualitySettings.SetQualityLevel(1, true);
    else if (quality == 2)
      QualitySettings.SetQualityLevel(0, true);
  }

  /// <summary>
  /// Stores 0 for level 2, matching the inverted mapping in SetQuality; Medium and Low store 1 and
  /// 2 for levels 1 and 0.
  /// </summary>
  public void OptionsQualityHigh()
  {
    QualitySettings.SetQualityLevel(2, true);
    PlayerPrefs.SetInt("quality", 0);
  }

  public void OptionsQualityMedium()
  {
    QualitySettings.SetQualityLevel(1, true);
    PlayerPrefs.SetInt("quality", 1);
  }

  public void OptionsQualityLow()
  {
    QualitySettings.SetQualityLevel(0, true);
    PlayerPrefs.SetInt("quality", 2);
  }

  ////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
  // OPTIONS TAB AUDIO
  ////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

  // FOCUS AUDIO
  public void OptionsFocusAudio()
  {
    // Only stores the choice as 1 or 0; nothing here acts on it directly.
    if (toggleFocusAudio.isOn == true)
      PlayerPrefs.SetInt("focus audio", 1);
    else
      PlayerPrefs.SetInt("focus audio", 0);
  }

  ////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
  // OPTIONS TAB CUSTOMIZE
  ////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

  // CURSOR
  public void OptionsCursorFade()
  {
    // The setting is stored in PlayerPrefs and mirrored into optionSettings, so a change takes
    // effect immediately without rereading prefs.
    if (toggleCursorFade.isOn == true)
    {
      PlayerPrefs.SetInt("hide cursor fade", 1);
      optionSettings.hideCursorFade = true;
    }
    else
    {
      PlayerPrefs.SetInt("hide cursor fade", 0);
      optionSettings.hideCursorFade = false;
    }
  }

  /// <summary>
  /// Same pattern as the cursor fade: the value is stored as 1 or 0 and also mirrored into
  /// optionSettings.hideCursorHighlight.
  /// </summary>
  public void OptionsCursorHighlight()
  {
    if (toggleCursorHighlight.isOn == true)
    {
      PlayerPrefs.SetInt("hide cursor highlight", 1);
      optionSettings.hideCursorHighlight = true;
    }
    else
    {
      PlayerPrefs.SetInt("hide cursor highlight", 0);
      optionSettings.hideCursorHighlight = false;
    }
  }

  ////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
  // OPTIONS TAB SYSTEM
  ////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

  // HIDE TIPS
  public void OptionsTips()
  {
    // Unlike the blood and cursor toggles, this writes only to PlayerPrefs and updates no
    // in-memory setting.
    if (toggleTips.isOn == true)
      PlayerPrefs.SetInt("hide tips", 1);
    else
      PlayerPrefs.SetInt("hide tips", 0);
  }

  // HIDE BLOOD
  public void OptionsBlood()
  {
    // The value is stored as 1 or 0 and mirrored into optionSettings.hideBlood, so blood hiding
    // applies at once without rereading prefs.
    if (toggleBlood.isOn == true)
    {
      PlayerPrefs.SetInt("hide blood", 1);
      optionSettings.hideBlood = true;
    }
    else
    {
      PlayerPrefs.SetInt("hide blood", 0);
      optionSettings.hideBlood = false;
    }
  }
}
