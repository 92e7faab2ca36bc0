// Stand-in for the Unity engine's API (Unity is not on this machine): Selectable, a UI control the pointer can use.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		// A click (press and release) on the control.
		internal virtual void Press() { }
	}
}
