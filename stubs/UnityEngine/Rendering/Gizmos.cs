// Stand-in for the Unity engine's API (Unity is not on this machine): Gizmos, the editor's scene-view drawing (never drawn
// in a player).
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}
}
