// Stand-in for the Unity engine's Texture2D: an image held as a pixel array; LoadImage reads the size of PNG/JPEG bytes, ReadPixels copies an (empty, black) screen.
using System;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Allocate(width, height);
		}

		void Allocate(int w, int h)
		{
			pixelWidth = Math.Max(0, w);
			pixelHeight = Math.Max(0, h);
			pixels = new Color[pixelWidth * pixelHeight];
		}

		// The stand-in decodes no image: it takes the size from a PNG or JPEG header and keeps blank pixels.
		// Bytes that are neither leave the texture as it was and answer false.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ReadImageSize(data, out w, out h))
				return false;
			Allocate(w, h);
			return true;
		}

		// Same as the engine: the size changes and the pixels become undefined (blank here).
		public bool Resize(int width, int height)
		{
			Allocate(width, height);
			return true;
		}

		public void Apply()
		{
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		// Nothing is ever rendered, so the screen (or active render texture) reads as opaque black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int w = (int)source.width, h = (int)source.height;
			Color black = new Color(0f, 0f, 0f, 1f);
			for (int y = 0; y < h; y++)
			{
				int ty = destY + y;
				if (ty < 0 || ty >= pixelHeight)
					continue;
				for (int x = 0; x < w; x++)
				{
					int tx = destX + x;
					if (tx >= 0 && tx < pixelWidth)
						pixels[ty * pixelWidth + tx] = black;
				}
			}
		}

		static bool ReadImageSize(byte[] data, out int w, out int h)
		{
			w = h = 0;
			if (data == null)
				return false;
			// PNG: 8-byte signature, then the IHDR chunk with big-endian width and height.
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				w = BigEndian(data, 16, 4);
				h = BigEndian(data, 20, 4);
				return w > 0 && h > 0;
			}
			// JPEG: walk the segments up to a start-of-frame marker, which holds height then width.
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length)
				{
					if (data[i] != 0xFF)
						return false;
					byte marker = data[i + 1];
					int length = BigEndian(data, i + 2, 2);
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = BigEndian(data, i + 5, 2);
						w = BigEndian(data, i + 7, 2);
						return w > 0 && h > 0;
					}
					i += 2 + length;
				}
			}
			return false;
		}

		static int BigEndian(byte[] data, int offset, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++)
				value = (value << 8) | data[offset + i];
			return value;
		}
	}
}
