// Stand-in for the Unity engine's API (Unity is not on this machine): MeshRenderer, the renderer that scenes put on objects.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
