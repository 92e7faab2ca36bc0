// Stand-in for the Unity engine's API (Unity is not on this machine): GUIStyle. Only what layout needs to size text
// (fontSize; labels wrap) and what the screen record shows (normal.background) is kept.
namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public Font font;
		internal bool wordWrap;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = new GUIStyleState { background = other.normal.background };
			fontSize = other.fontSize;
			font = other.font;
			wordWrap = other.wordWrap;
		}

		// Text is sized roughly: each character half the font size wide, lines 1.25 times its height.
		internal float FontSize { get { return fontSize > 0 ? fontSize : 14; } }
		internal float LineHeight { get { return Mathf.Ceil(FontSize * 1.25f); } }
		internal float TextWidth(string text) { return Mathf.Ceil(text.Length * FontSize * 0.5f); }
	}
}
