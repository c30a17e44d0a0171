// Stand-in for Rewired's Player: one player's actions, read from the keys bound to them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public class Player
	{
		public int id { get; private set; }
		public ControllerHelper controllers { get; private set; }

		internal readonly List<ActionElementMap> keyboardMaps = new List<ActionElementMap>();

		internal Player(int id, KeyCode left, KeyCode right, KeyCode down, KeyCode up, KeyCode jump, KeyCode fire, KeyCode special, KeyCode aimLock, KeyCode previousWeapon, KeyCode nextWeapon)
		{
			this.id = id;
			controllers = new ControllerHelper(this);

			Map("Horizontal", left, AxisRange.Negative);
			Map("Horizontal", right, AxisRange.Positive);
			Map("Vertical", down, AxisRange.Negative);
			Map("Vertical", up, AxisRange.Positive);
			Map("Jump", jump);
			Map("Fire", fire);
			Map("Special", special);
			Map("AimLock", aimLock);
			Map("PreviousWeapon", previousWeapon);
			Map("NextWeapon", nextWeapon);
			// As in InputType's defaults, Confirm shares Jump's key and Cancel shares Special's.
			Map("Confirm", jump);
			Map("Cancel", special);
			Map("Left Arrow", left);
			Map("Right Arrow", right);
		}

		void Map(string actionName, KeyCode keyCode, AxisRange axisRange = AxisRange.Full)
		{
			keyboardMaps.Add(new ActionElementMap(ReInput.mapping.GetAction(actionName).id, keyCode, axisRange));
		}

		List<ActionElementMap> MapsOf(string actionName)
		{
			InputAction action = ReInput.mapping.GetAction(actionName);
			return keyboardMaps.FindAll(map => action != null && map.actionId == action.id);
		}

		public bool GetButton(string actionName)
		{
			return GetAxisRaw(actionName) != 0f;
		}

		public bool GetButtonDown(string actionName)
		{
			return MapsOf(actionName).Exists(map => Input.GetKeyDown(map.keyCode));
		}

		public bool GetButtonUp(string actionName)
		{
			return MapsOf(actionName).Exists(map => Input.GetKeyUp(map.keyCode));
		}

		// Keys are digital, so the axis is -1, 0 or 1 at once, with no smoothing.
		public float GetAxis(string actionName)
		{
			return GetAxisRaw(actionName);
		}

		public float GetAxisRaw(string actionName)
		{
			int value = 0;
			foreach (ActionElementMap map in MapsOf(actionName))
			{
				if (Input.GetKey(map.keyCode))
				{
					value += map.axisRange == AxisRange.Negative ? -1 : 1;
				}
			}
			return Math.Sign(value);
		}

		public class ControllerHelper
		{
			internal ControllerHelper(Player player)
			{
				maps = new MapHelper(player);
			}

			public Keyboard Keyboard { get; } = new Keyboard();
			// No joystick is attached here.
			public IList<Joystick> Joysticks { get; } = new List<Joystick>();
			public int joystickCount { get { return Joysticks.Count; } }
			public MapHelper maps { get; private set; }

			// The keyboard is the only controller, so it is always the last active one.
			public Controller GetLastActiveController()
			{
				return Keyboard;
			}

			public class MapHelper
			{
				readonly Player player;

				internal MapHelper(Player player)
				{
					this.player = player;
				}

				// Every map is enabled, so skipDisabledMaps changes nothing.
				public ActionElementMap GetFirstElementMapWithAction(Controller controller, int actionId, bool skipDisabledMaps)
				{
					if (controller.type != ControllerType.Keyboard)
					{
						return null;
					}
					return player.keyboardMaps.Find(map => map.actionId == actionId);
				}
			}
		}
	}
}
