// Stand-in for the Unity engine's API (Unity is not on this machine): GUI, the IMGUI controls placed by hand.
namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public static class GUI
	{
		static GUISkin skinValue, defaultSkin;

		// Each script's OnGUI starts with the built-in skin; setting null goes back to it.
		public static GUISkin skin
		{
			get { return skinValue ? skinValue : defaultSkin ??= new GUISkin { name = "GameSkin" }; }
			set { skinValue = value; }
		}

		// The calling script's depth: scripts with a lower depth are drawn on top and get the mouse first.
		public static int depth { get; set; }

		public static void Label(Rect position, string text)
		{
			GUIState.Draw("label", position, new GUIContent(text), skin.label, false);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			GUIState.Draw("box", position, new GUIContent(text), style, false);
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			DrawImage(position, image);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			DrawImage(position, image);
		}

		static void DrawImage(Rect position, Texture image)
		{
			if (Event.current.type != EventType.Repaint)
				return;
			if (!image)
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
			else
				GUIState.Draw("image", position, new GUIContent(image), null, false);
		}

		internal static void Reset()
		{
			skinValue = null;
			defaultSkin = null;
			depth = 0;
		}
	}
}
