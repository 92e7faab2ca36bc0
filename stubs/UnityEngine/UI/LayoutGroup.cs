// Stand-in for the Unity engine's API (Unity is not on this machine): LayoutGroup, which holds its settings (no layout is done).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
	}
}
