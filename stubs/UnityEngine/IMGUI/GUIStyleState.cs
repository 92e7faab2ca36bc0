// Stand-in for the Unity engine's API (Unity is not on this machine): GUIStyleState, how a style draws in one state.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}
}
