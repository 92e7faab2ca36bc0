// Stand-in for the Unity engine's API (Unity is not on this machine): RectTransformUtility. Without a camera (the
// screen overlay, the only use in the scripts) a world point is already in screen pixels.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return new Vector2(worldPoint.x, worldPoint.y);
		}
	}
}
