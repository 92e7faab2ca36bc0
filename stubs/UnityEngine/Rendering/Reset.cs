// Stand-in for the Unity engine's API (Unity is not on this machine): a new start of the player forgets the rendering
// area's shared state.
namespace UnityEngine
{
	static partial class PlayerLoop
	{
		static partial void ResetRendering()
		{
			RenderSettings.Reset();
			Resources.loaded.Clear();
			Shader.found.Clear();
		}
	}
}
