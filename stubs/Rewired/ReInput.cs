// Stand-in for Rewired's ReInput and Player: each player reads its own buttons, axes and
// joystick (the gamepad plugged in for it) by action name from StandIn.InputState, by its id.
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

		public bool GetButton(string actionName) => InputState.GetButton(actionName, id);
		public bool GetButtonDown(string actionName) => InputState.GetButtonDown(actionName, id);
		public bool GetNegativeButtonDown(string actionName) => InputState.GetButtonDown(actionName, id) && InputState.GetAxis(actionName, id) < 0f;
		public bool GetAnyButtonDown() => InputState.AnyButton(id);
		public float GetAxis(string actionName) => InputState.GetAxis(actionName, id);
		public float GetAxisRaw(string actionName) => InputState.GetAxis(actionName, id);

		public sealed class ControllerHelper
		{
			readonly Player player;
			public readonly MapHelper maps = new MapHelper();

			internal ControllerHelper(Player player) { this.player = player; }

			public IList<Joystick> Joysticks =>
				InputState.GamepadName[player.id] != null ? new[] { new Joystick(InputState.GamepadName[player.id]) } : new Joystick[0];

			public sealed class MapHelper
			{
				// No per-controller maps here: the host's input names the player it is for.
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
