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
		static readonly HashSet<string> up = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

		public static float MouseX, MouseY, MouseWheel;
		/// <summary>Name of the plugged-in joystick, or null when none.</summary>
		public static string GamepadName;
		/// <summary>Raised when the host types a Twitch chat line (user, message).</summary>
		public static event Action<string, string> ChatReceived;
		/// <summary>Frame number of the last player input (press, axis, mouse, chat).</summary>
		public static int LastInputFrame;

		public static bool GetButton(string action) => held.Contains(action) || down.Contains(action);
		public static bool GetButtonDown(string action) => down.Contains(action);
		public static bool GetButtonUp(string action) => up.Contains(action);
		public static float GetAxis(string action) => axes.TryGetValue(action, out float v) ? v : (GetButton(action) ? 1f : 0f);
		public static bool AnyButton => held.Count > 0 || down.Count > 0 || mouseHeld[0] || mouseHeld[1] || mouseDown[0] || mouseDown[1];
		public static bool GetMouseButton(int b) => mouseHeld[b] || mouseDown[b];
		public static bool GetMouseButtonDown(int b) => mouseDown[b];
		public static bool GetMouseButtonUp(int b) => mouseUp[b];

		public static void Press(string action) { down.Add(action); }
		public static void Hold(string action) { held.Add(action); down.Add(action); }
		public static void Release(string action) { if (held.Remove(action)) up.Add(action); }
		public static void SetAxis(string action, float value) { if (value == 0f) axes.Remove(action); else axes[action] = value; }
		public static void Click(int b) { mouseDown[b] = true; mouseUp[b] = true; }
		public static void Chat(string user, string message) { ChatReceived?.Invoke(user, message); }

		/// <summary>Ends a frame: one-frame presses and clicks are over.</summary>
		public static void EndFrame()
		{
			down.Clear(); up.Clear(); MouseWheel = 0f;
			for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
		}

		public static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); axes.Clear(); MouseWheel = 0f; GamepadName = null; ChatReceived = null;
			for (int i = 0; i < 3; i++) { mouseHeld[i] = mouseDown[i] = mouseUp[i] = false; }
		}
	}
}
