// Stand-in for the Unity engine: the Texture2D members the platform SDK layer calls (per-mip pixel access and bilinear
// sampling, used by its profile-image scaling). One mip level is kept, so miplevel 0 is the texture itself.
namespace UnityEngine
{
	public partial class Texture2D
	{
		public Color[] GetPixels(int miplevel) { return this.GetPixels(); }
		public void SetPixels(Color[] colors, int miplevel) { this.SetPixels(colors); }

		/// <summary>Samples at normalized (u, v), blending the four nearest pixels; edges clamp.</summary>
		public Color GetPixelBilinear(float u, float v)
		{
			if (this.w <= 0 || this.h <= 0) return Color.clear;
			float x = u * this.w - 0.5f, y = v * this.h - 0.5f;
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			Color c00 = this.Clamped(x0, y0), c10 = this.Clamped(x0 + 1, y0), c01 = this.Clamped(x0, y0 + 1), c11 = this.Clamped(x0 + 1, y0 + 1);
			return Color.Lerp(Color.Lerp(c00, c10, fx), Color.Lerp(c01, c11, fx), fy);
		}

		Color Clamped(int x, int y) { return this.GetPixel(Mathf.Clamp(x, 0, this.w - 1), Mathf.Clamp(y, 0, this.h - 1)); }
	}
}

// The engine's AOT namespace (named by a using in the image cache's LruCache; no type of it is used).
namespace AOT
{
	internal static class AotNamespaceMarker { }
}
