// Stand-in for the Unity engine's API (Unity is not on this machine): Mathf.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Only part of Unity's Mathf is here: Cos, Sqrt, Pow, Atan2, Approximately and the other
	/// functions Unity also offers are absent, so code calling them does not build against this
	/// stub.
	/// </summary>
	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Epsilon = float.Epsilon;
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Abs(float f) { return Math.Abs(f); }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta) return target;
			return target > current ? current + maxDelta : current - maxDelta;
		}

		/// <summary>Shortest signed difference from current to target, in -180..180 degrees.</summary>
		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			if (delta > 180f) delta -= 360f;
			return delta;
		}

		public static float Repeat(float t, float length)
		{
			return Clamp(t - MathF.Floor(t / length) * length, 0f, length);
		}

		/// <summary>1 for zero and positive values, -1 for negative ones.</summary>
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Tan(float f) { return MathF.Tan(f); }
		public static float Floor(float f) { return MathF.Floor(f); }
		public static float Ceil(float f) { return MathF.Ceiling(f); }
		/// <summary>Rounds half to even, like System.Math.Round.</summary>
		public static float Round(float f) { return MathF.Round(f); }
		public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
		public static int CeilToInt(float f) { return (int)MathF.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)MathF.Round(f); }
	}
}
