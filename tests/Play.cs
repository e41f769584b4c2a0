using System;
using System.IO;
using Host;

namespace Tests
{
	/// <summary>Runs the game through the host's runner, as a player's run from an input file.</summary>
	static class Play
	{
		public static string NewSave() => Directory.CreateTempSubdirectory("ofdp2-").FullName;

		/// <summary>The run's output; input is the input file's lines.</summary>
		public static string Run(string save, string scene, params string[] input)
		{
			var output = new StringWriter();
			new Runner(output).Run(input, save, scene);
			return output.ToString();
		}
	}
}
