/*
 * Drives the game with scripted input lines: each test starts a run at a named scene on a fresh
 * save, or on one whose fields SaveWith sets first. The lines wait, press, hold, move axes or call
 * methods. The tests then check the printed output, the list that Play.Scenes makes of it, and the
 * static state the run leaves behind, such as PlayerSave, PlayGlobal and the scene singletons.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>The levels map, the tutorial and plinko.</summary>
	public class LevelsTests
	{
		/// <summary>
		/// Switches input to an Xbox controller and waits 3 s before the given lines, for the tests
		/// that steer with the stick or bumpers.
		/// </summary>
		static string[] Gamepad(params string[] input) => new[] { "gamepad Xbox Controller", "wait 3" }.Concat(input).ToArray();

		/// <summary>
		/// One flag per map level point, in list order, read from the static map singleton after
		/// the run.
		/// </summary>
		static bool[] Selectable() => ScriptLevelsMain.SLM.levelPointList.Select(p => p.script.canBeSelected).ToArray();

		[Fact]
		public void Map_AcceptPlaysTheCurrentLevel_TheBeatenLevelThenUnlocksItsNeighbours()
		{
			// A level is played from the map and won, then ButtonReturn brings the map back. The
			// played level is gameControlLevel 17, and afterwards only the first two level points
			// can be selected.
			string output = Play.Run(Play.NewSave(), "levels", Play.Lines(PlayTests.FromMap, PlayTests.Win, "call ScriptMain.ButtonReturn", "wait 3"));
			Assert.EndsWith("levels,play,levels", Play.Scenes(output));
			Assert.Equal(17, PlayGlobal.gameControlLevel);
			Assert.Contains("textThisPercent: 3%", output);
			Assert.Contains("locText: replay", output);
			Assert.Equal(new[] { true, true, false, false }, Selectable());
		}

		[Fact]
		public void Map_TheCharacterWalksOnlyAlongUnlockedPaths()
		{
			// Stick right for 0.2 s with an accept press, then the stick released. On a new save
			// this leaves mapLevel at 0; once level 0 of map 0 is beaten, it reaches 1.
			string[] walkRight = Gamepad("axis UI Stick Horz Full 1", "wait 0.2", "press UI Accept", "wait 0.1", "axis UI Stick Horz Full 0", "wait 1");
			Play.Run(Play.NewSave(), "levels", walkRight);
			Assert.Equal(0, PlayerSave.mapLevel);

			string save = Play.SaveWith(() => PlayerSave.mapLevelBeaten[0, 0] = true);
			Play.Run(save, "levels", walkRight);
			Assert.Equal(1, PlayerSave.mapLevel);

			// a keyboard-and-mouse player clicks the second node's button
			Play.Run(save, "levels", "wait 0.5", "call prefabLevel(Clone)#1/ScriptLevelPoint.button.onClick.Invoke", "wait 1");
			// Clicking the second cloned level point's button also ends at mapLevel 1.
			Assert.Equal(1, PlayerSave.mapLevel);
		}

		[Fact]
		public void Map_ABeatenLevelAsksReplayLevel()
		{
			string save = Play.SaveWith(() => PlayerSave.mapLevelBeaten[0, 0] = true);
			// Accept on a beaten level first shows the replay panel; a second accept confirms, and
			// the play scene loads.
			Assert.Contains("Line 0: text panel/would you like to replay this level?", Play.Run(save, "levels", "wait 0.5", "press UI Accept", "wait 0.5"));
			Assert.Contains("[scene] play", Play.Run(save, "levels", "wait 0.5", "press UI Accept", "wait 0.5", "press UI Accept", "wait 1"));
		}

		[Fact]
		public void Map_TheExitArrowLeadsToTheNextMap_TheMapButtonsChangeMaps()
		{
			// The save starts on level 3 of map 0 with it beaten. Holding right and pressing
			// Button Up moves the run to map 1.
			string output = Play.Run(Play.SaveWith(() => { PlayerSave.mapLevelBeaten[0, 3] = true; PlayerSave.mapLevel = 3; }), "levels",
				Gamepad("hold UI Right", "wait 0.1", "press UI Button Up", "wait 0.5"));
			// Split gives one piece more than there are matches, so the count of printed locText
			// lines here is 2.
			Assert.Equal(2, output.Split("locText: ").Length - 1);
			Assert.Equal(1, PlayerSave.mapNumber);

			// the gamepad's right bumper leads only to an unlocked map
			Play.Run(Play.NewSave(), "levels", Gamepad("press UI Bumper Right", "wait 0.5"));
			// On a new save map 1 is locked, so the bumper leaves mapNumber at 0.
			Assert.Equal(0, PlayerSave.mapNumber);
			Assert.False(PlayerSave.mapUnlocked[1]);

			// The two button calls end back on map 0, but mapUnlocked[1] is then true, unlike
			// after the bumper press above.
			Play.Run(Play.NewSave(), "levels", "wait 0.5", "call ScriptLevelsMain.ButtonNextMap", "wait 0.5", "call ScriptLevelsMain.ButtonPreviousMap", "wait 0.5");
			Assert.Equal(0, PlayerSave.mapNumber);
			Assert.True(PlayerSave.mapUnlocked[1]);
		}

		[Fact]
		public void Map_CodeDurlGivesARevengeToken_EscapeReturnsToTheTitle()
		{
			// Down, Up, Right, Left on the map gives one revenge token; Cancel then shows the
			// title screen.
			string output = Play.Run(Play.NewSave(), "levels", "wait 0.5", "press UI Down", "wait 0.1", "press UI Up", "wait 0.1", "press UI Right", "wait 0.1", "press UI Left", "wait 3", "press UI Cancel", "wait 2");
			Assert.Equal(1, PlayerSave.revengeTokens);
			Assert.Contains("[screen] title", output);
		}

		[Fact]
		public void Plinko_TheBallFallsThroughThePins_ItsPocketPicksTheLevelToPlay_ItsStarsDependOnPlay()
		{
			// Map 9 opens plinko. The fire input aims the mouse at (960, 200) and clicks to drop
			// the ball; the landing shows level 1 and a shield value from 20 to 24.
			string save = Play.SaveWith(() => PlayerSave.mapNumber = 9);
			string[] fire = { "wait 0.5", "mouse 960 200", "wait 0.1", "click 0", "wait 2" };
			string landed = Play.Run(save, "plinko", fire);
			Assert.Contains("locTextLevel: level 1", landed);
			Assert.Matches(@"textShield: 2[0-4]\s", landed);

			// Accept plays the level the pocket picked. Twenty seconds with no attack lose it: the
			// level is 288, the restart text appears, and plinkoStars[0] stays 0.
			string lost = Play.Run(save, "plinko", Play.Lines(fire, "press UI Accept", "wait 20"));
			Assert.Equal(288, PlayGlobal.gameControlLevel);
			Assert.Contains("Restart Text: try again", lost);
			Assert.Equal(0, PlayerSave.plinkoStars[0]);

			// level 288: a grey from the right, then one from the left
			Play.Run(save, "plinko", Play.Lines(fire, "press UI Accept", "wait 3.35", "press Attack Right", "wait 1.95", "press Attack Left", "wait 6"));
			// The two timed attacks beat the same level, which gives five stars.
			Assert.Equal(5, PlayerSave.plinkoStars[0]);
		}

		[Fact]
		public void Plinko_NextStageAndLeftPocket_PlayStageTimesThreePlus287()
		{
			string save = Play.SaveWith(() => PlayerSave.plinkLevelUnlocked[1] = true);
			// With stage 1 unlocked, the right bumper moves to it and the stick held left steers
			// to the left pocket. Two accepts then start the play scene with level 290.
			string output = Play.Run(save, "plinko", Gamepad("press UI Bumper Right", "wait 0.5", "axis UI Stick Horz Full -1", "wait 0.5", "axis UI Stick Horz Full 0", "press UI Accept", "wait 2", "press UI Accept", "wait 1"));
			Assert.Contains("[scene] play", output);
			Assert.Equal(290, PlayGlobal.gameControlLevel);
		}

		[Fact]
		public void Plinko_TwentyFiveBouncesGiveAShield()
		{
			Play.Run(Play.NewSave(), "plinko", "wait 0.5");
			// The 25 collisions go straight to one pin's OnCollisionEnter2D, with no ball needed.
			UnityEngine.GameObject pin = UnityEngine.Object.FindObjectOfType<ScriptPlinkoPin>().gameObject;
			for (int i = 0; i < 25; i++) pin.SendMessage("OnCollisionEnter2D", new UnityEngine.Collision2D());
			// Twenty-five bounces set the shield flag, and the shield counter text reads 0.
			Assert.True(PlayGlobal.plinkoShield);
			Assert.Equal("0", ScriptPlinkoMain.SPM.textShield.text);
		}

		/// <summary>Attacks left and right in turn, a press every 0.4 s.</summary>
		static string[] Fight(int presses) => Enumerable.Range(0, presses).SelectMany(i => new[] { i % 2 == 0 ? "press Attack Left" : "press Attack Right", "wait 0.4" }).ToArray();

		[Fact]
		public void Tutorial_Level1PlaysWithItsScriptedEnemiesAndTextPanels_BeatingItUnlocksLevel2()
		{
			// the first lesson: the right attack that the panel asks for kills the enemy standing in the zone, with no miss
			string[] firstEnemies = { "wait 0.5", "press UI Accept", "wait 5", "press Attack Right", "wait 1.7" };
			// After the panel, one right attack 5 s in kills the first enemy, with no miss and
			// life still at 10.
			string taught = Play.Run(Play.NewSave(), "tutorial", firstEnemies);
			Assert.Contains("Line 1: text panel/press the left mouse button to attack enemies on the left", taught);
			Assert.Equal(0, ScriptMain.SM.player.misses);
			Assert.Contains("textLife: 10", taught);

			// Extends the first lesson with a left attack and two NextRound calls, each followed
			// by eight alternating attacks; ButtonReturn after the win reloads the tutorial. Each
			// NextRound reloads play, which is why play appears three times.
			string[] threeRounds = firstEnemies.Concat(new[] { "press Attack Left", "wait 4", "call ScriptMain.NextRound", "wait 1" }).Concat(Fight(8))
				.Concat(new[] { "call ScriptMain.NextRound", "wait 1" }).Concat(Fight(8)).Concat(new[] { "wait 7", "call ScriptMain.ButtonReturn", "wait 4" }).ToArray();
			string output = Play.Run(Play.NewSave(), "tutorial", threeRounds);
			Assert.EndsWith("tutorial,play,play,play,tutorial", Play.Scenes(output));
			// Beating index 0 unlocks index 1 and selects it.
			Assert.True(PlayerSave.tutorialLevelBeaten[0]);
			Assert.False(PlayerSave.tutorialLevelLocked[1]);
			Assert.Equal(1, PlayerSave.tutorialLevel);
		}

		[Fact]
		public void Tutorial_Level2TeachesThrowing_ItsLessonRunsToItsEnd()
		{
			// Tutorial indices are zero-based, so level 2 is index 1.
			string save = Play.SaveWith(() => { PlayerSave.tutorialLevel = 1; PlayerSave.tutorialLevelLocked[1] = false; });
			// the grey from the left carries a knife: killed, it leaves the knife to throw at the grey on the right
			string output = Play.Run(save, "tutorial", "wait 0.5", "press UI Accept", "wait 3.3", "press Attack Left", "wait 0.4", "press Attack Right", "wait 0.1", "press Attack Left", "wait 8");
			Assert.Contains("broken audio cue: voice 14", output); // the lesson's last line, once the knife is held
			Assert.Contains("Continue Text: continue", output);
			Assert.True(PlayerSave.tutorialLevelBeaten[1]);
		}

		[Fact]
		public void Tutorial_Level15TeachesWeaponPickupsAndTheMiniFight_ItsLessonRunsToItsEnd()
		{
			// Index 14 is level 15; the loop unlocks indices 1 to 14.
			string save = Play.SaveWith(() => { PlayerSave.tutorialLevel = 14; for (int i = 0; i < 14; i++) PlayerSave.tutorialLevelLocked[i + 1] = false; });
			string output = Play.Run(save, "tutorial", "wait 0.5", "press UI Accept",
				// the sword, the staff and the axe picked up, each from the grey that carried it
				"wait 3.267", "press Attack Left", "wait 0.683", "press Attack Left", "wait 0.75", "press Attack Right", "wait 1.717", "press Attack Right",
				"wait 0.683", "press Attack Right", "wait 1.7", "press Attack Left", "wait 1.717", "press Attack Left", "wait 0.7", "press Attack Left",
				"wait 1.633", "press Attack Right",
				// the last grey starts the mini fight: two panels ("patience! the attack bar is locked"), "attack now!", then its last hits
				"wait 2.95", "press UI Accept", "wait 1", "press UI Accept", "wait 2", "press Attack Left", "wait 3.283", "press Attack Right",
				"wait 1.683", "press Attack Right", "wait 1.917", "press Attack Right", "wait 0.333", "press Attack Right", "wait 8");
			Assert.Contains("broken audio cue: voice 37", output); // "attack now!", the lesson's last line
			// Once the lesson ends, the tutorial panel is closed.
			Assert.False(ScriptMain.SM.scriptUIPlay.gameobjectTutorial.activeSelf);
			Assert.Contains("Continue Text: continue", output);
			Assert.True(PlayerSave.tutorialLevelBeaten[14]);
		}

		[Fact]
		public void Tutorial_Level16BeatenCompletesTheTutorial_TheTitleThenLeadsToTheMap()
		{
			string save = Play.SaveWith(() =>
			{
				PlayerSave.tutorialLevel = 15;
				// All fifteen earlier levels are beaten, so winning index 15 completes the
				// tutorial and the return leads to the map instead of the tutorial list.
				for (int i = 0; i < 15; i++) { PlayerSave.tutorialLevelBeaten[i] = true; PlayerSave.tutorialLevelLocked[i + 1] = false; }
			});
			string output = Play.Run(save, "tutorial", Play.Lines("wait 0.5", "press UI Accept", "wait 0.45", PlayTests.Win, "call ScriptMain.ButtonReturn", "wait 4"));
			Assert.EndsWith("tutorial,play,levels", Play.Scenes(output));
			Assert.Contains("loc: mod screen/tutorial complete", output);

			// On the same save, the title's Level button now opens the map.
			Assert.Contains("[scene] levels", Play.Run(save, "title", "wait 1", "call ScriptMainTitle.ButtonLevel", "wait 2"));
		}

		[Fact]
		public void Tutorial_ListsItsLevels_OnlyAnUnlockedLevelCanBeChosen()
		{
			// On a new save, Right lists level 16 and its description, but tutorialLevel stays 0;
			// once index 1 is unlocked, the same press makes it 1.
			string output = Play.Run(Play.NewSave(), "tutorial", "wait 0.5", "press UI Right", "wait 1");
			Assert.Contains("textLevel: 16", output);
			Assert.Contains("locTextDescription: power weapons", output);
			Assert.Equal(0, PlayerSave.tutorialLevel);

			Play.Run(Play.SaveWith(() => PlayerSave.tutorialLevelLocked[1] = false), "tutorial", "wait 0.5", "press UI Right", "wait 1");
			Assert.Equal(1, PlayerSave.tutorialLevel);
		}
	}
}
