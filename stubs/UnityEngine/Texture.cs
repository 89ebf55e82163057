// Stand-in for the Unity engine: textures and sprites keep their size and bytes; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

	public partial class Texture : Object
	{
		internal int w, h;
		public virtual int width { get { return this.w; } set { this.w = value; } }
		public virtual int height { get { return this.h; } set { this.h = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
		public float mipMapBias { get; set; }
	}

	public partial class Texture2D : Texture
	{
		byte[] encoded;
		Color32[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.w = width; this.h = height; this.format = format; this.pixels = new Color32[Math.Max(0, width * height)]; }
		public TextureFormat format { get; private set; }
		/// <summary>
		/// Always 1 here, even when the constructor is asked for a mip chain, unlike Unity, which
		/// counts the whole chain.
		/// </summary>
		public int mipmapCount { get { return 1; } }

		// Reads the size from a PNG or JPEG header; the bytes are kept.
		public bool LoadImage(byte[] data) { return this.LoadImage(data, false); }
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			if (data == null || data.Length < 24) return false;
			this.encoded = data;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				this.w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				this.h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length;)
				{
					if (data[i] != 0xFF) { i++; continue; }
					byte m = data[i + 1];
					int len = (data[i + 2] << 8) | data[i + 3];
					if (m >= 0xC0 && m <= 0xC3) { this.h = (data[i + 5] << 8) | data[i + 6]; this.w = (data[i + 7] << 8) | data[i + 8]; break; }
					i += 2 + len;
				}
			}
			else return false;
			// Only the size comes from the header: every pixel is left as a zeroed Color32 and
			// nothing is decoded, unlike Unity's LoadImage.
			this.pixels = new Color32[Math.Max(0, this.w * this.h)];
			return true;
		}
		public bool LoadRawTextureData(byte[] data) { this.encoded = data; return true; }
		/// <summary>
		/// The bytes last given to LoadImage or LoadRawTextureData come back unchanged, so SetPixel
		/// and SetPixels changes never show up in them, unlike Unity, which encodes the current
		/// pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return this.encoded ?? new byte[0]; }
		public byte[] EncodeToJPG() { return this.encoded ?? new byte[0]; }
		public byte[] GetRawTextureData() { return this.encoded ?? new byte[0]; }
		public Color GetPixel(int x, int y) { int i = y * this.w + x; return i >= 0 && i < this.pixels.Length ? (Color)this.pixels[i] : Color.clear; }
		public void SetPixel(int x, int y, Color c) { int i = y * this.w + x; if (i >= 0 && i < this.pixels.Length) this.pixels[i] = c; }
		public Color[] GetPixels() { return Array.ConvertAll(this.pixels, p => (Color)p); }
		public void SetPixels(Color[] colors) { for (int i = 0; i < colors.Length && i < this.pixels.Length; i++) this.pixels[i] = colors[i]; }
		public Color32[] GetPixels32() { return (Color32[])this.pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { for (int i = 0; i < colors.Length && i < this.pixels.Length; i++) this.pixels[i] = colors[i]; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height) { this.w = width; this.h = height; this.pixels = new Color32[width * height]; return true; }
		/// <summary>
		/// Nothing is copied here, unlike Unity, which copies the rectangle from the active render
		/// target into this texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); t.SetPixels32(Array.ConvertAll(new Color32[16], c => (Color32)Color.white)); return t; } }
		public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
	}

	public partial class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return this.rect; } }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Vector4 border { get; private set; }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(this.rect.width / this.pixelsPerUnit, this.rect.height / this.pixelsPerUnit, 0f)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			Sprite s = Create(texture, rect, pivot, pixelsPerUnit);
			s.border = border;
			return s;
		}
	}
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }
}
