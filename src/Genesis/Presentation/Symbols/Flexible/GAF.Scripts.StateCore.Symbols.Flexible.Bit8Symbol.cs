/*
 * Symbol that can play a win movie in place of its animator and can serve as an asteroid target.
 * OnShootingAsteroid hides it, plays the explosion and shows the prize number. When the number
 * finishes showing, it raises OnAsteroidComplete with itself as sender.
 */
using GAF;
using GAF.Core;
using EVDALIX.Games.I0.I016;
using EVDALIX.DataPool;
using UnityEngine;
using System;

namespace Genesis.Presentation.Symbols.Flexible
{
	public class Bit8Symbol : FlexibleSymbol
	{
		[SerializeField]
		protected GAFMovieClip WinMovie;
		[SerializeField]
		protected GAFMovieClip Explode;
		
		[SerializeField]
		protected Bit8UIMoneySpriteText Num;
		
		public EventHandler<EventArgs> OnAsteroidComplete;
		
		/// <summary>
		/// With a win movie present, the win status hides the animator so only the movie shows.
		/// </summary>
		protected override void SetAnimatorStatus( FlexibleSymbol.E_Status status )
		{
			if( WinMovie != null && status == E_Status.eWin )
			{
				base.SetAnimatorStatus(E_Status.eHide);
			}
			else
			{
				base.SetAnimatorStatus(status);
			}
		}
		
		protected override void SetNormal()
		{
			base.SetNormal ();
			SetMovieActive(WinMovie, false);
		}
		
		protected override void SetWin()
		{
			if(WinMovie != null)
			{
				bool b = PlayMovieClip(WinMovie, true);
			}else
			{
				base.SetWin();
			}
		}
		
		protected override void SetHide()
		{
			base.SetHide();
			
			if(WinMovie != null)
			{
				SetMovieActive(WinMovie, false);
			}
		}

		/// <summary>
		/// Acts only on a symbol in win status; when there is a win movie, Reset clears it instead
		/// of the base stop.
		/// </summary>
		public override void Stop()
		{
			if(M_Status == E_Status.eWin)
			{
				if(WinMovie != null)
				{
					Reset();
				}else
				{
					base.Stop();
				}
			}
		}
		
		public void OnShootingAsteroid( long prize )
		{
			Hide();
			if(Explode != null){
				SetMovieActive(Explode, true);
				PlayMovieClip( Explode, false );
			}
			
			Num.awakeNum();
			Num.Money = prize;
			Num.StopPlaying( true );
			Num.OnShowNumComplete += OnAsteroidCompleteCallback;
		}
		
		/// <summary>
		/// Unsubscribes before relaying; Bit8ScrollingReelSet casts the sender back to Bit8Symbol
		/// to unsubscribe its own handler.
		/// </summary>
		private void OnAsteroidCompleteCallback(object sender, EventArgs e)
		{
			Num.OnShowNumComplete -= OnAsteroidCompleteCallback;
			if (null != OnAsteroidComplete)
			{
				OnAsteroidComplete( this, System.EventArgs.Empty );
			}
		}
		
		public void closePopUpPrize()
		{
			if(null != Num)
			{
				Num.closeNum();
			}
		}

		/// <summary>
		/// Leaving the reel also closes any prize number still shown.
		/// </summary>
		public override void offReel()
		{
			Reset();
			if(null != Num)
			{
				Num.closeNum();
			}
		}
	}
}
