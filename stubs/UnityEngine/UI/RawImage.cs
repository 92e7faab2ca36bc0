// Stand-in for the Unity engine's API (Unity is not on this machine): RawImage, a UI texture.
namespace UnityEngine.UI
{
	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}
}
