// Stand-in for the Unity engine's API (Unity is not on this machine): TextMesh, a 3D text that keeps its text.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}
}
