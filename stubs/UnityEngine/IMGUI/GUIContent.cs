// Stand-in for the Unity engine's API (Unity is not on this machine): GUIContent, a control's text and image.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public Texture image;

		internal static readonly GUIContent none = new GUIContent();

		public GUIContent() { text = string.Empty; }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { text = string.Empty; this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}
}
