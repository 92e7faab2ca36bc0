// Stand-in for the Unity engine's API (Unity is not on this machine): ScrollRect, which only holds its scrollbars.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public Scrollbar horizontalScrollbar { get; set; }
		public Scrollbar verticalScrollbar { get; set; }
	}
}
