// Stand-in for the Unity engine's API (Unity is not on this machine): the entries GUILayout lays out. The Layout event
// collects them; then widths are worked out (CalcWidth, SetHorizontal), then heights (CalcHeight, SetVertical), and the
// other events read the rects back in the same order.
using System.Collections.Generic;

namespace UnityEngine
{
	class GUILayoutEntry
	{
		// A flexible space's weight, so it takes nearly all the spare room from stretching controls (weight 1).
		public const float Flexible = 10000f;

		public float minW, maxW, minH, maxH, stretchW, stretchH;
		public bool fixedW, fixedH;
		public Rect rect;
		public GUIContent content;
		public GUIStyle style;

		public void Apply(GUILayoutOption[] options)
		{
			foreach (GUILayoutOption o in options)
				if (o.isHeight)
				{
					fixedH = true;
					minH = maxH = o.value;
					stretchH = 0;
				}
				else
				{
					fixedW = true;
					minW = maxW = o.value;
					stretchW = 0;
				}
		}

		// A control sized by its content: text (labels wrap) beside its image, plus padding.
		public static GUILayoutEntry Control(GUIContent content, GUIStyle style, GUILayoutOption[] options)
		{
			var e = new GUILayoutEntry { content = content, style = style, stretchW = 1 };
			Texture image = content.image;
			string text = content.text ?? string.Empty;
			e.maxW = style.TextWidth(text) + (image ? image.width : 0) + 8;
			e.minW = e.maxW;
			if (style.wordWrap && !image)
			{
				float longest = 0;
				foreach (string word in text.Split(' ', '\n'))
					longest = Mathf.Max(longest, style.TextWidth(word));
				e.minW = longest + 8;
			}
			e.minH = e.maxH = Mathf.Max(text.Length > 0 ? style.LineHeight : 0, image ? image.height : 0) + 6;
			e.Apply(options);
			return e;
		}

		public virtual void CalcWidth() { }

		public virtual void SetHorizontal(float x, float width)
		{
			rect.x = x;
			rect.width = width;
		}

		public virtual void CalcHeight()
		{
			if (fixedH || content == null || !style.wordWrap || content.image)
				return;
			int lines = 0;
			float room = Mathf.Max(rect.width - 8, 1);
			foreach (string paragraph in (content.text ?? string.Empty).Split('\n'))
				lines += Mathf.Max(1, Mathf.CeilToInt(style.TextWidth(paragraph) / room));
			minH = maxH = lines * style.LineHeight + 6;
		}

		public virtual void SetVertical(float y, float height)
		{
			rect.y = y;
			rect.height = height;
		}

		// Shares out a length along a group's axis: first up to each entry's natural size, then
		// what is left by the stretch weights.
		public static void Share(List<GUILayoutEntry> entries, bool vertical, float start, float length)
		{
			float sumMin = 0, sumMax = 0, sumStretch = 0;
			foreach (GUILayoutEntry e in entries)
			{
				sumMin += vertical ? e.minH : e.minW;
				sumMax += vertical ? e.maxH : e.maxW;
				sumStretch += vertical ? e.stretchH : e.stretchW;
			}
			float pos = start;
			foreach (GUILayoutEntry e in entries)
			{
				float min = vertical ? e.minH : e.minW, max = vertical ? e.maxH : e.maxW, stretch = vertical ? e.stretchH : e.stretchW;
				float size = min;
				if (length >= sumMax)
					size = max + (sumStretch > 0 ? (length - sumMax) * stretch / sumStretch : 0);
				else if (length > sumMin)
					size = min + (max - min) * (length - sumMin) / (sumMax - sumMin);
				if (vertical)
					e.SetVertical(pos, size);
				else
					e.SetHorizontal(pos, size);
				pos += size;
			}
		}

		// The size across a group's axis: the whole room for stretching entries, else the natural size.
		public static float Across(float min, float max, float stretch, float room)
		{
			return stretch > 0 ? Mathf.Max(room, min) : Mathf.Max(min, Mathf.Min(max, room));
		}
	}

