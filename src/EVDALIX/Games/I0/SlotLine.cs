/*
 * Draws a pay line over the reels and undoes it. SelectCard clones a reel card under the line and
 * records both the original and the clone. Reset stops the animation, re-enables the recorded
 * originals, destroys the clones, clears the keep flag and hides the line. Activate and Show
 * enable the line and return the float that PlayAnimation gives back.
 */
namespace EVDALIX.Games.I0
{
	using EVDALIX.Tools;
	using EVDALIX.UI;
	using UnityEngine;
	
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Line")]
	public class SlotLine : UIBaseWidget 
	{
		/// <summary>
		/// Set by the first Show(true), so later keep calls skip the animation and return 0; only
		/// ResetLine clears it.
		/// </summary>
		protected bool keepShown = false;
		protected System.Collections.Generic.List< SlotCard > reelCards   = new System.Collections.Generic.List< SlotCard >();
		protected System.Collections.Generic.List< SlotCard > lineCards = new System.Collections.Generic.List< SlotCard >();
		
		public void Reset()
		{
			this.ResetAnimation();
			this.ResetReelCards();
			this.ResetLineCards();
			this.ResetLine();
		}
		
		//
		// animations
		//
		
		public void ResetAnimation()
		{
			if ( this.GetComponent< Animation >() != null )
			{
				this.GetComponent< Animation >().Stop();
			}
		}
		
		//
		// reel cards
		//
		
		public void ResetReelCards()
		{
			for ( int i = 0; i < this.reelCards.Count; i++ )
			{
				// Turns each recorded original reel card back on before the list is emptied.
				CommonTools.SetActive(this.reelCards[ i ], true);
			}
			this.reelCards.Clear();
		}
		
		//
		// line
		//
		
		public void ResetLineCards()
		{
			for ( int i = 0; i < this.lineCards.Count; i++ )
			{
				Destroy( lineCards[ i ].gameObject );
			}
			this.lineCards.Clear();
		}
		
		public void ResetLine()
		{
			this.keepShown = false;
			CommonTools.SetActive( this, false );
		}
		
		public float Activate()
		{
			CommonTools.SetActive( this, true );
			return this.PlayAnimation("REELPLAYER.PayLine.Activate");
		}
		
		public float Show( bool keep )
		{
			CommonTools.SetActive( this, true );
			
			if ( keep )
			{
				if ( ! this.keepShown )
				{
					this.keepShown = true;
					return this.PlayAnimation("REELPLAYER.PayLine.Show.Keep");
				}
			}
			else
			{
				return this.PlayAnimation("REELPLAYER.PayLine.Show");
			}
			
			return 0;
		}
		
		public void SelectCard( SlotCard card )
		{
			CommonTools.SetActive( this, true );
			
			SlotCard lineCard		= NGUITools.AddChild( gameObject, card.gameObject   ).GetComponent< SlotCard >();
			// The copy sits at the original's x and y but at a fixed z of -1.
			lineCard.transform.position	= new Vector3( card.transform.position.x, card.transform.position.y, -1 );
			lineCard.Kind			= card.Kind;
			lineCard.Select();
			
			// Both lists grow together, one entry per call, until the matching Reset methods clear
			// them.
			this.reelCards.Add( card );
			this.lineCards.Add( lineCard );
		}
		
		public float PlayAnimation( string name )
		{
			return CommonTools.PlayAnimation( this.GetComponent<Animation>(), name, 1.0f );
		}
	}
}
