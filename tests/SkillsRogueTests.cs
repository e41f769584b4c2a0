/*
 * Checks the skills screen, where gems go into skills and are saved on leaving, and the rogue
 * grid, whose tiles are played in the play scene and whose health, heals and beaten tiles are
 * saved. Skills puts PastInfoPanels before each timeline to get past the two first-visit panels,
 * and Rogue puts a one-second wait first; both go through Play.Lines, which flattens nested line
 * arrays. Asserts mostly read the static PlayerSave and PlayGlobal fields left by the last run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class SkillsRogueTests
	{
		static readonly string[] PastInfoPanels = { "wait 2", "press UI Accept", "wait 1", "press UI Accept", "wait 1" };

		/// <summary>
		/// Prepend adds PastInfoPanels as one array element, which Play.Lines then expands.
		/// </summary>
		static string[] Skills(params object[] parts) => Play.Lines(parts.Prepend(PastInfoPanels).ToArray());

		/// <summary>Plays the tile the marker is on: its grey from the left lands one hit before the attack kills it; then continue back to the grid.</summary>
		static readonly string[] PlayTileHitOnce = { "press UI Accept", "wait 5", "press Attack Left", "wait 8", "press UI Accept", "wait 4" };

		static string[] Rogue(params object[] parts) => Play.Lines(parts.Prepend("wait 1").ToArray());

		/// <summary>
		/// Regex.Escape makes the line match literally, so the count is its exact number of
		/// occurrences.
		/// </summary>
		static int Count(string output, string line) => Regex.Matches(output, Regex.Escape(line)).Count;

		[Fact]
		public void Skills_FirstVisitInfo_GemsSpentAndTakenBackAreSavedOnLeaving_TheSkillFiresInPlayAfterItsCooldown()
		{
			string save = Play.NewSave();
			// The first visit only shows the info panel; the following runs on this folder must
			// pass it with PastInfoPanels.
			Assert.Contains("Line 0: text panel/the more gems you put into a skill", Play.Run(save, "skills", "wait 2"));
			// Five UI Down presses move the cursor onto laser eyes.
			string[] toLaserEyes = Enumerable.Repeat(new[] { "press UI Down", "wait 0.2" }, 5).SelectMany(x => x).ToArray();
			// Two Accepts, Button Left, then two more Accepts give 2 − 1 + 2 = 3 gems; UI Cancel
			// leaves the screen and saves.
			string run = Play.Run(save, "skills", Skills(toLaserEyes, "press UI Accept", "wait 0.3", "press UI Accept", "wait 0.3",
				"press UI Button Left", "wait 0.3", "press UI Accept", "wait 0.3", "press UI Accept", "wait 0.3", "press UI Cancel", "wait 4"));
			Assert.Equal("game control,skills,title", Play.Scenes(run));

			// a rogue tile: the laser eyes' cooldown (3 gems: skillStats 10 s) runs out before the grey is killed
			Play.Run(save, "rogue", Rogue("press UI Right", "wait 1", "press UI Accept", "wait 14", "press Attack Left", "wait 1"));
			Assert.Equal(3, PlayerSave.skillStars[(int)EnumSkillName.LaserEyeKill]);
			Assert.True(GameControl.control.godLaserEyes.activeSelf);
			Assert.Equal(1, PlayerSave.a_timesSkillUsed);
			// Three gems give a 10 s cooldown, which ends before the 14 s wait does, so the skill
			// fires once.
			Assert.Equal(10f, PlayGlobal.skillTimerMax[(int)EnumSkillName.LaserEyeKill]);
		}

		[Fact]
		public void Skills_ResetGemsReturnsEveryGem()
		{
			string run = Play.Run(Play.NewSave(), "skills", Skills("press UI Accept", "wait 0.5", "press UI Down", "wait 0.5", "press UI Accept", "wait 0.5",
				"press UI Button Up", "wait 1", "press UI Accept", "wait 1"));
			// The stock of 4 gems is back and no skill holds any, so the completion percentage
			// reads 0.
			Assert.Contains("textUnusedStars: 4", run);
			Assert.Contains("textPercentComplete: 0", run);
			Assert.All(PlayerSave.skillStars, s => Assert.Equal(0, s));
		}

		[Fact]
		public void Skills_GemsNeverBelowZeroNorAboveTheStock()
		{
			// The four Accepts on skill 0 leave it at 3 and the first on skill 1 uses the last gem
			// of the stock of 4. Skill 1's second Accept finds none left, and Button Left on skill
			// 2 at zero keeps it at zero.
			string run = Play.Run(Play.NewSave(), "skills", Skills("press UI Accept", "wait 0.3", "press UI Accept", "wait 0.3", "press UI Accept", "wait 0.3",
				"press UI Accept", "wait 0.3", "press UI Down", "wait 0.3", "press UI Accept", "wait 0.3", "press UI Accept", "wait 0.3",
				"press UI Down", "wait 0.3", "press UI Button Left", "wait 0.3"));
			Assert.Contains("textUnusedStars: 0", run);
			Assert.Equal(new[] { 3, 1, 0 }, PlayerSave.skillStars.Take(3));
			// The cooldown follows the gem count: one gem gives 30 s, three give 10 s.
			Assert.Equal(30f, PlayGlobal.skillTimerMax[1]);
			Assert.Equal(10f, PlayGlobal.skillTimerMax[0]);
		}

		[Fact]
		public void Rogue_TilePlayedInPlayComesBackBeaten_GridSaved_ResetAndQuit()
		{
			string save = Play.NewSave();
			string run = Play.Run(save, "rogue", Rogue("press UI Right", "wait 1", PlayTileHitOnce));
			Assert.Equal("game control,rogue,play,rogue", Play.Scenes(run));
			// One tile shows complete after play and again in a fresh load, so the beaten grid was
			// saved.
			Assert.Equal(1, Count(run, "locTextComplete: complete"));
			Assert.Equal(1, Count(Play.Run(save, "rogue", "wait 1"), "locTextComplete: complete"));
			// Button Up does not change mode while blind is locked; Button Left and Accept reset
			// the grid, then Cancel and Accept quit to the title.
			run = Play.Run(save, "rogue", Rogue("press UI Button Up", "wait 0.5", "press UI Button Left", "wait 1", "press UI Accept", "wait 1",
				"press UI Cancel", "wait 1", "press UI Accept", "wait 4"));
			Assert.True(PlayerSave.rogueInNormalMode);
			Assert.False(PlayerSave.rogueGridNormalBeaten[1, 1]);
			Assert.Equal("game control,rogue,title", Play.Scenes(run));

			PlayerSave.rogueBlindLocked = false; // as beating level 634 does
			GameControl.control.Save();
			// With blind unlocked, Button Up switches modes, so the button then offers the way
			// back to normal.
			Assert.Contains("locTextButtonModePC: to normal", Play.Run(save, "rogue", Rogue("press UI Button Up", "wait 1")));
			Assert.False(PlayerSave.rogueInNormalMode);
		}

		[Fact]
		public void Rogue_HealthCarriesOverToTheNextTile_AHealPickupRestoresIt_LosingEndsOnlyThatModesRun()
		{
			// seed 0: (2,2) holds a heal of 1
			string save = Play.NewSave();
			string run = Play.Run(save, "rogue", Rogue("press UI Right", "wait 1", PlayTileHitOnce, "press UI Right", "wait 1", "press UI Accept", "wait 2"));
			Assert.Contains("textLife: 9", run);
			// On the same folder the run goes on from the saved grid and health; the heal at (2,2)
			// is still there, and life ends at 8.
			Play.Run(save, "rogue", Rogue("press UI Right", "wait 1", PlayTileHitOnce, "press UI Down", "wait 1", PlayTileHitOnce, "wait 2"));
			Assert.Equal(1, PlayerSave.rogueGridNormalHeal[2, 2]);
			Assert.Equal(8, PlayerSave.rogueLifeNormal);

			// the last life lost on a normal tile ends the normal run only: the blind run keeps its life
			Play.Run(Play.SaveWith(() => { PlayerSave.rogueLifeNormal = 1; PlayerSave.rogueLifeBlind = 7; }), "rogue", Rogue("press UI Right", "wait 1", "press UI Accept", "wait 8"));
			Assert.Equal(0, PlayerSave.rogueLifeNormal);
			Assert.Equal(7, PlayerSave.rogueLifeBlind);
		}

		[Fact]
		public void Rogue_OnlyNeighboursOfABeatenTileUnlockAndBarriersBlock()
		{
			// seed 0: the start is (0,1), (1,2) is a barrier
			string run = Play.Run(Play.NewSave(), "rogue", Rogue("press UI Right", "wait 1", "press UI Down", "wait 4", "press UI Right", "wait 0.5"));
			Assert.Contains("Line 0: text panel/you must defeat the tile you are on first", run);
			Assert.Equal(new UnityEngine.Vector2(1, 1), PlayerSave.roguePlayerPositionNormal);
			Assert.True(PlayerSave.rogueGridNormalBarrier[1, 2]);
		}
	}
}
