/*
 * Drives the play scene through Play.Run with scripted input lines and checks the printed UI text,
 * the order of scenes loaded and the save file left in the folder. Each test uses a fresh temp
 * save folder, often prepared by Play.SaveWith, which runs the levels scene for 0.1 s, applies a
 * change to the static PlayerSave fields and saves it so that later runs on that folder load it.
 * Win and FromMap are shared timelines that other tests join with Play.Lines, so changing one of
 * their waits shifts every test built on it. Some asserts read ScriptMain.SM or PlayerSave after
 * Run returns, relying on the last run's static state still being in place.
 */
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
		/// <summary>Level 0 (the play scene's first level, three lives; levels 16, 17, 20 and 50 have its playlist): a grey from the left, then one from the right; each press lands when its enemy is in range.</summary>
		internal static readonly string[] Win = { "wait 2.9", "press Attack Left", "wait 1.95", "press Attack Right", "wait 7" };

		/// <summary>From the levels map: "UI Accept" plays the current node's level; the round's timeline then runs as in Win.</summary>
		internal static readonly string[] FromMap = { "wait 3", "press UI Accept", "wait 0.45" };

		[Fact]
		public void Round_AttacksTowardTheEnemiesWin_WithoutAttacksTheRoundIsLost()
		{
			string save = Play.NewSave();
			string won = Play.Run(save, "play", Win);
			Assert.Contains("Continue Text: continue", won);
			Assert.Contains("Misses: 0 misses", won);
			Assert.Contains("textLife: 3", won);
			Assert.Contains("loc: perfect", won);
			// The run writes OFDP2Save.dat into the folder passed to Run; two kills, one for each
			// grey that Win's presses meet.
			Assert.Equal(2, Play.Saved(Path.Combine(save, "OFDP2Save.dat")).totalKills);

			// A new folder keeps this run from loading the won run's save; twenty seconds with no
			// press lets the greys take all three lives.
			string lost = Play.Run(Play.NewSave(), "play", "wait 20");
			Assert.Contains("Restart Text: try again", lost);
			Assert.Contains("Continue Text: give up", lost);
			Assert.Contains("textLife: 0", lost);
		}

		[Fact]
		public void APressWithNoEnemyNearDoesNothing_OneWithAnEnemyApproachingOutOfRangeIsAMiss()
		{
			// The right press at 0.5 s comes before any enemy is near and does not count. The left
			// press at 0.5 + 1.6 = 2.1 s comes while the first grey approaches but before Win's
			// 2.9 s press time, so it is the one miss. No press lands after that, so the round is
			// lost.
			string run = Play.Run(Play.NewSave(), "play", "wait 0.5", "press Attack Right", "wait 1.6", "press Attack Left", "wait 20");
			Assert.Contains("Misses: 1 banner/miss", run);
			Assert.Contains("Restart Text: try again", run);
		}

		/// <summary>Level 0, no press: the first grey's hit takes a life and knocks the player out of its reach (0.6 apart); it must come in again.</summary>
		[Fact]
		public void AHitKnocksThePlayerOutOfTheHittersReach()
		{
			// 3.6 s is past the 2.9 s at which Win's first press would land, so the first grey has
			// struck.
			Assert.Contains("textLife: 2", Play.Run(Play.NewSave(), "play", "wait 3.6"));
			// Reads the live scene objects left by the run; a positive gap means the player stands
			// to the right of enemyList[0].
			Assert.True(ScriptMain.SM.player.actor.transform.position.x - ScriptMain.SM.enemyList[0].actor.transform.position.x > 0.6f);
		}

		/// <summary>Level 18 (map node 1, from the title): the boss lands a hit, comes in again and is beaten by the presses as it comes.</summary>
		[Fact]
		public void RoundData_BrawlerTapsThrownKnifeCaughtAndThrownBackBossFight()
		{
			// Marks tutorial level 15 and node (0,0) beaten and puts the marker on node 1, so
			// "press UI Accept" on the title reaches the map and FromMap then plays that node.
			string save = Play.SaveWith(() => { PlayerSave.tutorialLevelBeaten[15] = true; PlayerSave.mapLevelBeaten[0, 0] = true; PlayerSave.mapLevel = 1; });
			// Play.Lines flattens FromMap in place, so every later wait is timed from the end of
			// FromMap's 0.45 s.
			string run = Play.Run(save, "title", Play.Lines("wait 3", "press UI Accept", FromMap, "wait 2.6", "press Attack Right", "wait 0.5", "press Attack Right", "wait 0.4", "press Attack Right",
				"wait 2.8", "press Attack Left", "wait 0.6", "press Attack Left",
				"wait 2.55", "press Attack Right", "wait 0.6", "press Attack Right", "wait 0.6", "press Attack Right", "wait 0.6", "press Attack Right",
				"wait 0.6", "press Attack Right", "wait 0.6", "press Attack Right", "wait 1.35", "press Attack Left", "wait 0.6", "press Attack Left", "wait 7"));
			Assert.Contains("Continue Text: continue", run);
			Assert.Contains("textLife: 8", run);
			Assert.Contains("locAutoAttack: boss life", run);
			GameControl.PlayerData data = Play.Saved(Path.Combine(save, "OFDP2Save.dat"));
			// The save counts one brawler among four kills and marks node (0,1), the node played,
			// as beaten.
			Assert.Equal(1, data.a_brawlersKilled);
			Assert.Equal(4, data.totalKills);
			Assert.True(data.mapLevelBeaten[0, 1]);
		}

		[Fact]
		public void RoundMod_PerfectionExplainsItself_OneMissKillsAndNoRevengeIsOffered()
		{
			string save = Play.SaveWith(() => PlayerSave.mapLevel = 2);
			// The first run only shows the mod's explaining panel. The second closes it with UI
			// Accept; the left press 1.13 s later is the one miss, and that miss alone loses the
			// round.
			string told = Play.Run(save, "levels", Play.Lines(FromMap, "wait 1"));
			Assert.Contains("Line 0: text panel/complete round without missing", told);
			string run = Play.Run(save, "levels", Play.Lines(FromMap, "wait 1", "press UI Accept", "wait 1.13", "press Attack Left", "wait 8"));
			Assert.Contains("Restart Text: try again", run);
			Assert.Contains("Misses: 1 banner/miss", run);
			// No Tokens line is printed, so no revenge token is offered after this loss.
			Assert.DoesNotContain("Tokens:", run);
		}

		[Fact]
		public void MultiRound_AWonRoundShowsTheNextRound_AcceptPlaysIt_TheLastEndsTheLevel()
		{
			string save = Play.SaveWith(() => { PlayerSave.mapNumber = 1; PlayerSave.mapLevel = 1; });
			// Invokes ScriptLevelsMain.ButtonTutorialComplete directly to leave the screen shown
			// before map 1's round.
			string[] fromModScreen = { "wait 3", "press UI Accept", "wait 0.5", "call ScriptLevelsMain.ButtonTutorialComplete", "wait 0.45" };
			string first = Play.Run(save, "levels", Play.Lines(fromModScreen, Win));
			Assert.Contains("Round: banner/round 2", first);
			// After Win the round 2 banner is shown. UI Accept starts round 2 as a second load of
			// play, whose greys are met by the presses at 3.3 s and 1.75 s after that.
			string run = Play.Run(save, "levels", Play.Lines(fromModScreen, Win, "press UI Accept", "wait 3.3", "press Attack Left", "wait 1.75", "press Attack Right", "wait 8"));
			Assert.Equal("game control,levels,play,play", Play.Scenes(run));
			Assert.Contains("Continue Text: continue", run);
			// The first index is the map number and the second the level, matching the save set up
			// by PlayerSave.mapNumber = 1 and mapLevel = 1.
			Assert.True(Play.Saved(Path.Combine(save, "OFDP2Save.dat")).mapLevelBeaten[1, 1]);
		}

		[Fact]
		public void Pause_RestartLevelReplaysTheRound_AcceptAsksToReturnToTheMapAndReturns()
		{
			// UI Start at 1.5 s opens the pause menu. Each assert uses a new folder, so no run's
			// choices carry into another.
			string[] pause = { "wait 1.5", "press UI Start", "wait 0.5" };
			Assert.Equal("game control,play,play", Play.Scenes(Play.Run(Play.NewSave(), "play", Play.Lines(pause, "press UI Restart Level", "wait 0.5", "press UI Accept", "wait 2"))));
			string asked = Play.Run(Play.NewSave(), "play", Play.Lines(pause, "press UI Accept", "wait 0.5"));
			Assert.Contains("Line 0: text panel/return to map?", asked);
			Assert.Contains("Return PC: return to map", Play.Run(Play.NewSave(), "play", pause));
			// A second UI Start closes the menu, so the return prompt is never printed.
			Assert.DoesNotContain("Return PC", Play.Run(Play.NewSave(), "play", Play.Lines(pause, "press UI Start", "wait 0.5")));
			// Accept asks to return to the map and a second Accept loads levels in place of play.
			Assert.Equal("game control,play,levels", Play.Scenes(Play.Run(Play.NewSave(), "play", Play.Lines(pause, "press UI Accept", "wait 0.5", "press UI Accept", "wait 2"))));
		}

		[Fact]
		public void AfterAMapRound_AcceptGoesBackToTheLevels_TheResultAndThePrizeAreSaved()
		{
			string save = Play.NewSave();
			// From a new save FromMap plays node (0,0), Win wins it, and UI Accept returns to
			// levels.
			string run = Play.Run(save, "levels", Play.Lines(FromMap, Win, "press UI Accept", "wait 2"));
			Assert.Equal("game control,levels,play,levels", Play.Scenes(run));
			GameControl.PlayerData data = Play.Saved(Path.Combine(save, "OFDP2Save.dat"));
			Assert.True(data.mapLevelBeaten[0, 0]);
			Assert.Equal(2, data.totalKills);
			// Besides the node and the kills, the save holds 5 stars for the node and one revenge
			// token as its prize.
			Assert.Equal(5, data.mapLevelStars[0, 0]);
			Assert.Equal(1, data.revengeTokens);
		}

		[Fact]
		public void Prizes_ATrophyLevelWonUnlocksItsTrophy_AGemLevelWonGivesOneUnusedGem()
		{
			string save = Play.SaveWith(() => PlayerSave.mapLevel = 3);
			// The trophies scene, run on the same folder, shows trophy 1's description, so the
			// unlock reached the save.
			Assert.Contains("Prize: trophy/trophy 1", Play.Run(save, "levels", Play.Lines(FromMap, Win)));
			Assert.Contains("Description: trophy/trophy 1 description", Play.Run(save, "trophies", "wait 1"));

			// ButtonSkills is invoked from the round's result screen. A new save's skills screen
			// starts with 4 unused gems (see SkillsRogueTests' reset test), so 5 is the one gem
			// this win adds.
			string run = Play.Run(Play.SaveWith(() => PlayerSave.mapNumber = 1), "levels", Play.Lines(FromMap, Win, "call ScriptMain.ButtonSkills", "wait 3"));
			Assert.Contains("textUnusedStars: 5", run);
		}

		[Fact]
		public void ALostRound_OffersTheRevengeToken_SpendingItReplaysTheRoundWithRevenge()
		{
			string save = Play.SaveWith(() => PlayerSave.revengeTokens = 1);
			Assert.Contains("Tokens: 1", Play.Run(save, "play", "wait 20"));
			// Losing, then invoking RevengeToken and accepting, reloads play with revenge active.
			// The token is spent, so the save holds zero.
			string run = Play.Run(save, "play", "wait 20", "call ScriptMain.RevengeToken", "wait 0.5", "press UI Accept", "wait 2");
			Assert.Equal("game control,play,play", Play.Scenes(run));
			Assert.Contains("text: revenge token active", run);
			Assert.Equal(0, Play.Saved(Path.Combine(save, "OFDP2Save.dat")).revengeTokens);
		}

		[Fact]
		public void RoundMod_SawBlades_AFallingBladeKillsAtOnce_TheGreyKilledWinsTheRound()
		{
			string save = Play.SaveWith(() => PlayerSave.mapNumber = 2);
			string[] closePanel = Play.Lines(FromMap, "wait 1", "press UI Accept", "wait 1");
			// Seed 4 seeds UnityEngine.Random so the blades fall the same way in both runs. With
			// no press the round is lost while textLife still reads 2.
			string cut = Play.Run(4, save, "levels", Play.Lines(closePanel, "wait 8"));
			Assert.Contains("Restart Text: try again", cut);
			Assert.Contains("textLife: 2", cut);
			// A left press 1 s after the panel closes kills the grey, and that alone wins the
			// round.
			Assert.Contains("Continue Text: continue", Play.Run(4, save, "levels", Play.Lines(closePanel, "wait 1", "press Attack Left", "wait 6")));
		}

		[Fact]
		public void SpecialEnemy_TheMedicKilledGivesBackTheLifeAGreyTook()
		{
			string save = Play.SaveWith(() => { PlayerSave.mapNumber = 2; PlayerSave.mapLevel = 1; });
			// No press before 3.6 s lets a grey take a life. The presses that follow kill the
			// medic, so the banner shows and life is back at 3.
			string run = Play.Run(save, "levels", Play.Lines(FromMap, "wait 3.6", "press Attack Left", "wait 0.8", "press Attack Right", "wait 6"));
			Assert.Contains("banner/health up", run);
			Assert.Contains("textLife: 3", run);
			Assert.Contains("Continue Text: continue", run);
		}

		[Fact]
		public void WeaponRackSkill_TheNextEnemyCarriesASword_ItsDropLandsAsARackThatAPressTowardItPicksUp()
		{
			// skillStars is indexed by EnumSkillName; three gems in WeaponRack are saved before
			// the run.
			string save = Play.SaveWith(() => { PlayerSave.mapNumber = 3; PlayerSave.skillStars[(int)EnumSkillName.WeaponRack] = 3; });
			string run = Play.Run(save, "levels", Play.Lines(FromMap, "wait 14", "press Attack Left", "wait 0.8", "press Attack Left", "wait 1.5", "press Attack Left", "wait 5"));
			Assert.Contains("banner/weapon rack", run);
			Assert.Contains("Continue Text: continue", run);
		}
	}
}
