// Stand-in for the Unity engine's API (Unity is not on this machine): Gyroscope, whose attitude the host sets.
namespace UnityEngine
{
	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get { return HostInput.gyroAttitude; } }
	}
}
