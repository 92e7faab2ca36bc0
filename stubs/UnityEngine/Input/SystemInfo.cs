// Stand-in for the Unity engine's API (Unity is not on this machine): SystemInfo; a phone without a gyroscope
// until the host gives it one (Host.SetGyro).
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static bool supportsGyroscope { get; internal set; }
	}
}
