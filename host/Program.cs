// dotnet run --project host -- [--scene NAME] [--input FILE] [--save DIR] [--seed N]
using System;
using System.Collections.Generic;
using System.IO;

namespace Host
{
	static class Program
	{
		static int Main(string[] args)
		{
			string scene = "loading", input = null, save = "save";
			int seed = 0;
			// Arguments are read as flag-value pairs. A repeated flag keeps its last value, and an
			// odd trailing argument is skipped without error.
			for (int i = 0; i + 1 < args.Length; i += 2)
				switch (args[i])
				{
					case "--scene": scene = args[i + 1]; break;
					case "--input": input = args[i + 1]; break;
					case "--save": save = args[i + 1]; break;
					case "--seed": seed = int.Parse(args[i + 1]); break;
					// Any other flag, including a value out of place, ends the run with the usage
					// line and exit code 2.
					default: Console.Error.WriteLine("usage: host [--scene NAME] [--input FILE] [--save DIR] [--seed N]"); return 2;
				}
			IEnumerable<string> lines = input == null ? null : File.ReadAllLines(input);
			new Runner(Console.Out).Run(lines, save, scene, seed);
			return 0;
		}
	}
}
