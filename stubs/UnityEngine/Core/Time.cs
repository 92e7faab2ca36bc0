// Stand-in for the Unity engine's API (Unity is not on this machine): simulated time; each frame advances by a fixed step.
namespace UnityEngine
{
	public static class Time
	{
		static float step = 1f / 30f;
		static float frameDeltaTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float fixedTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		// The host's frame step in seconds of real time.
		internal static float FrameStep { get { return step; } set { step = value; } }

		internal static void BeginFrame()
		{
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}

		internal static void BeginFixedStep()
		{
			frameDeltaTime = deltaTime;
			fixedTime += fixedDeltaTime;
			deltaTime = fixedDeltaTime;
		}

		internal static void EndFixedStep() { deltaTime = frameDeltaTime; }

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
