using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using Host;

namespace Tests
{
	/// <summary>Runs the game through the host's runner, as a player's run from an input file.</summary>
	static class Play
	{
		/// <summary>
		/// Each call makes a new temporary folder, so runs do not share saves unless a test passes
		/// the same folder on.
		/// </summary>
		public static string NewSave() => Directory.CreateTempSubdirectory("ofdp2-").FullName;

		/// <summary>The run's output; input is the input file's lines.</summary>
		public static string Run(string save, string scene, params string[] input) => Run(0, save, scene, input);

		/// <summary>The same with UnityEngine.Random seeded, as the host's --seed.</summary>
		public static string Run(int seed, string save, string scene, params string[] input)
		{
			var output = new StringWriter();
			// The overload without a seed uses seed 0. Unlike Drive, the output keeps any "\r".
			new Runner(output).Run(input, save, scene, seed);
			return output.ToString();
		}

		/// <summary>A save folder whose save holds what change sets (written by the game's own Save).</summary>
		public static string SaveWith(Action change)
		{
			string save = NewSave();
			// A short run first sets up GameControl.control and loads the save. change is applied
			// after that load so the load cannot overwrite it, and then Save writes it.
			Run(save, "levels", "wait 0.1");
			change();
			GameControl.control.Save();
			return save;
		}

		/// <summary>What a save file holds.</summary>
		public static GameControl.PlayerData Saved(string file)
		{
			using FileStream f = File.OpenRead(file);
#pragma warning disable SYSLIB0011
			// The save is the game's BinaryFormatter data. Its obsolete warning is turned off only
			// around this call.
			return (GameControl.PlayerData)new BinaryFormatter().Deserialize(f);
#pragma warning restore SYSLIB0011
		}

		/// <summary>The scenes a run loaded, in order: "game control,title,...".</summary>
		public static string Scenes(string output) => string.Join(",", Regex.Matches(output, @"\[scene\] ([^\n\r]+)").Select(m => m.Groups[1].Value));

		/// <summary>Input lines from lines and lists of lines.</summary>
		public static string[] Lines(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
	}
}
