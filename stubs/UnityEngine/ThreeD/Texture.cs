// Plain stand-in for Unity, written here: Texture, Texture2D (pixels in memory, PNG written and read here), RenderTexture, Graphics.Blit, Sprite.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public sealed class Texture2D : Texture
	{
		TextureFormat m_Format;
		Color[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
			m_Format = textureFormat;
			m_Pixels = new Color[m_Width * m_Height];
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Stored(new Color(0f, 0f, 0f, 0f));
		}


		// What the format keeps of a colour: 8 bits a channel, no alpha for RGB24.
		Color Stored(Color c)
		{
			Color r = (Color32)c;
			if (m_Format == TextureFormat.RGB24 || m_Format == TextureFormat.RGB565 || m_Format == TextureFormat.DXT1) r.a = 1f;
			return r;
		}

		// Coordinates outside the texture repeat (the default wrap mode).
		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return new Color(0f, 0f, 0f, 0f);
			x = ((x % m_Width) + m_Width) % m_Width;
			y = ((y % m_Height) + m_Height) % m_Height;
			return m_Pixels[y * m_Width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			m_Pixels[y * m_Width + x] = Stored(color);
		}

		/// <summary>
		/// Apply does nothing here because GetPixel reads the in-memory array directly, while
		/// Unity's Apply uploads changed pixels to the GPU and without it reads and writes there do
		/// not meet.
		/// </summary>
		public void Apply() { }

		// Nothing is rendered here, so what is read from the screen or RenderTexture.active is blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 0f));
		}

		// ---- PNG ----

		// A PNG of the pixels: 8-bit RGBA (RGB for RGB24), top row first.
		public byte[] EncodeToPNG()
		{
			bool alpha = Stored(new Color(0f, 0f, 0f, 0f)).a == 0f;
			var raw = new MemoryStream();
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = m_Pixels[y * m_Width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b);
					if (alpha) raw.WriteByte(c.a);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, m_Width);
			PutInt(ihdr, 4, m_Height);
			ihdr[8] = 8;
			ihdr[9] = (byte)(alpha ? 6 : 2);
			WriteChunk(png, "IHDR", ihdr);
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) { raw.Position = 0; raw.CopyTo(zs); }
			WriteChunk(png, "IDAT", z.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Reads a PNG for real (size and pixels); of other images (JPEG) only the size, the pixels left blank.
		public bool LoadImage(byte[] data)
		{
			if (data == null) return false;
			int w, h;
			Color[] pixels;
			if (ReadPng(data, out w, out h, out pixels)) { }
			else if (ReadJpegSize(data, out w, out h)) pixels = new Color[w * h];
			else return false;
			m_Width = w;
			m_Height = h;
			m_Format = TextureFormat.RGBA32;
			m_Pixels = pixels;
			return true;
		}

		static void PutInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static int GetInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			PutInt(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Buffer.BlockCopy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			byte[] crc = new byte[4];
			PutInt(crc, 0, (int)Crc32.Compute(body, 0, body.Length));
			s.Write(crc, 0, 4);
		}

		// 8-bit, non-interlaced PNGs of every colour type.
		static bool ReadPng(byte[] d, out int w, out int h, out Color[] pixels)
		{
			w = h = 0;
			pixels = null;
			byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (d.Length < 33) return false;
			for (int i = 0; i < 8; i++) if (d[i] != sig[i]) return false;
			int depth = 0, type = 0, interlace = 0;
			byte[] palette = null, trns = null;
			var idat = new MemoryStream();
			for (int at = 8; at + 8 <= d.Length;)
			{
				int len = GetInt(d, at);
				string t = System.Text.Encoding.ASCII.GetString(d, at + 4, 4);
				if (len < 0 || at + 12 + len > d.Length) return false;
				int p = at + 8;
				if (t == "IHDR") { w = GetInt(d, p); h = GetInt(d, p + 4); depth = d[p + 8]; type = d[p + 9]; interlace = d[p + 12]; }
				else if (t == "PLTE") { palette = new byte[len]; Buffer.BlockCopy(d, p, palette, 0, len); }
				else if (t == "tRNS") { trns = new byte[len]; Buffer.BlockCopy(d, p, trns, 0, len); }
				else if (t == "IDAT") idat.Write(d, p, len);
				else if (t == "IEND") break;
				at += 12 + len;
			}
			int channels = type == 0 ? 1 : type == 2 ? 3 : type == 3 ? 1 : type == 4 ? 2 : type == 6 ? 4 : 0;
			if (w <= 0 || h <= 0 || depth != 8 || channels == 0 || interlace != 0 || (type == 3 && palette == null)) return false;
			byte[] raw;
			try
			{
				idat.Position = 0;
				var outs = new MemoryStream();
				using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(outs);
				raw = outs.ToArray();
			}
			catch (InvalidDataException) { return false; }
			int stride = w * channels;
			if (raw.Length < h * (stride + 1)) return false;
			byte[] prev = new byte[stride], cur = new byte[stride];
			pixels = new Color[w * h];
			for (int y = 0; y < h; y++)
			{
				int filter = raw[y * (stride + 1)];
				Buffer.BlockCopy(raw, y * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
					int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
					cur[i] = (byte)(cur[i] + add);
				}
				for (int x = 0; x < w; x++)
				{
					int i = x * channels;
					byte r, g, bl, al = 255;
					if (type == 0) { r = g = bl = cur[i]; if (trns != null && trns.Length >= 2 && cur[i] == trns[1]) al = 0; }
					else if (type == 4) { r = g = bl = cur[i]; al = cur[i + 1]; }
					else if (type == 3)
					{
						int k = cur[i];
						r = palette[3 * k]; g = palette[3 * k + 1]; bl = palette[3 * k + 2];
						if (trns != null && k < trns.Length) al = trns[k];
					}
					else { r = cur[i]; g = cur[i + 1]; bl = cur[i + 2]; if (type == 6) al = cur[i + 3]; }
					pixels[(h - 1 - y) * w + x] = new Color32(r, g, bl, al);
				}
				byte[] swap = prev; prev = cur; cur = swap;
			}
			return true;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		// The size from a JPEG's start-of-frame marker.
		static bool ReadJpegSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			for (int at = 2; at + 9 < d.Length;)
			{
				if (d[at] != 0xFF) { at++; continue; }
				int marker = d[at + 1];
				if (marker == 0xFF || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD8)) { at += 2; continue; }
				int len = (d[at + 2] << 8) | d[at + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = (d[at + 5] << 8) | d[at + 6];
					w = (d[at + 7] << 8) | d[at + 8];
					return w > 0 && h > 0;
				}
				at += 2 + len;
			}
			return false;
		}
	}

	// CRC-32 (the polynomial of PNG and zlib), also Animator.StringToHash's hash.
	internal static class Crc32
	{
		static readonly uint[] s_Table = MakeTable();

		static uint[] MakeTable()
		{
			var t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}

		internal static uint Compute(byte[] data, int offset, int count)
		{
			uint c = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++) c = s_Table[(c ^ data[i]) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFFu;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		/// <summary>
		/// The depth argument is ignored here and no buffer is created, while in Unity it sets the
		/// bits of the depth buffer.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
		}

		/// <summary>
		/// Both DiscardContents overloads are empty here because the stub holds no GPU contents to
		/// drop.
		/// </summary>
		public void DiscardContents() { }
		public void DiscardContents(bool discardColor, bool discardDepth) { }
	}

	public static class Graphics
	{
		// Nothing is drawn here, so a copy between render targets leaves them as they were.
		public static void Blit(Texture source, RenderTexture dest) { }
	}

	public sealed class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect;
		Vector2 m_Pivot;
		float m_PixelsPerUnit;

		Sprite() { }

		// pivot is given normalized (0..1 of the rect) and read back in pixels, as in Unity.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null) return null;
			return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_PixelsPerUnit = pixelsPerUnit };
		}

		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return m_Rect; } }
		public Rect textureRect { get { return m_Rect; } }
		public Vector2 pivot { get { return m_Pivot; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
	}
}
