// Stand-in for the Unity engine: random numbers, backed by System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random random = new System.Random();

		// Engine.Reset starts the numbers over, so a run from a reset repeats itself.
		internal static void Restart()
		{
			random = new System.Random(0);
		}

		// 0 to 1, both included.
		public static float value { get { return random.Next(0x1000001) / (float)0x1000000; } }

		// min to max, both included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max left out; min when the range is empty.
		public static int Range(int min, int max)
		{
			return min < max ? random.Next(min, max) : min;
		}
	}
}
