// Stand-in for the Unity engine: the keyboard state that the host sets through Engine.SetKey.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

		public static bool anyKey { get { return held.Count > 0; } }

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return released.Contains(key);
		}

		// The arrow keys give the two axes; no joystick is attached, so its axes stay at rest.
		public static float GetAxisRaw(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal":
					return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
				case "Vertical":
					return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
				default:
					return 0f;
			}
		}

		internal static void EndFrame()
		{
			pressed.Clear();
			released.Clear();
		}
	}
}
