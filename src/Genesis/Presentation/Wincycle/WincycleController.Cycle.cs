using UnityEngine;
using System.Collections.Generic;
using Genesis.Presentation.Paylines;

namespace Genesis.Presentation.Wincycle
{
	/// <summary>
	/// The win cycle's stop and hide side, and the scatter form of ShowWin.
	/// </summary>
	public abstract partial class WincycleController
	{
		#region constants
		/// <summary>
		/// A cycle count that never runs down: the wins repeat until StopWinCycle.
		/// </summary>
		public const int INFINITE_CYCLES = -1;

		public enum CycleIterations
		{
			Ten = 10,
		}
		#endregion

		#region events
		public System.EventHandler<System.EventArgs>	WinCycleStarted;
		public System.EventHandler<System.EventArgs>	WinCycleCompleted;
		#endregion

		#region public methods
		/// <summary>
		/// Stops the cycle and takes every line, indicator, symbol animation and message down.
		/// </summary>
		public virtual void StopWinCycle()
		{
			StopAllCoroutines();

			if( null != paylineCntrl )
			{
				for( int i = 0; i < paylineCntrl.Paylines.Count; ++i )
				{
					paylineCntrl.HideLine( i );
				}
				if( null != paylineCntrl.WinIndicators )
				{
					for( int i = 0; i < paylineCntrl.WinIndicators.Count; ++i )
					{
						paylineCntrl.HideWinIndicator( i );
					}
				}
			}

			if( null != reels )
			{
				foreach( Genesis.Presentation.Reels.Reel oReel in reels.Reels )
				{
					foreach( Genesis.Presentation.Symbols.Symbol oSymbol in oReel.Symbols )
					{
						if( null != oSymbol )
						{
							oSymbol.Stop();
						}
					}
				}
			}

			if( null != msgBar )
			{
				msgBar.Clear();
			}
		}

		/// <summary>
		/// Undoes ShowWin for one line: the line, its symbols and their indicators.
		/// </summary>
		public virtual void HideWin( int nLine )
		{
			paylineCntrl.HideLine( nLine );
			this.HideWin( this.paylineCntrl.Paylines[ nLine ].ReelPositions );
		}

		/// <summary>
		/// Stops the symbols at the (row, reel) positions and hides their indicators.
		/// </summary>
		public virtual void HideWin( IEnumerable<KeyValuePair<int, int>> ieSymbols )
		{
			foreach( KeyValuePair<int, int> oPosition in ieSymbols )
			{
				// A negative position marks a win off the reels (a credit prize, a multiplier): no cell.
				if( oPosition.Key < 0 )
				{
					continue;
				}
				reels.Reels[ oPosition.Value ].Symbols[ oPosition.Key ].Stop();

				int nIndex = WinIndicator.GetIndex( oPosition.Key, oPosition.Value, reels.Rows, reels.Columns );
				if( null != this.paylineCntrl.WinIndicators && this.paylineCntrl.WinIndicators.Count > nIndex )
				{
					this.paylineCntrl.HideWinIndicator( nIndex );
				}
			}
		}

		/// <summary>
		/// Shows a win that is not on a line (scatters, configurations): plays the symbols at the
		/// (row, reel) positions, lights their indicators and names the prize on the message bar.
		/// </summary>
		public virtual void ShowWin( IEnumerable<KeyValuePair<int, int>> ieSymbols, long nPrize, bool bPlayAudio )
		{
			string sSymbolName = null;
			foreach( KeyValuePair<int, int> oPosition in ieSymbols )
			{
				if( oPosition.Key < 0 )
				{
					continue;
				}
				Genesis.Presentation.Symbols.Symbol oSymbol = reels.Reels[ oPosition.Value ].Symbols[ oPosition.Key ];
				oSymbol.Play( false );

				if( sSymbolName == null )
				{
					sSymbolName = oSymbol.SymbolName;
				}
				int nIndex = WinIndicator.GetIndex( oPosition.Key, oPosition.Value, reels.Rows, reels.Columns );
				if( null != this.paylineCntrl.WinIndicators && this.paylineCntrl.WinIndicators.Count > nIndex )
				{
					this.paylineCntrl.WinIndicators[ nIndex ].colour = this.paylineCntrl.scatterColour;
					this.paylineCntrl.ShowWinIndicator( nIndex );
				}
			}

			if( null != msgBar )
			{
				msgBar.ShowScatterWin( nPrize, sSymbolName, this.paylineCntrl.scatterColour );
			}
		}
		#endregion
	}
}
