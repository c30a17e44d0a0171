// Stand-in for Rewired's ReInput: this game's input actions and its two players, read from the
// keyboard through the engine stand-in's Input. Ready while an InputManager lives.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		// The actions of InputType's bindings, plus the two that LeaderboardsController reads. Declared
		// before players, whose key maps name them.
		public static MappingHelper mapping { get; } = new MappingHelper("Horizontal", "Vertical", "Jump", "Fire", "Special", "AimLock", "PreviousWeapon", "NextWeapon", "Confirm", "Cancel", "PauseResume", "Left Arrow", "Right Arrow");

		// The keyboard defaults of InputType.cs; both players share one keyboard.
		public static PlayerHelper players { get; } = new PlayerHelper(
			new Player(0, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.UpArrow, KeyCode.C, KeyCode.X, KeyCode.S, KeyCode.Z, KeyCode.A, KeyCode.D),
			new Player(1, KeyCode.Keypad4, KeyCode.Keypad6, KeyCode.Keypad5, KeyCode.Keypad8, KeyCode.Comma, KeyCode.M, KeyCode.J, KeyCode.N, KeyCode.H, KeyCode.K));

		public static bool isReady { get { return InputManager.instance; } }

		public class MappingHelper
		{
			internal readonly List<InputAction> actions = new List<InputAction>();

			internal MappingHelper(params string[] actionNames)
			{
				for (int i = 0; i < actionNames.Length; i++)
				{
					actions.Add(new InputAction(i, actionNames[i]));
				}
			}

			public InputAction GetAction(string actionName)
			{
				return actions.Find(action => action.name == actionName);
			}
		}

		public class PlayerHelper
		{
			internal readonly Player[] all;

			internal PlayerHelper(params Player[] players)
			{
				all = players;
			}

			public Player GetPlayer(int playerId)
			{
				return all[playerId];
			}
		}
	}
}
