/*
 * Base for win presentation on the reels. InitWincycleController binds the reel set and payline
 * controller that ShowWin reads, and builds reel animations when an animation set is assigned.
 * SetWins stores the wins that subclasses read through LineWins and ScatterWins, and StartWincycle
 * then runs the subclass's CycleWins as a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Paylines;
using Genesis.Presentation.ReelAimationSet;
namespace Genesis.Presentation.Wincycle
{
	public abstract partial class WincycleController : MonoBehaviour 
	{
		#region variables
		/// <summary>
		/// Assigned in the Inspector; when left empty, InitWincycleController skips animation
		/// setup.
		/// </summary>
		[SerializeField]
		protected ReelAimationSetGenerator m_AimatinSet;
		
		public System.EventHandler<System.EventArgs>	CycleComplete;
		public PaylineController				paylineCntrl;
		public ReelSet							reels;
		public Genesis.Presentation.UI.MessageBarController msgBar;
		#endregion
		
		#region accessors
		public virtual PaylineData[] LineWins		{ get { return this.m_aoLineWins; } }
		public virtual ScatterWin[] ScatterWins		{ get { return this.m_aoScatterWins; } }
		
		protected PaylineData[]				m_aoLineWins;
		protected ScatterWin[]				m_aoScatterWins;
		#endregion
		
		#region abstract methods
		protected abstract IEnumerator						CycleWins				();
		#endregion
		
		#region public methods
		
		public virtual void InitWincycleController(ReelSet reelSet, PaylineController payline)
		{
			reels = reelSet;
			paylineCntrl = payline;
			
			if(m_AimatinSet!= null)
			{
				m_AimatinSet.objReels = reels;
				m_AimatinSet.GenerateAnimations();
			}
			
		}
		
		public virtual void StartWincycle()
		{
			// Started by name, so it can also be stopped by that name.
			StartCoroutine("CycleWins");
		}
		
		public virtual void SetWins( PaylineData[] lineWins, ScatterWin[] scatterWins )
		{
			m_aoLineWins 	= lineWins;
			m_aoScatterWins = scatterWins;
		}
		
		/// <summary>
		/// nLine is a 0-based payline index. The first nNumSymbols positions along that line play
		/// and get an indicator in the line's colour.
		/// </summary>
		public virtual void ShowWin( int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft )
		{
			paylineCntrl.ShowLine( nLine, null );
				
			string		sSymbolName = null;
			for( int i = 0; i < nNumSymbols; ++i )
			{
				// Key is the row and Value the reel.
				KeyValuePair<int, int> oPosition = this.paylineCntrl.Paylines[ nLine ].ReelPositions[ i ];
				Genesis.Presentation.Symbols.Symbol oSymbol = reels.Reels[oPosition.Value].Symbols[ oPosition.Key ];
				oSymbol.Play(false);

				if( sSymbolName == null )
				{
					sSymbolName = oSymbol.SymbolName;
				}
				int nIndex = WinIndicator.GetIndex( oPosition.Key, oPosition.Value, reels.Rows, reels.Columns );
				if( null != this.paylineCntrl.WinIndicators )
				{
					// Indicators whose index lies beyond the list are skipped.
					if( this.paylineCntrl.WinIndicators.Count > nIndex )
					{
	        	        this.paylineCntrl.WinIndicators[nIndex].colour = this.paylineCntrl.Paylines[ nLine ].colour;
	        	        this.paylineCntrl.ShowWinIndicator( nIndex );
					}
				}
			}

			if (null != msgBar)
			{
				// Shows the 1-based line number and the first winning symbol's name, which is null
				// when nNumSymbols is 0.
				msgBar.ShowLineWin( nLine + 1, nPrize, sSymbolName, this.paylineCntrl.Paylines[ nLine ].colour );
			}
		}
		#endregion
	}
}
