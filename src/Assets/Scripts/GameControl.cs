/*
 * Saves and loads player progress on PC as binary-serialized PlayerData objects in
 * Application.persistentDataPath, using a main OFDP2Save.dat and a backup OFDP2Save.bak.
 * SaveBackup builds a fresh PlayerData from the static PlayerSave store, or from testData when
 * useTestData is set, and writes it to the backup path. Load and LoadBackup deserialize a file and
 * pass the result to TransferData; a failed read skips TransferData and opens a text panel
 * instead. RemoveSaveFiles deletes both files and then calls Save and SaveBackup to rebuild them.
 * File work happens only on the PC platform, and in demo mode the loaders instead set
 * PlayerSave.skillUnusedStars to 6.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public partial class GameControl : MonoBehaviour
{
	/// <summary>
	/// Writes the backup file by copying every progress field into a new PlayerData and serializing
	/// it over OFDP2Save.bak. If no backup existed yet, or testData.resetSaveFile is set, the data
	/// just written is also passed to TransferData. PlayerPrefs.Save runs on every call, whatever
	/// the platform or demo state.
	/// </summary>
	public void SaveBackup()
	{
		// Non-PC platforms and demo mode never touch the backup file; for them the method only
		// flushes PlayerPrefs.
		if (PlayGlobal.platform == EnumPlatform.PC && !this.demoMode)
		{
			bool flag = false;
			// The existence check must run before File.Create below, because File.Create makes the
			// file exist and would make this test always false. A first-ever backup therefore sets
			// flag, and so does resetSaveFile.
			if (!File.Exists(Application.persistentDataPath + "/OFDP2Save.bak") || this.testData.resetSaveFile)
			{
				flag = true;
			}
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			// File.Create truncates an existing backup, so the old backup contents are gone from
			// here on, even before serialization finishes.
			FileStream fileStream = File.Create(Application.persistentDataPath + "/OFDP2Save.bak");
			GameControl.PlayerData playerData = new GameControl.PlayerData();
			// With useTestData on, every field comes from the testData object instead of the live
			// PlayerSave values, which lets a chosen save state be written to disk.
			if (this.testData.useTestData)
			{
				playerData.manualSpeed = this.testData.manualSpeed;
				playerData.totalKills = this.testData.totalKills;
				playerData.titleVersion = this.testData.titleVersion;
				playerData.firstEnterSkillsScreen = this.testData.firstEnterSkillsScreen;
				playerData.firstEnterBonusRound = this.testData.firstEnterBonusRound;
				playerData.firstEnterFAQLevel = this.testData.firstEnterFAQLevel;
				playerData.firstEnterCoopSurvival = this.testData.firstEnterCoopSurvival;
				playerData.firstEnterRogueMode = this.testData.firstEnterRogueMode;
				playerData.firstBlindRound = this.testData.firstBlindRound;
				playerData.firstRevengeTokenCollected = this.testData.firstRevengeTokenCollected;
				playerData.firstRevengeTokenUsed = this.testData.firstRevengeTokenUsed;
				playerData.tutorialLevel = this.testData.tutorialLevel;
				// These loops copy a fixed 16 entries, so both the testData and PlayerData
				// tutorial arrays need at least 16 elements or an IndexOutOfRangeException is
				// thrown.
				for (int i = 0; i < 16; i++)
				{
					playerData.tutorialLevelLocked[i] = this.testData.tutorialLevelLocked[i];
				}
				for (int i = 0; i < 16; i++)
				{
					playerData.tutorialLevelBeaten[i] = this.testData.tutorialLevelBeaten[i];
				}
				for (int i = 0; i < 16; i++)
				{
					playerData.tutorialLevelPerfect[i] = this.testData.tutorialLevelPerfect[i];
				}
				for (int i = 0; i < 16; i++)
				{
					playerData.tutorialLevelStars[i] = this.testData.tutorialLevelStars[i];
				}
				for (int i = 0; i < 16; i++)
				{
					playerData.tutorialLevelMisses[i] = this.testData.tutorialLevelMisses[i];
				}
				playerData.mapNumber = this.testData.mapNumber;
				playerData.mapLevel = this.testData.mapLevel;
				// testData keeps one flat array per map (mapLevelBeaten1 to 9, mapLevelStars1 to
				// 9), and this loop packs them into the [map, level] grids. Map array N goes to
				// row N-1: for example, mapLevelStars3[4] lands in mapLevelStars[2, 4]. Each
				// source array needs at least 31 entries.
				for (int i = 0; i < 31; i++)
				{
					playerData.mapLevelBeaten[0, i] = this.testData.mapLevelBeaten1[i];
					playerData.mapLevelBeaten[1, i] = this.testData.mapLevelBeaten2[i];
					playerData.mapLevelBeaten[2, i] = this.testData.mapLevelBeaten3[i];
					playerData.mapLevelBeaten[3, i] = this.testData.mapLevelBeaten4[i];
					playerData.mapLevelBeaten[4, i] = this.testData.mapLevelBeaten5[i];
					playerData.mapLevelBeaten[5, i] = this.testData.mapLevelBeaten6[i];
					playerData.mapLevelBeaten[6, i] = this.testData.mapLevelBeaten7[i];
					playerData.mapLevelBeaten[7, i] = this.testData.mapLevelBeaten8[i];
					playerData.mapLevelBeaten[8, i] = this.testData.mapLevelBeaten9[i];
					playerData.mapLevelStars[0, i] = this.testData.mapLevelStars1[i];
					playerData.mapLevelStars[1, i] = this.testData.mapLevelStars2[i];
					playerData.mapLevelStars[2, i] = this.testData.mapLevelStars3[i];
					playerData.mapLevelStars[3, i] = this.testData.mapLevelStars4[i];
					playerData.mapLevelStars[4, i] = this.testData.mapLevelStars5[i];
					playerData.mapLevelStars[5, i] = this.testData.mapLevelStars6[i];
					playerData.mapLevelStars[6, i] = this.testData.mapLevelStars7[i];
					playerData.mapLevelStars[7, i] = this.testData.mapLevelStars8[i];
					playerData.mapLevelStars[8, i] = this.testData.mapLevelStars9[i];
				}
				// This loop and the two plinko loops below are bounded by the destination array's
				// length. The source arrays must be at least that long.
				for (int i = 0; i < playerData.mapUnlocked.Length; i++)
				{
					playerData.mapUnlocked[i] = this.testData.mapUnlocked[i];
				}
				playerData.plinkoLevel = this.testData.plinkoLevel;
				for (int i = 0; i < playerData.plinkLevelUnlocked.Length; i++)
				{
					playerData.plinkLevelUnlocked[i] = this.testData.plinkLevelUnlocked[i];
				}
				for (int i = 0; i < playerData.plinkoStars.Length; i++)
				{
					playerData.plinkoStars[i] = this.testData.plinkoStars[i];
				}
				playerData.survivalMode = this.testData.survivalMode;
				// survivalTowerUnlocked1 to 6 fill rows 0 to 5 of the [mode, tower] grid, 10
				// towers per row.
				for (int i = 0; i < 10; i++)
				{
					playerData.survivalTowerUnlocked[0, i] = this.testData.survivalTowerUnlocked1[i];
					playerData.survivalTowerUnlocked[1, i] = this.testData.survivalTowerUnlocked2[i];
					playerData.survivalTowerUnlocked[2, i] = this.testData.survivalTowerUnlocked3[i];
					playerData.survivalTowerUnlocked[3, i] = this.testData.survivalTowerUnlocked4[i];
					playerData.survivalTowerUnlocked[4, i] = this.testData.survivalTowerUnlocked5[i];
					playerData.survivalTowerUnlocked[5, i] = this.testData.survivalTowerUnlocked6[i];
				}
				for (int i = 0; i < 6; i++)
				{
					playerData.survivalLevel[i] = this.testData.survivalLevel[i];
				}
				// Unlike the fields around it, this attempts grid is read from PlayerSave, not
				// testData, so it always carries the live values.
				for (int i = 0; i < 6; i++)
				{
					for (int j = 0; j < 10; j++)
					{
						playerData.attempts[i, j] = PlayerSave.attempts[i, j];
					}
				}
				for (int i = 0; i < 6; i++)
				{
					playerData.highScore[i] = this.testData.highScore[i];
				}
				playerData.rogueBlindLocked = this.testData.rogueBlindLocked;
				playerData.rogueLifeNormal = this.testData.rogueLifeNormal;
				playerData.rogueLifeBlind = this.testData.rogueLifeBlind;
				playerData.rogueInNormalMode = this.testData.rogueInNormalMode;
				playerData.rogueNormalMapExists = this.testData.rogueNormalMapExists;
				playerData.rogueBlindMapExists = this.testData.rogueBlindMapExists;
				// The rogue grids are laid out [tile 0..29, column 0..2]. testData holds each
				// column as its own array, so suffix 1, 2 and 3 map to column 0, 1 and 2. For
				// example, rogueGridBlindHeal2[7] becomes rogueGridBlindHeal[7, 1].
				for (int i = 0; i < 30; i++)
				{
					playerData.rogueGridNormalImage[i, 0] = this.testData.rogueGridNormalImage1[i];
					playerData.rogueGridNormalImage[i, 1] = this.testData.rogueGridNormalImage2[i];
					playerData.rogueGridNormalImage[i, 2] = this.testData.rogueGridNormalImage3[i];
					playerData.rogueGridBlindImage[i, 0] = this.testData.rogueGridBlindImage1[i];
					playerData.rogueGridBlindImage[i, 1] = this.testData.rogueGridBlindImage2[i];
					playerData.rogueGridBlindImage[i, 2] = this.testData.rogueGridBlindImage3[i];
					playerData.rogueGridNormalBeaten[i, 0] = this.testData.rogueGridNormalBeaten1[i];
					playerData.rogueGridNormalBeaten[i, 1] = this.testData.rogueGridNormalBeaten2[i];
					playerData.rogueGridNormalBeaten[i, 2] = this.testData.rogueGridNormalBeaten3[i];
					playerData.rogueGridBlindBeaten[i, 0] = this.testData.rogueGridBlindBeaten1[i];
					playerData.rogueGridBlindBeaten[i, 1] = this.testData.rogueGridBlindBeaten2[i];
					playerData.rogueGridBlindBeaten[i, 2] = this.testData.rogueGridBlindBeaten3[i];
					playerData.rogueGridNormalBarrier[i, 0] = this.testData.rogueGridNormalBarrier1[i];
					playerData.rogueGridNormalBarrier[i, 1] = this.testData.rogueGridNormalBarrier2[i];
					playerData.rogueGridNormalBarrier[i, 2] = this.testData.rogueGridNormalBarrier3[i];
					playerData.rogueGridBlindBarrier[i, 0] = this.testData.rogueGridBlindBarrier1[i];
					playerData.rogueGridBlindBarrier[i, 1] = this.testData.rogueGridBlindBarrier2[i];
					playerData.rogueGridBlindBarrier[i, 2] = this.testData.rogueGridBlindBarrier3[i];
					playerData.rogueGridNormalGameControlLevel[i, 0] = this.testData.rogueGridNormalGameControlLevel1[i];
					playerData.rogueGridNormalGameControlLevel[i, 1] = this.testData.rogueGridNormalGameControlLevel2[i];
					playerData.rogueGridNormalGameControlLevel[i, 2] = this.testData.rogueGridNormalGameControlLevel3[i];
					playerData.rogueGridBlindGameControlLevel[i, 0] = this.testData.rogueGridBlindGameControlLevel1[i];
					playerData.rogueGridBlindGameControlLevel[i, 1] = this.testData.rogueGridBlindGameControlLevel2[i];
					playerData.rogueGridBlindGameControlLevel[i, 2] = this.testData.rogueGridBlindGameControlLevel3[i];
					playerData.rogueGridNormalDifficulty[i, 0] = this.testData.rogueGridNormalDifficulty1[i];
					playerData.rogueGridNormalDifficulty[i, 1] = this.testData.rogueGridNormalDifficulty2[i];
					playerData.rogueGridNormalDifficulty[i, 2] = this.testData.rogueGridNormalDifficulty3[i];
					playerData.rogueGridBlindDifficulty[i, 0] = this.testData.rogueGridBlindDifficulty1[i];
					playerData.rogueGridBlindDifficulty[i, 1] = this.testData.rogueGridBlindDifficulty2[i];
					playerData.rogueGridBlindDifficulty[i, 2] = this.testData.rogueGridBlindDifficulty3[i];
					playerData.rogueGridNormalHeal[i, 0] = this.testData.rogueGridNormalHeal1[i];
					playerData.rogueGridNormalHeal[i, 1] = this.testData.rogueGridNormalHeal2[i];
					playerData.rogueGridNormalHeal[i, 2] = this.testData.rogueGridNormalHeal3[i];
					playerData.rogueGridBlindHeal[i, 0] = this.testData.rogueGridBlindHeal1[i];
					playerData.rogueGridBlindHeal[i, 1] = this.testData.rogueGridBlindHeal2[i];
					playerData.rogueGridBlindHeal[i, 2] = this.testData.rogueGridBlindHeal3[i];
				}
				// Each position vector is stored in PlayerData as two separate X and Y float
				// fields, so it is split into its components here.
				playerData.rogueTilePanelPositionNormalX = this.testData.rogueTilePanelPositionNormal.x;
				playerData.rogueTilePanelPositionNormalY = this.testData.rogueTilePanelPositionNormal.y;
				playerData.rogueTilePanelPositionBlindX = this.testData.rogueTilePanelPositionBlind.x;
				playerData.rogueTilePanelPositionBlindY = this.testData.rogueTilePanelPositionBlind.y;
				playerData.rogueMarkerPositionNormalX = this.testData.rogueMarkerPositionNormal.x;
				playerData.rogueMarkerPositionNormalY = this.testData.rogueMarkerPositionNormal.y;
				playerData.rogueMarkerPositionBlindX = this.testData.rogueMarkerPositionBlind.x;
				playerData.rogueMarkerPositionBlindY = this.testData.rogueMarkerPositionBlind.y;
				playerData.roguePlayerPositionNormalX = this.testData.roguePlayerPositionNormal.x;
				playerData.roguePlayerPositionNormalY = this.testData.roguePlayerPositionNormal.y;
				playerData.roguePlayerPositionBlindX = this.testData.roguePlayerPositionBlind.x;
				playerData.roguePlayerPositionBlindY = this.testData.roguePlayerPositionBlind.y;
				// Each testData.skillStars entry is an object, and only its skillStars member is
				// saved. 26 entries are copied.
				for (int i = 0; i < 26; i++)
				{
					playerData.skillStars[i] = this.testData.skillStars[i].skillStars;
				}
				playerData.skillUnusedStars = this.testData.skillUnusedStars;
				playerData.revengeTokens = this.testData.revengeTokens;
				for (int i = 0; i < 30; i++)
				{
					playerData.trophyLocked[i] = this.testData.trophyLocked[i];
				}
				// This loop is bounded by the source length, not the destination length.
				// PlayerData.prizeGiven must be at least as long as testData.prizeGiven.
				for (int i = 0; i < this.testData.prizeGiven.Length; i++)
				{
					playerData.prizeGiven[i] = this.testData.prizeGiven[i];
				}
				playerData.a_highestCombo = this.testData.a_highestCombo;
				playerData.a_manualSpeed20 = this.testData.a_manualSpeed20;
				playerData.a_manualSpeed40 = this.testData.a_manualSpeed40;
				playerData.a_manualSpeed60 = this.testData.a_manualSpeed60;
				playerData.a_manualSpeed80 = this.testData.a_manualSpeed80;
				playerData.a_manualSpeed100 = this.testData.a_manualSpeed100;
				playerData.a_revengeTokensGained = this.testData.a_revengeTokensGained;
				playerData.a_skillPointsGained = this.testData.a_skillPointsGained;
				playerData.a_tornadoKick = this.testData.a_tornadoKick;
				playerData.a_getADanceParty = this.testData.a_getADanceParty;
				playerData.a_perfectRounds = this.testData.a_perfectRounds;
				playerData.a_3StarRounds = this.testData.a_3StarRounds;
				playerData.a_4StarRounds = this.testData.a_4StarRounds;
				playerData.a_5StarRounds = this.testData.a_5StarRounds;
				playerData.a_timesSkillUsed = this.testData.a_timesSkillUsed;
				playerData.a_brawlersKilled = this.testData.a_brawlersKilled;
				playerData.a_bossesKilled = this.testData.a_bossesKilled;
				playerData.a_greysKilled = this.testData.a_greysKilled;
				playerData.a_greensKilled = this.testData.a_greensKilled;
				playerData.a_bluesKilled = this.testData.a_bluesKilled;
				playerData.a_timesLostRound = this.testData.a_timesLostRound;
				playerData.a_spiritAttacks = this.testData.a_spiritAttacks;
				playerData.a_nemesisKilled = this.testData.a_nemesisKilled;
				playerData.a_weaponsCaught = this.testData.a_weaponsCaught;
				playerData.a_damageTaken = this.testData.a_damageTaken;
				playerData.a_timesMissed = this.testData.a_timesMissed;
				playerData.a_ballOfDeathKills = this.testData.a_ballOfDeathKills;
				playerData.a_regularWeaponKills = this.testData.a_regularWeaponKills;
				playerData.a_powerWeaponKills = this.testData.a_powerWeaponKills;
				playerData.a_chainsawKills = this.testData.a_chainsawKills;
				playerData.a_survivalModePlays = this.testData.a_survivalModePlays;
				playerData.a_minefieldStagesComplete = this.testData.a_minefieldStagesComplete;
				playerData.a_boogersCollected = this.testData.a_boogersCollected;
				playerData.a_enterMusicTest = this.testData.a_enterMusicTest;
				playerData.a_enterComputerRoom = this.testData.a_enterComputerRoom;
				playerData.a_summonMan = this.testData.a_summonMan;
				playerData.a_useRevengeToken = this.testData.a_useRevengeToken;
			}
			else
			{
				// The live branch copies the same fields from PlayerSave. It also copies
				// firstEnterTutorial, which the testData branch does not set, so that field keeps
				// its PlayerData default when test data is used.
				playerData.manualSpeed = PlayerSave.manualSpeed;
				playerData.totalKills = PlayerSave.totalKills;
				playerData.titleVersion = PlayerSave.titleVersion;
				playerData.firstEnterSkillsScreen = PlayerSave.firstEnterSkillsScreen;
				playerData.firstEnterBonusRound = PlayerSave.firstEnterBonusRound;
				playerData.firstEnterFAQLevel = PlayerSave.firstEnterFAQLevel;
				playerData.firstEnterCoopSurvival = PlayerSave.firstEnterCoopSurvival;
				playerData.firstEnterRogueMode = PlayerSave.firstEnterRogueMode;
				playerData.firstBlindRound = PlayerSave.firstBlindRound;
				playerData.firstRevengeTokenCollected = PlayerSave.firstRevengeTokenCollected;
				playerData.firstRevengeTokenUsed = PlayerSave.firstRevengeTokenUsed;
				playerData.firstEnterTutorial = PlayerSave.firstEnterTutorial;
				playerData.tutorialLevel = PlayerSave.tutorialLevel;
				for (int i = 0; i < 16; i++)
				{
					playerData.tutorialLevelLocked[i] = PlayerSave.tutorialLevelLocked[i];
				}
				for (int i = 0; i < 16; i++)
				{
					playerData.tutorialLevelBeaten[i] = PlayerSave.tutorialLevelBeaten[i];
				}
				for (int i = 0; i < 16; i++)
				{
					playerData.tutorialLevelPerfect[i] = PlayerSave.tutorialLevelPerfect[i];
				}
				for (int i = 0; i < 16; i++)
				{
					playerData.tutorialLevelStars[i] = PlayerSave.tutorialLevelStars[i];
				}
				for (int i = 0; i < 16; i++)
				{
					playerData.tutorialLevelMisses[i] = PlayerSave.tutorialLevelMisses[i];
				}
				playerData.mapNumber = PlayerSave.mapNumber;
				playerData.mapLevel = PlayerSave.mapLevel;
				// PlayerSave already stores the map grids as [map, level] arrays, so a nested copy
				// over 9 maps × 31 levels replaces the per-map unpacking used for testData.
				for (int i = 0; i < 9; i++)
				{
					for (int j = 0; j < 31; j++)
					{
						playerData.mapLevelBeaten[i, j] = PlayerSave.mapLevelBeaten[i, j];
						playerData.mapLevelStars[i, j] = PlayerSave.mapLevelStars[i, j];
					}
				}
				// This loop uses the destination length as its bound, the same as the testData
				// branch. PlayerSave.mapUnlocked must be at least that long.
				for (int i = 0; i < playerData.mapUnlocked.Length; i++)
				{
					playerData.mapUnlocked[i] = PlayerSave.mapUnlocked[i];
				}
				playerData.plinkoLevel = PlayerSave.plinkoLevel;
				for (int i = 0; i < playerData.plinkLevelUnlocked.Length; i++)
				{
					playerData.plinkLevelUnlocked[i] = PlayerSave.plinkLevelUnlocked[i];
				}
				for (int i = 0; i < playerData.plinkoStars.Length; i++)
				{
					playerData.plinkoStars[i] = PlayerSave.plinkoStars[i];
				}
				playerData.survivalMode = PlayerSave.survivalMode;
				// attempts and survivalTowerUnlocked share the 6 × 10 shape, so one nested loop
				// fills both.
				for (int i = 0; i < 6; i++)
				{
					for (int j = 0; j < 10; j++)
					{
						playerData.attempts[i, j] = PlayerSave.attempts[i, j];
						playerData.survivalTowerUnlocked[i, j] = PlayerSave.survivalTowerUnlocked[i, j];
					}
				}
				for (int i = 0; i < 6; i++)
				{
					playerData.survivalLevel[i] = PlayerSave.survivalLevel[i];
				}
				for (int i = 0; i < 6; i++)
				{
					playerData.highScore[i] = PlayerSave.highScore[i];
				}
				playerData.rogueBlindLocked = PlayerSave.rogueBlindLocked;
				playerData.rogueLifeNormal = PlayerSave.rogueLifeNormal;
				playerData.rogueLifeBlind = PlayerSave.rogueLifeBlind;
				playerData.rogueInNormalMode = PlayerSave.rogueInNormalMode;
				playerData.rogueNormalMapExists = PlayerSave.rogueNormalMapExists;
				playerData.rogueBlindMapExists = PlayerSave.rogueBlindMapExists;
				// All twelve rogue grids share the 30 × 3 shape and are copied cell by cell in one
				// pass.
				for (int i = 0; i < 30; i++)
				{
					for (int j = 0; j < 3; j++)
					{
						playerData.rogueGridNormalImage[i, j] = PlayerSave.rogueGridNormalImage[i, j];
						playerData.rogueGridBlindImage[i, j] = PlayerSave.rogueGridBlindImage[i, j];
						playerData.rogueGridNormalBeaten[i, j] = PlayerSave.rogueGridNormalBeaten[i, j];
						playerData.rogueGridBlindBeaten[i, j] = PlayerSave.rogueGridBlindBeaten[i, j];
						playerData.rogueGridNormalBarrier[i, j] = PlayerSave.rogueGridNormalBarrier[i, j];
						playerData.rogueGridBlindBarrier[i, j] = PlayerSave.rogueGridBlindBarrier[i, j];
						playerData.rogueGridNormalGameControlLevel[i, j] = PlayerSave.rogueGridNormalGameControlLevel[i, j];
						playerData.rogueGridBlindGameControlLevel[i, j] = PlayerSave.rogueGridBlindGameControlLevel[i, j];
						playerData.rogueGridNormalDifficulty[i, j] = PlayerSave.rogueGridNormalDifficulty[i, j];
						playerData.rogueGridBlindDifficulty[i, j] = PlayerSave.rogueGridBlindDifficulty[i, j];
						playerData.rogueGridNormalHeal[i, j] = PlayerSave.rogueGridNormalHeal[i, j];
						playerData.rogueGridBlindHeal[i, j] = PlayerSave.rogueGridBlindHeal[i, j];
					}
				}
				// The positions are split into X and Y floats, the same way as in the testData
				// branch.
				playerData.rogueTilePanelPositionNormalX = PlayerSave.rogueTilePanelPositionNormal.x;
				playerData.rogueTilePanelPositionNormalY = PlayerSave.rogueTilePanelPositionNormal.y;
				playerData.rogueTilePanelPositionBlindX = PlayerSave.rogueTilePanelPositionBlind.x;
				playerData.rogueTilePanelPositionBlindY = PlayerSave.rogueTilePanelPositionBlind.y;
				playerData.rogueMarkerPositionNormalX = PlayerSave.rogueMarkerPositionNormal.x;
				playerData.rogueMarkerPositionNormalY = PlayerSave.rogueMarkerPositionNormal.y;
				playerData.rogueMarkerPositionBlindX = PlayerSave.rogueMarkerPositionBlind.x;
				playerData.rogueMarkerPositionBlindY = PlayerSave.rogueMarkerPositionBlind.y;
				playerData.roguePlayerPositionNormalX = PlayerSave.roguePlayerPositionNormal.x;
				playerData.roguePlayerPositionNormalY = PlayerSave.roguePlayerPositionNormal.y;
				playerData.roguePlayerPositionBlindX = PlayerSave.roguePlayerPositionBlind.x;
				playerData.roguePlayerPositionBlindY = PlayerSave.roguePlayerPositionBlind.y;
				for (int i = 0; i < 26; i++)
				{
					playerData.skillStars[i] = PlayerSave.skillStars[i];
				}
				playerData.skillUnusedStars = PlayerSave.skillUnusedStars;
				playerData.revengeTokens = PlayerSave.revengeTokens;
				for (int i = 0; i < 30; i++)
				{
					playerData.trophyLocked[i] = PlayerSave.trophyLocked[i];
				}
				// This loop is bounded by PlayerSave.prizeGiven.Length, so PlayerData.prizeGiven
				// must hold at least that many entries.
				for (int i = 0; i < PlayerSave.prizeGiven.Length; i++)
				{
					playerData.prizeGiven[i] = PlayerSave.prizeGiven[i];
				}
				playerData.a_highestCombo = PlayerSave.a_highestCombo;
				playerData.a_manualSpeed20 = PlayerSave.a_manualSpeed20;
				playerData.a_manualSpeed40 = PlayerSave.a_manualSpeed40;
				playerData.a_manualSpeed60 = PlayerSave.a_manualSpeed60;
				playerData.a_manualSpeed80 = PlayerSave.a_manualSpeed80;
				playerData.a_manualSpeed100 = PlayerSave.a_manualSpeed100;
				playerData.a_revengeTokensGained = PlayerSave.a_revengeTokensGained;
				playerData.a_skillPointsGained = PlayerSave.a_skillPointsGained;
				playerData.a_tornadoKick = PlayerSave.a_tornadoKick;
				playerData.a_getADanceParty = PlayerSave.a_getADanceParty;
				playerData.a_perfectRounds = PlayerSave.a_perfectRounds;
				playerData.a_3StarRounds = PlayerSave.a_3StarRounds;
				playerData.a_4StarRounds = PlayerSave.a_4StarRounds;
				playerData.a_5StarRounds = PlayerSave.a_5StarRounds;
				playerData.a_timesSkillUsed = PlayerSave.a_timesSkillUsed;
				playerData.a_brawlersKilled = PlayerSave.a_brawlersKilled;
				playerData.a_bossesKilled = PlayerSave.a_bossesKilled;
				playerData.a_greysKilled = PlayerSave.a_greysKilled;
				playerData.a_greensKilled = PlayerSave.a_greensKilled;
				playerData.a_bluesKilled = PlayerSave.a_bluesKilled;
				playerData.a_timesLostRound = PlayerSave.a_timesLostRound;
				playerData.a_spiritAttacks = PlayerSave.a_spiritAttacks;
				playerData.a_nemesisKilled = PlayerSave.a_nemesisKilled;
				playerData.a_weaponsCaught = PlayerSave.a_weaponsCaught;
				playerData.a_damageTaken = PlayerSave.a_damageTaken;
				playerData.a_timesMissed = PlayerSave.a_timesMissed;
				playerData.a_ballOfDeathKills = PlayerSave.a_ballOfDeathKills;
				playerData.a_regularWeaponKills = PlayerSave.a_regularWeaponKills;
				playerData.a_powerWeaponKills = PlayerSave.a_powerWeaponKills;
				playerData.a_chainsawKills = PlayerSave.a_chainsawKills;
				playerData.a_survivalModePlays = PlayerSave.a_survivalModePlays;
				playerData.a_minefieldStagesComplete = PlayerSave.a_minefieldStagesComplete;
				playerData.a_boogersCollected = PlayerSave.a_boogersCollected;
				playerData.a_enterMusicTest = PlayerSave.a_enterMusicTest;
				playerData.a_enterComputerRoom = PlayerSave.a_enterComputerRoom;
				playerData.a_summonMan = PlayerSave.a_summonMan;
				playerData.a_useRevengeToken = PlayerSave.a_useRevengeToken;
			}
			// Serialization writes the whole PlayerData object graph. Any exception here or in the
			// copies above escapes the method with the stream still open, and TransferData is not
			// reached.
			binaryFormatter.Serialize(fileStream, playerData);
			fileStream.Close();
			// TransferData runs only after the stream is closed, and only on a first backup or a
			// requested reset. Its input is the object that was just written.
			if (flag)
			{
				this.TransferData(playerData);
			}
		}
		// This line sits outside the platform check, so PlayerPrefs is flushed even on non-PC
		// builds and in demo mode.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads the main save OFDP2Save.dat and passes it to TransferData, then sets
	/// PlayerSave.titleVersion with a weighted random roll. When no main file exists, it calls Save
	/// and then SaveBackup. In demo mode it only sets skillUnusedStars to 6.
	/// </summary>
	public void Load()
	{
		if (PlayGlobal.platform == EnumPlatform.PC)
		{
			if (!this.demoMode)
			{
				// Title randomization happens only when the main file exists. The else branch
				// creates files instead and leaves titleVersion as it is.
				if (File.Exists(Application.persistentDataPath + "/OFDP2Save.dat"))
				{
					// playerData starts as null so that a failed Deserialize leaves it null, and
					// the null check below then skips TransferData.
					GameControl.PlayerData playerData = null;
					BinaryFormatter binaryFormatter = new BinaryFormatter();
					FileStream fileStream = File.Open(Application.persistentDataPath + "/OFDP2Save.dat", FileMode.Open);
					try
					{
						// The cast throws if the file holds some other type, and Deserialize
						// throws on corrupt or truncated data. Both cases land in the catch.
						playerData = (GameControl.PlayerData)binaryFormatter.Deserialize(fileStream);
						fileStream.Close();
					}
					catch
					{
						// The stream is closed in both paths because the Close inside try is
						// skipped when Deserialize throws.
						fileStream.Close();
						List<string> list = new List<string>();
						list.Add("error loading save file");
						list.Add("attempting to use the backup file");
						// Shows a "save error" panel with a single "ok" button. Nothing in this
						// method reads the backup; PlayerSave keeps whatever values it held
						// before.
						this.CreateTextPanel(list, "save error", 0f, string.Empty, "ok", false, true, false, null, null);
					}
					if (playerData != null)
					{
						this.TransferData(playerData);
					}
					// These counts set the weights of a 100-entry lookup list: 55 zeros, 25 ones,
					// 15 twos and 5 threes. Their sum must stay 100 to match the Random.Range
					// bound below.
					int num = 55;
					int num2 = 25;
					int num3 = 15;
					int num4 = 5;
					int num5 = 0;
					List<int> list2 = new List<int>();
					// The list is filled in order, so indexes 0–54 hold 0, 55–79 hold 1, 80–94
					// hold 2 and 95–99 hold 3.
					for (int i = 0; i < num; i++)
					{
						list2.Add(0);
						num5++;
					}
					for (int i = 0; i < num2; i++)
					{
						list2.Add(1);
						num5++;
					}
					for (int i = 0; i < num3; i++)
					{
						list2.Add(2);
						num5++;
					}
					for (int i = 0; i < num4; i++)
					{
						list2.Add(3);
						num5++;
					}
					// The int overload of Random.Range excludes its upper bound and returns 0 to
					// 99, so each roll picks one list slot. The odds are 55%, 25%, 15% and 5% for
					// titles 0 to 3. For example, a roll of 85 falls in 80–94 and gives 2. This
					// runs after TransferData, so it overrides any loaded titleVersion.
					PlayerSave.titleVersion = list2[UnityEngine.Random.Range(0, 100)];
				}
				else
				{
					// On a first run there is no main file. Save is called first, then SaveBackup,
					// which also finds no .bak file and so calls TransferData.
					this.Save();
					this.SaveBackup();
				}
			}
			else
			{
				// Demo mode never reads files; it only starts the player with 6 unused skill
				// stars.
				PlayerSave.skillUnusedStars = 6;
			}
		}
	}

	/// <summary>
	/// Restores progress from OFDP2Save.bak. On success, it passes the data to TransferData,
	/// deletes the main file, calls Save and shows a success panel. If the backup is missing or
	/// unreadable, it shows a "remove save files" panel with "no" and "yes" buttons instead.
	/// </summary>
	public void LoadBackup()
	{
		if (PlayGlobal.platform == EnumPlatform.PC)
		{
			if (!this.demoMode)
			{
				if (File.Exists(Application.persistentDataPath + "/OFDP2Save.bak"))
				{
					GameControl.PlayerData playerData = null;
					BinaryFormatter binaryFormatter = new BinaryFormatter();
					// FileMode.Open requires the file to exist. The File.Exists check above guards
					// this, but a file removed in between would make File.Open throw outside the
					// try.
					FileStream fileStream = File.Open(Application.persistentDataPath + "/OFDP2Save.bak", FileMode.Open);
					try
					{
						playerData = (GameControl.PlayerData)binaryFormatter.Deserialize(fileStream);
						fileStream.Close();
					}
					catch
					{
						// As in Load, the stream is closed here because the Close inside try is
						// skipped when deserialization fails.
						fileStream.Close();
						List<string> list = new List<string>();
						list.Add("error loading backup file");
						list.Add("would you like new save files?");
						// The title and the no/yes labels are passed to CreateTextPanel. What each
						// answer does is decided by the panel's handling, not by this method.
						this.CreateTextPanel(list, "remove save files", 0f, "no", "yes", false, true, false, null, null);
					}
					// The restore steps run only when deserialization returned an object. After a
					// failure, both save files stay on disk untouched.
					if (playerData != null)
					{
						this.TransferData(playerData);
						// The main file is deleted before Save, after TransferData has already
						// applied the backup data. File.Delete does not throw when the file is
						// absent.
						File.Delete(Application.persistentDataPath + "/OFDP2Save.dat");
						this.Save();
						List<string> list2 = new List<string>();
						list2.Add("success!");
						// The success panel is shown only after TransferData, the delete and Save
						// have all returned without throwing.
						this.CreateTextPanel(list2, "success", 0f, string.Empty, "ok", false, true, false, null, null);
					}
				}
				else
				{
					// Same prompt as a failed read, but with a message saying the backup is
					// missing rather than unreadable.
					List<string> list3 = new List<string>();
					list3.Add("no backup file found");
					list3.Add("would you like new save files?");
					this.CreateTextPanel(list3, "remove save files", 0f, "no", "yes", false, true, false, null, null);
				}
			}
			else
			{
				// In demo mode the restore path does the same as Load: it only sets 6 unused skill
				// stars.
				PlayerSave.skillUnusedStars = 6;
			}
		}
	}

	/// <summary>
	/// Deletes both save files and rebuilds them, with no platform or demo-mode check.
	/// </summary>
	public void RemoveSaveFiles()
	{
		// File.Delete does not throw for a missing file, so this works whether none, one or both
		// files exist.
		File.Delete(Application.persistentDataPath + "/OFDP2Save.dat");
		File.Delete(Application.persistentDataPath + "/OFDP2Save.bak");
		// Save runs first, then SaveBackup. Because the .bak file was just deleted, SaveBackup
		// sets its flag and passes the data it writes to TransferData.
		this.Save();
		this.SaveBackup();
	}
}
