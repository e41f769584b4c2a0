using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Tests
{
	public class SaveTwitchTests
	{
		static GameControl.PlayerData Read(string file)
		{
			using FileStream f = File.OpenRead(file);
#pragma warning disable SYSLIB0011
			return (GameControl.PlayerData)new BinaryFormatter().Deserialize(f);
#pragma warning restore SYSLIB0011
		}

		static void Write(string file, GameControl.PlayerData data)
		{
			using FileStream f = File.Create(file);
#pragma warning disable SYSLIB0011
			new BinaryFormatter().Serialize(f, data);
#pragma warning restore SYSLIB0011
		}

		/// <summary>The scenes loaded in the run, in order.</summary>
		static string Scenes(string output) =>
			string.Join(" > ", output.Split('\n').Where(l => l.StartsWith("[scene] ")).Select(l => l.Substring(8).Trim()));

		static string Text(object v) => v is Array a ? string.Join(",", a.Cast<object>()) : v.ToString();

		static object Marked(Type t) => t == typeof(bool) ? true : t == typeof(int) ? 3 : t == typeof(float) ? 3.5f : t.IsEnum ? Enum.GetValues(t).GetValue(1) : null;

		[Fact]
		public void DamagedSaveShowsSaveErrorAndIsRestoredFromTheBackup()
		{
			string save = Play.NewSave();
			Write(Path.Combine(save, "OFDP2Save.bak"), new GameControl.PlayerData { totalKills = 77 });
			File.WriteAllText(Path.Combine(save, "OFDP2Save.dat"), "damaged");
			string error = Play.Run(save, "title", "wait 1");
			Assert.Contains("Line 0: error loading save file", error);
			string restored = Play.Run(save, "title", "wait 1", "press UI Accept", "wait 1");
			Assert.Contains("Line 0: success!", restored);
			Assert.Equal(77, Read(Path.Combine(save, "OFDP2Save.dat")).totalKills);
		}

		[Fact]
		public void WithoutAUsableBackupTheGameOffersFreshSaveFiles()
		{
			string save = Play.NewSave();
			File.WriteAllText(Path.Combine(save, "OFDP2Save.dat"), "damaged");
			File.WriteAllText(Path.Combine(save, "OFDP2Save.bak"), "damaged");
			string offer = Play.Run(save, "title", "wait 1", "press UI Accept", "wait 1");
			Assert.Contains("Line 0: error loading backup file", offer);
			Assert.Contains("Accept: yes", offer);
			Play.Run(save, "title", "wait 1", "press UI Accept", "wait 1", "press UI Accept", "wait 1");
			Assert.Equal(0, Read(Path.Combine(save, "OFDP2Save.dat")).totalKills);
			Assert.Equal(0, Read(Path.Combine(save, "OFDP2Save.bak")).totalKills);
		}

		[Fact]
		public void EnteringPlayWritesTheBackup()
		{
			string save = SaveWithProgress();
			Play.Run(save, "title", "wait 1", "press UI Accept", "wait 2", "press UI Accept", "wait 2");
			Assert.Equal(77, Read(Path.Combine(save, "OFDP2Save.bak")).totalKills);
		}

		static readonly string[] JoinTwitch = { "wait 1", "press twitch", "wait 0.5", "call InputField.SetTextWithoutNotify MyChannel",
			"call ScriptMainTitle.InputFieldFinished", "press UI Accept", "wait 0.5" };

		[Fact]
		public void TwitchActionOnTheTitleOpensThePanelAndAChannelJoins()
		{
			string save = SaveWithProgress();
			Assert.Contains("Label: twitch channel", Play.Run(save, "title", "wait 1", "press twitch", "wait 0.5"));
			string joined = Play.Run(save, "title", JoinTwitch.Append("chat viewer1 hello").ToArray());
			Assert.DoesNotContain("twitch channel", joined);
			Assert.True(PlayGlobal.twitchEnabled);
			Assert.Equal(new[] { "viewer1" }, TwitchChatClient.singleton.nameList);
		}

		[Fact]
		public void KongregateBuildQuitsAtTheKartridgeCheck()
		{
			var output = new StringWriter();
			bool ran = new Host.Runner(output).Run(new[] { "wait 3" }, Play.NewSave(), "game control kongregate");
			Assert.False(ran);
			Assert.Contains("Re-launching via Kartridge", output.ToString());
			Assert.DoesNotContain("[scene] title", output.ToString());
		}

		/// <summary>A save folder past the first launch, holding progress (77 kills).</summary>
		static string SaveWithProgress()
		{
			string save = Play.NewSave();
			Play.Run(save, "title", "wait 0.1");
			Write(Path.Combine(save, "OFDP2Save.dat"), new GameControl.PlayerData { totalKills = 77 });
			return save;
		}

		[Fact]
		public void ConferenceModeReturnsToTheTitleAfter180sWithoutInputAndForgetsProgress()
		{
			string output = Play.Run(SaveWithProgress(), "game control conference", "wait 1", "press UI Accept", "wait 181");
			Assert.EndsWith("tutorial > title", Scenes(output));
			Assert.Equal(0, PlayerSave.totalKills);
		}

		[Fact]
		public void ConferenceModeResetsOnTheThreeGamepadButtons()
		{
			string output = Play.Run(SaveWithProgress(), "game control conference", "wait 1", "press UI Accept", "wait 1", "gamepad Xbox Controller", "wait 1",
				"hold UI Bumper Left", "hold UI Bumper Right", "hold UI Button Up", "wait 0.1", "release UI Bumper Left", "wait 1");
			Assert.EndsWith("tutorial > title", Scenes(output));
			Assert.Equal(0, PlayerSave.totalKills);
		}

		[Fact]
		public void EveryPlayerDataFieldSurvivesLoadAndSave()
		{
			string save = Play.NewSave();
			var data = new GameControl.PlayerData();
			FieldInfo[] fields = typeof(GameControl.PlayerData).GetFields();
			foreach (FieldInfo f in fields)
				if (f.FieldType.IsArray)
				{
					var a = (Array)f.GetValue(data);
					for (int i = 0; i < a.Length; i++)
						if (a.Rank == 1) a.SetValue(Marked(f.FieldType.GetElementType()), i);
						else a.SetValue(Marked(f.FieldType.GetElementType()), i / a.GetLength(1), i % a.GetLength(1));
				}
				else f.SetValue(data, Marked(f.FieldType));
			Write(Path.Combine(save, "OFDP2Save.dat"), data);
			Play.Run(save, "title", "wait 1", "call GameControl.Save", "call GameControl.SaveBackup", "wait 0.1");
			foreach (string file in new[] { "OFDP2Save.dat", "OFDP2Save.bak" })
			{
				GameControl.PlayerData back = Read(Path.Combine(save, file));
				Assert.Empty(fields.Where(f => f.Name != "titleVersion" && Text(f.GetValue(back)) != Text(f.GetValue(data))).Select(f => f.Name));
			}
		}
	}
}
