// Stand-in for the Unity engine: float maths as Unity's Mathf gives it.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Covers only part of Unity's Mathf: functions such as Clamp, Lerp and Floor are absent here.
	/// </summary>
	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Rad2Deg = 180f / MathF.PI;
		public const float Deg2Rad = MathF.PI / 180f;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Pow(float f, float p) { return MathF.Pow(f, p); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }

		// 1 for zero and positive values.
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		// Halves go to the even number.
		public static int RoundToInt(float f) { return (int)MathF.Round(f); }

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
			{
				return target;
			}
			return current + Sign(target - current) * maxDelta;
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			Vector3 velocity = new Vector3(currentVelocity, 0f, 0f);
			float result = Vector3.SmoothDamp(new Vector3(current, 0f, 0f), new Vector3(target, 0f, 0f), ref velocity, smoothTime).x;
			currentVelocity = velocity.x;
			return result;
		}
	}
}
