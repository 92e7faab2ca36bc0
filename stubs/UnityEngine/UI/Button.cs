// Stand-in for the Unity engine's API (Unity is not on this machine): Button, whose click invokes onClick.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		public UnityEvent onClick { get; set; } = new UnityEvent();

		internal override void Press() { onClick.Invoke(); }
	}
}
