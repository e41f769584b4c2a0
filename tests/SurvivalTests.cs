using System;
using System.IO;
using Steamworks;
using Xunit;

namespace Tests
{
	public class SurvivalTests
	{
		/// <summary>A save folder whose save holds what change sets (written by the game's own Save).</summary>
		static string SaveWith(Action change)
		{
			string save = Play.NewSave();
			Play.Run(save, "trophies", "wait 0.1");
			change();
			GameControl.control.Save();
			return save;
		}

		/// <summary>A save folder whose Steam service already holds these scores on a board (users 1, 2, ... and the player, 0).</summary>
		static string SaveWithBoard(string board, params (ulong user, int score)[] entries)
		{
			string save = Play.NewSave();
			ulong me = SteamUser.GetSteamID().m_SteamID;
			string list = string.Join(",", Array.ConvertAll(entries, e => "{\"User\":" + (e.user == 0 ? me : e.user) + ",\"Score\":" + e.score + "}"));
			File.WriteAllText(Path.Combine(save, "steam.json"), "{\"Achievements\":[],\"Leaderboards\":[{\"Name\":\"" + board + "\",\"Sort\":1,\"Entries\":[" + list + "]}]}");
			return save;
		}

		[Fact]
		public void TowerScreen_TiersTowersAndPlay()
		{
			string save = SaveWith(() => { PlayerSave.survivalTowerUnlocked[0, 1] = true; PlayerSave.survivalTowerUnlocked[1, 0] = true; });
			string up = Play.Run(save, "survival", "wait 1", "press UI Up", "wait 1");
			Assert.Contains("Tier: tier 2", up);
			Assert.Contains("Multiplier:  x2", up);

			string wheel = Play.Run(save, "survival", "wait 1", "wheel -1", "wait 1");
			Assert.Contains("Tier: tier 1", wheel);

			string blind = Play.Run(save, "survival", "wait 1", "press UI Right", "wait 1");
			Assert.Contains("Description: hidden attack bars", blind);
			Assert.Contains("Swap Left Text: normal", blind);

			string play = Play.Run(save, "survival", "wait 1", "press UI Accept", "wait 1");
			Assert.Contains("[scene] play", play);

			string music = Play.Run(save, "survival", "wait 1", "press UI Left", "wait 0.1", "press UI Right", "wait 0.1", "press UI Right", "wait 0.1", "press UI Left", "wait 2");
			Assert.Contains("[scene] music", music);
		}

		[Fact]
		public void TowerScreen_LockedTierAndTowerStayLocked()
		{
			string output = Play.Run(Play.NewSave(), "survival", "wait 1", "press UI Up", "wait 0.5", "press UI Right", "wait 1");
			Assert.Contains("Line 0: text panel/the next tier is locked", output);
			Assert.Contains("Tier: tier 1", output);
			Assert.Contains("Description: climb to earn higher scores", output);
			Assert.DoesNotContain("Swap Right", output);
		}

		[Fact]
		public void Leaderboards_BoardsFiltersPeriodsAndPages()
		{
			string save = SaveWithBoard("Survival Normal", (1, 500), (0, 300), (2, 900), (3, 100));
			string around = Play.Run(save, "leaderboards", "wait 1");
			Assert.Contains("Filter: you", around);
			Assert.Contains("textRank: 1\n  textScore: 900\n  textRank: 2\n  textScore: 500\n  textRank: 3\n  textUserName: " , around.Replace("\r", ""));

			string friends = Play.Run(save, "leaderboards", "gamepad Xbox Controller", "wait 1", "press UI Right", "wait 0.5");
			Assert.Contains("Filter: friends", friends);
			Assert.Contains("textRank: 3", friends);
			Assert.DoesNotContain("textScore: 900", friends);

			string global = Play.Run(save, "leaderboards", "gamepad Xbox Controller", "wait 1", "press UI Left", "wait 0.5", "press UI Trigger Right", "wait 0.5");
			Assert.Contains("Filter: global", global);
			Assert.DoesNotContain("textRank", global);

			string blind = Play.Run(save, "leaderboards", "gamepad Xbox Controller", "wait 1", "press UI Bumper Right", "wait 0.5", "call ScriptMainLeaderboards.ButtonTimePeriod", "wait 0.5");
			Assert.Contains("Board: survival blind", blind);
			Assert.Contains("Period: monthly", blind);
			Assert.DoesNotContain("textRank", blind);

			string tower = Play.Run(save, "leaderboards", "gamepad Xbox Controller", "wait 1", "press UI Button Up", "wait 2");
			Assert.Contains("[scene] survival", tower);
		}

		[Fact]
		public void Trophies_GridDescriptionAndTotalKills()
		{
			string save = SaveWith(() => { PlayerSave.trophyLocked[2] = false; PlayerSave.totalKills = 1234; });
			string output = Play.Run(save, "trophies", "wait 2");
			Assert.Contains("Description: trophy/trophy 3 description", output);
			Assert.Contains("Total Enemies Defeated: 1234", output);

			string chosen = Play.Run(save, "trophies", "wait 1", "press UI Down", "wait 0.5", "press UI Right", "wait 1");
			Assert.Contains("Description: trophy/trophy 12 description", chosen);
		}

		[Fact]
		public void Trophies_NoneUnlockedHidesTheDescription()
		{
			string output = Play.Run(Play.NewSave(), "trophies", "wait 1", "press UI Right", "wait 1");
			Assert.DoesNotContain("Description", output);
			Assert.Contains("Total Enemies Defeated: 0", output);
		}

		[Fact]
		public void Achievements_SetByTheGameAndKeptAcrossRuns()
		{
			string save = Play.NewSave();
			Play.Run(save, "survival", "wait 1", "press UI Left", "wait 0.1", "press UI Right", "wait 0.1", "press UI Right", "wait 0.1", "press UI Left", "wait 2");
			Assert.Equal("{\"Achievements\":[\"Enter the background music test\"],\"Leaderboards\":[]}", File.ReadAllText(Path.Combine(save, "steam.json")));

			// the next run reads them back: the new one is stored beside the old
			Play.Run(save, "trophies", "wait 1", "call ScriptMainTrophies.ButtonEscape", "wait 3", "press UI Up", "wait 0.1", "press UI Right", "wait 0.1", "press UI Down", "wait 0.1", "press UI Left", "wait 1");
			Assert.Contains("[\"Enter the background music test\",\"Enter the computer room\"]", File.ReadAllText(Path.Combine(save, "steam.json")));
		}
	}
}
