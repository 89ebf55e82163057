/*
 * Presents slot wins on a grid of four rows per reel, with every cell indexed as reel * 4 + row.
 * Winning symbols play with frame and line animations, symbols off the line are dimmed, and the
 * prize is shown on an optional win line. Locked wild overlays are created by OnLockWild, played
 * with their cell in ShowWin, dimmed in HideWin and removed only by destroyLockedSymbols.
 * CycleWins drives the display: in infinite mode it first shows all line wins together and the
 * scatter wins, raises CycleComplete, then runs ten single-line iterations.
 */
using Genesis.Presentation.Reels;
using System;
using Genesis.Audio ;
using Genesis.Presentation.ReelAimationSet;
using Genesis.Presentation.Symbols;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVDALIX.Games.I0.I014;
using GAF.Core;

namespace Genesis.Presentation.Wincycle
{
	public class BSDWincycleController : TimedWinCycleController
	{
		[SerializeField]
		Animator[] AllLinesAnim;
		[SerializeField]
		private EVDALIX.Games.I0.SlotWinLine WinLine;

		/// <summary>
		/// Filled on first use of M_FrameAnims from the animation set's WinFrame entry.
		/// </summary>
		private ReelAimation FrameAnims;
		public EventHandler<EventArgs> LockWildComplete;
		[SerializeField]
		private List<GameObject> lockedSprites = null;
		float lockWildDelay= 0.5f;

		

		
		/// <summary>
		/// Overlays made by Lock, kept so ShowWin and HideWin can animate them together with the
		/// cell beneath.
		/// </summary>
		List<BSDLockedSymbolController> lockedSymbols = new List<BSDLockedSymbolController> ();
		/// <summary>
		/// Scratch list that lets ShowAllLines play each cell's frame once.
		/// </summary>
		List<int> allWins = new List<int> ();
		
		private ReelAimation M_FrameAnims
		{
			get 
			{
				if ( FrameAnims == null )
				{
					FrameAnims = m_AimatinSet.GetReelAimationByKey ("WinFrame");
				}
				return FrameAnims;
			}
		}

		/// <summary>
		/// Scans every cell reel by reel while pair holds the payline's next position (Key row,
		/// Value reel); since positions are matched in scan order, the payline must list them by
		/// ascending reel. Cells off the line are dimmed, while on-line cells beyond nNumSymbols
		/// are left as they are.
		/// </summary>
		public override void ShowWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft)
		{				
			M_FrameAnims.HideAll();						
			
			int usingSymbol = 0;			
			KeyValuePair<int,int> pair = paylineCntrl.Paylines[nLine].ReelPositions[usingSymbol];						
			
			for(int i = 0; i < reels.Reels.Count; ++i)
			{
				for ( int j = 0; j < reels.Reels[i].Symbols.Count; ++j )
				{
					Symbol sym = reels.Reels[i].Symbols[j];
					if( pair.Value == i && pair.Key == j)
					{												
						if( usingSymbol < nNumSymbols)
						{							
						   foreach(BSDLockedSymbolController item in lockedSymbols){
								// LockedSymbol Row and Column are 1-based, hence the minus one.
								if(item.lockedSymbol.Row -1 == j  && item.lockedSymbol.Column -1 == i){
									item.GetComponent<Symbol>().Play();
									break;
								}
							}
							sym.Play();
							// For example, reel 2 row 1 plays frame 9.
							M_FrameAnims.Play (i*4 + pair.Key);
						}

						// The cap of 4 keeps ReelPositions[usingSymbol + 1] inside a five-position
						// payline.
						if(usingSymbol < 4)
						{
							KeyValuePair<int,int> pair2 = paylineCntrl.Paylines[nLine].ReelPositions[usingSymbol+1];
							playLine(pair.Value, pair.Key, pair2.Key);	
						}

						++usingSymbol;

						// After the last position pair stays on a cell the scan has passed, so no
						// further cell matches.
						if( usingSymbol < paylineCntrl.Paylines[nLine].ReelPositions.Count )
						{
							pair = paylineCntrl.Paylines[nLine].ReelPositions[usingSymbol];
						}						
						
					}
					else
					{
						sym.Lose (true);
					}					
				}
			}
           if (null != WinLine){
				WinLine.ShowWin(nPrize);
				AudioManager audioCtrlr = AudioManager.Get();
				if(null!= audioCtrlr ){
					audioCtrlr.Play("Win.Payline.1");
				}
			}

		}

		
		/// <summary>
		/// LockWildComplete is raised at once, before the Lock coroutines finish their drop effect.
		/// </summary>
		public void OnLockWild(List<LockedSymbol> lockWildProperties) {
			foreach(LockedSymbol _symbolToLock  in lockWildProperties){
				Coroutine wildlockingCoroutine = StartCoroutine(Lock(_symbolToLock));
			}
			OnLockWildCallBack();
		}

