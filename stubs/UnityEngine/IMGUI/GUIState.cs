// Stand-in for the Unity engine's API (Unity is not on this machine): what IMGUI keeps between calls: the GUI groups
// (areas, scroll views) with their offset and visible part, the control holding the mouse, and what each Repaint
// showed (nothing is drawn; each label, box, button, slider and texture is recorded with its text or texture name).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	static class GUIState
	{
		public class Shown
		{
			public string line, text, image;
			public Rect rect;
			public bool control;
		}

		// What the last Repaint showed (kept for the host's next click), and what this one shows so far.
		public static List<Shown> shown = new List<Shown>();
		public static List<Shown> drawing = new List<Shown>();
		public static readonly Dictionary<MonoBehaviour, int> depths = new Dictionary<MonoBehaviour, int>();

		static readonly Stack<(Vector2, Rect)> groups = new Stack<(Vector2, Rect)>();
		static Vector2 origin;
		static Rect clip;
		static MonoBehaviour script, hotScript;
		static int controlCount, hotId;

		public static void BeginScript(MonoBehaviour mb)
		{
			script = mb;
			controlCount = 0;
			groups.Clear();
			origin = Vector2.zero;
			clip = new Rect(0, 0, Screen.width, Screen.height);
		}

		public static void PushGroup(Rect rect, Vector2 scroll)
		{
			groups.Push((origin, clip));
			Rect onScreen = new Rect(origin + rect.position, rect.size);
			clip = Intersect(clip, onScreen);
			origin = onScreen.position - scroll;
		}

		public static void PopGroup()
		{
			if (groups.Count > 0)
				(origin, clip) = groups.Pop();
		}

		static Rect Intersect(Rect a, Rect b)
		{
			float x = Mathf.Max(a.xMin, b.xMin), y = Mathf.Max(a.yMin, b.yMin);
			return Rect.MinMaxRect(x, y, Mathf.Max(x, Mathf.Min(a.xMax, b.xMax)), Mathf.Max(y, Mathf.Min(a.yMax, b.yMax)));
		}

		static Rect OnScreen(Rect rect) { return new Rect(origin + rect.position, rect.size); }

		static bool Hit(Rect rect)
		{
			Vector2 m = Event.current.screenMouse;
			return OnScreen(rect).Contains(m) && clip.Contains(m);
		}

		// A texture's name without its "@2x"-style scale suffix.
		public static string BaseName(Texture t) { return Regex.Replace(t.name, "@[0-9]+x$", ""); }

		public static void Record(string line, string text, string image, Rect rect, bool control)
		{
			if (Event.current.type != EventType.Repaint)
				return;
			Rect visible = Intersect(clip, OnScreen(rect));
			if (visible.width <= 0 || visible.height <= 0)
				return;
			if (drawing.Count > 0 && drawing[drawing.Count - 1].line == line && drawing[drawing.Count - 1].rect == visible)
				return;
			drawing.Add(new Shown { line = line, text = text, image = image, rect = visible, control = control });
		}

		// Records a drawn label, box, button or texture: by its text, else its image, else (boxes) its style's background.
		public static void Draw(string kind, Rect rect, GUIContent content, GUIStyle style, bool control)
		{
			if (Event.current.type != EventType.Repaint)
				return;
			string text = content.text ?? string.Empty;
			Texture image = content.image ? content.image : kind == "box" && style != null ? style.normal.background : null;
			string imageName = image ? BaseName(image) : null;
			if (text.Length == 0 && imageName == null && kind != "button")
				return;
			string line = kind == "button" ? "[button] " + (text.Length > 0 ? text : imageName) : text.Length > 0 ? kind + ": " + text : "[image] " + imageName;
			Record(line, text, imageName, rect, control);
		}

		static bool Hot(int id) { return hotScript == script && hotId == id && script != null; }

		// A press inside the control makes it hot; the release then ends the press.
		static int Press(Rect rect, out bool released)
		{
			int id = ++controlCount;
			Event e = Event.current;
			released = false;
			if (e.type == EventType.MouseDown && Hit(rect))
			{
				hotScript = script;
				hotId = id;
				Host.clickTaken = true;
				e.Use();
			}
			else if (e.type == EventType.MouseUp && Hot(id))
			{
				hotScript = null;
				released = true;
				e.Use();
			}
			return id;
		}

		public static bool Button(Rect rect, GUIContent content, GUIStyle style)
		{
			Press(rect, out bool released);
			Draw("button", rect, content, style, true);
			return released && Hit(rect);
		}

		public static float Slider(Rect rect, float value, float left, float right)
		{
			int id = Press(rect, out bool released);
			if (Hot(id) || released)
			{
				Rect r = OnScreen(rect);
				value = Mathf.Lerp(left, right, (Event.current.screenMouse.x - r.x) / r.width);
			}
			Record("[slider] " + value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), null, null, rect, true);
			return value;
		}

		public static void ReleaseHot() { hotScript = null; }

		public static void Reset()
		{
			shown = new List<Shown>();
			drawing = new List<Shown>();
			depths.Clear();
			hotScript = null;
		}
	}
}
