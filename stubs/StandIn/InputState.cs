// Stand-in engine: the one input state that the host sets each frame and that
// UnityEngine.Input and the Rewired stand-in read.
using System;
using System.Collections.Generic;

namespace StandIn
{
	public static class InputState
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> down = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly bool[] mouseDown = new bool[3];

		public static float MouseX, MouseY, MouseWheel;
		/// <summary>Name of the plugged-in joystick, or null when none.</summary>
		public static string GamepadName;
		/// <summary>Raised when the host types a Twitch chat line (user, message).</summary>
		public static event Action<string, string> ChatReceived;

		public static bool GetButton(string action) => held.Contains(action) || down.Contains(action);
		public static bool GetButtonDown(string action) => down.Contains(action);
		public static float GetAxis(string action) => axes.TryGetValue(action, out float v) ? v : (GetButton(action) ? 1f : 0f);
		public static bool AnyButton => held.Count > 0 || down.Count > 0 || mouseDown[0] || mouseDown[1];
		public static bool GetMouseButtonDown(int b) => mouseDown[b];

		public static void Press(string action) { down.Add(action); }
		public static void Hold(string action) { held.Add(action); down.Add(action); }
		public static void Release(string action) { held.Remove(action); }
		public static void SetAxis(string action, float value) { if (value == 0f) axes.Remove(action); else axes[action] = value; }
		public static void Click(int b) { mouseDown[b] = true; }
		public static void Chat(string user, string message) { ChatReceived?.Invoke(user, message); }

		/// <summary>Ends a frame: one-frame presses and clicks are over.</summary>
		public static void EndFrame()
		{
			down.Clear(); MouseWheel = 0f;
			for (int i = 0; i < 3; i++) mouseDown[i] = false;
		}

		public static void Reset()
		{
			held.Clear(); down.Clear(); axes.Clear(); MouseWheel = 0f; GamepadName = null; ChatReceived = null;
			for (int i = 0; i < 3; i++) mouseDown[i] = false;
		}
	}
}
