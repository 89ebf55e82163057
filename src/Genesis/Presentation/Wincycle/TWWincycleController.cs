/*
 * Shows slot wins on a reel grid. ShowWin steps through every symbol, playing those on the first
 * nNumSymbols positions of the payline and marking the rest as losing. It then shows the prize on
 * WinLine and plays a payline sound, but hands off to lock-wild handling when locked positions
 * exist. CycleWins raises CycleComplete at once when there are no line or scatter wins. Otherwise
 * it repeats per-win iterations until the count reaches zero. A NumberOfCycles of -2 first flashes
 * all winning lines together and then runs ten iterations. StartWildTranstion turns the first
 * queued locked position into a column and row for the controller supplied through
 * SetBackgroundController.
 */
namespace Genesis.Presentation.Wincycle
{
	using UnityEngine;
	using System.Collections;
	using Genesis.M4.BusinessLogic;
	using Genesis.Presentation.Symbols;
	using Genesis.Audio;
	using System.Collections.Generic;
	using EVDALIX.Games.I0.I007;
	public class TWWincycleController : TimedWinCycleController
	{
		[SerializeField]
		private EVDALIX.Games.I0.SlotWinLine WinLine;
		private TWBackgroundController		twBackgroundController;

		/// <summary>
		/// Scratch list of flat cell indices (3 * reel + row); it is cleared both before and after
		/// ShowAllLines.
		/// </summary>
		private List<int>	allWins	= new List<int>();

		public void SetBackgroundController(TWBackgroundController backgroundController)
		{
			// This setup call also sets the inherited lock-wild animation name.
			strLockWildAnimatioName = "IcyLockWild";
			twBackgroundController = backgroundController;
		}

		public override void ShowWin( int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft )
		{	
			// Any locked position routes the win to lock-wild handling and skips the symbol loop
			// below.
			if( null != lstLockedPositions )
			{
				if( lstLockedPositions.Count > 0 )
				{
					OnLockWildLineWin(nLine, nNumSymbols, nPrize, bPlayAudio);
					return;
				}
			}
			int i	= 0;
			// Each pair is (row as Key, reel as Value), consumed in order by i. For example, with
			// pairs (1,0),(1,1),(0,2) and nNumSymbols 2, row 1 plays on reels 0 and 1. Reel 2 row
			// 0 then matches but fails 2 > 2, so it loses like every other cell.
			KeyValuePair<int, int> ReelPostionPair = paylineCntrl.Paylines[ nLine ].ReelPositions[i];

			for( int n = 0; n < reels.Reels.Count; n++ )
			{
				for( int j = 0; j < reels.Reels[ n ].Symbols.Count; j++ )
				{
					Symbol symbol = reels.Reels[ n ].Symbols[ j ];

					if( ( ReelPostionPair.Value == n ) )
					{
						if( ( ReelPostionPair.Key == j ) && ( nNumSymbols > i ) )
						{
							symbol.Play();
							++i;

							// The bounds check keeps the lookup inside the payline; past its end
							// the previous pair is kept.
							if( ( i < paylineCntrl.Paylines[ nLine ].ReelPositions.Count ) )
							{
								ReelPostionPair = paylineCntrl.Paylines[ nLine ].ReelPositions[i];
							}
							continue;
						}
					}

					symbol.Lose( true );
				}
			}

			if( null != WinLine )
			{
				WinLine.ShowWin( nPrize );
				AudioManager audio = AudioManager.Get();
				if( null != audio )
				{
					audio.Play("Win.Payline.1");
				}
			}
		}

		public override void HideWin( int nLine )
		{
			base.HideWin( nLine );
			if( null != WinLine )
			{
				WinLine.HideWin();
			}
		}
		public override void HideWin( IEnumerable<KeyValuePair<int, int>> ieSymbols )
		{
			base.HideWin( ieSymbols );
			if( null != WinLine )
			{
				WinLine.HideWin();

			}
		}
		protected override IEnumerator StartWildTranstion()
		{
			if( null != twBackgroundController )
			{
				if( lstLockedPositionsToTransition.Count > 0 )
				{
					// This converts a flat position to the grid; with reels.Rows 3, position 7
					// gives column 2 and row 1.
					int column	= lstLockedPositionsToTransition[0] / reels.Rows;
					int row		= lstLockedPositionsToTransition[0] - (column * reels.Rows);
					twBackgroundController.StartFeature(column, row);
					// Waits for the background effect before completing; yield break skips
					// OnLockWildComplete.
					yield return new WaitForSeconds(1.1f);
					TransitionToWildComplete();
					yield break;
				}
			}
			// This is reached when no background controller is set or no locked position is
			// queued.
			OnLockWildComplete();
		}

