using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Tests
{
	/// <summary>The play scene: a level round, what its data turns on, pause, and the round's result.</summary>
	public class PlayTests
	{
		static GameControl.PlayerData Saved(string save)
		{
			using FileStream f = File.OpenRead(Path.Combine(save, "OFDP2Save.dat"));
#pragma warning disable SYSLIB0011
			return (GameControl.PlayerData)new BinaryFormatter().Deserialize(f);
#pragma warning restore SYSLIB0011
		}

		/// <summary>A save folder whose save holds what change sets (written by the game's own Save).</summary>
		static string SaveWith(Action change)
		{
			string save = Play.NewSave();
			Play.Run(save, "levels", "wait 0.1");
			change();
			GameControl.control.Save();
			return save;
		}

		static string Scenes(string run) => string.Join(",", System.Text.RegularExpressions.Regex.Matches(run, @"\[scene\] ([^\n\r]+)").Select(m => m.Groups[1].Value));

		static string[] Lines(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();

		/// <summary>Level 0 (the play scene's first level, three lives): a grey from the left, then one from the right; each press lands when its enemy is in range.</summary>
		static readonly string[] Win = { "wait 2.9", "press Attack Left", "wait 1.95", "press Attack Right", "wait 6" };

		/// <summary>From the levels map: "UI Accept" plays the current node's level; the round's timeline then runs as in Win.</summary>
		static readonly string[] FromMap = { "wait 3", "press UI Accept", "wait 0.45" };

		[Fact]
		public void Round_AttacksTowardTheEnemiesWin_WithoutAttacksTheRoundIsLost()
		{
			string save = Play.NewSave();
			string won = Play.Run(save, "play", Win);
			Assert.Contains("Continue Text: continue", won);
			Assert.Contains("Misses: 0 misses", won);
			Assert.Contains("textLife: 3", won);
			Assert.Contains("loc: perfect", won);
			Assert.Equal(2, Saved(save).totalKills);

			string lost = Play.Run(Play.NewSave(), "play", "wait 20");
			Assert.Contains("Restart Text: try again", lost);
			Assert.Contains("Continue Text: give up", lost);
			Assert.Contains("textLife: 0", lost);
		}

		[Fact]
		public void APressWithNoEnemyNearDoesNothing_OneWithAnEnemyApproachingOutOfRangeIsAMiss()
		{
			string run = Play.Run(Play.NewSave(), "play", "wait 0.5", "press Attack Right", "wait 1.6", "press Attack Left", "wait 20");
			Assert.Contains("Misses: 1 banner/miss", run);
			Assert.Contains("Restart Text: try again", run);
		}

		[Fact]
		public void RoundData_BrawlerTapsThrownKnifeCaughtAndThrownBackBossFight()
		{
			string save = SaveWith(() => PlayerSave.mapLevel = 1);
			string run = Play.Run(save, "levels", Lines(FromMap, "wait 2.6", "press Attack Right", "wait 0.5", "press Attack Right", "wait 0.4", "press Attack Right",
				"wait 2.8", "press Attack Left", "wait 0.6", "press Attack Left",
				"wait 2.55", "press Attack Right", "wait 0.6", "press Attack Right", "wait 0.6", "press Attack Right", "wait 0.6", "press Attack Right",
				"wait 1.35", "press Attack Left", "wait 8"));
			Assert.Contains("Continue Text: continue", run);
			Assert.Contains("locAutoAttack: boss life", run);
			GameControl.PlayerData data = Saved(save);
			Assert.Equal(1, data.a_brawlersKilled);
			Assert.Equal(4, data.totalKills);
			Assert.True(data.mapLevelBeaten[0, 1]);
		}

		[Fact]
		public void RoundMod_PerfectionExplainsItself_OneMissKillsAndNoRevengeIsOffered()
		{
			string save = SaveWith(() => PlayerSave.mapLevel = 2);
			string told = Play.Run(save, "levels", Lines(FromMap, "wait 1"));
			Assert.Contains("Line 0: text panel/complete round without missing", told);
			string run = Play.Run(save, "levels", Lines(FromMap, "wait 1", "press UI Accept", "wait 1.13", "press Attack Left", "wait 8"));
			Assert.Contains("Restart Text: try again", run);
			Assert.Contains("Misses: 1 banner/miss", run);
			Assert.DoesNotContain("Tokens:", run);
		}

		[Fact]
		public void MultiRound_AWonRoundShowsTheNextRound_AcceptPlaysIt_TheLastEndsTheLevel()
		{
			string save = SaveWith(() => { PlayerSave.mapNumber = 1; PlayerSave.mapLevel = 1; });
			string[] fromModScreen = { "wait 3", "press UI Accept", "wait 0.5", "call ScriptLevelsMain.ButtonTutorialComplete", "wait 0.45" };
			string first = Play.Run(save, "levels", Lines(fromModScreen, Win));
			Assert.Contains("Round: banner/round 2", first);
			string run = Play.Run(save, "levels", Lines(fromModScreen, Win, "press UI Accept", "wait 3.3", "press Attack Left", "wait 1.75", "press Attack Right", "wait 8"));
			Assert.Equal("game control,levels,play,play", Scenes(run));
			Assert.Contains("Continue Text: continue", run);
			Assert.True(Saved(save).mapLevelBeaten[1, 1]);
		}

		[Fact]
		public void Pause_RestartLevelReplaysTheRound_AcceptAsksToReturnToTheMapAndReturns()
		{
			string[] pause = { "wait 1.5", "press UI Start", "wait 0.5" };
			Assert.Equal("game control,play,play", Scenes(Play.Run(Play.NewSave(), "play", Lines(pause, "press UI Restart Level", "wait 0.5", "press UI Accept", "wait 2"))));
			string asked = Play.Run(Play.NewSave(), "play", Lines(pause, "press UI Accept", "wait 0.5"));
			Assert.Contains("Line 0: text panel/return to map?", asked);
			Assert.Equal("game control,play,levels", Scenes(Play.Run(Play.NewSave(), "play", Lines(pause, "press UI Accept", "wait 0.5", "press UI Accept", "wait 2"))));
		}

		[Fact]
		public void AfterAMapRound_AcceptGoesBackToTheLevels_TheResultAndThePrizeAreSaved()
		{
			string save = Play.NewSave();
			string run = Play.Run(save, "levels", Lines(FromMap, "wait 6", "press UI Accept", "wait 2"));
			Assert.Equal("game control,levels,play,levels", Scenes(run));
			GameControl.PlayerData data = Saved(save);
			Assert.True(data.mapLevelBeaten[0, 0]);
			Assert.Equal(5, data.mapLevelStars[0, 0]);
			Assert.Equal(1, data.revengeTokens);
		}

		[Fact]
		public void ALostRound_OffersTheRevengeToken_SpendingItReplaysTheRoundWithRevenge()
		{
			string save = SaveWith(() => PlayerSave.revengeTokens = 1);
			Assert.Contains("Tokens: 1", Play.Run(save, "play", "wait 20"));
			string run = Play.Run(save, "play", "wait 20", "call ScriptMain.RevengeToken", "wait 0.5", "press UI Accept", "wait 2");
			Assert.Equal("game control,play,play", Scenes(run));
			Assert.Contains("text: revenge token active", run);
			Assert.Equal(0, Saved(save).revengeTokens);
		}
	}
}
