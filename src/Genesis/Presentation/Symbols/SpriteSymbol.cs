/*
 * A symbol drawn by the required SpriteRenderer: Awake assigns StaticSprite to it. Width and
 * Height report the sprite texture's pixel size, or 100 by 100 when no sprite is set.
 */
using System;
using UnityEngine;

namespace Genesis.Presentation.Symbols
{
	/// <summary>
	/// Summary description for SpriteSymbol.
	/// </summary>
	[RequireComponent(typeof(SpriteRenderer))]
	public class SpriteSymbol : Symbol
	{
		/**** Serializable ****/

		public Sprite StaticSprite = null;
		
		/// <summary>
		/// Reported as the size when StaticSprite is null.
		/// </summary>
		private const int mc_nDefaultWidth = 100;

		private const int mc_nDefaultHeight = 100;

		public string SymbolKey; 

		public override string SymbolName
		{
			get { return SymbolKey; }
		}

		public override float Height
		{
			get
			{
				if (null == StaticSprite)
				{
					return SpriteSymbol.mc_nDefaultHeight;
				}
				else
				{
				    // Uses the sprite's texture height, so a packed sprite reports the height of
				    // its whole texture.
				    return (float)StaticSprite.texture.height;
				}
			}
		}

		public override float Width
		{
			get
			{
				if (null == StaticSprite)
				{
					return SpriteSymbol.mc_nDefaultWidth;
				}
				else
				{
				    return (float)StaticSprite.texture.width;
				}
			}
		}

		protected virtual void Awake()
		{
			// Without StaticSprite, the renderer keeps whatever sprite it already has.
			if( null != StaticSprite)
			{
				SpriteRenderer oComponent = (SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer));
				
				oComponent.sprite = StaticSprite;
			}
		}
	}
}
