/*
 * Plays symbol animations on the reels in waves, one step for each call to run. m_nMoviesFinished
 * counts the calls. At counts 0, 1, 3, 6, 9, 12, 14 and 15, run hides the symbol indices of the
 * previous wave and animates the next ones, moving through indices 0 to 14.
 */
using UnityEngine;
using Genesis.Presentation.Reels;
using EVDALIX.UI;
//[OPENCODING_BEGIN, N:SlotGame.I0, C:SlotSymbolIdleController, type]
namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Symbol Idle Controller")]
	public class SlotSymbolIdleController : UIBaseWidget
	{
		[SerializeField]
		protected ScrollingReelSet reels;

		/// <summary>
		/// While this is false, run returns at once and the counter does not change.
		/// </summary>
		protected bool m_bActive;
		
		protected int m_nMoviesFinished;

		//[OPENCODING_BEGIN, N:SlotGame.I0, C:SlotSymbolIdleController, type, methods]
		private void animateSymbol(int nIndex)
		{
			
		}
		
		private void hideAnimation(int nIndex)
		{

		}
		
		public void run()
		{
			if(!m_bActive)
			{
				return;
			}
			bool bIsFinished = false;
			// Counts that have no case (2, 4, 5, 7, 8, 10, 11, 13) only advance the counter, which
			// spaces out later waves; the wave at count 3 runs two calls after the wave at count
			// 1.
			switch( m_nMoviesFinished )
			{
			case 0:
				animateSymbol( 0 );
				break;
			case 1:
				hideAnimation( 0 );
				
				animateSymbol( 1 );
				animateSymbol( 3 );
				break;
			case 3:
				hideAnimation( 1 );
				hideAnimation( 3 );
				
				animateSymbol( 2 );
				animateSymbol( 4 );
				animateSymbol( 6 );
				break;
			case 6:
				hideAnimation( 2 );
				hideAnimation( 4 );
				hideAnimation( 6 );
				
				animateSymbol( 5 );
				animateSymbol( 7 );
				animateSymbol( 9 );
				break;
			case 9:
				hideAnimation( 5 );
				hideAnimation( 7 );
				hideAnimation( 9 );
				
				animateSymbol( 8 );
				animateSymbol( 10 );
				animateSymbol( 12 );
				break;
			case 12:
				hideAnimation( 8 );
				hideAnimation( 10 );
				hideAnimation( 12 );
				
				animateSymbol( 11 );
				animateSymbol( 13 );
				break;
				
			case 14:
				hideAnimation( 11 );
				hideAnimation( 13 );
				
				animateSymbol( 14 );
				break;
				
			case 15:
				hideAnimation( 14 );
				
				bIsFinished = true;
				
				// The counter goes back to 0 without the increment below, so a full cycle takes 16
				// calls.
				m_nMoviesFinished = 0;
				break;
			}
			
			if( bIsFinished == false )
			{
				++m_nMoviesFinished;
			}
		}
		//[OPENCODING_END, N:SlotGame.I0, C:SlotSymbolIdleController, type, methods]
	}
}
//[OPENCODING_END, N:SlotGame.I0, C:SlotSymbolIdleController, type]