		IEnumerator Lock(LockedSymbol _symbolToLock){			
			Symbol symbol = reels.Reels[_symbolToLock.Column - 1].Symbols[_symbolToLock.Row - 1];
			// The prefab is found in lockedSprites by name, the symbol name followed by Locked.
			Transform parentLock = Instantiate<GameObject>(lockedSprites.Find (x => x.name == _symbolToLock.Symbol +"Locked")).transform;
			parentLock.parent = symbol.transform.parent;

			BSDLockedSymbolController lockedSymbol = parentLock.gameObject.GetComponent<BSDLockedSymbolController>();
			lockedSymbol.lockedSymbol = new LockedSymbol(_symbolToLock.Symbol,_symbolToLock.Column,_symbolToLock.Row);
            lockedSymbol.symbol = parentLock.GetComponent<Genesis.Presentation.Symbols.Flexible.BSDSymbol>();
           
            // Starts dimmed, like unplayed symbols, until ShowWin plays it.
            lockedSymbol.symbol.Lose(true);


			lockedSymbols.Add (lockedSymbol);
            // Goo3 and Static stay hidden until the DropFX clip has run, reappearing about 0.23
            // seconds after creation.
            parentLock.Find("Goo3").GetComponent<SpriteRenderer>().enabled = false;
            parentLock.Find("Static").GetComponent<SpriteRenderer>().enabled = false;
            Vector3 position = symbol.transform.localPosition;
			// z of -5 places the overlay in front of the symbol it covers.
			position.z =-5;
			parentLock.localPosition =  position;
            yield return new WaitForSeconds(0.03f);
            parentLock.Find("DropFX").GetComponent<GAFMovieClip>().gotoAndPlay(0);
            yield return new WaitForSeconds(0.2f);
            parentLock.Find("Static").GetComponent<SpriteRenderer>().enabled = true;
            parentLock.Find("Goo3").GetComponent<SpriteRenderer>().enabled = true;
        }

		void OnLockWildCallBack()
		{
			EventHandler< EventArgs> handler = LockWildComplete;
			if( handler != null )
			{            
				handler(this, EventArgs.Empty );
			}
		}

		public void destroyLockedSymbols(){
			foreach(BSDLockedSymbolController item in lockedSymbols){
				Destroy(item.gameObject);
			}
			lockedSymbols = new List<BSDLockedSymbolController>();
		}

		/// <summary>
		/// pos - targetPos is the row change to the next payline position and picks the layer-1
		/// direction clip: U1 to U3 for negative, E for zero, D1 to D3 for positive; for example,
		/// row 0 to row 2 gives -2 and U2, and changes past 3 play none. Layer 0 then starts
		/// BS_LinePlay.
		/// </summary>
		void playLine(int reel, int pos, int targetPos)
		{
			if (AllLinesAnim != null ) {
							
				if (AllLinesAnim [reel * 4 + pos] != null) {
					switch (pos - targetPos) {
					case -1:
						AllLinesAnim[reel * 4 + pos].Play("U1", 1, 0);
						break;
					case -2:
						AllLinesAnim[reel * 4 + pos].Play("U2", 1, 0);
						break;
					case -3:
						AllLinesAnim[reel * 4 + pos].Play("U3", 1, 0);
						break;
					case 0:
						AllLinesAnim[reel * 4 + pos].Play("E", 1, 0);
						break;
					case 1:
						AllLinesAnim[reel * 4 + pos].Play("D1", 1, 0);
						break;
					case 2:
						AllLinesAnim[reel * 4 + pos].Play("D2", 1, 0);
						break;
					case 3:
						AllLinesAnim[reel * 4 + pos].Play("D3", 1, 0);
						break;
			
					}
				AllLinesAnim[reel * 4 + pos].Play("BS_LinePlay",0,0);
				}
		}
	}

