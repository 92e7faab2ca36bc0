// Stand-in for the Unity engine's API (Unity is not on this machine): GUILayoutOption, a fixed width or height for GUILayout.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly bool isHeight;
		internal readonly float value;

		internal GUILayoutOption(bool isHeight, float value)
		{
			this.isHeight = isHeight;
			this.value = value;
		}
	}
}