	// GUILayout.Space and FlexibleSpace: a gap along the group's axis.
	class GUILayoutSpace : GUILayoutEntry
	{
		public GUILayoutSpace(bool vertical, float pixels, bool flexible)
		{
			if (vertical)
			{
				minH = maxH = pixels;
				stretchH = flexible ? Flexible : 0;
			}
			else
			{
				minW = maxW = pixels;
				stretchW = flexible ? Flexible : 0;
			}
		}
	}

	// BeginHorizontal/BeginVertical, and the inside of an area or a scroll view.
	class GUILayoutGroup : GUILayoutEntry
	{
		public readonly bool vertical;
		public readonly List<GUILayoutEntry> children = new List<GUILayoutEntry>();
		public int next;
		public GUIScrollEntry owner;
		readonly GUILayoutOption[] options;

		public GUILayoutGroup(bool vertical, GUIContent content, GUIStyle style, GUILayoutOption[] options)
		{
			this.vertical = vertical;
			this.content = content;
			this.style = style;
			this.options = options;
		}

		public override void CalcWidth()
		{
			minW = maxW = stretchW = 0;
			foreach (GUILayoutEntry c in children)
			{
				c.CalcWidth();
				minW = vertical ? Mathf.Max(minW, c.minW) : minW + c.minW;
				maxW = vertical ? Mathf.Max(maxW, c.maxW) : maxW + c.maxW;
				stretchW = Mathf.Max(stretchW, c.stretchW);
			}
			stretchW = Mathf.Max(stretchW, 1);
			foreach (GUILayoutOption o in options)
				if (!o.isHeight)
					Apply(new[] { o });
		}

		public override void SetHorizontal(float x, float width)
		{
			base.SetHorizontal(x, width);
			if (vertical)
				foreach (GUILayoutEntry c in children)
					c.SetHorizontal(x, Across(c.minW, c.maxW, c.stretchW, width));
			else
				Share(children, false, x, width);
		}

		public override void CalcHeight()
		{
			minH = maxH = stretchH = 0;
			foreach (GUILayoutEntry c in children)
			{
				c.CalcHeight();
				minH = vertical ? minH + c.minH : Mathf.Max(minH, c.minH);
				maxH = vertical ? maxH + c.maxH : Mathf.Max(maxH, c.maxH);
				stretchH = Mathf.Max(stretchH, c.stretchH);
			}
			foreach (GUILayoutOption o in options)
				if (o.isHeight)
					Apply(new[] { o });
		}

		public override void SetVertical(float y, float height)
		{
			base.SetVertical(y, height);
			if (vertical)
				Share(children, true, y, height);
			else
				foreach (GUILayoutEntry c in children)
					c.SetVertical(y, Across(c.minH, c.maxH, c.stretchH, height));
		}

		// Lays out the screen's or an area's group in the size its rect was given.
		public void Layout()
		{
			float width = rect.width, height = rect.height;
			CalcWidth();
			SetHorizontal(0, width);
			CalcHeight();
			SetVertical(0, height);
		}
	}

	// BeginScrollView: fills the room it gets and lays its content out inside, at least as big as the view.
	class GUIScrollEntry : GUILayoutEntry
	{
		public readonly GUILayoutGroup inside = new GUILayoutGroup(true, null, null, new GUILayoutOption[0]);

		public GUIScrollEntry(GUILayoutOption[] options)
		{
			inside.owner = this;
			stretchW = stretchH = 1;
			Apply(options);
		}

		public override void CalcWidth()
		{
			inside.CalcWidth();
			if (!fixedW)
				maxW = inside.maxW;
		}

		public override void SetHorizontal(float x, float width)
		{
			base.SetHorizontal(x, width);
			inside.SetHorizontal(0, Mathf.Max(width, inside.minW));
		}

		public override void CalcHeight()
		{
			inside.CalcHeight();
			if (!fixedH)
				maxH = inside.maxH;
		}

		public override void SetVertical(float y, float height)
		{
			base.SetVertical(y, height);
			inside.SetVertical(0, Mathf.Max(height, inside.minH));
		}
	}
}
