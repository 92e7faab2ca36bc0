// Stand-in for the Unity engine's API (Unity is not on this machine): EventSystem, and the pointer handling it does for
// the UI. The host clicks a Button or Toggle by its object's name (Host.Click); the mouse's left button or a finger
// also presses and releases the control under it, and drags a Scrollbar.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
		static Selectable clicked, pressed;
		static bool pointerWasDown;

		public static EventSystem current { get { return enabledSystems.Count > 0 ? enabledSystems[0] : null; } }

		internal override void OnEnableInternal() { enabledSystems.Add(this); }
		internal override void OnDisableInternal() { enabledSystems.Remove(this); }

		public bool IsPointerOverGameObject()
		{
			if (clicked != null || UiScreen.GraphicAt(HostInput.mousePosition) != null)
				return true;
			foreach (Vector2 finger in HostInput.fingers.Values)
				if (UiScreen.GraphicAt(finger) != null)
					return true;
			return false;
		}

		// Only a scene's enabled EventSystem takes UI input, as in Unity.
		internal static void Process()
		{
			clicked = null;
			if (current == null)
				return;
			if (Host.pendingClick != null)
			{
				// Another area (IMGUI) may have taken the press already.
				if (Host.clickTaken)
					return;
				foreach (Behaviour b in UiScreen.Shown())
					if ((b is Button || b is Toggle) && b.name == Host.pendingClick && ((Selectable)b).interactable)
					{
						clicked = (Selectable)b;
						break;
					}
				if (clicked != null && Host.clickReleasing)
				{
					Host.clickTaken = true;
					Press(clicked);
				}
				return;
			}
			bool down = HostInput.mouseButtons[0] || HostInput.fingers.Count > 0;
			Vector2 point = HostInput.mousePosition;
			foreach (Vector2 finger in HostInput.fingers.Values)
			{
				point = finger;
				break;
			}
			if (down && !pointerWasDown)
				pressed = ControlAt(point);
			if (down && pressed is Scrollbar bar && bar.IsActive())
				bar.DragTo(point);
			else if (!down && pointerWasDown && pressed != null && pressed == ControlAt(point))
				Press(pressed);
			pointerWasDown = down;
		}

		// A listener's exception is logged and the loop goes on, as in Unity.
		static void Press(Selectable control)
		{
			try
			{
				control.Press();
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
			}
		}

		// The control whose drawn part lies on top under the point.
		static Selectable ControlAt(Vector2 point)
		{
			Graphic g = UiScreen.GraphicAt(point);
			var control = g != null ? g.GetComponentInParent<Selectable>() : null;
			return control != null && control.interactable ? control : null;
		}

		internal static void Clear()
		{
			enabledSystems.Clear();
			clicked = pressed = null;
			pointerWasDown = false;
		}
	}
}