		protected virtual void OnLockWildLineWin( int nLine, int nNumSymbols, long nPrize, bool bPlayAudio  )
		{
			base.OnLockWildLineWin(nLine, nNumSymbols, nPrize, bPlayAudio);
			
			if( null != WinLine )
			{
				WinLine.ShowWin( nPrize );
				PlayAudio(bPlayAudio, "Win.Payline.1");
			}
		}
		protected override IEnumerator CycleWins()
		{
			bool bLineWin	= (LineWins != null) && (LineWins.Length > 0);
			bool bScatterWin = (ScatterWins != null) && (ScatterWins.Length > 0);

			if( !bLineWin && !bScatterWin )
			{
				if( CycleComplete != null )
				{
					CycleComplete( this, System.EventArgs.Empty );
				}
			}
			else
			{
				int nCyclesLeft	= NumberOfCycles;
				bool bIsFirstCycle = true; // first run flag;
				
				// indefinitely cycle
				if( nCyclesLeft == -2 )	
				{
					if( bLineWin )
					{
						ShowAllLines();
						yield return new WaitForSeconds( 0.8f );
						HideAllLines();
					}
					if( bScatterWin )
					{
						Coroutine Coroutine = StartCoroutine( CycleScatterWins( bIsFirstCycle ) );
						yield return new WaitForSeconds( 1.5f);
					}
					else
					{
						yield return new WaitForSeconds( 0.2f );
					}
					if( CycleComplete != null )
					{
						CycleComplete( this, System.EventArgs.Empty );
					}
					yield return true;

					// After the combined display, the -2 case continues with ten regular
					// iterations.
					nCyclesLeft = 10;
				}

				while( nCyclesLeft != 0 )
				{
					yield return StartCoroutine( DoWinCycleIteration( bIsFirstCycle ) );

					// Only positive counts are decremented.
					if( nCyclesLeft > 0 )
					{
						--nCyclesLeft;
					}
					bIsFirstCycle = false;
				}

				StopWinCycle();

				if( WinCycleFinished != null )
				{
					WinCycleFinished( this, System.EventArgs.Empty );
				}
			}
			yield break;
		}
		void ShowAllLines()
		{
			allWins.Clear();
			int index		= 0;
			long totalPrize	= 0;
			foreach( PaylineData pd in LineWins )
			{
				for( int i = 0; i < 5; ++i )
				{
					if( i < pd.OfKind )
					{
						// Paylines are indexed by LineNumber - 1, and the index assumes three
						// rows, so reel 2 row 1 gives 7. Only the first OfKind positions, at most
						// five, are marked.
						index = ( 3 * paylineCntrl.Paylines[ pd.LineNumber - 1 ].ReelPositions[ i ].Value ) + paylineCntrl.Paylines[ pd.LineNumber - 1 ].ReelPositions[ i ].Key;
						if( !allWins.Contains( index ) )
						{
							allWins.Add( index );
						}
					}
				}
				// All line prizes are summed and shown once on WinLine.
				totalPrize += pd.Prize;
			}

			for( int i = 0; i < 5; ++i )
			{
				for( int j = 0; j < 3; ++j )
				{
					Symbol symbol = reels.Reels[ i ].Symbols[ j ];

					if( !allWins.Contains( ( 3 * i ) + j ) )
					{
						symbol.Lose( true );
					}
					else
					{
						symbol.Play();
					}
				}
			}

			if( null != WinLine )
				WinLine.ShowWin( totalPrize );
			allWins.Clear();
		}
		void HideAllLines()
		{
			if( null != WinLine )
			{
				WinLine.HideWin();
			}
			for( int i = 0; i < 5; ++i )
			{
				for( int j = 0; j < 3; ++j )
				{
					Symbol symbol	= reels.Reels[ i ].Symbols[ j ];
					// Every cell of the fixed 5x3 grid is reset after the combined display.
					symbol.Reset();
				}
			}
		}
	}
}