		void stopAllLines()
		{
			if(null != WinLine)
				WinLine.HideWin();				
			
			// Resets up to 16 line animators to Idle, skipping indexes past the array's length.
			for (int i = 0; i < 16 ; i++)
			{	
				if (AllLinesAnim != null ) 
				{
					if(i < AllLinesAnim.Length)
						AllLinesAnim[i].Play("Idle",0,0);
				}
			}
		}


		
		public override void HideWin(int nLine)
		{
			// Locked overlays are dimmed along with the line's symbols.
			foreach(BSDLockedSymbolController item in lockedSymbols){
				item.GetComponent<Symbol>().Lose (true);
			}
			base.HideWin(nLine);			
			
			if(null != WinLine)
				WinLine.HideWin();				
		}
		
		public override void HideWin(IEnumerable<KeyValuePair<int, int>> ieSymbols)
		{
			base.HideWin(ieSymbols);
			
			if(null != WinLine)
			{
				WinLine.HideWin();
				stopAllLines();
			}
		}
		
		private void ShowAllLines()
		{
			allWins.Clear();
			int pos = 0;
			long sumWin = 0;
			// For each line only the first OfKind positions, up to five, are framed; cells shared
			// by several lines play once because allWins is checked.
			foreach(var payline in LineWins)
			{
				for ( int i = 0; i < 5; ++i )
				{			
					if( i < payline.OfKind )
					{	
						pos = paylineCntrl.Paylines[payline.LineNumber - 1].ReelPositions[i].Value * 4
							+ paylineCntrl.Paylines[payline.LineNumber - 1].ReelPositions[i].Key;
						if( !allWins.Contains(pos) )
						{	
							allWins.Add(pos);
							M_FrameAnims.Play (pos);
						}
					}
				}					
				sumWin += payline.Prize;
			}
			// WinLine is optional, as elsewhere.
			if(null != WinLine)
				WinLine.ShowWin(sumWin);
			allWins.Clear ();
		}
		
		
		protected override IEnumerator CycleWins()
		{
			bool bLineWins = null != LineWins && LineWins.Length > 0;
			bool bScatterWins = null != ScatterWins && ScatterWins.Length > 0;
			if( false == bLineWins && false == bScatterWins)
			{			
				if(null != CycleComplete)
					CycleComplete( this, EventArgs.Empty);
			}
			else
			{
				int timesToLoop = NumberOfCycles;
				bool bFirst = true;			
				// In infinite mode, line wins are flashed together for 0.5 seconds and scatter
				// wins get 1.5 seconds before CycleComplete.
				if (timesToLoop == INFINITE_CYCLES)
				{
					if(bLineWins)
					{
						ShowAllLines();
						yield return new WaitForSeconds(0.5f);
						stopAllLines();	
						M_FrameAnims.HideAll ();
					}
					if(bScatterWins)
					{
						Coroutine hiliteThread = StartCoroutine(CycleScatterWins(bFirst));
						yield return new WaitForSeconds(1.5f);
					}
					
					if(null != CycleComplete)
						CycleComplete( this, EventArgs.Empty);

					yield return true;

					// Once the combined display has run, single-line cycling is limited to ten
					// iterations.
					timesToLoop = 10;
				}

				while ( timesToLoop != 0)
				{			
					yield return StartCoroutine( DoWinCycleIteration(bFirst) );
					yield return true;
					
					// Only positive counts go down, so a negative count not handled above keeps
					// the loop running until the coroutine is stopped.
					if (timesToLoop > 0)
						timesToLoop--;
					
					bFirst = false;
				}
				
				StopWinCycle();
				
				EventHandler<EventArgs> handler = WinCycleFinished;
				if(null != handler)
					handler (this, EventArgs.Empty);
			}
		}
	}
}
