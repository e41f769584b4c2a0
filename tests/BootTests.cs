/*
 * Boots the game twice on one save folder and checks the scene lines printed to the output. The
 * first launch passes through not a story before the title and writes the save, backup and prefs
 * files; the second launch goes straight from game control to the title. Test parallelization is
 * off for the whole assembly, so runs never overlap on the static game state, such as PlayerSave,
 * that the tests read after each run.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class BootTests
	{
		[Fact]
		public void FirstLaunchShowsNotAStoryThenTitleAndSaves_SecondLaunchGoesStraightToTitle()
		{
			string save = Play.NewSave();
			string first = Play.Run(save, "loading", "wait 14");
			// Carriage returns are stripped so the multi-line expectation matches whatever line
			// endings the output uses.
			Assert.Contains("[scene] loading\n[scene] game control\n[scene] not a story\n[scene] title", first.Replace("\r", ""));
			Assert.True(File.Exists(Path.Combine(save, "OFDP2Save.dat")));
			Assert.True(File.Exists(Path.Combine(save, "OFDP2Save.bak")));
			Assert.True(File.Exists(Path.Combine(save, "PlayerPrefs.txt")));

			// The same save folder, now holding the files written above.
			string second = Play.Run(save, "loading", "wait 3");
			Assert.Contains("[scene] game control\n[scene] title", second.Replace("\r", ""));
			Assert.DoesNotContain("not a story", second);
			Assert.DoesNotContain("[exception]", second);
		}
	}
}
