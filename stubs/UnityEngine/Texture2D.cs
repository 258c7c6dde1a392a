// Stand-in for the Unity engine: Texture2D with real pixels (8 bits a channel) and PNG through BigGustave.
using System;
using BigGustave;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color32[] pixels;

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// mipmap is ignored and only the full-size level exists, while Unity allocates mip levels
		/// when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Allocate(width, height);
		}

		void Allocate(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color32[w * h];
		}

		Color32 Store(Color c)
		{
			Color32 p = c;
			if (format == TextureFormat.RGB24) p.a = 255;
			else if (format == TextureFormat.Alpha8) p.r = p.g = p.b = 255;
			return p;
		}

		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Clamp)
			{
				x = Mathf.Clamp(x, 0, width - 1);
				y = Mathf.Clamp(y, 0, height - 1);
			}
			else
			{
				x = ((x % width) + width) % width;
				y = ((y % height) + height) % height;
			}
			return y * width + x;
		}

		public Color GetPixel(int x, int y) => pixels[Index(x, y)];
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = Store(color);
		}

		public Color[] GetPixels() => GetPixels(0, 0, width, height);
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					result[j * blockWidth + i] = pixels[(y + j) * width + x + i];
			return result;
		}

		public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than array");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					pixels[(y + j) * width + x + i] = Store(colors[j * blockWidth + i]);
		}

		/// <summary>
		/// Does nothing because reads use the pixel array directly, while Unity uploads the changed
		/// pixels to the GPU here.
		/// </summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

		// There is no frame buffer: the pixels stay as they are.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }

		// PNG only; rows are stored bottom-up as in Unity.
		public bool LoadImage(byte[] data)
		{
			Png png;
			try { png = Png.Open(data, (IChunkVisitor)null); }
			catch (Exception) { return false; }
			if (format != TextureFormat.RGB24 && format != TextureFormat.ARGB32) format = TextureFormat.RGBA32;
			Allocate(png.Width, png.Height);
			for (int y = 0; y < png.Height; y++)
				for (int x = 0; x < png.Width; x++)
				{
					Pixel p = png.GetPixel(x, png.Height - 1 - y);
					pixels[y * width + x] = Store(new Color32(p.R, p.G, p.B, png.HasAlphaChannel ? p.A : (byte)255));
				}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			var builder = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					builder.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, height - 1 - y);
				}
			return builder.Save(new PngBuilder.SaveOptions());
		}
	}
}
