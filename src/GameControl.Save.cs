/*
 * Writes the player's progress to a binary save file in Unity's persistent data folder, but only
 * on Windows and only outside demo mode. Save builds a fresh GameControl.PlayerData and fills it
 * from one of two sources: the testData object when its useTestData flag is set, otherwise the
 * static PlayerSave fields. The filled object is serialized with BinaryFormatter into the save
 * file, replacing whatever it held before, and the stream is closed. If the file did not exist
 * before this call, or testData asks for a reset, the same data object is then passed to
 * TransferData. PlayerPrefs.Save runs at the end on every path, whether or not a file was written.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public partial class GameControl : MonoBehaviour
{
	/// <summary>
	/// Takes no arguments and returns nothing. Its inputs are the global platform value, the
	/// demoMode flag, the testData object and the static PlayerSave fields. Its only outputs are
	/// the save file, the TransferData call and the PlayerPrefs flush.
	/// </summary>
	public void Save()
	{

		// On any platform other than Windows the whole file-writing block is skipped, and control
		// falls through to PlayerPrefs.Save.
		if(PlayGlobal.platform == EnumPlatform.Windows)
		{
			// In demo mode no save file is created or touched at all.
			if(demoMode == false)
			{
				
				// This flag is decided before File.Create below, because File.Create makes the
				// file exist. A check placed after it would always find a file, so a first-time
				// save could never set the flag. For example, on a first run with no
				// OFDP2Save.dat, the flag becomes true and TransferData runs after the write.
				bool resetAchievements = false;
				// The path string here must match the one passed to File.Create, or the existence
				// check and the write would refer to different files.
				if(!File.Exists(Application.persistentDataPath + "/OFDP2Save.dat") || testData.resetSaveFile == true)
					resetAchievements = true;

				// BinaryFormatter can only serialize types marked serializable. PlayerData and
				// everything it holds must therefore stay serializable, or Serialize below throws.
				BinaryFormatter bf = new BinaryFormatter();
				// File.Create makes a new file or truncates an existing one to zero length, so the
				// previous save contents are gone from this point on.
				FileStream file = File.Create(Application.persistentDataPath + "/OFDP2Save.dat");
				// The copy loops below write straight into PlayerData's arrays by index. Those
				// arrays must already exist and be at least as large as the counts used here (16,
				// 9×31, 6×10, 30×3, 26, 30).
				GameControl.PlayerData data = new GameControl.PlayerData();

				// The test path copies from the testData object instead of live progress. Many
				// multi-dimensional values come from separate numbered one-dimensional arrays
				// there, so each row is copied by its own loop.
				if(testData.useTestData == true)
				{
					data.manualSpeed = testData.manualSpeed;
					data.totalKills = testData.totalKills;

					// titleVersion is copied as is, with no conversion, in both branches.
					data.titleVersion = testData.titleVersion;

					data.firstEnterSkillsScreen = testData.firstEnterSkillsScreen;
					data.firstEnterBonusRound = testData.firstEnterBonusRound;
					data.firstEnterFAQLevel = testData.firstEnterFAQLevel;
					data.firstEnterCoopSurvival = testData.firstEnterCoopSurvival;
					data.firstEnterRogueMode = testData.firstEnterRogueMode;
					data.firstBlindRound = testData.firstBlindRound;
					data.firstRevengeTokenCollected = testData.firstRevengeTokenCollected;
					data.firstRevengeTokenUsed = testData.firstRevengeTokenUsed;

					// Tutorial
					data.tutorialLevel = testData.tutorialLevel;
					// The tutorial arrays are copied with a fixed count of 16, so every source and
					// destination tutorial array must hold at least 16 entries.
					for(int i = 0; i < 16; i++)
						data.tutorialLevelLocked[i] = testData.tutorialLevelLocked[i];
					for(int i = 0; i < 16; i++)
						data.tutorialLevelBeaten[i] = testData.tutorialLevelBeaten[i];
					for(int i = 0; i < 16; i++)
						data.tutorialLevelPerfect[i] = testData.tutorialLevelPerfect[i];
					for(int i = 0; i < 16; i++)
						data.tutorialLevelStars[i] = testData.tutorialLevelStars[i];
					for(int i = 0; i < 16; i++)
						data.tutorialLevelMisses[i] = testData.tutorialLevelMisses[i];

					// Adventure
					data.mapNumber = testData.mapNumber;
					data.mapLevel = testData.mapLevel;
					// Each numbered testData map array fills one row of the 9×31 grid, with array
					// N going to row N-1. For example, testData.mapLevelBeaten3[5] lands in
					// data.mapLevelBeaten[2,5].
					for(int i = 0; i < 31; i++)
						data.mapLevelBeaten[0,i] = testData.mapLevelBeaten1[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelBeaten[1,i] = testData.mapLevelBeaten2[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelBeaten[2,i] = testData.mapLevelBeaten3[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelBeaten[3,i] = testData.mapLevelBeaten4[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelBeaten[4,i] = testData.mapLevelBeaten5[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelBeaten[5,i] = testData.mapLevelBeaten6[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelBeaten[6,i] = testData.mapLevelBeaten7[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelBeaten[7,i] = testData.mapLevelBeaten8[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelBeaten[8,i] = testData.mapLevelBeaten9[i];
					// Stars follow the same mapping as beaten flags: testData.mapLevelStars9[30]
					// goes to data.mapLevelStars[8,30], the last cell of the grid.
					for(int i = 0; i < 31; i++)
						data.mapLevelStars[0,i] = testData.mapLevelStars1[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelStars[1,i] = testData.mapLevelStars2[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelStars[2,i] = testData.mapLevelStars3[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelStars[3,i] = testData.mapLevelStars4[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelStars[4,i] = testData.mapLevelStars5[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelStars[5,i] = testData.mapLevelStars6[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelStars[6,i] = testData.mapLevelStars7[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelStars[7,i] = testData.mapLevelStars8[i];
					for(int i = 0; i < 31; i++)
						data.mapLevelStars[8,i] = testData.mapLevelStars9[i];
					
					// This loop is bounded by the destination length, so testData.mapUnlocked must
					// be at least as long as data.mapUnlocked.
					for(int i = 0; i < data.mapUnlocked.Length; i++)
						data.mapUnlocked[i] = testData.mapUnlocked[i];
					
					// Plinko
					data.plinkoLevel = testData.plinkoLevel;
					// Both plinko loops take their counts from the destination arrays, so the
					// testData arrays must be at least that long.
					for(int i = 0; i < data.plinkLevelUnlocked.Length; i++)
						data.plinkLevelUnlocked[i] = testData.plinkLevelUnlocked[i];
					for(int i = 0; i < data.plinkoStars.Length; i++)
						data.plinkoStars[i] = testData.plinkoStars[i];
					
					// Survival
					data.survivalMode = testData.survivalMode;
					// Each numbered tower array fills one of the six rows of the 6×10 grid. For
					// example, testData.survivalTowerUnlocked6[9] goes to
					// data.survivalTowerUnlocked[5,9].
					for(int i = 0; i < 10; i++)
						data.survivalTowerUnlocked[0,i] = testData.survivalTowerUnlocked1[i];
					for(int i = 0; i < 10; i++)
						data.survivalTowerUnlocked[1,i] = testData.survivalTowerUnlocked2[i];
					for(int i = 0; i < 10; i++)
						data.survivalTowerUnlocked[2,i] = testData.survivalTowerUnlocked3[i];
					for(int i = 0; i < 10; i++)
						data.survivalTowerUnlocked[3,i] = testData.survivalTowerUnlocked4[i];
					for(int i = 0; i < 10; i++)
						data.survivalTowerUnlocked[4,i] = testData.survivalTowerUnlocked5[i];
					for(int i = 0; i < 10; i++)
						data.survivalTowerUnlocked[5,i] = testData.survivalTowerUnlocked6[i];
					// Six survival entries are copied by fixed count, matching the six rows of the
					// tower grid.
					for(int i = 0; i < 6; i++)
						data.survivalLevel[i] = testData.survivalLevel[i];
					for(int i = 0; i < 6; i++)
						for(int i2 = 0; i2 < 10; i2++)
							data.attempts[i,i2] = PlayerSave.attempts[i,i2];
					// High scores use the same fixed count of six as the survival levels.
					for(int i = 0; i < 6; i++)
						data.highScore[i] = testData.highScore[i];
					
					// Rogue
					data.rogueBlindLocked = testData.rogueBlindLocked;
					data.rogueLifeNormal = testData.rogueLifeNormal;
					data.rogueLifeBlind = testData.rogueLifeBlind;
					data.rogueInNormalMode = testData.rogueInNormalMode;
					data.rogueNormalMapExists = testData.rogueNormalMapExists;
					data.rogueBlindMapExists = testData.rogueBlindMapExists;
					// The rogue grids are 30 by 3, and here the numbered array picks the second
					// index, the reverse of the map arrays above. For example,
					// testData.rogueGridNormalImage2[7] goes to data.rogueGridNormalImage[7,1].
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalImage[i,0] = testData.rogueGridNormalImage1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalImage[i,1] = testData.rogueGridNormalImage2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalImage[i,2] = testData.rogueGridNormalImage3[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindImage[i,0] = testData.rogueGridBlindImage1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindImage[i,1] = testData.rogueGridBlindImage2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindImage[i,2] = testData.rogueGridBlindImage3[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalBeaten[i,0] = testData.rogueGridNormalBeaten1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalBeaten[i,1] = testData.rogueGridNormalBeaten2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalBeaten[i,2] = testData.rogueGridNormalBeaten3[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindBeaten[i,0] = testData.rogueGridBlindBeaten1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindBeaten[i,1] = testData.rogueGridBlindBeaten2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindBeaten[i,2] = testData.rogueGridBlindBeaten3[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalBarrier[i,0] = testData.rogueGridNormalBarrier1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalBarrier[i,1] = testData.rogueGridNormalBarrier2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalBarrier[i,2] = testData.rogueGridNormalBarrier3[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindBarrier[i,0] = testData.rogueGridBlindBarrier1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindBarrier[i,1] = testData.rogueGridBlindBarrier2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindBarrier[i,2] = testData.rogueGridBlindBarrier3[i];
					// The GameControlLevel, Difficulty and Heal grids use the same 30-by-3 layout,
					// with the numbered suffix selecting column 0, 1 or 2.
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalGameControlLevel[i,0] = testData.rogueGridNormalGameControlLevel1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalGameControlLevel[i,1] = testData.rogueGridNormalGameControlLevel2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalGameControlLevel[i,2] = testData.rogueGridNormalGameControlLevel3[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindGameControlLevel[i,0] = testData.rogueGridBlindGameControlLevel1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindGameControlLevel[i,1] = testData.rogueGridBlindGameControlLevel2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindGameControlLevel[i,2] = testData.rogueGridBlindGameControlLevel3[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalDifficulty[i,0] = testData.rogueGridNormalDifficulty1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalDifficulty[i,1] = testData.rogueGridNormalDifficulty2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalDifficulty[i,2] = testData.rogueGridNormalDifficulty3[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindDifficulty[i,0] = testData.rogueGridBlindDifficulty1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindDifficulty[i,1] = testData.rogueGridBlindDifficulty2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindDifficulty[i,2] = testData.rogueGridBlindDifficulty3[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalHeal[i,0] = testData.rogueGridNormalHeal1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalHeal[i,1] = testData.rogueGridNormalHeal2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridNormalHeal[i,2] = testData.rogueGridNormalHeal3[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindHeal[i,0] = testData.rogueGridBlindHeal1[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindHeal[i,1] = testData.rogueGridBlindHeal2[i];
					for(int i = 0; i < 30; i++)
						data.rogueGridBlindHeal[i,2] = testData.rogueGridBlindHeal3[i];
					// Each position vector is stored as separate X and Y floats, so PlayerData
					// holds plain numbers rather than the vector type. Loading code has to rebuild
					// the vectors from these pairs.
					data.rogueTilePanelPositionNormalX = testData.rogueTilePanelPositionNormal.x;
					data.rogueTilePanelPositionNormalY = testData.rogueTilePanelPositionNormal.y;
					data.rogueTilePanelPositionBlindX = testData.rogueTilePanelPositionBlind.x;
					data.rogueTilePanelPositionBlindY = testData.rogueTilePanelPositionBlind.y;
					data.rogueMarkerPositionNormalX = testData.rogueMarkerPositionNormal.x;
					data.rogueMarkerPositionNormalY = testData.rogueMarkerPositionNormal.y;
					data.rogueMarkerPositionBlindX = testData.rogueMarkerPositionBlind.x;
					data.rogueMarkerPositionBlindY = testData.rogueMarkerPositionBlind.y;
					data.roguePlayerPositionNormalX = testData.roguePlayerPositionNormal.x;
					data.roguePlayerPositionNormalY = testData.roguePlayerPositionNormal.y;
					data.roguePlayerPositionBlindX = testData.roguePlayerPositionBlind.x;
					data.roguePlayerPositionBlindY = testData.roguePlayerPositionBlind.y;

					// Skills
					for(int i = 0; i < 26; i++)
						data.skillStars[i] = testData.skillStars[i].skillStars;
					// In the loop above, each of the 26 skill entries on testData is an object
					// whose skillStars member is taken. In the PlayerSave branch, the entries are
					// copied directly.
					data.skillUnusedStars = testData.skillUnusedStars;
					
					// Rewards / Other
					data.revengeTokens = testData.revengeTokens;

					// Thirty trophy flags are copied by fixed count, the same count the PlayerSave
					// branch uses.
					for(int i = 0; i < 30; i++)
						data.trophyLocked[i] = testData.trophyLocked[i];
					
					// Unlike mapUnlocked, this loop is bounded by the source length, so
					// data.prizeGiven must be at least as long as testData.prizeGiven.
					for(int i = 0; i < testData.prizeGiven.Length; i++)
						data.prizeGiven[i] = testData.prizeGiven[i];

					// Achievements
					data.a_highestCombo = testData.a_highestCombo;
					// The achievement counters and flags from here on are copied field by field,
					// in the same order as in the PlayerSave branch. A new achievement field has
					// to be added in both branches to be saved from either source.
					data.a_manualSpeed20 = testData.a_manualSpeed20;
					data.a_manualSpeed40 = testData.a_manualSpeed40;
					data.a_manualSpeed60 = testData.a_manualSpeed60;
					data.a_manualSpeed80 = testData.a_manualSpeed80;
					data.a_manualSpeed100 = testData.a_manualSpeed100;
					data.a_revengeTokensGained = testData.a_revengeTokensGained;
					data.a_skillPointsGained = testData.a_skillPointsGained;
					data.a_tornadoKick = testData.a_tornadoKick;		
					data.a_getADanceParty = testData.a_getADanceParty;		
					data.a_perfectRounds = testData.a_perfectRounds;
					data.a_3StarRounds = testData.a_3StarRounds;
					data.a_4StarRounds = testData.a_4StarRounds;
					data.a_5StarRounds = testData.a_5StarRounds;							
					data.a_timesSkillUsed = testData.a_timesSkillUsed;
					data.a_brawlersKilled = testData.a_brawlersKilled;
					data.a_bossesKilled = testData.a_bossesKilled;
					data.a_greysKilled = testData.a_greysKilled;
					data.a_greensKilled = testData.a_greensKilled;
					data.a_bluesKilled = testData.a_bluesKilled;					
					data.a_timesLostRound = testData.a_timesLostRound;		
					data.a_spiritAttacks = testData.a_spiritAttacks;
					data.a_nemesisKilled = testData.a_nemesisKilled;
					data.a_weaponsCaught = testData.a_weaponsCaught;
					data.a_damageTaken = testData.a_damageTaken;
					data.a_timesMissed = testData.a_timesMissed;		
					data.a_ballOfDeathKills = testData.a_ballOfDeathKills;		
					data.a_regularWeaponKills = testData.a_regularWeaponKills;		
					data.a_powerWeaponKills = testData.a_powerWeaponKills;		
					data.a_chainsawKills = testData.a_chainsawKills;
					data.a_survivalModePlays = testData.a_survivalModePlays;		
					data.a_minefieldStagesComplete = testData.a_minefieldStagesComplete;		
					data.a_boogersCollected = testData.a_boogersCollected;
					data.a_enterMusicTest = testData.a_enterMusicTest;
					data.a_enterComputerRoom = testData.a_enterComputerRoom;
					data.a_summonMan = testData.a_summonMan;
					data.a_useRevengeToken = testData.a_useRevengeToken;
				}
				else
				{
					// Core
					data.manualSpeed = PlayerSave.manualSpeed;
					// The live-progress path starts here. The per-row loops of the test path
					// become nested loops over the full two-dimensional PlayerSave arrays, because
					// those arrays already have the same shape as PlayerData.
					data.totalKills = PlayerSave.totalKills;

					data.titleVersion = PlayerSave.titleVersion;
					
					// Core First Time
					data.firstEnterSkillsScreen = PlayerSave.firstEnterSkillsScreen;
					data.firstEnterBonusRound = PlayerSave.firstEnterBonusRound;
					data.firstEnterFAQLevel = PlayerSave.firstEnterFAQLevel;
					data.firstEnterCoopSurvival = PlayerSave.firstEnterCoopSurvival;
					data.firstEnterRogueMode = PlayerSave.firstEnterRogueMode;
					data.firstBlindRound = PlayerSave.firstBlindRound;
					data.firstRevengeTokenCollected = PlayerSave.firstRevengeTokenCollected;
					data.firstRevengeTokenUsed = PlayerSave.firstRevengeTokenUsed;		
					// firstEnterTutorial is copied from PlayerSave here. The test branch has no
					// matching assignment, so on that path it keeps whatever value a new
					// PlayerData starts with.
					data.firstEnterTutorial = PlayerSave.firstEnterTutorial;

					// Tutorial
					data.tutorialLevel = PlayerSave.tutorialLevel;
					for(int i = 0; i < 16; i++)
						data.tutorialLevelLocked[i] = PlayerSave.tutorialLevelLocked[i];
					for(int i = 0; i < 16; i++)
						data.tutorialLevelBeaten[i] = PlayerSave.tutorialLevelBeaten[i];
					for(int i = 0; i < 16; i++)
						data.tutorialLevelPerfect[i] = PlayerSave.tutorialLevelPerfect[i];
					for(int i = 0; i < 16; i++)
						data.tutorialLevelStars[i] = PlayerSave.tutorialLevelStars[i];
					for(int i = 0; i < 16; i++)
						data.tutorialLevelMisses[i] = PlayerSave.tutorialLevelMisses[i];

					// Adventure
					data.mapNumber = PlayerSave.mapNumber;
					data.mapLevel = PlayerSave.mapLevel;
					// Copies the whole 9×31 grid cell by cell. Both PlayerSave.mapLevelBeaten and
					// data.mapLevelBeaten need at least 9 rows and 31 columns.
					for(int i = 0; i < 9; i++)
						for(int i2 = 0; i2 < 31; i2++)
							data.mapLevelBeaten[i,i2] = PlayerSave.mapLevelBeaten[i,i2];
					for(int i = 0; i < 9; i++)
						for(int i2 = 0; i2 < 31; i2++)
							data.mapLevelStars[i,i2] = PlayerSave.mapLevelStars[i,i2];
					// As in the test branch, the bound is the destination length, so
					// PlayerSave.mapUnlocked must be at least as long as data.mapUnlocked.
					for(int i = 0; i < data.mapUnlocked.Length; i++)
						data.mapUnlocked[i] = PlayerSave.mapUnlocked[i];

					// Plinko
					data.plinkoLevel = PlayerSave.plinkoLevel;
					// Both plinko loops again take their counts from PlayerData's arrays, not from
					// PlayerSave's.
					for(int i = 0; i < data.plinkLevelUnlocked.Length; i++)
						data.plinkLevelUnlocked[i] = PlayerSave.plinkLevelUnlocked[i];
					for(int i = 0; i < data.plinkoStars.Length; i++)
						data.plinkoStars[i] = PlayerSave.plinkoStars[i];
					
					// Survival
					data.survivalMode = PlayerSave.survivalMode;
					// Attempts and tower unlocks share the 6×10 shape. Survival levels and high
					// scores below use the matching count of six.
					for(int i = 0; i < 6; i++)
						for(int i2 = 0; i2 < 10; i2++)
							data.attempts[i,i2] = PlayerSave.attempts[i,i2];
					for(int i = 0; i < 6; i++)
						for(int i2 = 0; i2 < 10; i2++)
							data.survivalTowerUnlocked[i,i2] = PlayerSave.survivalTowerUnlocked[i,i2];
					for(int i = 0; i < 6; i++)
						data.survivalLevel[i] = PlayerSave.survivalLevel[i];
					for(int i = 0; i < 6; i++)
						data.highScore[i] = PlayerSave.highScore[i];
					
					// Rogue
					data.rogueBlindLocked = PlayerSave.rogueBlindLocked;
					data.rogueLifeNormal = PlayerSave.rogueLifeNormal;
					data.rogueLifeBlind = PlayerSave.rogueLifeBlind;
					data.rogueInNormalMode = PlayerSave.rogueInNormalMode;
					data.rogueNormalMapExists = PlayerSave.rogueNormalMapExists;
					data.rogueBlindMapExists = PlayerSave.rogueBlindMapExists;
					// Every rogue grid is walked as 30 tiles by 3 columns. The index order [tile,
					// column] matches how the test branch fills the same arrays.
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridNormalImage[i,i2] = PlayerSave.rogueGridNormalImage[i,i2];
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridBlindImage[i,i2] = PlayerSave.rogueGridBlindImage[i,i2];
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridNormalBeaten[i,i2] = PlayerSave.rogueGridNormalBeaten[i,i2];
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridBlindBeaten[i,i2] = PlayerSave.rogueGridBlindBeaten[i,i2];
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridNormalBarrier[i,i2] = PlayerSave.rogueGridNormalBarrier[i,i2];
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridBlindBarrier[i,i2] = PlayerSave.rogueGridBlindBarrier[i,i2];
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridNormalGameControlLevel[i,i2] = PlayerSave.rogueGridNormalGameControlLevel[i,i2];
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridBlindGameControlLevel[i,i2] = PlayerSave.rogueGridBlindGameControlLevel[i,i2];
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridNormalDifficulty[i,i2] = PlayerSave.rogueGridNormalDifficulty[i,i2];
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridBlindDifficulty[i,i2] = PlayerSave.rogueGridBlindDifficulty[i,i2];
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridNormalHeal[i,i2] = PlayerSave.rogueGridNormalHeal[i,i2];
					for(int i = 0; i < 30; i++)
						for(int i2 = 0; i2 < 3; i2++)
							data.rogueGridBlindHeal[i,i2] = PlayerSave.rogueGridBlindHeal[i,i2];
					// Positions are flattened to X and Y floats exactly as in the test branch, so
					// both paths produce the same PlayerData layout.
					data.rogueTilePanelPositionNormalX = PlayerSave.rogueTilePanelPositionNormal.x;
					data.rogueTilePanelPositionNormalY = PlayerSave.rogueTilePanelPositionNormal.y;
					data.rogueTilePanelPositionBlindX = PlayerSave.rogueTilePanelPositionBlind.x;
					data.rogueTilePanelPositionBlindY = PlayerSave.rogueTilePanelPositionBlind.y;
					data.rogueMarkerPositionNormalX = PlayerSave.rogueMarkerPositionNormal.x;
					data.rogueMarkerPositionNormalY = PlayerSave.rogueMarkerPositionNormal.y;
					data.rogueMarkerPositionBlindX = PlayerSave.rogueMarkerPositionBlind.x;
					data.rogueMarkerPositionBlindY = PlayerSave.rogueMarkerPositionBlind.y;
					data.roguePlayerPositionNormalX = PlayerSave.roguePlayerPositionNormal.x;
					data.roguePlayerPositionNormalY = PlayerSave.roguePlayerPositionNormal.y;
					data.roguePlayerPositionBlindX = PlayerSave.roguePlayerPositionBlind.x;
					data.roguePlayerPositionBlindY = PlayerSave.roguePlayerPositionBlind.y;

					// Skills
					for(int i = 0; i < 26; i++)
						data.skillStars[i] = PlayerSave.skillStars[i];
					// The unused star count is stored as a single value, separate from the 26
					// per-skill entries copied just above.
					data.skillUnusedStars = PlayerSave.skillUnusedStars;
					
					// Rewards
					data.revengeTokens = PlayerSave.revengeTokens;					
					// Thirty trophy flags are copied here, the same fixed count as in the test
					// branch.
					for(int i = 0; i < 30; i++)
						data.trophyLocked[i] = PlayerSave.trophyLocked[i];					
					// The bound comes from PlayerSave.prizeGiven, so data.prizeGiven must be at
					// least that long.
					for(int i = 0; i < PlayerSave.prizeGiven.Length; i++)
						data.prizeGiven[i] = PlayerSave.prizeGiven[i];

					// Achievements
					data.a_highestCombo = PlayerSave.a_highestCombo;
					// These achievement fields mirror the test branch one for one. Keep the two
					// lists in step when fields are added or removed.
					data.a_manualSpeed20 = PlayerSave.a_manualSpeed20;
					data.a_manualSpeed40 = PlayerSave.a_manualSpeed40;
					data.a_manualSpeed60 = PlayerSave.a_manualSpeed60;
					data.a_manualSpeed80 = PlayerSave.a_manualSpeed80;
					data.a_manualSpeed100 = PlayerSave.a_manualSpeed100;
					data.a_revengeTokensGained = PlayerSave.a_revengeTokensGained;
					data.a_skillPointsGained = PlayerSave.a_skillPointsGained;			
					data.a_tornadoKick = PlayerSave.a_tornadoKick;		
					data.a_getADanceParty = PlayerSave.a_getADanceParty;		
					data.a_perfectRounds = PlayerSave.a_perfectRounds;		
					data.a_3StarRounds = PlayerSave.a_3StarRounds;		
					data.a_4StarRounds = PlayerSave.a_4StarRounds;
					data.a_5StarRounds = PlayerSave.a_5StarRounds;
					data.a_timesSkillUsed = PlayerSave.a_timesSkillUsed;
					data.a_brawlersKilled = PlayerSave.a_brawlersKilled;
					data.a_bossesKilled = PlayerSave.a_bossesKilled;
					data.a_greysKilled = PlayerSave.a_greysKilled;
					data.a_greensKilled = PlayerSave.a_greensKilled;
					data.a_bluesKilled = PlayerSave.a_bluesKilled;					
					data.a_timesLostRound = PlayerSave.a_timesLostRound;		
					data.a_spiritAttacks = PlayerSave.a_spiritAttacks;
					data.a_nemesisKilled = PlayerSave.a_nemesisKilled;
					data.a_weaponsCaught = PlayerSave.a_weaponsCaught;
					data.a_damageTaken = PlayerSave.a_damageTaken;
					data.a_timesMissed = PlayerSave.a_timesMissed;		
					data.a_ballOfDeathKills = PlayerSave.a_ballOfDeathKills;		
					data.a_regularWeaponKills = PlayerSave.a_regularWeaponKills;		
					data.a_powerWeaponKills = PlayerSave.a_powerWeaponKills;		
					data.a_chainsawKills = PlayerSave.a_chainsawKills;
					data.a_survivalModePlays = PlayerSave.a_survivalModePlays;		
					data.a_minefieldStagesComplete = PlayerSave.a_minefieldStagesComplete;		
					data.a_boogersCollected = PlayerSave.a_boogersCollected;
					data.a_enterMusicTest = PlayerSave.a_enterMusicTest;
					data.a_enterComputerRoom = PlayerSave.a_enterComputerRoom;
					data.a_summonMan = PlayerSave.a_summonMan;
					data.a_useRevengeToken = PlayerSave.a_useRevengeToken;
				}

				// Serialize writes the whole PlayerData graph in one call, after both branches
				// have finished filling it. Nothing is written to the file piece by piece.
				bf.Serialize(file, data);
				// The stream is closed right after writing, so the file is complete on disk before
				// TransferData or PlayerPrefs.Save run.
				file.Close();

				// Only a first-time save or a forced reset reaches TransferData. It receives the
				// same data object that was just written to the file.
				if(resetAchievements == true)
				{
					TransferData(data);
				}
			}
		}

		// This sits outside both if blocks, so pending PlayerPrefs changes are written on every
		// platform and in demo mode too, even when no save file was produced.
		PlayerPrefs.Save ();

	}	
}
