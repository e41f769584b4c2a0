using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class SkillsRogueTests
	{
		static readonly string[] PastInfoPanels = { "wait 2", "press UI Accept", "wait 1", "press UI Accept", "wait 1" };

		static string[] Skills(params string[] input) => PastInfoPanels.Concat(input).ToArray();

		static int Count(string output, string line) => Regex.Matches(output, Regex.Escape(line)).Count;

		static string Scenes(string output) => string.Join(" ", Regex.Matches(output, @"\[scene\] (.+)").Select(m => m.Groups[1].Value.Trim()));

		[Fact]
		public void Skills_FirstVisitInfoThenGemsSpentTakenBackAndSavedOnLeaving()
		{
			string save = Play.NewSave();
			Assert.Contains("Line 0: text panel/the more gems you put into a skill", Play.Run(save, "skills", "wait 2"));
			string run = Play.Run(save, "skills", Skills("press UI Right", "wait 0.5", "press UI Accept", "wait 0.5", "press UI Accept", "wait 0.5",
				"press UI Button Left", "wait 0.5", "press UI Cancel", "wait 4"));
			Assert.Contains("[scene] title", run);
			string again = Play.Run(save, "skills", "wait 2");
			Assert.DoesNotContain("the more gems", again);
			Assert.Contains("textUnusedStars: 3", again);
			Assert.Equal(1, PlayerSave.skillStars[13]);
		}

		[Fact]
		public void Skills_ResetGemsReturnsEveryGem()
		{
			string run = Play.Run(Play.NewSave(), "skills", Skills("press UI Accept", "wait 0.5", "press UI Down", "wait 0.5", "press UI Accept", "wait 0.5",
				"press UI Button Up", "wait 1", "press UI Accept", "wait 1"));
			Assert.Contains("textUnusedStars: 4", run);
			Assert.Contains("textPercentComplete: 0", run);
			Assert.All(PlayerSave.skillStars, s => Assert.Equal(0, s));
		}

		[Fact]
		public void Skills_GemsNeverBelowZeroNorAboveTheStock()
		{
			string run = Play.Run(Play.NewSave(), "skills", Skills("press UI Accept", "wait 0.3", "press UI Accept", "wait 0.3", "press UI Accept", "wait 0.3",
				"press UI Accept", "wait 0.3", "press UI Down", "wait 0.3", "press UI Accept", "wait 0.3", "press UI Accept", "wait 0.3",
				"press UI Down", "wait 0.3", "press UI Button Left", "wait 0.3"));
			Assert.Contains("textUnusedStars: 0", run);
			Assert.Equal(new[] { 3, 1, 0 }, PlayerSave.skillStars.Take(3));
			Assert.Equal(30f, PlayGlobal.skillTimerMax[1]);
			Assert.Equal(10f, PlayGlobal.skillTimerMax[0]);
		}

		[Fact]
		public void Rogue_TilePlayedInPlayComesBackBeatenAndTheGridIsSaved_ResetAndQuit()
		{
			string save = Play.NewSave();
			string run = Play.Run(save, "rogue", "wait 1", "press UI Right", "wait 1", "press UI Accept", "wait 8", "press UI Accept", "wait 4");
			Assert.Equal("game control rogue play rogue", Scenes(run));
			Assert.Equal(1, Count(run, "locTextComplete: complete"));
			Assert.Equal(1, Count(Play.Run(save, "rogue", "wait 1"), "locTextComplete: complete"));
			run = Play.Run(save, "rogue", "wait 1", "press UI Button Up", "wait 0.5", "press UI Button Left", "wait 1", "press UI Accept", "wait 1",
				"press UI Cancel", "wait 1", "press UI Accept", "wait 4");
			Assert.True(PlayerSave.rogueInNormalMode);
			Assert.False(PlayerSave.rogueGridNormalBeaten[1, 1]);
			Assert.Equal("game control rogue title", Scenes(run));
		}

		[Fact]
		public void Rogue_OnlyNeighboursOfABeatenTileUnlockAndBarriersBlock()
		{
			// seed 0: the start is (0,1), (1,2) is a barrier
			string run = Play.Run(Play.NewSave(), "rogue", "wait 1", "press UI Right", "wait 1", "press UI Down", "wait 4", "press UI Right", "wait 0.5");
			Assert.Contains("Line 0: text panel/you must defeat the tile you are on first", run);
			Assert.Equal(new UnityEngine.Vector2(1, 1), PlayerSave.roguePlayerPositionNormal);
			Assert.True(PlayerSave.rogueGridNormalBarrier[1, 2]);
		}
	}
}
