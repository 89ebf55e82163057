/*
 * Plays the win presentation on a timer and runs the lock-wild reveal. CycleWins repeats
 * DoWinCycleIteration, which shows each line win and then each scatter win for WinDisplayTime
 * seconds. It raises CycleComplete after every pass, and once NumberOfCycles passes are done it
 * calls StopWinCycle and raises WinCycleFinished. OnLockWild queues positions not yet locked, and
 * StartWildTranstion and TransitionToWildComplete reveal them one at a time before
 * LockWildComplete is raised. Locked positions persist until ClearLockWild, and OnLockWildLineWin
 * leaves those symbols unplayed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.ReelAimationSet;
using Genesis.Audio;
namespace Genesis.Presentation.Wincycle
{
	public class TimedWinCycleController : WincycleController 
	{
		#region variables
		/// <summary>
		/// Seconds each line or scatter win stays on show before it is hidden and the next one
		/// starts.
		/// </summary>
		public float  	WinDisplayTime	= 2.0f;
		/// <summary>
		/// Number of passes over all wins. Only positive counts are decremented, so a negative
		/// value cycles until stopped, and zero runs no pass but still finishes.
		/// </summary>
		public int		NumberOfCycles	= -1;
		
		public System.EventHandler<System.EventArgs>	WinCycleFinished;
		
		public System.EventHandler<System.EventArgs> LockWildComplete;
		
		protected string 			strLockWildAnimatioName			= string.Empty;
		protected int				iLockCounter;
		/// <summary>
		/// Positions locked so far, kept across OnLockWild calls until ClearLockWild;
		/// OnLockWildLineWin matches them against reel * Rows + row indices.
		/// </summary>
		protected List<int>			lstLockedPositions				= new List<int>();
		protected List<int>			lstLockedPositionsToTransition 	= new List<int>();
		#endregion
		
		#region coroutines
		protected IEnumerator CycleLineWins(bool bPlaySounds)
		{
			if( null != LineWins )
			{
				foreach( PaylineData oWin in LineWins )
				{
					if( null != oWin )
					{
						// If there is a valid line number, show the line
						if( oWin.LineNumber > 0 )
						{
							ShowWin( oWin.LineNumber-1, oWin.OfKind, oWin.Prize, bPlaySounds, oWin.IsRightToLeft );
							
							yield return new WaitForSeconds(WinDisplayTime);
							
							HideWin(oWin.LineNumber-1);
						}
						else
						{
							// With no line number, the win is drawn from its configuration
							// instead; each pair is (row, reel), as ShowWin reads Key and Value.
							List<KeyValuePair<int,int>> symbolPositions = new List<KeyValuePair<int, int>>();
							
							for(int reelIndex = 0; reelIndex < oWin.Configuration.Length; ++reelIndex)
							{
								Reel reel = oWin.Configuration[reelIndex];
								
								for(int symbolIndex = 0; symbolIndex < reel.Symbols.Length; ++symbolIndex)
								{
									// Cells holding "*" are left out; every other cell of the
									// configuration counts as part of the win.
									if(!reel.Symbols[symbolIndex].Symbol.Equals("*"))
									{
										symbolPositions.Add( new KeyValuePair<int, int>(symbolIndex, reelIndex) );
									}
								}
							}
							
							ShowWin(symbolPositions, oWin.Prize, bPlaySounds);
							yield return new WaitForSeconds(WinDisplayTime);
							HideWin(symbolPositions);
						}		
					}
				}
			}
		}
		
		protected virtual IEnumerator CycleScatterWins(bool bPlaySounds)
		{
			if( null != ScatterWins )
			{
				foreach( ScatterWin oWin in ScatterWins )
				{
					if( null != oWin )
					{
						List<KeyValuePair<int,int>> symbolPositions = new List<KeyValuePair<int, int>>();
						for(int reelIndex = 0; reelIndex < oWin.Configuration.Length; ++reelIndex)
						{
							Reel reel = oWin.Configuration[reelIndex];
							for(int symbolIndex = 0; symbolIndex < reel.Symbols.Length; ++symbolIndex)
							{
								if(reel.Symbols[symbolIndex].Symbol == oWin.Symbol)
								{
									symbolPositions.Add( new KeyValuePair<int, int>(symbolIndex, reelIndex) );						
								}
							}
						}
						
						ShowWin(symbolPositions, oWin.Prize, bPlaySounds);
						yield return new WaitForSeconds(WinDisplayTime);
						HideWin(symbolPositions);
					}
				}
			}
		}
		
		protected virtual IEnumerator DoWinCycleIteration( bool bPlaySounds )
		{
			// Each yield waits for the nested coroutine to end, so all line wins finish before any
			// scatter win starts.
			yield return StartCoroutine( CycleLineWins( bPlaySounds ) );
			yield return StartCoroutine( CycleScatterWins( bPlaySounds ) );
		}
		
		protected override IEnumerator CycleWins ()
		{
			// With neither kind of win, CycleComplete is raised once and neither StopWinCycle nor
			// WinCycleFinished runs.
			bool hasLines = LineWins != null && LineWins.Length > 0;
			bool hasScatters = ScatterWins != null && ScatterWins.Length > 0;
			
			// if there are no wins, fire a cycle complete event immediately
			if(!hasLines && !hasScatters)
			{
				// broadcast message
				if(CycleComplete != null)
					CycleComplete(this, new System.EventArgs());
			}
			else
			{
				int cycles = NumberOfCycles; 
				bool playAudio = true;
				while(cycles != 0)
				{
					yield return StartCoroutine(DoWinCycleIteration( playAudio ));
					
					// broadcast that one cycle is complete
					if(CycleComplete != null)
						CycleComplete(this, new System.EventArgs());
					
					// Yielding a plain object resumes on the next frame, so passes are one frame
					// apart after CycleComplete.
					yield return true;
					
					// if cycles is greater than 0, decrement
					if( cycles > 0 )
						--cycles;
					
					// Sounds play only on the first pass; repeats are silent.
					playAudio = false;
				}
				
				StopWinCycle();
				
				// broadcast that the win cycle is complete
				if(WinCycleFinished != null)
					WinCycleFinished(this, new System.EventArgs() );
			}
		} 
		
		protected virtual void PlayAudio( bool bPlayAudio, string strAudioName )
		{
			if( bPlayAudio )
			{
				AudioManager oAudio = AudioManager.Get();
				if( null != oAudio )
				{
					oAudio.Play( strAudioName );
				}
			}
		}
		
		/// <summary>
		/// Only positions not already locked are queued: with 2 and 7 locked, an input of 7 and 9
		/// queues just 9. If nothing is new, LockWildComplete is raised before this returns.
		/// </summary>
		public virtual void OnLockWild(List<int> lockWildProperties)
		{
			// we could potentially have "lock wild" on more than one reel, which may be out of sequence!
			iLockCounter = lockWildProperties.Count;
			lstLockedPositionsToTransition.Clear();
			
			for(int i=0;i<lockWildProperties.Count;i++)
			{
				int lockIndex = lockWildProperties[i];
				
				if(!lstLockedPositions.Contains(lockIndex))
					lstLockedPositionsToTransition.Add(lockIndex);
			}
			
			if(lstLockedPositionsToTransition.Count > 0)
			{
				StartCoroutine("StartWildTranstion");
			}
			else
			{
				OnLockWildComplete();
			}
		}
		
		/// <summary>
		/// Each step waits 1.1 seconds and then hands over to TransitionToWildComplete, which
		/// restarts this coroutine while positions remain.
		/// </summary>
		protected virtual IEnumerator StartWildTranstion()
		{
			if(lstLockedPositionsToTransition.Count > 0)
			{
				//  reel position
				int xIdx = lstLockedPositionsToTransition[0]/reels.Rows;
				int idx = lstLockedPositionsToTransition[0] - (xIdx * reels.Rows);
				
				yield return new WaitForSeconds(1.1f);
				
				TransitionToWildComplete();
			}
			else
			{
				OnLockWildComplete();
			}
		}
		
		/// <summary>
		/// Expects a non-empty queue. Takes the front position, records it as locked, shows the
		/// lock-wild animation there, then moves on to the next position or to completion.
		/// </summary>
		protected virtual void TransitionToWildComplete()
		{
			int idx = lstLockedPositionsToTransition[0];
			lstLockedPositionsToTransition.RemoveAt(0);
			
			if(!lstLockedPositions.Contains(idx))
				lstLockedPositions.Add(idx);

			ReelAimation ReelAim = m_AimatinSet.GetReelAimationByKey( strLockWildAnimatioName );
			
			ReelAim.Show(idx);
			
			if(lstLockedPositionsToTransition.Count > 0)
			{
				StartCoroutine("StartWildTranstion");
			}
			else
			{
				OnLockWildComplete();
			}
		}
		
		protected virtual void OnLockWildComplete()
		{
			if(LockWildComplete!=null)
			{
				LockWildComplete(this, System.EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// After this, every position passed to OnLockWild is animated again, and all lock-wild
		/// animations are hidden.
		/// </summary>
		public virtual void ClearLockWild()
		{
			if(lstLockedPositions!=null)
			{
				 lstLockedPositions.Clear();
			}
			
			ReelAimation ReelAim = m_AimatinSet.GetReelAimationByKey( strLockWildAnimatioName );
			
			if(ReelAim != null)
				ReelAim.HideAll();
		}
		#endregion
		
		#region message handlers
		/// <summary>
		/// Scans cells reel by reel, row by row, moving a cursor through the payline's positions on
		/// each match. The first nNumSymbols matched cells play unless locked, and all other cells
		/// lose. The cursor never goes back, so positions must follow this scan order.
		/// </summary>
		protected virtual void OnLockWildLineWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio)
		{
			int nNumSymbol = 0;
			KeyValuePair<int, int> oPosition = paylineCntrl.Paylines[ nLine ].ReelPositions[ nNumSymbol ];
			for( int i = 0; i < reels.Reels.Count; ++i )
			{
				for( int j = 0; j < reels.Reels[i].Symbols.Count; ++j )
				{
					Genesis.Presentation.Symbols.Symbol oSymbol = reels.Reels[ i ].Symbols[ j ];
					int index = i * reels.Rows + j;
					if( oPosition.Value == i )
					{
						if( oPosition.Key == j 
						&&	nNumSymbols > nNumSymbol )
						{
							if(lstLockedPositions != null && lstLockedPositions.Count > 0 && lstLockedPositions.Contains(index))
							{
							}
							else
								oSymbol.Play(false);
							
							nNumSymbol++;
							if( nNumSymbol < paylineCntrl.Paylines[ nLine ].ReelPositions.Count )
							{
								oPosition = paylineCntrl.Paylines[ nLine ].ReelPositions[ nNumSymbol ];
							}
						}
						else
						{
							oSymbol.Lose( true );
						}
					}
					else
					{
						// not part of the win, lose this symbol
						oSymbol.Lose( true );
					}
				}
			}
		}
		#endregion
		
	}
}
