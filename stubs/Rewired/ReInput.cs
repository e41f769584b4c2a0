// Stand-in for Rewired's ReInput and Player: players read buttons and axes by action name
// from StandIn.InputState (both players read the same input); the one gamepad, when plugged in,
// is assigned to the first player, as Rewired's joystick auto-assignment does.
using System.Collections.Generic;
using StandIn;

namespace Rewired
{
	public static class ReInput
	{
		public static readonly PlayerHelper players = new PlayerHelper();

		public sealed class PlayerHelper
		{
			readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

			public Player GetPlayer(int playerId)
			{
				if (!byId.TryGetValue(playerId, out Player player))
				{
					player = new Player(playerId);
					byId[playerId] = player;
				}
				return player;
			}
		}
	}

	public class Player
	{
		readonly int id;
		public readonly ControllerHelper controllers;

		internal Player(int id)
		{
			this.id = id;
			controllers = new ControllerHelper(this);
		}

		public bool GetButton(string actionName) => InputState.GetButton(actionName);
		public bool GetButtonDown(string actionName) => InputState.GetButtonDown(actionName);
		public bool GetNegativeButtonDown(string actionName) => InputState.GetButtonDown(actionName) && InputState.GetAxis(actionName) < 0f;
		public bool GetAnyButtonDown() => InputState.AnyButton;
		public float GetAxis(string actionName) => InputState.GetAxis(actionName);
		public float GetAxisRaw(string actionName) => InputState.GetAxis(actionName);

		public sealed class ControllerHelper
		{
			readonly Player player;
			public readonly MapHelper maps = new MapHelper();

			internal ControllerHelper(Player player) { this.player = player; }

			public IList<Joystick> Joysticks =>
				player.id == 0 && InputState.GamepadName != null ? new[] { new Joystick(InputState.GamepadName) } : new Joystick[0];

			public sealed class MapHelper
			{
				// No per-controller maps here: every player reads the whole input state.
				public void SetMapsEnabled(bool state, ControllerType controllerType, int categoryId) { }
			}
		}
	}

	public class Joystick
	{
		public readonly string name;

		internal Joystick(string name) { this.name = name; }
	}

	public enum ControllerType
	{
		Mouse
	}

	public interface IControllerTemplate
	{
	}

	public interface IControllerTemplateAxis
	{
	}
}

namespace Rewired.Data.Mapping
{
	internal class NamespaceAnchor
	{
	}
}
