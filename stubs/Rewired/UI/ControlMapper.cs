// Stand-in for Rewired's Control Mapper: a plain screen, printed as log lines, that lists each
// keyboard binding of players one and two. Up and Down pick one, Return binds the next key pressed
// to it, Escape closes the screen through its ControlMapperScreen.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
	public class ControlMapper : MonoBehaviour
	{
		public LanguageDataBase language;

		private readonly List<Player> entryPlayers = new List<Player>();
		private readonly List<ActionElementMap> entries = new List<ActionElementMap>();
		private int selectedEntry;
		private bool waitingForKey;

		void Start()
		{
			foreach (Player player in ReInput.players.all)
			{
				foreach (ActionElementMap map in player.keyboardMaps)
				{
					entryPlayers.Add(player);
					entries.Add(map);
				}
			}

			for (int i = 0; i < entries.Count; i++)
			{
				Debug.Log((i == selectedEntry ? "> " : "  ") + EntryText(i));
			}
		}

		void Update()
		{
			if (waitingForKey)
			{
				foreach (KeyCode keyCode in Enum.GetValues(typeof(KeyCode)))
				{
					if (Input.GetKeyDown(keyCode))
					{
						// Escape leaves the binding as it was.
						if (keyCode != KeyCode.Escape)
						{
							entries[selectedEntry].keyCode = keyCode;
						}
						waitingForKey = false;
						Debug.Log("> " + EntryText(selectedEntry));
						return;
					}
				}
			}
			else if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
			{
				selectedEntry = (selectedEntry + (Input.GetKeyDown(KeyCode.UpArrow) ? entries.Count - 1 : 1)) % entries.Count;
				Debug.Log("> " + EntryText(selectedEntry));
			}
			else if (Input.GetKeyDown(KeyCode.Return))
			{
				waitingForKey = true;
				Debug.Log("> " + EntryText(selectedEntry) + " : press a key");
			}
			else if (Input.GetKeyDown(KeyCode.Escape))
			{
				// The real screen's close event calls ControlMapperScreen.Destroy on this object.
				gameObject.SendMessage("Destroy", SendMessageOptions.DontRequireReceiver);
			}
		}

		// For example "Player 2 Horizontal -: Keypad4".
		string EntryText(int index)
		{
			ActionElementMap map = entries[index];
			string side = map.axisRange == AxisRange.Negative ? " -" : map.axisRange == AxisRange.Positive ? " +" : "";
			return "Player " + (entryPlayers[index].id + 1) + " " + ReInput.mapping.actions[map.actionId].name + side + ": " + map.keyCode;
		}
	}
}
