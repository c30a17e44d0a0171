// Stand-in for Rewired's controllers: the keyboard, and the joystick type that no device fills here.
using System;

namespace Rewired
{
	public enum ControllerType
	{
		Keyboard,
		Joystick
	}

	public class Controller
	{
		public ControllerType type { get; protected set; }
	}

	public class Keyboard : Controller
	{
		internal Keyboard()
		{
			type = ControllerType.Keyboard;
		}
	}

	public class Joystick : Controller
	{
		public Guid hardwareTypeGuid { get; private set; }

		internal Joystick()
		{
			type = ControllerType.Joystick;
		}
	}
}
