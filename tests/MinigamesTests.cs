/*
 * Plays the minigames as a player would. Most tests pass Drive an input iterator, whose code runs
 * between the lines the Runner consumes, so it can read the live scene (mine positions, the hand's
 * x, booger sprites, texts) and choose the next lines. Helpers turn goals into input: a
 * breadth-first search across the minefield, and hand moves timed in frames. Assertions check the
 * output, the static state, and the steam.json file in the save folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>Minefield, flick or eat, music test, video, tournament and not a story, each as a player's run.</summary>
	public class MinigamesTests
	{
		/// <summary>A run whose input lines are read as it plays, so that later lines can follow what the field shows.</summary>
		static string Drive(string save, string scene, IEnumerable<string> input)
		{
			// Output goes to a string, and carriage returns are stripped so multi-line
			// expectations match.
			var output = new StringWriter();
			new Runner(output).Run(input, save, scene);
			return output.ToString().Replace("\r", "");
		}

		/// <summary>
		/// Turns a frame count into seconds at 60 a second, written with the invariant round-trip
		/// format so the wait parses the same in any locale; 45 frames gives "wait 0.75".
		/// </summary>
		static string Wait(int frames) => "wait " + (frames / 60f).ToString("R", CultureInfo.InvariantCulture);

		/// <summary>Johnny's walk past the mines that the field showed to the end point: a search, one frame a step.</summary>
		static IEnumerable<string> CrossField()
		{
			// reach comes to 0.27; a mine blocks a cell only when it is this close on both axes.
			const float step = 1f / 30f, reach = 0.05f + 0.2f + 0.02f; // a frame's walk; foot and mine half-sizes, a margin
			float x0 = GameObject.Find("Johnny").transform.position.x;
			Vector3[] mines = Object.FindObjectsOfType<ScriptMine>().Select(m => m.transform.position).ToArray();
			// Column 0 is Johnny's x, with one column per step up to x 5.75. Row 94 is y 0, so row
			// 124 is y 1.0 and the 189 rows span about ±3.13.
			int w = (int)((5.75f - x0) / step) + 1, h = 189;
			// Maps each reached cell to the cell it came from. The start maps to itself, which
			// marks it as seen and ends the walk back.
			var from = new Dictionary<(int, int), (int, int)> { [(0, 94)] = (0, 94) };
			var queue = new Queue<(int x, int y)>(new[] { (0, 94) });
			(int x, int y) at = (0, 94);
			// The search stops once a dequeued cell lies past x 5.66, leaving it in at as the
			// goal; if the queue empties first, at is the last cell dequeued.
			while (queue.Count > 0 && x0 + (at = queue.Dequeue()).x * step < 5.66f)
				foreach ((int x, int y) n in new[] { (at.x + 1, at.y), (at.x, at.y + 1), (at.x, at.y - 1), (at.x - 1, at.y) })
				{
					float x = x0 + n.x * step, y = (n.y - 94) * step;
					// Skips cells off the grid, cells already reached, and cells within reach of
					// any mine.
					if (n.x < 0 || n.x >= w || n.y < 0 || n.y >= h || from.ContainsKey(n) || mines.Any(m => Math.Abs(m.x - x) < reach && Math.Abs(m.y - y) < reach)) continue;
					from[n] = at;
					queue.Enqueue(n);
				}
			var path = new List<string>();
			// Walks back from the goal to the start, naming the move into each cell.
			for (; at != (0, 94); at = from[at])
			{
				(int x, int y) p = from[at];
				path.Add(at.x > p.x ? "UI Right" : at.x < p.x ? "UI Left" : at.y > p.y ? "UI Up" : "UI Down");
			}
			// Reversed so the moves run from start to goal.
			path.Reverse();
			// Merges runs of one direction into a single hold: Right, Right, Right, Up becomes a
			// 3-frame hold of Right, then a 1-frame hold of Up.
			for (int i = 0; i < path.Count;)
			{
				int n = 1;
				while (i + n < path.Count && path[i + n] == path[i]) n++;
				yield return "hold " + path[i];
				yield return Wait(n);
				yield return "release " + path[i];
				i += n;
			}
		}

		/// <summary>Flick or eat: the hand moved sideways to x (it moves 1/25 a frame).</summary>
		static IEnumerable<string> HandTo(float x)
		{
			// The start x is read when the iterator reaches this line, after all earlier input has
			// played.
			float from = ScriptFlickOrEatMain.M.transHand.position.x;
			yield return "axis UI Stick Horz Full " + (x < from ? "-1" : "1");
			// At 25 frames a unit, moving from 0 to 0.5 gives 12.5, which Math.Round rounds to 12
			// frames.
			yield return Wait((int)Math.Round(Math.Abs(x - from) * 25f));
			yield return "axis UI Stick Horz Full 0";
		}

		/// <summary>The hand into the left nostril, up to a booger, and down until it comes off.</summary>
		static IEnumerable<string> PullBooger() => HandTo(-0.45f).Concat(new[] { "axis UI Stick Vert Full 1", "wait 1.6", "axis UI Stick Vert Full -1", "wait 1.5", "axis UI Stick Vert Full 0" });
		static IEnumerable<string> ToMouthAndEat() => HandTo(0.5f).Concat(new[] { "wait 1.2", "press Eat", "wait 4" });

		static IEnumerable<string> Flick()
		{
			// The first flick always runs; it repeats until boogerFlicked is set, nine attempts at
			// most.
			for (int n = 0; n < 9 && (n == 0 || !ScriptFlickOrEatMain.M.boogerFlicked); n++) // Ed's flick may miss
				foreach (string line in new[] { "axis Flick -1", "wait 1.1", "axis Flick 1", "wait 1.1", "axis Flick 0" }) yield return line;
			yield return "wait 1.5";
		}

		/// <summary>
		/// Reads the TextMeshPro text of the named object in the running scene.
		/// </summary>
		static string Text(string name) => GameObject.Find(name).GetComponent<TMPro.TextMeshProUGUI>().text;

		[Fact]
		public void Minefield_FourFieldsCrossedPastTheMines_ShowTheCodePanel()
		{
			string save = Play.NewSave();
			IEnumerable<string> Input()
			{
				yield return "wait 1";
				yield return "call ScriptMinefieldMain.ButtonStart";
				// The first field waits 7.5 s and later ones 10.5 s. CrossField is called inside
				// the loop, so each search sees that field's mines.
				for (int field = 1; field <= 4; field++)
				{
					yield return field == 1 ? "wait 7.5" : "wait 10.5";
					foreach (string line in CrossField()) yield return line;
				}
				yield return "wait 3";
			}
			string output = Drive(save, "minefield", Input());
			Assert.DoesNotContain("[exception]", output);
			Assert.Contains("Level: level 4\n", output);
			// The card shows the code RLDU, and the achievement is written to steam.json.
			Assert.Contains("codePanel: RLDU", output);
			Assert.Contains("Complete 4 stages in Johnny", File.ReadAllText(Path.Combine(save, "steam.json")));
		}

		[Fact]
		public void Minefield_AMineKillsJohnny_BackOnTheCardEscapeLeavesForTheTitle()
		{
			string output = Play.Run(Play.NewSave(), "minefield", "call ScriptMinefieldMain.ButtonStart", "wait 7.5",
				"hold UI Up", "wait 2", "hold UI Right", "wait 7", "release UI Right", "release UI Up", "wait 5", "press UI Cancel", "wait 2");
			Assert.Contains("[scene] title", output);
		}

		[Fact]
		public void Minefield_TheCodeOnTheCard_OpensFlickOrEat()
		{
			// Typing Right, Left, Down, Up, the RLDU code the card shows, loads flick or eat.
			string output = Play.Run(Play.NewSave(), "minefield", "wait 1", "press UI Right", "wait 0.1", "press UI Left", "wait 0.1",
				"press UI Down", "wait 0.1", "press UI Up", "wait 2");
			Assert.Contains("[scene] flick or eat", output);
		}

		[Fact]
		public void FlickOrEat_TheFirstBoogerPulled_OpensHelp_ItsClosingCountsTheBooger_EscapeAsksToQuit()
		{
			string save = Play.NewSave();
			string output = Drive(save, "flick or eat", new[] { "wait 0.5", "press UI Accept", "wait 2.5" }.Concat(PullBooger())
				.Concat(new[] { "wait 1.5", "press UI Accept", "wait 1.5" }).Concat(ToMouthAndEat()).Concat(new[] { "press UI Cancel", "wait 1" }));
			Assert.Contains("CinematicText: new booger discovered!", output);
			Assert.Contains("Collect a booger in Flick or Eat", File.ReadAllText(Path.Combine(save, "steam.json")));
			Assert.Contains("text panel/quit flick or eat?", output);
		}

		[Fact]
		public void FlickOrEat_ARightCallScoresTen_ThreeWrongCallsEndTheGame_OkStartsAnew()
		{
			// Maps each booger sprite to whether it was shown as eatable, filled in as boogers are
			// eaten or flicked.
			var eat = new Dictionary<Sprite, bool>();
			string score = null;
			IEnumerable<string> Input()
			{
				foreach (string line in new[] { "wait 0.5", "press UI Accept", "wait 2.5" }.Concat(PullBooger()).Concat(new[] { "wait 1.5", "press UI Accept", "wait 1.5" }).Concat(ToMouthAndEat()))
					yield return line;
				bool scored = false;
				for (int n = 0; n < 30 && score == null; n++)
				{
					// what the last booger was shows once it is eaten or flicked
					eat[ScriptFlickOrEatMain.M.rendererBooger.sprite] = ScriptFlickOrEatMain.M.animatorSymbol.GetCurrentAnimatorStateInfo(0).IsName("symbol eat");
					foreach (string line in PullBooger()) yield return line;
					// a kind seen before: the right call once, then wrong ones; a new kind is eaten to learn it
					bool known = eat.TryGetValue(ScriptFlickOrEatMain.M.rendererBooger.sprite, out bool eatable);
					// A new kind is always eaten. A known kind gets the right call once, then
					// wrong ones: with eatable true, eatIt is true before the first score and
					// false after it.
					bool eatIt = !known || eatable != scored;
					scored |= known;
					foreach (string line in eatIt ? ToMouthAndEat() : Flick()) yield return line;
					// The loop stops when the Strikes text reads "strikes: 0", keeping the Score
					// text of that moment, or after 30 boogers.
					if (Text("Strikes") == "strikes: 0") score = Text("Score");
				}
				// Accept, the OK in the test's name, starts flick or eat anew, so the scene line
				// appears twice.
				yield return "press UI Accept";
				yield return "wait 2";
			}
			string output = Drive(Play.NewSave(), "flick or eat", Input());
			Assert.Equal("score: 10", score);
			Assert.Equal(2, output.Split("[scene] flick or eat").Length - 1);
		}

		[Fact]
		public void MusicTest_PlaysAndChangesTracksWithTheirCredits_EscapeReturnsToSurvival()
		{
			string save = Play.NewSave();
			string track = null;
			bool playing = false;
			IEnumerable<string> Input()
			{
				// the code Left Right Right Left on the survival towers opens the music test
				foreach (string line in new[] { "wait 1", "press UI Left", "wait 0.1", "press UI Right", "wait 0.1", "press UI Right", "wait 0.1", "press UI Left", "wait 2", "gamepad Xbox Controller", "wait 3", "press UI Accept", "wait 0.2", "press UI Right", "wait 0.2", "press UI Right", "wait 0.2", "press UI Left", "wait 0.2" })
					yield return line;
				// Both are read before the Button Right press leaves the music test.
				track = Text("Track");
				playing = Object.FindObjectOfType<ScriptMusicMain>().audioSource.isPlaying;
				yield return "press UI Button Right";
				yield return "wait 1";
			}
			string output = Drive(save, "survival", Input());
			Assert.Equal("The Forbidden City by Antti Markikainen", track);
			Assert.True(playing);
			Assert.Contains("Enter the background music test", File.ReadAllText(Path.Combine(save, "steam.json")));
			Assert.EndsWith("survival,music,survival", Play.Scenes(output));
		}

		/// <summary>The input of a run into a scene that the last scene left a value for.</summary>
		static IEnumerable<string> After(Action set, params string[] input)
		{
			set();
			// The set call above runs only when the enumerator first moves, that is, once every
			// earlier input line has been consumed.
			foreach (string line in input) yield return line;
		}

		/// <summary>The demo build, nothing saved: the title's Survival, then a run to the fourth stage, which plays the Demo video.</summary>
		static readonly string[] ToTheDemoVideo = new[] { "gamepad Xbox Controller", "wait 10", "call ScriptMainTitle.ButtonSurvival", "wait 3", "press UI Accept", "wait 3" }
			.Concat(Enumerable.Repeat(new[] { "press Attack Left", "wait 0.15", "press Attack Right", "wait 0.15" }, 60).SelectMany(x => x)).ToArray();

		[Fact]
		public void DemoBuild_SurvivalsDemoVideo_HoldingAcceptSkipsToTheTournament_EscapeClearsProgressForTheTitle()
		{
			// These are captured mid-run by the After blocks, then compared after the run ends.
			float fill = 0f;
			int cars = 0, kills = 0;
			string time = null;
			string output = Drive(Play.NewSave(), "game control demo", ToTheDemoVideo.Concat(new[] { "wait 2.5", "hold UI Accept", "wait 0.5" })
				.Concat(After(() => fill = Object.FindObjectOfType<ScriptVideoMain>().imageFill.fillAmount, "wait 0.6", "release UI Accept", "wait 1"))
				.Concat(After(() => { cars = Object.FindObjectsOfType<ScriptCar>().Length; time = GameObject.Find("Time").GetComponent<UnityEngine.UI.Text>().text; kills = PlayerSave.totalKills; },
					"press UI Button Right", "wait 2")));
			// Read 0.5 s into holding Accept, the skip fill lies between 0.4 and 0.6.
			Assert.InRange(fill, 0.4f, 0.6f);
			Assert.EndsWith("survival,play,video,tournament,title", Play.Scenes(output));
			// Kills were counted during the tournament, but are 0 once Escape returns to the
			// title, so the progress was cleared.
			Assert.Equal("Time: 0 minutes", time);
			Assert.True(cars > 0);
			Assert.True(kills > 0);
			Assert.Equal(0, PlayerSave.totalKills);
		}

		[Theory]
		[InlineData(EnumVideo.Ending, "plinko")]
		[InlineData(EnumVideo.Credits, "rogue")]
		public void Video_AtTheClipsEnd_GoesToTheSceneItNames(EnumVideo video, string next)
		{
			// PlayGlobal.video picks the clip, and 11 s later its end has loaded the next scene.
			string output = Drive(Play.NewSave(), "video", After(() => PlayGlobal.video = video, "wait 11"));
			Assert.EndsWith("video," + next, Play.Scenes(output));
		}

		[Fact]
		public void NotAStory_ShowsItsFourTextsOneAfterAnother_ThenTheTitle()
		{
			var shown = new List<string>();
			// Lists the four texts whose alpha has reached 1, joined by commas.
			void Look() => shown.Add(string.Join(",", new[] { "text1", "text2", "text3", "text4" }.Where(t => GameObject.Find(t).GetComponent<TMPro.TextMeshProUGUI>().color.a >= 1f)));
			// After 1 s, the visible texts are sampled four times, 2 s apart.
			string output = Drive(Play.NewSave(), "not a story", new[] { "wait 1" }.Concat(Enumerable.Range(0, 4).SelectMany(_ => After(Look, "wait 2"))));
			Assert.Equal(new[] { "text1", "text1,text2", "text1,text2,text3", "text1,text2,text3,text4" }, shown);
			Assert.Contains("[scene] not a story\n[scene] title", output);
		}
	}
}
