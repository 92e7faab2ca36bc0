// Stand-in for the Unity engine's API (Unity is not on this machine): the asset types that several areas share
// (the rendering, IMGUI and UI areas add their members in their own files).
namespace UnityEngine
{
	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public partial class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
	}

	public partial class Font : Object
	{
	}

	public partial class Camera : Behaviour
	{
	}
}
