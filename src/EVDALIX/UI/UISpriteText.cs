/*
 * Draws a string with one UISprite per character, naming each sprite from a prefix plus the
 * character, then fits and aligns the group inside a boundary. Awake records the container's
 * original scale and the text bounds at that scale as the maximum, then clears everything.
 * UpdateText fills the sprites, shrinks the container if the text is wider than canvasBoundary,
 * and positions it by alignment. Reset and OnDisable hide all sprites and restore the recorded
 * scale, but only in play mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EVDALIX.UI
{
	[AddComponentMenu("EVDALIX/GUI/Sprite Text")]
	public class UISpriteText : UIBaseWidget
	{
		[SerializeField]
		protected UISprite[] characterSprites;
		[SerializeField]
		protected BoxCollider characterSetBoundary;
		[SerializeField]
		protected BoxCollider canvasBoundary;
		[SerializeField]
		protected bool updateAlways = false;
		
		[SerializeField]
		protected string characterPrefix = string.Empty;
		[SerializeField]
		protected UIFont.Alignment align = UIFont.Alignment.Center;
		
		protected Vector3 containerScale = Vector3.zero;
		protected Vector3 maxTextBoundarySize = Vector3.zero;
		protected Bounds  maxTextBoundary;
		
		protected string text = string.Empty;
		
		#region property
		protected virtual UISprite[] CharacterSprites { get { return characterSprites; } set { characterSprites = value; } }
		#endregion
		
		#region protected 
		/// <summary>
		/// The container is the shared parent of the character sprites and is null when the array
		/// is empty; text bounds are measured relative to the container's own parent.
		/// </summary>
		protected virtual Transform Container()
		{
			if( CharacterSprites == null || CharacterSprites.Length <= 0)
				return null;
			
			return CharacterSprites[0].transform.parent;
		}
		
		protected virtual Bounds CalculateTextBoundary()
		{
			return NGUIMath.CalculateRelativeWidgetBounds(Container().parent, Container());
		}
		
		protected override void Awake()
		{
			base.Awake ();
			for(int i = 0; i < CharacterSprites.Length; ++i)
			{
				CharacterSprites[i].enabled = true;
			}
			
			if( CharacterSprites == null || CharacterSprites.Length <= 0)
				Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Character Sprites] must not be empty");
			
			if( characterSetBoundary == null )
				Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [CharacterSet Boundary] must not be empty");
			
			// These values are captured after every sprite was enabled above, so the maximum
			// bounds include all character slots.
			containerScale = Container().localScale;
			maxTextBoundarySize = CalculateTextBoundary().size;
			
			this.Reset();
			if( !string.IsNullOrEmpty(this.text) )
				this.UpdateText(this.text, false);
		}
		
		protected virtual void Update()
		{
			if( updateAlways )
				this.Text = Text;
		}
		
		protected virtual void OnDisable()
		{
			this.Reset();
		}
		#endregion
		
		#region public method
		
		public virtual void Reset()
		{
			this.text = string.Empty;
			
			if( Application.isPlaying )
			{
				this.ResetSprites();
				this.ResetScale();			
			}
		}

		public void ResetSprites()
		{
			if (CharacterSprites == null)
				return;
			
			for (int i = 0; i < CharacterSprites.Length; ++i)
			{
				CharacterSprites[i].enabled = false;
			}
		}
		
		public void ResetScale()
		{
			if(Container() != null )
			{
				if( containerScale != Vector3.zero )
					Container().localScale = containerScale;
			}
			
			if( maxTextBoundarySize != Vector3.zero )
			{
				maxTextBoundary.size = maxTextBoundarySize;
			}
		}
		#endregion
		
		#region public 
		
		public string Text
		{
			get { return text; }
			set { UpdateText(value, false); }
		}
		
		public void UpdateText( string text , bool resetScale )
		{
			this.text = text;
			
			if( resetScale )
				ResetScale();
			
			int count = CharacterSprites.Length;
			
			int i = 0;
			// Characters are written from last to first, so sprite 0 holds the final character;
			// text longer than the array loses its leading characters, e.g. "12345" on three
			// sprites draws only '5', '4' and '3'.
			for (int j = text.Length - 1; j >= 0 && i < count; --j, ++i)
			{
				var sprite = CharacterSprites[i];
				
				sprite.enabled = true;
				sprite.spriteName = characterPrefix + text[j];
				sprite.MakePixelPerfect();
			}
			
			for (; i < count; ++i)
			{
				CharacterSprites[i].enabled = false;
			}
			
			Bounds textBoundary = this.CalculateTextBoundary();
			
			// Resizing container from Max Size
			float ratio;
			if( canvasBoundary == null )
			{
				ratio = 1;
			}
			else
			{
				// This is the factor that fits the text to the canvas width. Text 200 wide in a
				// 150-wide canvas gives 0.75, so the container and stored maximum bounds shrink by
				// 0.75; a ratio of 1 or more leaves them unchanged.
				ratio = canvasBoundary.size.x / textBoundary.size.x;
			}
			if( ratio < 1 )
			{
				// Shrinking accumulates across calls unless resetScale or ResetScale restores the
				// recorded scale first.
				Container().localScale *= ratio;
				maxTextBoundary.size *= ratio;
				
				// update new text boundary
				textBoundary = this.CalculateTextBoundary();
			}
			
			float x = textBoundary.size.x - (characterSetBoundary.size.x + maxTextBoundary.size.x) / 2;

			switch( align )
			{
			case UIFont.Alignment.Left:
				x = textBoundary.size.x - (characterSetBoundary.size.x + maxTextBoundary.size.x) / 2;
				break;
			case UIFont.Alignment.Center:
				x = ( maxTextBoundary.size.x - textBoundary.size.x) / -2 ;
				break;
			case UIFont.Alignment.Right:
				x = (characterSetBoundary.size.x - maxTextBoundary.size.x ) / 2;
				break;
			}

			Container().localPosition = new Vector3( x, Container().localPosition.y, Container().localPosition.z);
		}
		
		#endregion
	}
}
