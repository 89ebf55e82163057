using UnityEngine;
using System.Collections.Generic;
using EVDALIX.UI;

namespace EVDALIX.Games.A0
{
	/// <summary>
	/// Slot line.
	/// </summary>
	[AddComponentMenu ("EVDALIX/SLOTS/A0/A000/Line")]
	public class SlotLine : UIBaseWidget
	{
		protected bool keepShown = false;
		protected List<SlotCard> reelCards = new List<SlotCard>();
		protected List<SlotCard> lineCards = new List<SlotCard>();

		// Ctor
		public SlotLine()
		{	
		}

		/// <summary>
		/// This will initiate a full reset on this object (not including the children)
		/// </summary>
		public void Reset()
		{
			// Stop the animation before hiding the line, then restore the reel cards before the
			// copies that cover them are destroyed.
			this.ResetAnimation() ;
			this.ResetReelCards() ;
			this.ResetLineCards() ;
			this.ResetLine() ;
		}
		public void ResetAnimation()
		{
			if( this.GetComponent<Animation>() != null )
			{
				this.GetComponent<Animation>().Stop() ;
			}
		}
		public void ResetReelCards()
		{
			// Restore the reel Card
			var i = 0 ;
			for( i = 0 ; i < this.reelCards.Count ; i++ )
			{
				this.reelCards[ i ].gameObject.SetActive( true ) ;
			}
			
			// Clear any existing array
			this.reelCards.Clear() ;
		}
		public void ResetLineCards()
		{
			var i = 0 ;
			for( i = 0 ; i < this.lineCards.Count ; i++ )
			{
				// Destroy only takes effect at the end of the frame, so the copies stay visible
				// until then.
				Object.Destroy( this.lineCards[ i ].gameObject ) ;
			}
			// Clear any existing array
			this.lineCards.Clear() ;
		}
		public void ResetLine()
		{
			// Make sure it hid
			this.keepShown = false ;
			this.gameObject.SetActive( false ) ;
		}
		
		/// <summary>
		/// This will play the show animation
		/// </summary>
		public float Activate()
		{
			this.gameObject.SetActive( true ) ;
			return this.PlayAnimation( "REELPLAYER.PayLine.Activate" ) ;
		}
		
		/// <summary>
		/// This will play the keep or show
		/// </summary>
		public float Show( bool keep )
		{
			this.gameObject.SetActive( true ) ;
			
			// Check if it's only showing
			if( keep )
			{
				// With keep set, the keep animation plays only once until ResetLine clears the
				// flag; repeat calls return 0 and leave it running.
				if( this.keepShown == false )
				{
					this.keepShown = true ;
					return this.PlayAnimation( "REELPLAYER.PayLine.Show.Keep" ) ;
				}
			}
			else
			{
				return this.PlayAnimation( "REELPLAYER.PayLine.Show" ) ;
			}
			
			// Zero means nothing new was started, so a caller waiting on the length does not wait.
			return 0 ;
		}
		
		/// <summary>
		/// This will copy a card onto the line and select the copy
		/// </summary>
		public void SelectCard( SlotCard card )
		{
			// Reactive it
			this.gameObject.SetActive( true ) ;

			// Create the card
			var lClone = NGUITools.AddChild( this.gameObject, card.gameObject ).GetComponent<SlotCard>() ;
			// The copy sits at z -1 at the original's x/y, so it overlays the reel card instead of
			// sharing its depth.
			lClone.transform.position = new Vector3( card.transform.position.x, card.transform.position.y, -1.0f ) ;
			lClone.Kind = card.Kind ;
			var lTimeCard = lClone.Select() ;
			
			// Append to reel/line cards
			this.reelCards.Add( card ) ;
			// Both lists get one entry per call, so the same index pairs a reel card with its
			// copy.
			this.lineCards.Add( lClone ) ;
		}

		/// <summary>
		/// An internal helper to play animations easier
		/// </summary>
		public float PlayAnimation( string name )
		{
			// Returning 0 for a missing component or clip lets callers treat the line as having no
			// duration.
			if( this.GetComponent<Animation>() == null )
			{
				return 0.0f ;
			}
			
			// Grab the animation length for callback conveniency
			var lClip = this.GetComponent<Animation>().GetClip( name ) ;
			if( lClip == null )
			{
				return 0.0f ;
			}
			
			// Stop if anything is running
			this.GetComponent<Animation>().Stop() ;
			
			// Play the animation
			var lPlaying = this.GetComponent<Animation>().Play( name ) ;
			
			// return the animation length
			return lClip.length ;
		}
	}
}
