// Stand-in for the Unity engine's API (Unity is not on this machine): Cursor, which only keeps its settings.
namespace UnityEngine
{
	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}
}
