// Stand-in for the Unity engine: the frame's time, a fixed frame of 1/60 s scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine.time; } }

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = value; }
		}
	}
}
