/*
 * Declares the serializable data shapes the game controller works with: dialog panels with
 * per-platform button bars, options state, theme scenery, level groups, a player-progress record,
 * an Inspector test profile that mirrors it, and stat structs for brawl pacing and skill timers.
 * It also loads Steam leaderboard rows for a ticker. LoadTickerData finds a board and waits on
 * waitForData, then downloads the top five. OnLeaderboardScoresDownloaded formats those rows into
 * scriptTicker.scores and clears waitForData, which releases the coroutine's wait loop. GetMonthy,
 * GetWeekly and GetDaily build period keys from Steam server time, while PlayGlobal and PlayerSave
 * hold static session and progress values that persist across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameControl : MonoBehaviour {
   /// <summary>
   /// Inspector-configured description of one dialog panel: a speaker object, then a button bar for
   /// each of PC, PS4, Xbox and Switch with its RectTransform and ButtonPanel, and the text
   /// objects, rects and labels that fill the panel.
   /// </summary>
   [Serializable]
   public class TextPanel
   {
      public string panelName;
      public GameObject actor;
      public GameObject buttonBarPC;
      public GameObject buttonBarPS4;
      public GameObject buttonBarXbox;
      public GameObject buttonBarSwitch;
      public RectTransform rectButtonBarPC;
      public RectTransform rectButtonBarPS4;
      public RectTransform rectButtonBarXbox;
      public RectTransform rectButtonBarSwitch;
      public ButtonPanel buttonPanelPC;
      public ButtonPanel buttonPanelPS4;
      public ButtonPanel buttonPanelXbox;
      public ButtonPanel buttonPanelSwitch;
      public GameObject[] textGameObject;
      public RectTransform[] textRect;
      public TextMeshProUGUI[] textText;
      public ScriptTextPanel script;
      public bool active;
      public bool haltEnemies;
   }
   
   /// <summary>
   /// Runtime state of the options screen; it has no [Serializable] attribute, so Unity neither
   /// saves nor shows it as a component field, and the initializers here are its only starting
   /// values.
   /// </summary>
   public class OptionSettings
   {
      public int selectedField;
      public EnumOptionsTab tab;
      public Vector3 cursorScale;
      public float selectorTimer;
      public float selectorTimerMax = 1f;
      public bool editingField;
      public bool fieldEdited;
      /// <summary>
      /// changeUI and gameIsFocussed start true, and selectorTimerMax starts at 1; every other flag
      /// and counter starts at its default of false or zero.
      /// </summary>
      public bool changeUI = true;
      public bool resizingScreen;
      public bool gameIsFocussed = true;
      public bool easyStruggles;
      public bool brawlerExpertMode;
      public bool noSlowTime;
      public bool noCameraShake;
      public bool hideSkills;
      public bool hideMisses;
      public bool hideSpeed;
      public bool hideScores;
      public bool hideAllUI;
      public bool hideBlindIcons;
      public bool hideCursorFade;
      public bool hideCursorHighlight;
      public bool hideScoreBar;
      public bool hideBlood;
      public bool gamepadDiscovery;
   }

   /// <summary>
   /// Per-theme scenery settings tagged with a label and an EnumTheme value: scrolling layers,
   /// grass, a ground collider box, scene props and a prop list.
   /// </summary>
   [Serializable]
   public class ThemeData {
      public string label;
      public EnumTheme theme;
      [Serializable]
      public struct ScrollStats
      {
         public string label;
         public Material material;
         public bool auto;
         public bool vertical;
         public float speed;
         public float percent;
         public float offsetY;
         public Vector2 scale;
      }
      public ScrollStats[] scroller;
      [Serializable]
      public struct GrassStats
      {
         public int number;
         /// <summary>
         /// The Range attribute only turns this into a 0 to 1 slider in the Inspector; values
         /// assigned from code are not clamped.
         /// </summary>
         [Range(0f, 1f)]
         public float wind;
         public Color color;
      }
      /// <summary>
      /// Field initializers only apply when a new instance is created, so theme assets that were
      /// already serialized keep their own saved collider values.
      /// </summary>
      public Vector4 groundCollider = new Vector4 (0, -0.01672943f, 1, 0.9665421f);
      public GameObject[] sceneProps;
      /// <summary>
      /// Initialized here so that a freshly created theme never has a null prop list.
      /// </summary>
      public List<ScriptMain.PropList> propList = new List<ScriptMain.PropList>();
      public GrassStats grassStats;
   }

   /// <summary>
   /// Wraps a level array so a set of levels serializes as one unit; it starts with 50 slots, and a
   /// serialized asset keeps whatever length it was saved with.
   /// </summary>
   [Serializable]
   public class LevelDataGroup {
      public LevelData[] levelData = new LevelData[50];
   }

   /// <summary>
   /// Serializable instance copy of PlayerSave's progress fields, with every array sized the same
   /// as in PlayerSave; each rogue position is stored as separate X and Y floats where PlayerSave
   /// uses Vector2.
   /// </summary>
   [Serializable]
   public class PlayerData
   {
      public int totalKills;
      public int titleVersion;
      public bool firstEnterSkillsScreen;
      public bool firstEnterBonusRound;
      public bool firstEnterFAQLevel;
      public bool firstEnterCoopSurvival;
      public bool firstEnterRogueMode;
      public bool firstBlindRound;
      public bool firstRevengeTokenCollected;
      public bool firstRevengeTokenUsed;
      public bool firstEnterTutorial;
      public int tutorialLevel;
      public int mapNumber;
      public int mapLevel;
      public int plinkoLevel;
      public EnumSurvivalMode survivalMode;
      public bool rogueBlindLocked;
      public int rogueLifeNormal;
      public int rogueLifeBlind;
      public bool rogueNormalMapExists;
      public bool rogueBlindMapExists;
      public float rogueTilePanelPositionNormalX;
      public float rogueTilePanelPositionNormalY;
      public float rogueTilePanelPositionBlindX;
      public float rogueTilePanelPositionBlindY;
      public float rogueMarkerPositionNormalX;
      public float rogueMarkerPositionNormalY;
      public float rogueMarkerPositionBlindX;
      public float rogueMarkerPositionBlindY;
      public float roguePlayerPositionNormalX;
      public float roguePlayerPositionNormalY;
      public float roguePlayerPositionBlindX;
      public float roguePlayerPositionBlindY;
      public int skillUnusedStars;
      public int revengeTokens;
      /// <summary>
      /// Defaults to 100 here and in TestData, while PlayerSave.manualSpeed defaults to 1.
      /// </summary>
      public float manualSpeed = 100;
      public int a_highestCombo;
      public bool a_manualSpeed20;
      public bool a_manualSpeed40;
      public bool a_manualSpeed60;
      public bool a_manualSpeed80;
      public bool a_manualSpeed100;
      public int a_revengeTokensGained;
      public int a_skillPointsGained;
      public int a_tornadoKick;
      public bool a_getADanceParty;
      public int a_perfectRounds;
      public int a_3StarRounds;
      public int a_4StarRounds;
      public int a_5StarRounds;
      public int a_timesSkillUsed;
      public int a_brawlersKilled;
      public int a_bossesKilled;
      public int a_greysKilled;
      public int a_greensKilled;
      public int a_bluesKilled;
      public int a_timesLostRound;
      public int a_spiritAttacks;
      public int a_nemesisKilled;
      public int a_weaponsCaught;
      public int a_damageTaken;
      public int a_timesMissed;
      public int a_ballOfDeathKills;
      public int a_regularWeaponKills;
      public int a_powerWeaponKills;
      public int a_chainsawKills;
      public int a_survivalModePlays;
      public int a_minefieldStagesComplete;
      public int a_boogersCollected;
      public bool a_enterMusicTest;
      public bool a_enterComputerRoom;
      public bool a_summonMan;
      public bool a_useRevengeToken;
      /// <summary>
      /// Each tutorial array holds 16 entries for indices 0 to 15; a fresh PlayerData has all
      /// locked flags false, unlike PlayerSave, which starts every index but 0 locked.
      /// </summary>
      public bool[] tutorialLevelLocked = new bool[16];
      public bool[] tutorialLevelBeaten = new bool[16];
      public bool[] tutorialLevelPerfect = new bool[16];
      public int[] tutorialLevelStars = new int[16];
      public int[] tutorialLevelMisses = new int[16];

      /// <summary>
      /// Indexed [map, level] as 9 maps of 31 levels each, matching mapUnlocked's 9 entries; a
      /// fresh PlayerData leaves mapUnlocked all false, whereas PlayerSave starts with map 0
      /// unlocked.
      /// </summary>
      public bool[,] mapLevelBeaten = new bool[9, 31];
      public int[,] mapLevelStars = new int[9, 31];
      public bool[] mapUnlocked = new bool[9];

      /// <summary>
      /// 35 entries with only index 0 true, the same starting pattern PlayerSave uses.
      /// </summary>
      public bool[] plinkLevelUnlocked =
      {
         true, false, false, false, false, false, false, false, false, false,
         false, false, false, false, false, false, false, false, false, false,
         false, false, false, false, false, false, false, false, false, false,
         false, false, false, false, false
      };
      public int[] plinkoStars = new int[35];
      /// <summary>
      /// 6 rows of 10: rows 0, 2 and 4 start with their first entry unlocked, and rows 1, 3 and 5
      /// start fully locked; survivalLevel, attempts and highScore are also sized to 6 rows.
      /// </summary>
      public bool[,] survivalTowerUnlocked =
      {
         {true, false, false, false, false, false, false, false, false, false},
         {false, false, false, false, false, false, false, false, false, false},
         {true, false, false, false, false, false, false, false, false, false},
         {false, false, false, false, false, false, false, false, false, false},
         {true, false, false, false, false, false, false, false, false, false},
         {false, false, false, false, false, false, false, false, false, false},
      };
      public int[] survivalLevel = new int[6];
      public int[,] attempts = new int[6, 10];
      public int[] highScore = new int[6];
      public bool rogueInNormalMode = true;
      /// <summary>
      /// All twelve rogue grids share the 30-by-3 shape, and there is a separate Normal and Blind
      /// copy of each, so the two modes keep independent boards.
      /// </summary>
      public int[,] rogueGridNormalImage = new int[30, 3];
      public int[,] rogueGridBlindImage = new int[30, 3];
      public bool[,] rogueGridNormalBeaten = new bool[30, 3];
      public bool[,] rogueGridBlindBeaten = new bool[30, 3];
      public bool[,] rogueGridNormalBarrier = new bool[30, 3];
      public bool[,] rogueGridBlindBarrier = new bool[30, 3];
      public int[,] rogueGridNormalGameControlLevel = new int[30, 3];
      public int[,] rogueGridBlindGameControlLevel = new int[30, 3];
      public int[,] rogueGridNormalDifficulty = new int[30, 3];
      public int[,] rogueGridBlindDifficulty = new int[30, 3];
      public int[,] rogueGridNormalHeal = new int[30, 3];
      public int[,] rogueGridBlindHeal = new int[30, 3];

      public int[] skillStars = new int[26];

      public bool[] trophyLocked = new bool[30];
      /// <summary>
      /// A fresh PlayerData leaves all 30 trophyLocked entries false, while PlayerSave starts them
      /// all true; prizeGiven holds 636 flags in both.
      /// </summary>
      public bool[] prizeGiven = new bool[636];
   }
   
   /// <summary>
   /// Inspector-editable copy of the progress fields, carrying useTestData and resetSaveFile flags
   /// that this class does not read itself. Each two-dimensional grid in PlayerData appears here as
   /// numbered one-dimensional arrays. For maps (1 to 9) and towers (1 to 6), the number ranges
   /// over the grid's first dimension, and for rogue grids (1 to 3) over its second. Positions stay
   /// Vector2, and there is no firstEnterTutorial field.
   /// </summary>
   [Serializable]
   public class TestData
   {
      public bool useTestData;
      public bool resetSaveFile;
      public int totalKills;
      public int titleVersion;
      public bool firstEnterSkillsScreen;
      public bool firstEnterBonusRound;
      public bool firstEnterFAQLevel;
      public bool firstEnterCoopSurvival;
      public bool firstEnterRogueMode;
      public bool firstBlindRound;
      public bool firstRevengeTokenCollected;
      public bool firstRevengeTokenUsed;
      public int tutorialLevel;
      public int mapNumber;
      public int mapLevel;
      public int plinkoLevel;
      public EnumSurvivalMode survivalMode;
      public bool rogueBlindLocked;
      public int rogueLifeNormal;
      public int rogueLifeBlind;
      public bool rogueNormalMapExists;
      public bool rogueBlindMapExists;
      public Vector2 rogueTilePanelPositionNormal;
      public Vector2 rogueTilePanelPositionBlind;
      public Vector2 rogueMarkerPositionNormal;
      public Vector2 rogueMarkerPositionBlind;
      public Vector2 roguePlayerPositionNormal;
      public Vector2 roguePlayerPositionBlind;
      public int skillUnusedStars;
      public int revengeTokens;
      public float manualSpeed = 100;
      public int a_highestCombo;
      public bool a_manualSpeed20;
      public bool a_manualSpeed40;
      public bool a_manualSpeed60;
      public bool a_manualSpeed80;
      public bool a_manualSpeed100;
      public int a_revengeTokensGained;
      public int a_skillPointsGained;
      public int a_tornadoKick;
      public bool a_getADanceParty;
      public int a_perfectRounds;
      public int a_3StarRounds;
      public int a_4StarRounds;
      public int a_5StarRounds;
      public int a_timesSkillUsed;
      public int a_brawlersKilled;
      public int a_bossesKilled;
      public int a_greysKilled;
      public int a_greensKilled;
      public int a_bluesKilled;
      public int a_timesLostRound;
      public int a_spiritAttacks;
      public int a_nemesisKilled;
      public int a_weaponsCaught;
      public int a_damageTaken;
      public int a_timesMissed;
      public int a_ballOfDeathKills;
      public int a_regularWeaponKills;
      public int a_powerWeaponKills;
      public int a_chainsawKills;
      public int a_survivalModePlays;
      public int a_minefieldStagesComplete;
      public int a_boogersCollected;
      public bool a_enterMusicTest;
      public bool a_enterComputerRoom;
      public bool a_summonMan;
      public bool a_useRevengeToken;
      public bool[] tutorialLevelLocked = new bool[16];
      public bool[] tutorialLevelBeaten = new bool[16];
      public bool[] tutorialLevelPerfect = new bool[16];
      public int[] tutorialLevelStars = new int[16];
      public int[] tutorialLevelMisses = new int[16];
      public bool[] mapLevelBeaten1 = new bool[31];
      public bool[] mapLevelBeaten2 = new bool[31];
      public bool[] mapLevelBeaten3 = new bool[31];
      public bool[] mapLevelBeaten4 = new bool[31];
      public bool[] mapLevelBeaten5 = new bool[31];
      public bool[] mapLevelBeaten6 = new bool[31];
      public bool[] mapLevelBeaten7 = new bool[31];
      public bool[] mapLevelBeaten8 = new bool[31];
      public bool[] mapLevelBeaten9 = new bool[31];
      public int[] mapLevelStars1 = new int [31];
      public int[] mapLevelStars2 = new int [31];
      public int[] mapLevelStars3 = new int [31];
      public int[] mapLevelStars4 = new int [31];
      public int[] mapLevelStars5 = new int [31];
      public int[] mapLevelStars6 = new int [31];
      public int[] mapLevelStars7 = new int [31];
      public int[] mapLevelStars8 = new int [31];
      public int[] mapLevelStars9 = new int [31];
      public bool[] mapUnlocked = new bool[9];
      public bool[] plinkLevelUnlocked = new bool[35];
      public int[] plinkoStars = new int[35];
      public bool[] survivalTowerUnlocked1 = new bool[10];
      public bool[] survivalTowerUnlocked2 = new bool[10];
      public bool[] survivalTowerUnlocked3 = new bool[10];
      public bool[] survivalTowerUnlocked4 = new bool[10];
      public bool[] survivalTowerUnlocked5 = new bool[10];
      public bool[] survivalTowerUnlocked6 = new bool[10];
      public int[] survivalLevel = new int[6];
      /// <summary>
      /// Unity's serializer skips multidimensional arrays, so unlike the flattened fields around it
      /// this 6-by-10 grid cannot be edited in the Inspector.
      /// </summary>
      public int[,] attempts = new int[6, 10];
      public int[] highScore = new int[6];
      public bool rogueInNormalMode = true;
      public int[] rogueGridNormalImage1 = new int[30];
      public int[] rogueGridNormalImage2 = new int[30];
      public int[] rogueGridNormalImage3 = new int[30];
      public int[] rogueGridBlindImage1 = new int[30];
      public int[] rogueGridBlindImage2 = new int[30];
      public int[] rogueGridBlindImage3 = new int[30];
      /// <summary>
      /// These three are declared 3, 2, 1 while the other grids run 1, 2, 3; only the suffix, not
      /// the declaration order, tells them apart.
      /// </summary>
      public bool[] rogueGridNormalBeaten3 = new bool[30];
      public bool[] rogueGridNormalBeaten2 = new bool[30];
      public bool[] rogueGridNormalBeaten1 = new bool[30];
      public bool[] rogueGridBlindBeaten1 = new bool[30];
      public bool[] rogueGridBlindBeaten2 = new bool[30];
      public bool[] rogueGridBlindBeaten3 = new bool[30];
      public bool[] rogueGridNormalBarrier1 = new bool[30];
      public bool[] rogueGridNormalBarrier2 = new bool[30];
      public bool[] rogueGridNormalBarrier3 = new bool[30];
      public bool[] rogueGridBlindBarrier1 = new bool[30];
      public bool[] rogueGridBlindBarrier2 = new bool[30];
      public bool[] rogueGridBlindBarrier3 = new bool[30];
      public int[] rogueGridNormalGameControlLevel1 = new int[30];
      public int[] rogueGridNormalGameControlLevel2 = new int[30];
      public int[] rogueGridNormalGameControlLevel3 = new int[30];
      public int[] rogueGridBlindGameControlLevel1 = new int[30];
      public int[] rogueGridBlindGameControlLevel2 = new int[30];
      public int[] rogueGridBlindGameControlLevel3 = new int[30];
      public int[] rogueGridNormalDifficulty1 = new int[30];
      public int[] rogueGridNormalDifficulty2 = new int[30];
      public int[] rogueGridNormalDifficulty3 = new int[30];
      public int[] rogueGridBlindDifficulty1 = new int[30];
      public int[] rogueGridBlindDifficulty2 = new int[30];
      public int[] rogueGridBlindDifficulty3 = new int[30];
      public int[] rogueGridNormalHeal1 = new int[30];
      public int[] rogueGridNormalHeal2 = new int[30];
      public int[] rogueGridNormalHeal3 = new int[30];
      public int[] rogueGridBlindHeal1 = new int[30];
      public int[] rogueGridBlindHeal2 = new int[30];
      public int[] rogueGridBlindHeal3 = new int[30];
      
      /// <summary>
      /// Pairs a label with a star count so each skill entry can be named in the Inspector;
      /// PlayerData keeps only the bare counts in an int[26].
      /// </summary>
      [Serializable]
      public class SkillStars
      {
         public string name;
         public int skillStars;
      }
      
      /// <summary>
      /// new SkillStars[26] creates 26 null references rather than objects; Unity fills them when
      /// deserializing, but code using a freshly constructed TestData must allow for null entries.
      /// </summary>
      public SkillStars[] skillStars = new SkillStars [26];

      public bool[] trophyLocked = new bool[30];
      public bool[] prizeGiven = new bool[636];
   }

   [Serializable]
   public struct TrophyStats
   {
      public string name;
      public string description;
   }
   
   /// <summary>
   /// Bindable input actions: attack left, attack right and swap for sets 1 and 2, followed by
   /// restart, pause, speed up and speed down. Values are implicit 0 to 9 in declaration order, so
   /// inserting or reordering members changes the meaning of any stored or cast integer.
   /// </summary>
   public enum EnumControlCode
   {
      AttackLeft1,
      AttackRight1,
      Swap1,
      AttackLeft2,
      AttackRight2,
      Swap2,
      RestartLevel,
      MenuPause,
      SpeedUp,
      SpeedDown
   }
   
   /// <summary>
   /// Brawler pacing values: the curves, factors, speed limits and gap density are set in the
   /// Inspector, while the [HideInInspector] fields noSwapMode, gotHit, custom, failed and
   /// tryCounter hold runtime state.
   /// </summary>
   [Serializable]
   public struct BrawlStats
   {
      [HideInInspector]
      public bool noSwapMode;
      [HideInInspector]
      public bool gotHit;
      [HideInInspector]
      public bool custom;
      public AnimationCurve[] taps;
      public AnimationCurve[] groups;
      public float factor;
      public float customFactor;
      public float minFactor;
      public float maxFactor;
      public float amount;
      public float maxGameSpeedForBrawler;
      public float maxGameSpeed;
      public float gapDensity;
      [HideInInspector]
      public int[] failed;
      [HideInInspector]
      public int tryCounter;
   }
   
   /// <summary>
   /// Two percentage values plus a list of per-skill timers; each SkillTimer holds a display name,
   /// an EnumSkillName and three time values.
   /// </summary>
   [Serializable]
   public struct SkillStats
   {
      public float bodBallPercentOfLevel;
      public float bodEnemyPercentOfLevel;
      public SkillTimer[] timer;
   }
   
   [Serializable]
   public struct SkillTimer
   {
      public String name;
      public EnumSkillName skill;
      public float time1;
      public float time2;
      public float time3;
   }
   
   /// <summary>
   /// Handles a finished score download: it keeps the entries handle, reads at most the first five
   /// rows, and appends one formatted ticker line per row to scriptTicker.scores.
   /// </summary>
   void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
   {
      m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;
      // Capping at five matches the five-rank request in LoadTickerData; a download with fewer
      // entries, or none, queues that many lines, or none.
      var count = Mathf.Min(pCallback.m_cEntryCount, 5);
      for (var index = 0; index < count; index++)
      {
         LeaderboardEntry_t leaderboardEntry;
         // Passing 0 as the details maximum asks Steam for no per-entry detail values, so this
         // array only satisfies the call signature and is not read afterwards.
         int[] test = new int[count];
         SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out leaderboardEntry, test, 0);
         // Example: with rank 3 and score 1200 the line is the display name from LoadTickerData,
         // then " - Rank 3 - ", the player's Steam persona name, then " - Score 1200".
         var line = leaderboardDisplayName + " - Rank " + leaderboardEntry.m_nGlobalRank + " - " + 
                    SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser) + " - Score " +
                    leaderboardEntry.m_nScore;

         scriptTicker.scores.Enqueue(line);
      }

      // Cleared only after all rows are queued, so LoadTickerData's second wait loop ends with
      // every line already in the queue before tickerDataLoaded is set.
      waitForData = false;
   }
   
   /// <summary>
   /// Coroutine that loads one leaderboard's top rows into the ticker; data needs at least three
   /// entries. data[0] is the Steam leaderboard name to look up, data[2] is shown in yellow rich
   /// text and data[1] follows it. tickerDataLoaded stays false for the whole run and becomes true
   /// at the end whether or not the board was found.
   /// </summary>
   public IEnumerator LoadTickerData(string[] data)
   {
      tickerDataLoaded = false;
      waitForData = true;
      // Example: data[2] = "A" and data[1] = "B" give "<color=#ffff00>A</color>B"; no separator is
      // inserted between the two parts.
      leaderboardDisplayName = "<color=#ffff00>" + data[2] + "</color>" + data[1];
      leaderboardHandle = SteamUserStats.FindLeaderboard(data[0]);
      // The loop below exits only once waitForData is cleared, and leaderboardFound and
      // m_SteamLeaderboard are read right after it, so the find result's handler must set both
      // before clearing the flag.
      OnLeaderboardFindResultCallResult.Set(leaderboardHandle);
      while (waitForData)
         yield return null;
      if (leaderboardFound)
      {
         waitForData = true;
         // Requests global ranks 1 through 5; leaderboardHandle is reused to hold this second
         // call's handle.
         leaderboardHandle = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard,
            ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 5);
         OnLeaderboardScoresDownloadedCallResult.Set(leaderboardHandle);
         while (waitForData)
            yield return null;
      }

      tickerDataLoaded = true;
   }

   /// <summary>
   /// The Unix epoch as a UTC DateTime.
   /// </summary>
   static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

   /// <summary>
   /// Builds a monthly key from Steam's server clock as "M", the year and the unpadded month
   /// number; for example, month 3 gives "M &lt;year&gt; 3".
   /// </summary>
   public string GetMonthy()
   {
      
      var time = FromUnixTime(SteamUtils.GetServerRealTime());
      return "M " + time.Year + " " + time.Month;
   }
   /// <summary>
   /// Weekly key "W year month week". The week number is DayOfYear / 7, so days 1 to 6 form week 0
   /// and each later week begins on a multiple of 7. The month comes from that week's first day,
   /// found by stepping back DayOfYear % 7 days, capped at DayOfYear - 1 so week 0 only steps back
   /// to day 1. Example: day 10 gives 10 % 7 = 3, steps back to day 7, and reports day 7's month
   /// with week 10 / 7 = 1.
   /// </summary>
   public string GetWeekly()
   {
      var time = FromUnixTime(SteamUtils.GetServerRealTime());
      return "W " + time.Year + " " + time.AddDays(-Mathf.Min(time.DayOfYear % 7, time.DayOfYear - 1)).Month + " " + time.DayOfYear / 7;
   }
   /// <summary>
   /// Daily key "D year month day" with unpadded numbers, taken from Steam server time like the
   /// monthly and weekly keys.
   /// </summary>
   public string GetDaily()
   {
      var time = FromUnixTime(SteamUtils.GetServerRealTime());
      return "D " + time.Year + " " + time.Month + " " + time.Day;
   }
}

/// <summary>
/// Static session state shared between scenes; static fields are not reset by scene loads, so a
/// value set here stays until code changes it or the application restarts.
/// </summary>
public class PlayGlobal
{
   public static string oldScene;
   public static int gameControlLevel;
   public static float groundY = -1.2f;
   public static float cameraWidth = 6.4f;
   public static float screenScale = 3.6f;
   public static int titleMode = 0;
   public static float starTimer = 0f;
   public static bool paused;
   public static float playCameraSize;
   public static bool blind;
   public static int misses = 0;
   public static bool playingCombatMusic;
   public static int bestStreak = 0;
   public static float brawlerMovement;
   public static bool revenge;
   public static bool animateStars;
   public static bool freePauseHalt;
   public static bool multiRoundMusicStart;
   public static int multiRound;
   public static int multiRoundMax;
   public static int multiRoundLife;
   public static bool showTutorialCompleteScreen;
   public static bool showMapCompleteScreen;
   public static bool showGemsScreen;
   public static bool playRevengeVoiceOver;
   public static bool skillsFromPlayScene;
   public static bool rogueHealConfirmed;
   public static int rogueHealAmount;
   public static bool resetCombatMusic;
   public static int testLevelNumber = -1;
   public static bool showCustomizationPanel = true;
   public static bool showSurvivalStartButton = true;
   public static bool tutorialThrower;
   public static bool showOffGame;
   public static bool tutorialBrawlerMash = false;
   public static bool tutorialBrawlerOneAttack = false;
   public static bool plinkoShield;
   public static bool trainWrap;
   public static bool trainRightToLeft;
   public static bool showCodeScreen1;
   public static bool showCodeScreen2;
   public static bool showPortal;
   public static bool showEnding1;
   public static bool showEnding2;
   public static bool showNowWithEyes = true;
   public static bool disablePause;
   public static bool dontPressButtonShowRightStick;
   public static bool dontPressButtonShowLeftStick;
   public static int bonusStage = -1;
   public static int startingSurvivalTier = -1;
   public static EnumOptionsTab optionsTab = EnumOptionsTab.Graphics;
   public static EnumVideo video = EnumVideo.None;
   public static bool customizePanelClosed;
   public static EnumPlatform platform;
   public static bool hiyaOpen;
   public static bool newHighscore;
   public static bool firstTutorialBrawler;
   public static float originalManualSpeed = -1;
   public static EnumGameMode gameMode;
   /// <summary>
   /// Returns true when any of the 26 god objects referenced by GameControl.control is active,
   /// stopping at the first one found. It tests activeSelf, so an object switched on under an
   /// inactive parent still counts. GameControl.control and every one of these references must be
   /// assigned, or the check throws.
   /// </summary>
   public static bool GodIsActive()
   {
      if (GameControl.control.godLaserEyes.activeSelf ||
         GameControl.control.godSniper.activeSelf ||
         GameControl.control.godHeal.activeSelf ||
         GameControl.control.godTime.activeSelf ||
         GameControl.control.godDagger.activeSelf ||
         GameControl.control.godHorse.activeSelf ||
         GameControl.control.godBrawler.activeSelf ||
         GameControl.control.godGreyOut.activeSelf ||
         GameControl.control.godZone.activeSelf ||
         GameControl.control.godShuriken.activeSelf ||
         GameControl.control.godArrow.activeSelf ||
         GameControl.control.godSlow.activeSelf ||
         GameControl.control.godBullet.activeSelf ||
         GameControl.control.godThrow.activeSelf ||
         GameControl.control.godLightUp.activeSelf ||
         GameControl.control.godBall.activeSelf ||
         GameControl.control.godShield.activeSelf ||
         GameControl.control.godChainsaw.activeSelf ||
         GameControl.control.godSword.activeSelf ||
         GameControl.control.godEarthquake.activeSelf ||
         GameControl.control.godFreeze.activeSelf ||
         GameControl.control.godFire.activeSelf ||
         GameControl.control.godBoss.activeSelf ||
         GameControl.control.godWindmill.activeSelf ||
         GameControl.control.godSpirit.activeSelf ||
         GameControl.control.godWeaponRack.activeSelf)
         return true;
      return false;
   }

   public static int stageNumber;
   public static EnumSubMode subMode;
   public static EnumTitleScreenMode titleScreenMode;
   /// <summary>
   /// skillStars, skillTimer and skillTimerMax each have 26 slots, the same count as
   /// PlayerSave.skillStars and TestData's SkillStars array.
   /// </summary>
   public static int[] skillStars = new int[26];
   public static bool showRevengeToken = true;
   public static float[] skillTimer = new float[26];
   public static float[] skillTimerMax = new float[26];
   
   public static bool stopMusic;
   public static bool twitchEnabled;
   public static bool savingLeaderboards;
   public static int chatChallengers;
   public static int hitsOnPlayer;
}

/// <summary>
/// Static progress values for the running session, with new-game defaults in the initializers. By
/// default only tutorial index 0, map 0 and plinkLevelUnlocked index 0 are open, and the first
/// tower in rows 0, 2 and 4 is unlocked. Blind rogue starts locked, each rogue mode has 10 lives,
/// there are 4 unused skill stars, and all 30 trophies are locked. Because static fields outlive
/// scene loads, these defaults apply once per run unless code resets them.
/// </summary>
public class PlayerSave
{
   public static int totalKills;
   /// <summary>
   /// Defaults to 1, while PlayerData and TestData default manualSpeed to 100.
   /// </summary>
   public static float manualSpeed = 1;
   public static int titleVersion = 0;
   public static bool firstEnterSkillsScreen;
   public static bool firstEnterBonusRound;
   public static bool firstEnterFAQLevel;
   public static bool firstEnterCoopSurvival;
   public static bool firstEnterRogueMode;
   public static bool firstBlindRound;
   public static bool firstRevengeTokenCollected;
   public static bool firstRevengeTokenUsed;
   public static bool firstEnterTutorial;
   public static int tutorialLevel = 0;
   public static int mapNumber;
   public static int mapLevel;
   public static int plinkoLevel;
   public static EnumSurvivalMode survivalMode;
   public static bool rogueBlindLocked = true;
   public static int rogueLifeNormal = 10;
   public static int rogueLifeBlind = 10;
   public static bool rogueNormalMapExists;
   public static bool rogueBlindMapExists;
   /// <summary>
   /// Here true means closed, as with trophyLocked, whereas mapUnlocked, plinkLevelUnlocked and
   /// survivalTowerUnlocked store true for open.
   /// </summary>
   public static bool[] tutorialLevelLocked = {false, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true};
   public static bool[] tutorialLevelBeaten = new bool[16];
   public static bool[] tutorialLevelPerfect = new bool[16];
   public static int[] tutorialLevelStars = new int[16];
   public static int[] tutorialLevelMisses = new int[16];
   public static bool[,] mapLevelBeaten = new bool[9, 31];
   public static int[,] mapLevelStars = new int[9, 31];
   public static bool[] mapUnlocked = {true, false, false, false, false, false, false, false, false};
   public static bool[] plinkLevelUnlocked =
   {
      true, false, false, false, false, false, false, false, false, false,
      false, false, false, false, false, false, false, false, false, false,
      false, false, false, false, false, false, false, false, false, false,
      false, false, false, false, false
   };
   public static int[] plinkoStars = new int[35];
   public static bool[,] survivalTowerUnlocked =
   {
      {true, false, false, false, false, false, false, false, false, false},
      {false, false, false, false, false, false, false, false, false, false},
      {true, false, false, false, false, false, false, false, false, false},
      {false, false, false, false, false, false, false, false, false, false},
      {true, false, false, false, false, false, false, false, false, false},
      {false, false, false, false, false, false, false, false, false, false},
   };
   public static int[] survivalLevel = new int[6];
   public static int[,] attempts = new int[6, 10];
   public static int[] highScore = new int[6];
   /// <summary>
   /// Rogue positions start at (0, 0) until set.
   /// </summary>
   public static Vector2 rogueTilePanelPositionNormal;
   public static Vector2 rogueTilePanelPositionBlind;
   public static Vector2 rogueMarkerPositionNormal;
   public static Vector2 rogueMarkerPositionBlind;
   public static Vector2 roguePlayerPositionNormal;
   public static Vector2 roguePlayerPositionBlind;
   public static bool rogueInNormalMode = true;
   public static int[,] rogueGridNormalImage = new int[30, 3];
   public static int[,] rogueGridBlindImage = new int[30, 3];
   public static bool[,] rogueGridNormalBeaten = new bool[30, 3];
   public static bool[,] rogueGridBlindBeaten = new bool[30, 3];
   public static bool[,] rogueGridNormalBarrier = new bool[30, 3];
   public static bool[,] rogueGridBlindBarrier = new bool[30, 3];
   public static int[,] rogueGridNormalGameControlLevel = new int[30, 3];
   public static int[,] rogueGridBlindGameControlLevel = new int[30, 3];
   public static int[,] rogueGridNormalDifficulty = new int[30, 3];
   public static int[,] rogueGridBlindDifficulty = new int[30, 3];
   public static int[,] rogueGridNormalHeal = new int[30, 3];
   public static int[,] rogueGridBlindHeal = new int[30, 3];
   public static int[] skillStars = new int[26];
   public static int skillUnusedStars = 4;
   public static int revengeTokens;
   public static bool[] trophyLocked =
   {
      true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true,
      true, true, true, true, true, true, true, true, true, true
   };
   public static bool[] prizeGiven = new bool[636];
   
   /// <summary>
   /// The a_ counters and flags appear with the same names and types in PlayerData and TestData.
   /// </summary>
   public static int a_highestCombo;
   public static bool a_manualSpeed20;
   public static bool a_manualSpeed40;
   public static bool a_manualSpeed60;
   public static bool a_manualSpeed80;
   public static bool a_manualSpeed100;
   public static int a_revengeTokensGained;
   public static int a_skillPointsGained;
   public static int a_tornadoKick;
   public static bool a_getADanceParty;
   public static int a_perfectRounds;
   public static int a_3StarRounds;
   public static int a_4StarRounds;
   public static int a_5StarRounds;
   public static int a_timesSkillUsed;
   public static int a_brawlersKilled;
   public static int a_bossesKilled;
   public static int a_greysKilled;
   public static int a_greensKilled;
   public static int a_bluesKilled;
   public static int a_timesLostRound;
   public static int a_spiritAttacks;
   public static int a_nemesisKilled;
   public static int a_weaponsCaught;
   public static int a_damageTaken;
   public static int a_timesMissed;
   public static int a_ballOfDeathKills;
   public static int a_regularWeaponKills;
   public static int a_powerWeaponKills;
   public static int a_chainsawKills;
   public static int a_survivalModePlays;
   public static int a_minefieldStagesComplete;
   public static int a_boogersCollected;
   public static bool a_enterMusicTest;
   public static bool a_enterComputerRoom;
   public static bool a_summonMan;
   public static bool a_useRevengeToken;
}
