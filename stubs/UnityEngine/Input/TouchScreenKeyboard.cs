// Stand-in for the Unity engine's API (Unity is not on this machine): TouchScreenKeyboard, the on-screen keyboard,
// which never opens here; it only keeps whether it is shown.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		public bool active { get; set; }
	}
}
