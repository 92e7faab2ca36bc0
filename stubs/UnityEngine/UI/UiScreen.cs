// Stand-in for the Unity engine's API (Unity is not on this machine): what the UI canvases show and where.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	static class UiScreen
	{
		// The enabled UI components under enabled canvases, in drawing order (what comes later lies on top).
		public static List<Behaviour> Shown()
		{
			var shown = new List<Behaviour>();
			foreach (GameObject go in PlayerLoop.LiveObjects())
				if (go.transform.parent == null)
					Collect(go.transform, null, shown);
			return shown;
		}

		static void Collect(Transform t, Canvas root, List<Behaviour> shown)
		{
			if (!t.gameObject.activeSelf)
				return;
			var canvas = t.GetComponent<Canvas>();
			if (canvas != null)
			{
				if (!canvas.enabled)
					return;
				root ??= canvas;
			}
			if (root != null)
				foreach (Component c in t.gameObject.components)
					if (c is UIBehaviour b && b.enabled && !b.destroyed)
						shown.Add(b);
			foreach (Transform child in t.children.ToArray())
				Collect(child, root, shown);
		}

		// The top graphic of a screen canvas under a screen point.
		public static Graphic GraphicAt(Vector2 point)
		{
			Graphic top = null;
			var corners = new Vector3[4];
			foreach (Behaviour b in Shown())
				if (b is Graphic g && g.transform is RectTransform rt && OnScreen(g))
				{
					rt.GetWorldCorners(corners);
					if (point.x >= Mathf.Min(corners[0].x, corners[2].x) && point.x <= Mathf.Max(corners[0].x, corners[2].x) &&
						point.y >= Mathf.Min(corners[0].y, corners[2].y) && point.y <= Mathf.Max(corners[0].y, corners[2].y))
						top = g;
				}
			return top;
		}

		static bool OnScreen(Component c)
		{
			Canvas[] canvases = c.GetComponentsInParent<Canvas>();
			return canvases[canvases.Length - 1].renderMode != RenderMode.WorldSpace;
		}
	}
}
