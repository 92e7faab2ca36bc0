// Stand-in for the Unity engine's API (Unity is not on this machine): GUILayoutUtility. The Layout event collects a
// script's layout entries (the screen's group, then one group per area); at its end they are laid out; each other
// event of that script walks them again in the same order and gets their rects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUILayoutUtility
	{
		static readonly Rect dummy = new Rect(0, 0, 1, 1);
		static readonly List<GUILayoutGroup> roots = new List<GUILayoutGroup>();
		static readonly Stack<GUILayoutGroup> open = new Stack<GUILayoutGroup>();
		static int nextRoot;
		static Rect lastRect = dummy;

		public static Rect GetLastRect() { return lastRect; }

		static bool Layouting { get { return Event.current.type == EventType.Layout; } }

		internal static void BeginScript()
		{
			if (Layouting)
			{
				roots.Clear();
				roots.Add(new GUILayoutGroup(true, null, null, new GUILayoutOption[0]) { rect = new Rect(0, 0, Screen.width, Screen.height) });
			}
			open.Clear();
			open.Push(roots.Count > 0 ? roots[0] : new GUILayoutGroup(true, null, null, new GUILayoutOption[0]));
			open.Peek().next = 0;
			nextRoot = 1;
			lastRect = dummy;
		}

		internal static void EndLayout()
		{
			foreach (GUILayoutGroup root in roots)
				root.Layout();
		}

		static GUILayoutEntry Next(GUILayoutEntry made)
		{
			GUILayoutGroup g = open.Peek();
			if (Layouting)
			{
				g.children.Add(made);
				return made;
			}
			// Once a control has used the event, what the script draws after it may differ from the layout.
			bool mismatch = g.next >= g.children.Count || g.children[g.next].GetType() != made.GetType();
			if (mismatch && Event.current.type == EventType.Used)
				return made;
			if (mismatch)
				throw new ArgumentException("Getting control " + g.next + "'s position in a group with only " + g.children.Count + " controls when doing " + Event.current.type);
			return g.children[g.next++];
		}

		// The rect of the next control (in its area's or scroll view's coordinates).
		internal static Rect GetRect(GUILayoutEntry made)
		{
			GUILayoutEntry e = Next(made);
			lastRect = Layouting ? dummy : e.rect;
			return lastRect;
		}

		internal static void Space(float pixels, bool flexible)
		{
			GetRect(new GUILayoutSpace(open.Peek().vertical, pixels, flexible));
		}

		internal static void BeginGroup(bool vertical, GUIContent content, GUIStyle style, GUILayoutOption[] options)
		{
			var g = (GUILayoutGroup)Next(new GUILayoutGroup(vertical, content, style, options));
			g.next = 0;
			open.Push(g);
			if (!Layouting && style != null)
				GUIState.Draw("box", g.rect, content ?? GUIContent.none, style, false);
		}

		internal static void EndGroup()
		{
			if (open.Count < 2 || open.Peek().owner != null)
				throw new InvalidOperationException("EndLayoutGroup: BeginLayoutGroup must be called first.");
			Rect r = open.Pop().rect;
			lastRect = Layouting ? dummy : r;
		}

		internal static void BeginArea(Rect screenRect, GUIStyle style)
		{
			GUILayoutGroup g;
			if (Layouting)
				roots.Add(g = new GUILayoutGroup(true, null, null, new GUILayoutOption[0]) { rect = new Rect(0, 0, screenRect.width, screenRect.height) });
			else if (nextRoot < roots.Count)
				g = roots[nextRoot++];
			else
				throw new ArgumentException("GUILayout: Mismatched LayoutGroup." + Event.current.type);
			g.next = 0;
			open.Push(g);
			GUIState.Draw("box", screenRect, GUIContent.none, style, false);
			GUIState.PushGroup(screenRect, Vector2.zero);
		}

		internal static void EndArea()
		{
			if (open.Count < 2 || open.Peek().owner != null)
				throw new InvalidOperationException("You are ending an area that was not begun with GUILayout.BeginArea.");
			open.Pop();
			GUIState.PopGroup();
		}

		internal static Vector2 BeginScrollView(Vector2 position, GUILayoutOption[] options)
		{
			var s = (GUIScrollEntry)Next(new GUIScrollEntry(options));
			s.inside.next = 0;
			open.Push(s.inside);
			if (!Layouting)
			{
				position.x = Mathf.Clamp(position.x, 0, Mathf.Max(s.inside.rect.width - s.rect.width, 0));
				position.y = Mathf.Clamp(position.y, 0, Mathf.Max(s.inside.rect.height - s.rect.height, 0));
			}
			GUIState.PushGroup(s.rect, position);
			return position;
		}

		internal static void EndScrollView()
		{
			if (open.Peek().owner == null)
				throw new InvalidOperationException("EndScrollView: BeginScrollView must be called first.");
			Rect r = open.Pop().owner.rect;
			lastRect = Layouting ? dummy : r;
			GUIState.PopGroup();
		}
	}
}
