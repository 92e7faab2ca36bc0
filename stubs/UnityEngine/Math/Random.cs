// Stand-in for the Unity engine's API (Unity is not on this machine): Random.
namespace UnityEngine
{
	/// <summary>Engine-wide pseudo-random numbers from one seedable System.Random.</summary>
	public static class Random
	{
		private static System.Random s_Rng = new System.Random();

		/// <summary>Restarts the sequence; the same seed gives the same sequence.</summary>
		public static void InitState(int seed) { s_Rng = new System.Random(seed); }

		/// <summary>Uniform in 0..1, both ends included.</summary>
		public static float value { get { return s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); } }

		/// <summary>Uniform in min..max, both ends included.</summary>
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		/// <summary>min inclusive, max exclusive; returns min when they are equal. With max &lt; min the result lies in (max, min].</summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive) return s_Rng.Next(minInclusive, maxExclusive);
			if (minInclusive == maxExclusive) return minInclusive;
			return minInclusive - s_Rng.Next(0, minInclusive - maxExclusive);
		}

		/// <summary>Uniform point in the ball of radius 1.</summary>
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Symmetric(), Symmetric(), Symmetric());
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}

		/// <summary>Uniform point on the sphere of radius 1.</summary>
		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Symmetric(), Symmetric(), Symmetric());
					float sqr = p.sqrMagnitude;
					if (sqr > 1e-4f && sqr <= 1f) return p / System.MathF.Sqrt(sqr);
				}
			}
		}

		/// <summary>Uniformly distributed rotation.</summary>
		public static Quaternion rotation
		{
			get
			{
				// Uniform point on the 3-sphere (unit quaternions).
				while (true)
				{
					Quaternion q = new Quaternion(Symmetric(), Symmetric(), Symmetric(), Symmetric());
					float sqr = Quaternion.Dot(q, q);
					if (sqr > 1e-4f && sqr <= 1f) return Quaternion.Normalize(q);
				}
			}
		}

		private static float Symmetric() { return (float)(s_Rng.NextDouble() * 2.0 - 1.0); }
	}
}
