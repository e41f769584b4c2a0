// Stand-in for UnityEngine's static services: Time (60 frames a game second), Application
// (persistentDataPath is the host's save folder; Quit ends the run), PlayerPrefs (a file in the
// save folder), Input (the host's input state) and Debug (printed by the host).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameTime = 1f / 60f;
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = ".";
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static void Quit() { StandIn.Engine.QuitRequested = true; }
		/// <summary>
		/// The exit code is ignored here, unlike Unity, which passes it to the process.
		/// </summary>
		public static void Quit(int exitCode) => Quit();
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string Path => System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(Path))
					foreach (string line in File.ReadAllLines(Path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return values;
			}
		}
		/// <summary>Forgets what was read, so the next run reads the file of its own save folder.</summary>
		internal static void Unload() { values = null; }

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		/// <summary>
		/// Each SetInt or SetFloat rewrites the whole file at once, unlike Unity, which writes
		/// PlayerPrefs to disk on Save or when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(Path, Values.Select(kv => kv.Key + "\t" + kv.Value));
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition => new Vector3(StandIn.InputState.MouseX, StandIn.InputState.MouseY, 0f);
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" || axisName == "Mouse Wheel" ? StandIn.InputState.MouseWheel : StandIn.InputState.GetAxis(axisName);
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		public static bool GetMouseButtonDown(int button) => StandIn.InputState.GetMouseButtonDown(button);
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) => StandIn.Engine.Print(LogType.Log, Convert.ToString(message, CultureInfo.InvariantCulture));
		public static void Log(object message, Object context) => Log(message);
		public static void LogError(object message) => StandIn.Engine.Print(LogType.Error, Convert.ToString(message, CultureInfo.InvariantCulture));
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception exception) => StandIn.Engine.Print(LogType.Exception, exception.ToString());
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		internal void Complete() { progress = 1f; isDone = true; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = StandIn.Engine.ActiveScene };
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		/// <summary>
		/// The mode is not passed on, so an Additive load is requested in the same way as a Single
		/// one, unlike Unity, which keeps the open scenes for Additive.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => StandIn.Engine.RequestScene(sceneName);
		/// <summary>
		/// The build index is passed on as its digits, as if it were a scene name, unlike Unity,
		/// which loads the scene at that index in the build list.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => StandIn.Engine.RequestScene(sceneBuildIndex.ToString());
	}
}
