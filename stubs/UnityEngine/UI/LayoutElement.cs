// Stand-in for the Unity engine's API (Unity is not on this machine): LayoutElement, which holds its sizes (no layout is done).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		public float preferredHeight { get; set; } = -1f;
	}
}
