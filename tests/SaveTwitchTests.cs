/*
 * Checks how the save file loads, how the backup is written and how a damaged save is repaired,
 * then survival progress across runs, the Twitch chat features and the Kongregate and conference
 * launch scenes. SaveWith first runs the title for 0.1 s, then overwrites OFDP2Save.dat with a
 * PlayerData serialized by BinaryFormatter, so the next run loads that hand-made data. Twitch
 * tests start on the title, join a channel and enter survival through TwitchSurvival, then feed
 * chat lines as input. The later tests round-trip every PlayerData field and check how queued
 * Twitch calls are answered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Tests
{
	public class SaveTwitchTests
	{
		static void Write(string file, GameControl.PlayerData data)
		{
			using FileStream f = File.Create(file);
#pragma warning disable SYSLIB0011
			// Uses the same formatter that Play.Saved reads with, so a file written here reads
			// back the same way.
			new BinaryFormatter().Serialize(f, data);
#pragma warning restore SYSLIB0011
		}

		/// <summary>A save folder past the first launch whose save holds data.</summary>
		static string SaveWith(GameControl.PlayerData data)
		{
			string save = Play.NewSave();
			// The title run makes this a folder past the first launch; writing afterwards puts the
			// data in the file the next run loads.
			Play.Run(save, "title", "wait 0.1");
			Write(Path.Combine(save, "OFDP2Save.dat"), data);
			return save;
		}

		/// <summary>
		/// 77 kills is the progress marker that the conference tests expect to be cleared to 0.
		/// </summary>
		static string SaveWithProgress() => SaveWith(new GameControl.PlayerData { totalKills = 77 });

		/// <summary>From the title: the twitch action, a channel typed and joined, then survival and its play.</summary>
		static string[] TwitchSurvival(params string[] then) => new[] { "wait 1", "press twitch", "wait 0.5",
			"call InputField.SetTextWithoutNotify MyChannel", "call ScriptMainTitle.InputFieldFinished", "press UI Accept", "wait 0.5",
			"press UI Right", "wait 0.2", "press UI Accept", "wait 2", "press UI Accept", "wait 0.5" }.Concat(then).ToArray();

		static string SaveForTwitch()
		{
			var data = new GameControl.PlayerData();
			// Only this flag is set; every other field keeps the PlayerData constructor's values.
			data.tutorialLevelBeaten[15] = true;
			return SaveWith(data);
		}

		[Fact]
		public void SurvivalProgressIsSavedAndLoadedByTheNextRun()
		{
			string save = Play.NewSave();
			// A first short run creates the save before the round that is checked.
			Play.Run(save, "survival", "wait 0.1");
			var round = new List<string> { "wait 1", "press UI Accept", "wait 3" };
			// Ten pairs of presses fight, then 40 s idle loses the round and UI Accept returns to
			// survival.
			for (int i = 0; i < 10; i++) round.AddRange(new[] { "press Attack Left", "wait 0.3", "press Attack Right", "wait 0.3" });
			round.AddRange(new[] { "wait 40", "press UI Accept", "wait 3" });
			Assert.EndsWith("survival,play,survival", Play.Scenes(Play.Run(save, "survival", round.ToArray())));
			Assert.True(Play.Saved(Path.Combine(save, "OFDP2Save.dat")).highScore[0] > 0);

			// A later run on the same folder shows one attempt, so the count was saved and loaded.
			Assert.Contains("Attempts: attempts   1", Play.Run(save, "survival", "wait 1"));
		}

		[Fact]
		public void DamagedSaveShowsSaveErrorAndIsRestoredFromTheBackup()
		{
			string save = Play.NewSave();
			// Only the backup holds real data; the main file holds text that cannot be
			// deserialized.
			Write(Path.Combine(save, "OFDP2Save.bak"), new GameControl.PlayerData { totalKills = 77 });
			File.WriteAllText(Path.Combine(save, "OFDP2Save.dat"), "damaged");
			Assert.Contains("Line 0: error loading save file", Play.Run(save, "title", "wait 1"));

			// Accepting the error restores the main file from the backup, so it then reads 77
			// kills.
			string restored = Play.Run(save, "title", "wait 1", "press UI Accept", "wait 1");
			Assert.Contains("Line 0: success!", restored);
			Assert.Equal(77, Play.Saved(Path.Combine(save, "OFDP2Save.dat")).totalKills);
		}

		[Fact]
		public void TwitchChannelJoinedOnTheTitle_ChattersBecomeNamedEnemiesThatScoreHits_AReturningChatterIsGold_EmotesFly()
		{
			string save = SaveForTwitch();
			Assert.Contains("Label: twitch channel", Play.Run(save, "title", "wait 1", "press twitch", "wait 0.5"));

			// viewer1 and viewer3 chat before the round's enemies come; viewer1 chats again 12 s
			// later, as a returning chatter.
			var round = new List<string> { "chat viewer1 hello Kappa", "chat viewer3 hi", "wait 12", "chat viewer1 again" };
			for (int i = 0; i < 8; i++) round.AddRange(new[] { "press Attack Left", "wait 0.3", "press Attack Right", "wait 0.3" });
			string output = Play.Run(save, "title", TwitchSurvival(round.ToArray()));
			Assert.EndsWith("survival,play", Play.Scenes(output));
			Assert.Contains("Twitch Message: type in chat <color=#70FF4F>boss</color> to become the next boss", output);
			Assert.Contains("textSign: viewer3", output);
			Assert.Contains("textTwitchUsername: viewer1<color=#56FF00> scores a hit!</color>", output);
			// At least one hit on the player was scored, so the count is not 0.
			Assert.DoesNotContain("textTwitchHitsOnPlayer: 0", output);
			// viewer1's enemy scored a hit: viewer1's next enemy has a gold sign
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<ScriptEnemy>(), e => e.textSign.text == "viewer1" && e.textSign.color == new UnityEngine.Color(1f, 200f / 255f, 0f));
			Assert.Contains(UnityEngine.Object.FindObjectOfType<ScriptTwitchMain>().emote, e => e.GetComponent<ScriptEmote>().spriteRenderer.sprite.name == "Kappa");
		}

		[Fact]
		public void KongregateBuildQuitsAtTheKartridgeCheck()
		{
			var output = new StringWriter();
			// Run returns false, and the title scene never loads, when the run stops at the
			// Kartridge check.
			Assert.False(new Host.Runner(output).Run(new[] { "wait 3" }, Play.NewSave(), "game control kongregate"));
			Assert.Contains("Re-launching via Kartridge", output.ToString());
			Assert.DoesNotContain("[scene] title", output.ToString());
		}

		[Fact]
		public void ConferenceModeReturnsToTheTitleAfter180sWithoutInputAndForgetsProgress()
		{
			// 181 s is just past the 180 s idle limit the test name gives.
			string output = Play.Run(SaveWithProgress(), "game control conference", "wait 1", "press UI Accept", "wait 181");
			Assert.EndsWith("tutorial,title", Play.Scenes(output));
			// The reset clears SaveWithProgress's 77 kills.
			Assert.Equal(0, PlayerSave.totalKills);
		}

		// the rules

		static string Text(object v) => v is Array a ? string.Join(",", a.Cast<object>()) : v.ToString();

		/// <summary>
		/// Picks a value for each field type: true, 3, 3.5f, or the second declared enum value; any
		/// other type gets null.
		/// </summary>
		static object Marked(Type t) => t == typeof(bool) ? true : t == typeof(int) ? 3 : t == typeof(float) ? 3.5f : t.IsEnum ? Enum.GetValues(t).GetValue(1) : null;

		[Fact]
		public void EveryPlayerDataFieldSurvivesLoadAndSave()
		{
			var data = new GameControl.PlayerData();
			FieldInfo[] fields = typeof(GameControl.PlayerData).GetFields();
			foreach (FieldInfo f in fields)
				if (f.FieldType.IsArray)
				{
					// GetValue hands back the array object itself, so filling it in place changes
					// data.
					var a = (Array)f.GetValue(data);
					for (int i = 0; i < a.Length; i++)
						if (a.Rank == 1) a.SetValue(Marked(f.FieldType.GetElementType()), i);
						else a.SetValue(Marked(f.FieldType.GetElementType()), i / a.GetLength(1), i % a.GetLength(1));
				}
				else f.SetValue(data, Marked(f.FieldType));
			string save = SaveWith(data);
			// leaving the skills screen saves, entering play writes the backup
			Play.Run(save, "title", "wait 1", "call ScriptMainTitle.ButtonSkills", "wait 3", "press UI Cancel", "wait 3", "call ScriptMainTitle.ButtonSurvival", "wait 3", "press UI Accept", "wait 3");
			// Both the main file and the backup written on entering play must hold every marked
			// value.
			foreach (string file in new[] { "OFDP2Save.dat", "OFDP2Save.bak" })
			{
				// Text joins array elements with commas, because two arrays never compare equal as
				// references.
				GameControl.PlayerData back = Play.Saved(Path.Combine(save, file));
				// the title version is rolled anew at each load; entering the survival round counts an attempt
				Assert.Empty(fields.Where(f => f.Name != "titleVersion" && !(file == "OFDP2Save.bak" && f.Name == "attempts") && Text(f.GetValue(back)) != Text(f.GetValue(data))).Select(f => f.Name));
			}
		}

		[Fact]
		public void WithoutAUsableBackupTheGameOffersFreshSaveFiles()
		{
			string save = Play.NewSave();
			File.WriteAllText(Path.Combine(save, "OFDP2Save.dat"), "damaged");
			// Both files damaged, so no backup can repair the main file.
			File.WriteAllText(Path.Combine(save, "OFDP2Save.bak"), "damaged");
			string offer = Play.Run(save, "title", "wait 1", "press UI Accept", "wait 1");
			Assert.Contains("Line 0: error loading backup file", offer);
			Assert.Contains("Accept: yes", offer);

			// The first Accept answers the error and the second takes the fresh files, so both
			// files then hold zero kills.
			Play.Run(save, "title", "wait 1", "press UI Accept", "wait 1", "press UI Accept", "wait 1");
			Assert.Equal(0, Play.Saved(Path.Combine(save, "OFDP2Save.dat")).totalKills);
			Assert.Equal(0, Play.Saved(Path.Combine(save, "OFDP2Save.bak")).totalKills);
		}

		[Fact]
		public void TwitchCallsAreAnsweredInTurn_BossThenBrawler()
		{
			string output = Play.Run(SaveForTwitch(), "title", TwitchSurvival("chat viewer2 brawler", "chat viewer3 boss", "wait 4"));
			// viewer3 answered the boss call, viewer2's "brawler" came before its call and queued viewer2
			Assert.Contains("Twitch Message: type in chat <color=#70FF4F>brawler</color> to become the next brawler", output);
			// viewer2's sign shows that the queued brawler answer was used once the brawler call
			// came.
			Assert.Contains("textSign: viewer2", output);
		}

		[Fact]
		public void TwitchGroupCallNamesTheNextEnemiesAfterTheChatter()
		{
			var round = new List<string>();
			// 110 pairs of 0.3 + 0.3 s give 66 s of fighting.
			for (int i = 0; i < 110; i++) round.AddRange(new[] { "press Attack Left", "wait 0.3", "press Attack Right", "wait 0.3" });
			// the call comes 30 to 60 s into the round, for a group of 5, 10 or 20
			round.InsertRange(round.Count - 7 * 4, new[] { "chat viewer5 squad", "chat viewer6 battalion", "chat viewer7 army" });
			string output = Play.Run(SaveForTwitch(), "title", TwitchSurvival(round.ToArray()));
			// Any of the three chatters may be named, together with its group word.
			Assert.Matches(@"textSign: viewer\d (squad|battalion|army)\n", output);
		}

		[Fact]
		public void ConferenceModeResetsOnTheThreeGamepadButtons()
		{
			// The gamepad line switches input to a controller before the three buttons are held
			// together.
			string output = Play.Run(SaveWithProgress(), "game control conference", "wait 1", "press UI Accept", "wait 1", "gamepad Xbox Controller", "wait 1",
				"hold UI Bumper Left", "hold UI Bumper Right", "hold UI Button Up", "wait 0.1", "release UI Bumper Left", "wait 1");
			Assert.EndsWith("tutorial,title", Play.Scenes(output));
			Assert.Equal(0, PlayerSave.totalKills);
		}
	}
}
