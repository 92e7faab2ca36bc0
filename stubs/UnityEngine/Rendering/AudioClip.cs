// Stand-in for the Unity engine's API (Unity is not on this machine): AudioClip, a sound known by its name and length
// (the game's sounds are missing, so Resources.Load gives placeholder clips).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip() { }

		public float length { get; internal set; }
	}
}
