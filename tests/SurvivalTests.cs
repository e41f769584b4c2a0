/*
 * Checks the survival tower screen, survival runs and their scores, the blind, No Luca No and
 * co-op variants, the leaderboards and the trophies screen. Runs reach play through ToPlay and
 * fight with Fight, whose pairs take 0.3 s each. Leaderboards come from a steam.json that
 * WithBoard writes into the save folder before the run. Asserts read printed UI lines, or live
 * scene objects still in place after Run returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Steamworks;
using Xunit;

namespace Tests
{
	public class SurvivalTests
	{
		/// <summary>From the title's Survival button to the tower, then Play.</summary>
		static readonly string[] ToPlay = { "wait 1", "call ScriptMainTitle.ButtonSurvival", "wait 3", "press UI Accept", "wait 3" };

		/// <summary>Attacks left and right in turn, pairs times.</summary>
		static string[] Fight(int pairs) =>
			Enumerable.Repeat(new[] { "press Attack Left", "wait 0.15", "press Attack Right", "wait 0.15" }, pairs).SelectMany(x => x).ToArray();

		/// <summary>Puts a board with these scores into the save folder's Steam service (user 0 is the player).</summary>
		static string WithBoard(string save, string board, params (ulong user, int score)[] entries)
		{
			// User 0 is replaced by the player's own ID so the player's entry is found; other
			// users go in as given, e.g. (0, 300) becomes {"User":<own ID>,"Score":300}.
			ulong me = SteamUser.GetSteamID().m_SteamID;
			string list = string.Join(",", entries.Select(e => "{\"User\":" + (e.user == 0 ? me : e.user) + ",\"Score\":" + e.score + "}"));
			File.WriteAllText(Path.Combine(save, "steam.json"), "{\"Achievements\":[],\"Leaderboards\":[{\"Name\":\"" + board + "\",\"Sort\":1,\"Entries\":[" + list + "]}]}");
			return save;
		}

		[Fact]
		public void TowerScreen_TiersTowersPlayAndMusicCode()
		{
			// The first index is the tower (0 normal, 1 blind) and the second the tier, so tier 2
			// and the blind tower are open.
			string save = Play.SaveWith(() => { PlayerSave.survivalTowerUnlocked[0, 1] = true; PlayerSave.survivalTowerUnlocked[1, 0] = true; });
			string up = Play.Run(save, "survival", "wait 1", "press UI Up", "wait 1");
			Assert.Contains("Tier: tier 2", up);
			Assert.Contains("Multiplier:  x2", up);

			// A mouse wheel step moves up a tier as UI Up does, and UI Down comes back.
			Assert.Contains("Tier: tier 2", Play.Run(save, "survival", "wait 1", "wheel 1", "wait 1"));
			Assert.Contains("Tier: tier 1", Play.Run(save, "survival", "wait 1", "wheel 1", "wait 1", "press UI Down", "wait 1"));

			string blind = Play.Run(save, "survival", "wait 1", "press UI Right", "wait 1");
			Assert.Contains("Description: hidden attack bars", blind);
			Assert.Contains("Swap Left Text: normal", blind);

			Assert.Contains("[scene] play", Play.Run(save, "survival", "wait 1", "press UI Accept", "wait 1"));
		}

		[Fact]
		public void TowerScreen_LockedTierAndTowerStayLocked()
		{
			// On a new save both moves are refused: the tier stays 1 and the normal tower's
			// description stays, with no swap button to the right.
			string output = Play.Run(Play.NewSave(), "survival", "wait 1", "press UI Up", "wait 0.5", "press UI Right", "wait 1");
			Assert.Contains("Line 0: text panel/the next tier is locked", output);
			Assert.Contains("Tier: tier 1", output);
			Assert.Contains("Description: climb to earn higher scores", output);
			Assert.DoesNotContain("Swap Right", output);
		}

		[Fact]
		public void SurvivalRun_KillsScoreTierUpThenLoseRecordsAndUploads()
		{
			string save = Play.NewSave();
			// 30 pairs fight for 9 s and climb to tier 2; the 50 s idle loses every life.
			string run = Play.Run(save, "title", Play.Lines(ToPlay, Fight(30), "wait 50"));
			Assert.Contains("textTierMiddle: 2", run);
			Assert.Contains("textLife: 0", run);
			// The score is read from the output so that the best score and the leaderboard can be
			// checked against the same number.
			string score = Regex.Match(run, @"textSurvivalScore: (\d+)").Groups[1].Value;
			Assert.NotEqual("0", score);
			Assert.Contains("locSurvivalBestScore: your top score " + score, run);
			Assert.Contains("textScore: " + score, Play.Run(save, "leaderboards", "wait 1"));

			// The next visit opens on tier 2, the tier reached during the run.
			Assert.Contains("Tier: tier 2", Play.Run(save, "survival", "wait 1"));
		}

		[Fact]
		public void Variants_BlindNoLucaNoAndCoop()
		{
			string blindSave = Play.SaveWith(() => PlayerSave.survivalTowerUnlocked[1, 0] = true);
			Play.Run(blindSave, "title", "wait 1", "call ScriptMainTitle.ButtonSurvival", "wait 3", "press UI Right", "wait 1", "press UI Accept", "wait 5");
			// The blind run hides the player's bar and shows a blind icon on its enemies.
			Assert.False(ScriptMain.SM.gameobjectPlayerBar.activeSelf);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<ScriptEnemy>(), e => e.spriteRendererBlindIcon.enabled);

			string[] luca = { "wait 1", "call ScriptMainTitle.ButtonMore", "wait 2", "call ScriptMainTitle.ButtonRight", "wait 1", "call ScriptMainTitle.ButtonRight", "wait 1", "call ScriptMainTitle.ButtonRight", "wait 1", "call ScriptMainTitle.GotoMode", "wait 3", "press UI Accept", "wait 9" };
			Play.Run(Play.NewSave(), "title", luca);
			// Math.Abs ignores which side the cat is on; only its distance from the centre is
			// checked.
			Assert.Equal(180f, Math.Abs(UnityEngine.Object.FindObjectOfType<ScriptNoLucaNo>().rectCat.anchoredPosition.x));
			Play.Run(Play.NewSave(), "title", Play.Lines(luca, "axis Mouse X 1", "wait 0.1", "axis Mouse X -1", "wait 0.1", "axis Mouse X 0", "wait 1"));
			Assert.Equal(1130f, Math.Abs(UnityEngine.Object.FindObjectOfType<ScriptNoLucaNo>().rectCat.anchoredPosition.x));

			string[] coop = { "p2 gamepad Xbox Controller", "wait 1", "call ScriptMainTitle.ButtonMore", "wait 2", "call ScriptMainTitle.ButtonRight", "wait 1", "call ScriptMainTitle.ButtonRight", "wait 1", "call ScriptMainTitle.GotoMode", "wait 3", "press UI Accept", "wait 3" };
			// The p2 prefix gives player two a controller; removing \r lets the two-line match
			// work with either line ending.
			Assert.Contains("Line 0: text panel/player one is using keyboard mouse\n  Line 1: text panel/player two is using Xbox Controller", Play.Run(Play.NewSave(), "title", coop).Replace("\r", ""));
			// player 1 hands over; player 2 starts the round and kills the first grey on the left with its own attack
			string swapped = Play.Run(Play.NewSave(), "title", Play.Lines(coop, "press UI Accept", "wait 1", "press UI Accept", "wait 1", "press Swap Coop", "wait 1", "p2 press Attack Left", "wait 2", "p2 press Attack Left", "wait 0.5"));
			Assert.Contains("Localize 0: player 2", swapped);
			Assert.Equal(1, ScriptMain.SM.enemiesKilled);
		}

		[Fact]
		public void Leaderboards_BoardsFiltersPeriodsPagesAndRival()
		{
			string save = WithBoard(Play.NewSave(), "Survival Normal", (1, 500), (0, 300), (2, 900), (3, 100));
			string around = Play.Run(save, "leaderboards", "wait 1");
			Assert.Contains("Filter: you", around);
			// Entries sort by score as 900, 500, then the player's 300, then 100; the player's row
			// is checked by its name field.
			Assert.Contains("textRank: 1\n  textScore: 900\n  textRank: 2\n  textScore: 500\n  textRank: 3\n  textUserName: ", around.Replace("\r", ""));
			Assert.Contains("textRank: 4\n  textScore: 100", around.Replace("\r", ""));

			string friends = Play.Run(save, "leaderboards", "gamepad Xbox Controller", "wait 1", "press UI Right", "wait 0.5");
			Assert.Contains("Filter: friends", friends);
			// The friends filter still shows rank 3 but drops the 900 entry.
			Assert.Contains("textRank: 3", friends);
			Assert.DoesNotContain("textScore: 900", friends);

			string nextPage = Play.Run(save, "leaderboards", "gamepad Xbox Controller", "wait 1", "press UI Left", "wait 0.5", "press UI Trigger Right", "wait 0.5");
			Assert.Contains("Filter: global", nextPage);
			// The global filter has only four entries, so the next page has no rows.
			Assert.DoesNotContain("textRank", nextPage);

			string blindMonthly = Play.Run(save, "leaderboards", "gamepad Xbox Controller", "wait 1", "press UI Bumper Right", "wait 0.5", "call ScriptMainLeaderboards.ButtonTimePeriod", "wait 0.5");
			Assert.Contains("Board: survival blind", blindMonthly);
			Assert.Contains("Period: monthly", blindMonthly);
			// The survival blind board has no entries, so its monthly period shows no rows.
			Assert.DoesNotContain("textRank", blindMonthly);

			Assert.Contains("[scene] survival", Play.Run(save, "leaderboards", "gamepad Xbox Controller", "wait 1", "press UI Button Up", "wait 2"));

			// The tower screen shows 500, the score just above the player's 300.
			Assert.Contains("textNextScore: 500", Play.Run(save, "title", Play.Lines(ToPlay, "wait 1")));
		}

		[Fact]
		public void Trophies_GridDescriptionAndTotalKills()
		{
			// Index 2 of trophyLocked is trophy 3, the one whose description shows first.
			string save = Play.SaveWith(() => { PlayerSave.trophyLocked[2] = false; PlayerSave.totalKills = 1234; });
			string output = Play.Run(save, "trophies", "wait 2");
			Assert.Contains("Description: trophy/trophy 3 description", output);
			Assert.Contains("Total Enemies Defeated: 1234", output);

			Assert.Contains("Description: trophy/trophy 12 description", Play.Run(save, "trophies", "wait 1", "press UI Down", "wait 0.5", "press UI Right", "wait 1"));
		}

		[Fact]
		public void Trophies_NoneUnlockedHidesTheDescription()
		{
			string output = Play.Run(Play.NewSave(), "trophies", "wait 1", "press UI Right", "wait 1");
			// With none unlocked no description is printed, even after moving the cursor.
			Assert.DoesNotContain("Description", output);
			Assert.Contains("Total Enemies Defeated: 0", output);
		}

		[Fact]
		public void TopTierUnlocksTheBlindTower()
		{
			// Tiers 1 to 9 open and survivalLevel[0] = 8, so the run starts on tier 9 and
			// Fight(30) climbs one tier, as it climbs from 1 to 2 on a new save.
			string save = Play.SaveWith(() => { for (int i = 0; i < 9; i++) PlayerSave.survivalTowerUnlocked[0, i] = true; PlayerSave.survivalLevel[0] = 8; });
			// Pausing, then Accept twice, returns to the tower screen, which then shows the tier
			// reached.
			string[] returnToTower = { "press UI Start", "wait 0.5", "press UI Accept", "wait 0.5", "press UI Accept", "wait 3" };
			Assert.Contains("Tier: tier 10", Play.Run(save, "title", Play.Lines(ToPlay, Fight(30), returnToTower)));
			Assert.Contains("Description: hidden attack bars", Play.Run(save, "survival", "wait 1", "press UI Right", "wait 1"));
		}

		[Fact]
		public void AtTheTopTierTheGlorySwordComesAtTheLastLife_AndTheRunStillEnds()
		{
			// All ten tiers open and survivalLevel[0] = 9, so the run starts on the top tier; 80 s
			// idle reaches the last life and then ends the run.
			string save = Play.SaveWith(() => { for (int i = 0; i < 10; i++) PlayerSave.survivalTowerUnlocked[0, i] = true; PlayerSave.survivalLevel[0] = 9; });
			string output = Play.Run(save, "title", Play.Lines(ToPlay, "wait 80"));
			Assert.Contains("glory sword", output);
			Assert.Contains("locSurvivalBestScore: your top score", output);
		}

		[Fact]
		public void LowerScoreKeepsTheBestScoreAndBoards()
		{
			// The save's best score and the board both hold 500 before the run.
			string save = WithBoard(Play.SaveWith(() => PlayerSave.highScore[0] = 500), "Survival Normal", (0, 500));
			string output = Play.Run(save, "title", Play.Lines(ToPlay, "wait 50"));
			Assert.Contains("textSurvivalScore: 0", output);
			Assert.Contains("locSurvivalBestScore: your top score 500", output);
			string board = Play.Run(save, "leaderboards", "wait 1");
			Assert.Contains("textScore: 500", board);
			// The idle run's 0 replaces neither the best score nor the board entry.
			Assert.DoesNotContain("textScore: 0", board);
		}
	}
}
