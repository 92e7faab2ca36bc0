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
	}
}
