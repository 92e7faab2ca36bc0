// Stand-in for the Unity engine's API (Unity is not on this machine): GUILayout, the IMGUI controls placed by the
// automatic layout (areas, horizontal and vertical groups, spaces, scroll views).
namespace UnityEngine
{
	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(false, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(true, height); }

		public static void Label(string text, params GUILayoutOption[] options) { Label(new GUIContent(text), GUI.skin.label, options); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Label(new GUIContent(image), GUI.skin.label, options); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { Label(content, GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(image), style, options); }

		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUIState.Draw("label", GUILayoutUtility.GetRect(GUILayoutEntry.Control(content, style, options)), content, style, false);
		}

		public static void Box(string text, params GUILayoutOption[] options) { Box(new GUIContent(text), GUI.skin.box, options); }
		public static void Box(Texture image, params GUILayoutOption[] options) { Box(new GUIContent(image), GUI.skin.box, options); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Box(new GUIContent(text), style, options); }

		/// <summary>
		/// In Unity this overload is public, along with one that takes only a GUIContent. Here it
		/// is private, so callers can give Box only a string or a texture.
		/// </summary>
		static void Box(GUIContent content, GUIStyle style, GUILayoutOption[] options)
		{
			GUIState.Draw("box", GUILayoutUtility.GetRect(GUILayoutEntry.Control(content, style, options)), content, style, false);
		}

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), GUI.skin.button, options); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(new GUIContent(image), GUI.skin.button, options); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(image), style, options); }

		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUIState.Button(GUILayoutUtility.GetRect(GUILayoutEntry.Control(content, style, options)), content, style);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options)
		{
			// The slider and thumb styles are ignored. The size comes only from these fixed bounds
			// and the options. Unity draws and sizes the control with the given styles.
			var e = new GUILayoutEntry { minW = 20, maxW = 100, minH = 12, maxH = 12, stretchW = 1 };
			e.Apply(options);
			return GUIState.Slider(GUILayoutUtility.GetRect(e), value, leftValue, rightValue);
		}

		public static void Space(float pixels) { GUILayoutUtility.Space(pixels, false); }
		public static void FlexibleSpace() { GUILayoutUtility.Space(0, true); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GUILayoutUtility.BeginGroup(false, null, null, options); }
		public static void EndHorizontal() { GUILayoutUtility.EndGroup(); }

		public static void BeginVertical(params GUILayoutOption[] options) { GUILayoutUtility.BeginGroup(true, null, null, options); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.BeginGroup(true, null, style, options); }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.BeginGroup(true, new GUIContent(text), style, options); }
		public static void EndVertical() { GUILayoutUtility.EndGroup(); }

		public static void BeginArea(Rect screenRect) { GUILayoutUtility.BeginArea(screenRect, null); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { GUILayoutUtility.BeginArea(screenRect, style); }
		public static void EndArea() { GUILayoutUtility.EndArea(); }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return GUILayoutUtility.BeginScrollView(scrollPosition, options); }
		public static void EndScrollView() { GUILayoutUtility.EndScrollView(); }
	}
}
