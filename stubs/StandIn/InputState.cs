// Stand-in engine: the input state that the host sets each frame, kept per player (by Rewired
// player id: 0 is player 1, 1 is player 2), that the Rewired stand-in's players read; UnityEngine.Input
// reads player 1's and the one mouse.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
	public static class InputState
	{
		static readonly HashSet<(int, string)> held = new HashSet<(int, string)>();
		static readonly HashSet<(int, string)> down = new HashSet<(int, string)>();
		static readonly Dictionary<(int, string), float> axes = new Dictionary<(int, string), float>();
		static readonly bool[] mouseDown = new bool[3];

		public static float MouseX, MouseY, MouseWheel;
		/// <summary>The player whose buttons, axes and joystick the host's commands set: 0 unless a command names player 2.</summary>
		public static int Player;
		/// <summary>Name of each player's plugged-in joystick, or null when none.</summary>
		public static readonly string[] GamepadName = new string[2];
		/// <summary>Raised when the host types a Twitch chat line (user, message).</summary>
		public static event Action<string, string> ChatReceived;

		public static bool GetButton(string action, int player = 0) => held.Contains((player, action)) || down.Contains((player, action));
		public static bool GetButtonDown(string action, int player = 0) => down.Contains((player, action));
		public static float GetAxis(string action, int player = 0) => axes.TryGetValue((player, action), out float v) ? v : (GetButton(action, player) ? 1f : 0f);
		public static bool AnyButton(int player) => held.Concat(down).Any(k => k.Item1 == player) || mouseDown[0] || mouseDown[1];
		public static bool GetMouseButtonDown(int b) => mouseDown[b];

		public static void Press(string action) { down.Add((Player, action)); }
		public static void Hold(string action) { held.Add((Player, action)); down.Add((Player, action)); }
		public static void Release(string action) { held.Remove((Player, action)); }
		public static void SetAxis(string action, float value) { if (value == 0f) axes.Remove((Player, action)); else axes[(Player, action)] = value; }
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
			held.Clear(); down.Clear(); axes.Clear(); MouseWheel = 0f; Array.Clear(GamepadName); ChatReceived = null;
			for (int i = 0; i < 3; i++) mouseDown[i] = false;
		}
	}
}
