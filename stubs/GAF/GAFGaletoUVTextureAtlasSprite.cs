// Stand-in for the GAF Converter Unity runtime: GAF.Core.GAFGaletoUVTextureAtlasSprite, which steps a material
// through the frames of a texture atlas (frame i's rectangle becomes the UV offset and scale).
using System.Collections.Generic;
using UnityEngine;

namespace GAF.Core
{
	// Shows one frame of a texture atlas on a material: frame i's rectangle becomes the UV offset and scale.
	public class GAFGaletoUVTextureAtlasSprite
	{
		readonly List<Rect> frames;

		public GAFGaletoUVTextureAtlasSprite(Material material, List<Rect> frames)
		{
			this.frames = frames ?? new List<Rect>();
			this.UpdateNow(material, 0);
		}

		public int frameCount { get { return this.frames.Count; } }

		public void UpdateNow(Material material, int frame)
		{
			if (material == null || this.frames.Count == 0) return;
			int i = ((frame % this.frames.Count) + this.frames.Count) % this.frames.Count;
			Rect r = this.frames[i];
			material.mainTextureOffset = new Vector2(r.x, r.y);
			material.mainTextureScale = new Vector2(r.width, r.height);
		}
	}
}
