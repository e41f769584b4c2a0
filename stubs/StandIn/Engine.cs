// Stand-in engine: the Unity player loop at a fixed 60 frames a game second. It keeps the scene's
// objects, sends the messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable,
// OnDestroy; Start, before the physics step, also to what another's Start created), runs coroutines
// and Invoke timers, destroys at the end of the frame and loads the scene that SceneManager asked for
// from data/scenes/<name>.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public enum LoopPhase { FixedUpdate, Update, EndOfFrame }

	public sealed class Invocation
	{
		public readonly string method;
		public float time;
		public readonly float repeat;
		public Invocation(string method, float time, float repeat) { this.method = method; this.time = time; this.repeat = repeat; }
	}

	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static float fixedAccumulator;
		internal static bool building;

		public static string ActiveScene { get; private set; } = "";
		public static bool QuitRequested { get; internal set; }
		public static string ScenesFolder { get; set; } = "data/scenes";
		/// <summary>A scene that takes the place of the next one the game asks for (the host's first scene after game control).</summary>
		public static string SceneInstead { get; set; }
		/// <summary>Where Debug output and the loads go: the host prints them.</summary>
		public static Action<LogType, string> Log = (type, message) => Console.WriteLine(message);
		/// <summary>Raised once a frame after FixedUpdate, for the physics stand-in.</summary>
		public static event Action PhysicsStep;

		/// <summary>Forgets every object and timer: a fresh player with its save folder.</summary>
		public static void Reset(string saveFolder, int seed)
		{
			objects.Clear(); pendingDestroy.Clear(); pendingScene = null; pendingOperation = null; SceneInstead = null;
			fixedAccumulator = 0f; QuitRequested = false; ActiveScene = ""; PhysicsStep = null;
			Time.time = Time.unscaledTime = Time.fixedTime = 0f; Time.frameCount = 0; Time.timeScale = 1f;
			Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Application.persistentDataPath = saveFolder;
			PlayerPrefs.Unload();
			InputState.Reset();
			UnityEngine.Random.InitState(seed);
			Steamworks.SteamAPI.Reset();
			if (statics == null)
			{
				statics = new List<(FieldInfo, object)>();
				foreach (Type t in GameTypes().Where(t => !t.ContainsGenericParameters))
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) statics.Add((f, f.GetValue(null)));
			}
			// the game's statics start each run as a fresh player would have them (a class's own instance made anew)
			foreach (var (f, v) in statics) f.SetValue(null, v is Array a ? a.Clone() : v is Object ? null : v?.GetType() == f.DeclaringType ? Activator.CreateInstance(f.DeclaringType) : v);
		}
		static List<(FieldInfo, object)> statics;

		static Assembly gameAssembly;
		internal static Assembly GameAssembly => gameAssembly ??= Assembly.Load("Assembly-CSharp");
		static IEnumerable<Type> GameTypes() { try { return GameAssembly.GetTypes(); } catch (Exception) { return new Type[0]; } }
		internal static bool IsGameType(Type t) => t.Assembly == GameAssembly;
		public static Type FindType(string name) =>
			GameAssembly.GetType(name) ?? typeof(Engine).Assembly.GetType(name) ?? typeof(Engine).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);

		internal static void Register(GameObject go) { objects.Add(go); }
		public static List<GameObject> SceneObjects() => objects.Where(o => !o.destroyed).ToList();
		public static string PathOf(GameObject go) => go.transform.parent == null ? "/" + go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		internal static void Print(LogType type, string message) => Log(type, message);

		// ---- messages -------------------------------------------------------------------------
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		internal static void CallMessage(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				// This stub runs any message that returns IEnumerator as a coroutine. Unity does
				// this for Start but rejects Update, FixedUpdate and LateUpdate coroutines with an
				// error.
				if (r is IEnumerator e && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			CallMessage(mb, "Awake");
		}

		static void Activate(GameObject go)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (!go.activeInHierarchy || mb.destroyed) return;
				Awaken(mb);
				if (mb.enabledValue && go.activeInHierarchy) CallMessage(mb, "OnEnable");
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (!building && c is MonoBehaviour && c.gameObject.InScene && c.gameObject.activeInHierarchy)
			{
				var mb = (MonoBehaviour)c;
				Awaken(mb);
				if (mb.enabledValue && c.gameObject.activeInHierarchy) CallMessage(mb, "OnEnable");
			}
		}

		internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
		{
			if (building || !go.InScene) return;
			foreach (GameObject g in go.Descendants(true).ToList())
			{
				if (g.activeInHierarchy != nowActive) continue;
				if (nowActive) Activate(g);
				else
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
					{
						if (mb.enabledValue && mb.awoken) CallMessage(mb, "OnDisable");
						mb.StopAllCoroutines();
					}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (building || !(b is MonoBehaviour mb) || !b.gameObject.InScene || !b.gameObject.activeInHierarchy) return;
			if (b.enabledValue) { Awaken(mb); CallMessage(mb, "OnEnable"); }
			else if (mb.awoken) CallMessage(mb, "OnDisable");
		}

		/// <summary>Awake and OnEnable for a newly built scene or clone, object by object.</summary>
		internal static void Awaken(IEnumerable<GameObject> built)
		{
			foreach (GameObject go in built.ToList())
				if (go.activeInHierarchy && !go.destroyed) Activate(go);
		}

		// ---- destroy --------------------------------------------------------------------------
		internal static void ScheduleDestroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + t));

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy && go.InScene;
				foreach (Component c in go.components.ToList()) Detach(c, active);
				go.transform.parentValue?.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform is silently ignored in this stub; Unity refuses it too
				// but logs an error.
				if (c is Transform) return;
				Detach(c, c.gameObject.activeInHierarchy && c.gameObject.InScene);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Detach(Component c, bool active)
		{
			if (c is MonoBehaviour mb)
			{
				if (active && mb.enabledValue && mb.awoken) CallMessage(mb, "OnDisable");
				if (mb.awoken) CallMessage(mb, "OnDestroy");
				mb.StopAllCoroutines();
				mb.CancelInvoke();
			}
			c.destroyed = true;
		}

		// ---- scenes ---------------------------------------------------------------------------
		internal static AsyncOperation RequestScene(string name)
		{
			if (!File.Exists(Path.Combine(ScenesFolder, name + ".json")))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			pendingScene = name;
			pendingOperation = new AsyncOperation { progress = 0.9f };
			return pendingOperation;
		}

		/// <summary>Loads a scene now: what was not kept by DontDestroyOnLoad goes, the scene's objects come.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in SceneObjects().Where(o => o.transform.parent == null && !o.dontDestroy)) DestroyNow(go);
			pendingDestroy.RemoveAll(p => p.obj.destroyed);
			ActiveScene = name;
			Log(LogType.Log, "[scene] " + name);
			List<GameObject> built = SceneData.Build(Path.Combine(ScenesFolder, name + ".json"));
			Awaken(built);
		}

		// ---- the player loop ------------------------------------------------------------------
		static List<MonoBehaviour> Running() =>
			objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
				.Where(mb => mb.enabledValue && !mb.destroyed).ToList();

		static void Call(string message)
		{
			foreach (MonoBehaviour mb in Running())
				if (mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) CallMessage(mb, message);
		}

		static void RunCoroutines(LoopPhase phase)
		{
			foreach (GameObject go in objects.ToList())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
					foreach (Coroutine co in mb.coroutines.ToList())
						if (!co.done && co.Ready(phase)) co.Step();
		}

		static void RunInvokes()
		{
			foreach (MonoBehaviour mb in Running())
				foreach (Invocation inv in mb.invocations.ToList())
				{
					if (Time.time < inv.time || !mb.invocations.Contains(inv)) continue;
					if (inv.repeat > 0f) inv.time += inv.repeat; else mb.invocations.Remove(inv);
					CallMessage(mb, inv.method);
				}
		}

		/// <summary>One frame of the player: 1/60 of a game second.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			// Every frame advances unscaled time by exactly Time.FrameTime, whatever the wall
			// clock does; in Unity, unscaledDeltaTime is the measured frame time.
			Time.unscaledDeltaTime = Time.FrameTime;
			Time.unscaledTime += Time.FrameTime;
			Time.deltaTime = Time.FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;

			for (List<MonoBehaviour> pending; (pending = Running().Where(mb => !mb.started && mb.awoken).ToList()).Count > 0; )
				foreach (MonoBehaviour mb in pending)
					if (!mb.started && mb.enabledValue && mb.gameObject.activeInHierarchy) { mb.started = true; CallMessage(mb, "Start"); }

			fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Call("FixedUpdate");
				PhysicsStep?.Invoke();
				RunCoroutines(LoopPhase.FixedUpdate);
			}

			Call("Update");
			RunInvokes();
			RunCoroutines(LoopPhase.Update);
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToList()) c.EngineFrame();
			Call("LateUpdate");
			RunCoroutines(LoopPhase.EndOfFrame);

			foreach (var p in pendingDestroy.Where(p => p.at <= Time.time).ToList())
			{
				pendingDestroy.Remove(p);
				DestroyNow(p.obj);
			}
			if (pendingScene != null && !QuitRequested)
			{
				// SceneInstead replaces the requested scene once and is then cleared; Unity's
				// SceneManager always loads the scene that was asked for.
				string name = SceneInstead ?? pendingScene; AsyncOperation op = pendingOperation;
				SceneInstead = null;
				pendingScene = null; pendingOperation = null;
				// A requested scene loads completely at the end of the frame that asked for it,
				// async or not; in Unity, LoadSceneAsync finishes over later frames.
				LoadScene(name);
				op.Complete();
			}
			InputState.EndFrame();
		}
	}
}
