// Stand-in for the Unity engine's API (Unity is not on this machine): HorizontalLayoutGroup.
namespace UnityEngine.UI
{
	public class HorizontalLayoutGroup : LayoutGroup
	{
	}
}
