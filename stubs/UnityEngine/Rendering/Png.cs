// Stand-in for the Unity engine's API (Unity is not on this machine): writes a blank (black) PNG image of a given size.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	static class Png
	{
		public const ulong Signature = 0x89504E470D0A1A0A;

		public static byte[] Blank(int width, int height)
		{
			var file = new MemoryStream();
			Write(file, Signature);
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 2;
			Chunk(file, "IHDR", header);
			// Each row: filter byte 0, then width RGB pixels, all zero.
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Fastest))
				z.Write(new byte[(width * 3 + 1) * height]);
			Chunk(file, "IDAT", pixels.ToArray());
			Chunk(file, "IEND", new byte[0]);
			return file.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] typed = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, typed);
			data.CopyTo(typed, 4);
			Write(s, (uint)data.Length);
			s.Write(typed);
			Write(s, Crc32(typed));
		}

		static void Write(Stream s, uint value)
		{
			var b = new byte[4];
			BinaryPrimitives.WriteUInt32BigEndian(b, value);
			s.Write(b);
		}

		static void Write(Stream s, ulong value)
		{
			var b = new byte[8];
			BinaryPrimitives.WriteUInt64BigEndian(b, value);
			s.Write(b);
		}

		static uint Crc32(byte[] bytes)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in bytes)
			{
				c ^= b;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return ~c;
		}
	}
}
