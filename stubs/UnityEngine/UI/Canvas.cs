// Stand-in for the Unity engine's API (Unity is not on this machine): Canvas, under which the UI components are shown.
// A disabled canvas shows nothing and takes no clicks.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		static Material defaultMaterial;

		public RenderMode renderMode { get; set; }

		public static Material GetDefaultCanvasMaterial()
		{
			return defaultMaterial ??= new Material(Shader.Find("UI/Default"));
		}

		internal static void ResetDefaultMaterial() { defaultMaterial = null; }
	}
}
