/*
 * Symbol that, when a GAF WinMovie is assigned, plays that clip for the win state in place of the
 * base win animation, and turns it off in the normal, blur, hide and shaking states.
 */
using UnityEngine;
using GAF.Core;

namespace Genesis.Presentation.Symbols.Flexible
{
	public class RDWSymbol : FlexibleSymbol 
	{
		[SerializeField]
		protected GAFMovieClip WinMovie;

		#region Animation Clips
		//--------------------------------------------------------------------------
		protected override void SetAnimatorStatus(E_Status status)
		{
			// With a win movie the base animator is sent to eHide, so only the movie shows during
			// a win.
			if(WinMovie != null && status == E_Status.eWin)
			{

				base.SetAnimatorStatus(E_Status.eHide);
			}
			else
			{
				base.SetAnimatorStatus(status);
			}
		}

		//--------------------------------------------------------------------------
		#endregion
		protected override void Awake()
		{
			base.Awake();
		}
		
		#region Start, Normal, Blur, Win and Hide strip behaviours

		//--------------------------------------------------------------------------
		protected override void SetNormal()
		{
			base.SetNormal();
			
			SetMovieActive( WinMovie, false );
		}
		protected override void SetBlur()
		{
			base.SetBlur();
			if(WinMovie != null)
				SetMovieActive( WinMovie, false );
		}

		//--------------------------------------------------------------------------
		protected override void SetWin()
		{
			if(WinMovie != null)
			{
				bool result = PlayMovieClip( WinMovie, true );
			}
			else
				base.SetWin();
		}


		//--------------------------------------------------------------------------
        protected override void SetHide()
        {
            base.SetHide();
			
			if(WinMovie != null)
				SetMovieActive( WinMovie, false );
        }

		//--------------------------------------------------------------------------
		protected override void SetShaking()
		{
			// The base shaking step is not called here; only the movie is turned off.
			if(WinMovie != null)
				SetMovieActive( WinMovie, false );
		}

		public override void Stop()
		{
			// Stop does nothing unless the symbol is in the win state; in that state it resets
			// when a win movie exists and otherwise defers to the base stop.
			if(M_Status==E_Status.eWin)
			{
				if(WinMovie!=null)
				{
					this.Reset();
				}
				else
					base.Stop();
			}
		}
		#endregion
	}
}
