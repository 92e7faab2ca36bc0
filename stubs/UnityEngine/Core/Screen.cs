// Stand-in for the Unity engine's API (Unity is not on this machine): Screen, whose size and dpi the host sets.
namespace UnityEngine
{
	public static partial class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static float dpi { get; internal set; } = 160f;
	}

	public static partial class Host
	{
		public static void SetScreen(int width, int height, float dpi)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}
	}
}
