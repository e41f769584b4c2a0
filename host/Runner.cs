// The start: does the Unity player's part. It loads the first scene, runs frames at 60 a game
// second while it plays the input file's commands, and prints the loads, Debug output,
// exceptions and, at the end, the screen. The tests call it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;

namespace Host
{
	public sealed class Runner
	{
		/// <summary>Seconds the game runs when there is no input file.</summary>
		public const float DefaultRun = 15f;

		readonly TextWriter output;
		public Runner(TextWriter output) { this.output = output; }

		/// <summary>Plays the input's commands from the first scene on; returns false when the game quit.</summary>
		public bool Run(IEnumerable<string> input, string saveFolder, string scene = "loading", int seed = 0)
		{
			Directory.CreateDirectory(saveFolder);
			Engine.ScenesFolder = ScenesFolder();
			Engine.Log = (type, message) => output.WriteLine(type == LogType.Log ? message : "[" + type.ToString().ToLowerInvariant() + "] " + message);
			Engine.Reset(Path.GetFullPath(saveFolder), seed);
			// another first scene takes the place of the one that the game control scene asks for in its first frame;
			// the game control scene, or a variant of it (another build's), starts as loading would have started it
			if (scene != "loading" && !scene.StartsWith("game control")) { Engine.LoadScene("game control"); Engine.SceneInstead = scene; Engine.Frame(); }
			else Engine.LoadScene(scene);
			foreach (string raw in input ?? new[] { "wait " + DefaultRun.ToString(CultureInfo.InvariantCulture) })
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				if (!Command(line) || Engine.QuitRequested) break;
			}
			if (!Engine.QuitRequested) Engine.Frame();
			else output.WriteLine("[quit]");
			PrintScreen();
			return !Engine.QuitRequested;
		}

		static string ScenesFolder()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "data", "scenes"))) return Path.Combine(d.FullName, "data", "scenes");
			throw new DirectoryNotFoundException("data/scenes not found");
		}

		/// <summary>One line of the input file; false for quit.</summary>
		bool Command(string line)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring(w[0].Length).Trim();
			switch (w[0])
			{
				case "wait":
					int frames = Math.Max(1, (int)Math.Round(Number(w[1]) * 60f));
					for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
					return true;
				case "p2": InputState.Player = 1; Command(rest); InputState.Player = 0; return true;
				case "press": InputState.Press(rest); return true;
				case "hold": InputState.Hold(rest); return true;
				case "release": InputState.Release(rest); return true;
				case "axis":
					int cut = rest.LastIndexOf(' ');
					InputState.SetAxis(rest.Substring(0, cut), Number(rest.Substring(cut + 1)));
					return true;
				case "mouse": InputState.MouseX = Number(w[1]); InputState.MouseY = Number(w[2]); return true;
				case "click": InputState.Click((int)Number(w[1])); return true;
				case "wheel": InputState.MouseWheel = Number(w[1]); return true;
				case "chat": InputState.Chat(w[1], rest.Substring(w[1].Length).Trim()); return true;
				case "gamepad": InputState.GamepadName[InputState.Player] = rest == "none" ? null : rest; return true;
				case "call": Call(w[1], w.Length > 2 ? rest.Substring(w[1].Length).Trim() : null); return true;
				case "quit": return false;
				default: output.WriteLine("[input] unknown command: " + line); return true;
			}
		}

		static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		/// <summary>What a scene's UI button would call: a public method of the component of that type, on the object named
		/// (NAME#N the Nth, from 0, of those so named) or else the first active one; public fields on the way are followed.</summary>
		void Call(string target, string arg)
		{
			int slash = target.LastIndexOf('/');
			string[] names = target.Substring(slash + 1).Split('.');
			Type type = Engine.FindType(names[0]);
			string[] node = slash < 0 ? null : target.Substring(0, slash).Split('#');
			GameObject go = node == null ? null : Engine.SceneObjects().Where(o => o.activeInHierarchy && o.name == node[0])
				.ElementAtOrDefault(node.Length > 1 ? int.Parse(node[1]) : 0);
			object obj = type == null ? null : node == null ? UnityEngine.Object.FindObjectOfType(type) : go?.GetComponent(type);
			foreach (string field in names.Skip(1).SkipLast(1)) obj = obj?.GetType().GetField(field)?.GetValue(obj);
			MethodInfo m = obj?.GetType().GetMethods().FirstOrDefault(x => x.Name == names[^1] && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) { output.WriteLine("[input] nothing to call: " + target); return; }
			object[] args = arg == null ? null : new[] { ConvertArg(arg, m.GetParameters()[0].ParameterType) };
			try { m.Invoke(obj, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		static object ConvertArg(string arg, Type t) =>
			t.IsEnum ? Enum.Parse(t, arg) : t == typeof(string) ? arg : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);

		/// <summary>The screen at the end: the active scene and the text of each active text component.</summary>
		void PrintScreen()
		{
			output.WriteLine("[screen] " + Engine.ActiveScene);
			foreach (GameObject go in Engine.SceneObjects().Where(o => o.activeInHierarchy))
				foreach (Component c in go.GetComponents<Component>())
				{
					if (c is Behaviour b && !b.enabled) continue;
					PropertyInfo p = c.GetType().GetProperty("text", typeof(string));
					string text = p == null || !(c is TMPro.TMP_Text || c is UnityEngine.UI.Text) ? null : (string)p.GetValue(c);
					if (!string.IsNullOrWhiteSpace(text)) output.WriteLine("  " + go.name + ": " + text.Replace("\n", " | "));
				}
		}
	}
}
