// Stand-in for the Unity engine's API (Unity is not on this machine): Texture2D's loading of a PNG, which takes the
// image's size from its header (no pixels are kept).
using System;
using System.Buffers.Binary;

namespace UnityEngine
{
	public partial class Texture2D
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public bool LoadImage(byte[] data)
		{
			if (data.Length < 24 || BinaryPrimitives.ReadUInt64BigEndian(data) != Png.Signature)
				return false;
			width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
}
