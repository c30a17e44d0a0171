// Stand-in for Rewired's Input Manager: while one lives, ReInput is ready; it outlasts scene loads.
using UnityEngine;

namespace Rewired
{
	public class InputManager : MonoBehaviour
	{
		internal static InputManager instance;

		void Awake()
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
}
