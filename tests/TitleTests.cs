/*
 * Drives the title screen end to end. Play.Run starts a named scene against a save folder and
 * plays a script of waits, presses and calls, then returns a text log. Tests assert on that log,
 * on the scene chain from Play.Scenes, on PlayerPrefs.txt in the save folder, and on static game
 * state left after the run. Most tests start from UnlockedSave. The locked-menu and persistence
 * tests use a fresh save instead, and some reuse one folder across runs to check what carries
 * over.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	public class TitleTests
	{
		/// <summary>A save whose tutorial is beaten (Survival, Skills and More unlocked), written by the game's Save.</summary>
		static string UnlockedSave()
		{
			// The short title run comes first so that GameControl.control exists for the Save call
			// below, which writes the tutorial flags into this folder.
			string save = Play.NewSave();
			Play.Run(save, "title", "wait 0.1");
			for (int i = 0; i < 16; i++) PlayerSave.tutorialLevelBeaten[i] = true;
			GameControl.control.Save();
			return save;
		}

		[Fact]
		public void TitleMenu_RightRightAcceptOpensSkills_EscapeAsksToExitAndAcceptQuits()
		{
			string save = UnlockedSave();
			// With the menu unlocked, two Right steps land on Skills, so Accept loads it straight
			// after the title.
			Assert.Equal("game control,title,skills", Play.Scenes(Play.Run(save, "title", "wait 1", "press UI Right", "wait 0.1", "press UI Right", "wait 0.1", "press UI Accept", "wait 2")));

			string exit = Play.Run(save, "title", "wait 1", "press UI Cancel", "wait 0.5");
			Assert.Contains("Line 0: text panel/exit game?", exit);
			Assert.Contains("Accept: yes", exit);
			// Accepting the exit prompt is what logs the quit marker.
			Assert.Contains("[quit]", Play.Run(save, "title", "wait 1", "press UI Cancel", "wait 0.5", "press UI Accept", "wait 1"));
		}

		[Fact]
		public void More_LeftWrapsToCredits_EscapeReturnsToMore_LeftAgainReachesContact()
		{
			// Left picks More, and Left again inside More wraps to Credits. Cancelling back to the
			// title reopens More, so a single Left then reaches Contact, giving the scene chain
			// asserted below.
			string run = Play.Run(UnlockedSave(), "title", "wait 1", "press UI Left", "wait 0.1", "press UI Accept", "wait 0.5",
				"press UI Left", "wait 0.3", "press UI Accept", "wait 2", "press UI Cancel", "wait 2", "press UI Left", "wait 0.3", "press UI Accept", "wait 2");
			Assert.Equal("game control,title,credits,title,contact", Play.Scenes(run));
			Assert.DoesNotContain("[exception]", run);
			// Carriage returns are stripped so the two-line expectation matches whatever line
			// endings the log uses.
			Assert.Contains("[screen] contact\n  Title: contact", run.Replace("\r", ""));
			Assert.Contains("Title: credits", Play.Run(UnlockedSave(), "credits", "wait 1"));
		}

		[Fact]
		public void TitleExtras_SkinEnglishGamepadBuildNotesAndSecretCodes()
		{
			string save = UnlockedSave();
			string run = Play.Run(save, "title", "wait 1", "press english", "wait 0.1", "press gamepad", "wait 0.1", "press reset look", "wait 0.1");
			Assert.Contains("music title 1", run); // the skin drawn on load (seed 0); a fresh save's first run has skin 0
			Assert.Contains("textEnglish: disable english", run);
			Assert.Contains("locGamepad: enable gamepads", run);
			Assert.Contains("Label: build notes", run);
			// Pressing gamepad turned discovery off, and that is stored as 0.
			Assert.Contains("gamepad discovery\t0", File.ReadAllText(Path.Combine(save, "PlayerPrefs.txt")));

			// The directional sequence Up, Down, Left, Right on the title loads the minefield
			// scene.
			Assert.EndsWith("minefield", Play.Scenes(Play.Run(save, "title", "wait 1", "press UI Up", "wait 0.1", "press UI Down", "wait 0.1", "press UI Left", "wait 0.1", "press UI Right", "wait 2")));

			// The same sequence entered inside More, followed by Button Right, raises the
			// difficulty, leaving speedAdjustment at 2.
			Assert.Contains("Screen: difficulty raised", Play.Run(save, "title", "wait 1", "press UI Left", "wait 0.1", "press UI Accept", "wait 1.5",
				"press UI Up", "wait 0.1", "press UI Right", "wait 0.1", "press UI Down", "wait 0.1", "press UI Left", "wait 0.5", "press UI Button Right", "wait 0.5"));
			Assert.Equal(2f, GameControl.control.speedAdjustment);
		}

		[Fact]
		public void Options_GamepadOpensTabsTogglesAndEditsSliders_SavedInPlayerPrefs()
		{
			string save = Play.NewSave();
			// Start on the connected controller opens options, and the bumpers change tabs. The
			// first Accept toggles tips; the last Left and Accept step the master slider once.
			string run = Play.Run(save, "title", "wait 0.5", "gamepad Xbox Controller", "wait 2.5", "press UI Start", "wait 0.2",
				"press UI Bumper Left", "wait 0.1", "press UI Down", "wait 0.1", "press UI Down", "wait 0.1", "press UI Accept", "wait 0.1",
				"press UI Bumper Left", "wait 0.1", "press UI Bumper Left", "wait 0.1", "press UI Bumper Left", "wait 0.1",
				"press UI Accept", "wait 0.1", "press UI Left", "wait 0.1", "press UI Accept", "wait 0.2");
			Assert.Contains("Master: 90%", run);
			string prefs = File.ReadAllText(Path.Combine(save, "PlayerPrefs.txt"));
			Assert.Contains("hide tips\t1", prefs);
			Assert.Contains("master\t0.9", prefs);
		}

		[Fact]
		public void Idle_AttractTimelineAfter10s_ShowOffDemoAfter60s_EndedByAClick()
		{
			string save = Play.NewSave();
			Play.Run(save, "title", "wait 11");
			// Eleven seconds is past the ten-second idle point, so the fight timeline is shown.
			Assert.True(ScriptMainTitle.M.gameobjectFight.activeSelf);
			// After 61 idle seconds the demo runs in the play scene, and a click returns to the
			// title and clears showOffGame.
			Assert.Equal("game control,title,play,title", Play.Scenes(Play.Run(save, "title", "wait 61", "click 0", "wait 2")));
			Assert.False(PlayGlobal.showOffGame);
		}

		[Fact]
		public void Locked_UntilTutorial16IsBeaten_RightDoesNotMoveAndMoreStaysClosed()
		{
			// While locked, neither Right nor a direct ButtonMore call moves the selection, so
			// Accept still opens the tutorial.
			string run = Play.Run(Play.NewSave(), "title", "wait 1", "press UI Right", "wait 0.1", "call ScriptMainTitle.ButtonMore", "wait 0.1", "press UI Accept", "wait 2");
			Assert.Equal("game control,title,tutorial", Play.Scenes(run));
			Assert.Equal(EnumTitleScreenMode.Title, PlayGlobal.titleScreenMode);
		}

		[Fact]
		public void OptionsRestoredFromPlayerPrefsOnTheNextRun()
		{
			string save = Play.NewSave();
			Play.Run(save, "title", "wait 1", "press gamepad", "wait 0.1");
			// The second run reads the pref written by the first, so the toggle starts off.
			Assert.Contains("locGamepad: enable gamepads", Play.Run(save, "title", "wait 1"));
			Assert.False(GameControl.control.toggleGamepadDiscovery.isOn);
		}

		[Fact]
		public void TextPanel_CancelRemovesItWithoutItsAction()
		{
			// The second Cancel closes the exit prompt instead of accepting it.
			string run = Play.Run(Play.NewSave(), "title", "wait 1", "press UI Cancel", "wait 0.5", "press UI Cancel", "wait 1.5");
			Assert.DoesNotContain("[quit]", run);
			Assert.DoesNotContain("exit game?", run);
			Assert.False(GameControl.control.textPanel.active);
		}
	}
}
