// Stand-in for the Unity engine's API (Unity is not on this machine): the OnGUI pass of each frame and the host's
// clicks on IMGUI controls. Each script with OnGUI gets a Layout event before each other event: the mouse press or
// release of a host click (front scripts first), then Repaint (back scripts first), which records what is shown.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	static partial class PlayerLoop
	{
		static bool guiPressed;
		static Vector2 guiMouse;

		static partial void GuiPass()
		{
			List<MonoBehaviour> scripts = Scripts().Where(mb => Messages.Has(mb, "OnGUI")).ToList();
			int Depth(MonoBehaviour mb) { return GUIState.depths.TryGetValue(mb, out int d) ? d : 0; }
			EventType? click = GuiClick();
			if (click != null)
			{
				foreach (MonoBehaviour mb in scripts.OrderBy(Depth).ToArray())
					if (GuiEvent(mb, click.Value))
						break;
				if (click == EventType.MouseUp)
					GUIState.ReleaseHot();
			}
			GUIState.drawing = new List<GUIState.Shown>();
			foreach (MonoBehaviour mb in scripts.OrderByDescending(Depth).ToArray())
				GuiEvent(mb, EventType.Repaint);
			GUIState.shown = GUIState.drawing;
			Event.current = null;
		}

		// Before the input of the first frame of a host click, the mouse is pressed on the control of
		// that name shown by the last Repaint; before the second frame's, it is released, so scripts
		// that read Input see the press and the release in the frames of the GUI's events.
		static partial void ClickInput()
		{
			if (Host.pendingClick == null || !(Host.clickReleasing ? guiPressed : !Host.clickTaken))
				return;
			if (Host.clickReleasing)
			{
				HostInput.mouseButtons[0] = false;
				return;
			}
			string name = Host.pendingClick;
			GUIState.Shown target = GUIState.shown.FirstOrDefault(s => s.control && (s.text == name || s.image == name))
				?? GUIState.shown.FirstOrDefault(s => s.text == name || s.image == name);
			if (target == null)
				return;
			guiPressed = true;
			guiMouse = target.rect.center;
			HostInput.mousePosition = new Vector3(guiMouse.x, Screen.height - guiMouse.y, 0);
			HostInput.mouseButtons[0] = true;
		}

		static EventType? GuiClick()
		{
			if (Host.pendingClick == null || !guiPressed)
				return null;
			if (!Host.clickReleasing)
				return EventType.MouseDown;
			guiPressed = false;
			return EventType.MouseUp;
		}

		// Calls the script's OnGUI with Layout, then with the event; true when a control used it.
		static bool GuiEvent(MonoBehaviour mb, EventType type)
		{
			foreach (EventType t in new[] { EventType.Layout, type })
			{
				if (!mb.isActiveAndEnabled || !mb.started || mb.destroyed)
					return false;
				var e = new Event { type = t, screenMouse = guiMouse };
				Event.current = e;
				GUI.skin = null;
				GUI.depth = GUIState.depths.TryGetValue(mb, out int d) ? d : 0;
				GUIState.BeginScript(mb);
				GUILayoutUtility.BeginScript();
				Messages.Call(mb, "OnGUI", null);
				GUIState.depths[mb] = GUI.depth;
				if (t == EventType.Layout)
					GUILayoutUtility.EndLayout();
				else
					return e.type == EventType.Used;
			}
			return false;
		}

		static partial void ResetGui()
		{
			GUIState.Reset();
			GUI.Reset();
			guiPressed = false;
			Event.current = null;
		}
	}

	public static partial class Host
	{
		static partial void AddGuiTexts(List<string> texts)
		{
			texts.AddRange(GUIState.shown.Select(s => s.line));
		}
	}
}
