using UnityEngine;

namespace Genesis.Presentation.Symbols
{
	/// <summary>
	/// A symbol that has just a clear texture.
	/// </summary>
	public class EmptyTextureSymbol : TextureSymbol 
	{
		/// <summary>
		/// Height of the texture in pixels.
		/// </summary>
		public int TextureHeight = 100;

		/// <summary>
		/// Width of the texture in pixels.
		/// </summary>
		public int TextureWidth = 100;

		/// <summary>
		/// Height of the symbol in virtual units.
		/// </summary>
		public override float Height
		{
			// The texture's pixel size doubles as the size in virtual units.
			get { return TextureHeight; }			
		}

		/// <summary>
		/// Width of the symbol in virtual units.
		/// </summary>
		public override float Width
		{
			get { return TextureWidth; }			
		}
			
		protected override void Awake()
		{
            // The texture must exist before base.Awake runs, which reads StaticTexture.
            StaticTexture = CreateEmptyTexture();
            base.Awake();
		}

        /// <summary>
        /// Creates an empty texture, which is also used by the art team to signify an "empty" cell on the reel.
        /// </summary>
        /// <returns>The empty texture.</returns>
        public Texture2D CreateEmptyTexture()
        {
            // Every pixel is set to fully transparent; Apply uploads them to the GPU.
            Texture2D oTextureEmpty = new Texture2D(TextureWidth, TextureHeight, TextureFormat.ARGB32, false);
            for(int x = 0;x < TextureWidth;x++)
            {
                for(int y = 0;y < TextureHeight;y++)
                {
                    oTextureEmpty.SetPixel(x,y,Color.clear);
                }
            }
            oTextureEmpty.Apply();
            return oTextureEmpty;
        }
	}
}
