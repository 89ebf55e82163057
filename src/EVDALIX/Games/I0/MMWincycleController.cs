/*
 * Presents slot wins after a spin: single payline highlights, an all-lines summary and the
 * repeating cycle of wins. CycleWins is the main coroutine. In the endless mode it first flashes
 * every winning line for a second; in the finite mode it first shows scatter wins and raises
 * CycleComplete. It then repeats DoWinCycleIteration, raising start and completion events, until
 * its count runs out, and finishes with StopWinCycle. The code assumes five reels by three rows,
 * indexes cells as 3 * reel + row and casts each symbol to MMSymbol.
 */
using Genesis.Audio;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.ReelAimationSet;
using Genesis.Presentation.Symbols.Flexible;
using Genesis.Presentation.Wincycle;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace EVDALIX.Games.I0{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/Win Cycle Controller")]
	public class MMWincycleController : TimedWinCycleController
	{
		[SerializeField] protected SlotWinLine WinLine;
		[SerializeField] private ReelAimationSetGenerator animationSetGenerator;
		/// <summary>
		/// Set through ToggleBonus; PlayAnimation and ClearAnimations act only while it is true.
		/// </summary>
		private bool bIsBonus		= false;

		private string AnimationName = string.Empty;
		/// <summary>
		/// One entry per grid cell in 3 * reel + row order, filled by ShowAllLines; ClearAnimations
		/// skips entries equal to "*".
		/// </summary>
		private List<string> lAnimName = new List<string>();
		/// <summary>
		/// Scratch list of winning cell indices, cleared before and after each ShowAllLines call.
		/// </summary>
		private List<int> allWins = new List<int>();

		public override void ShowWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft)
		{
			paylineCntrl.ShowLine(nLine, null);
			string symbolName = null;

			for(int i = 0; i < nNumSymbols; i++)
			{
				// Key is the row within the reel and Value is the reel index, as used to pick the
				// symbol below.
				KeyValuePair<int,int> pos = paylineCntrl.Paylines[nLine].ReelPositions[i];
				MMSymbol symb = reels.Reels[pos.Value].Symbols[pos.Key] as MMSymbol;

				symb.Play(false);

				if(symbolName == null)
					symbolName = symb.SymbolName;

				// show win line indicator below the win line
				int index = Genesis.Presentation.Paylines.WinIndicator.GetIndex(pos.Key, pos.Value, reels.Rows, reels.Columns);
				// An indicator is shown only when the list is long enough to hold this cell's
				// index.
				if(paylineCntrl.WinIndicators != null && paylineCntrl.WinIndicators.Count > index)
				{
					paylineCntrl.WinIndicators[index].colour = paylineCntrl.Paylines[nLine].colour;
					paylineCntrl.ShowWinIndicator(index);
				}
			}
			// The bar receives a one-based line number and the name of the first symbol on the
			// line.
			if(null != msgBar) msgBar.ShowLineWin(nLine+1, nPrize, symbolName, paylineCntrl.Paylines[nLine].colour);

			if(null != WinLine)
			{
				WinLine.ShowWin(nPrize);
				AudioManager am = AudioManager.Get();
				if(null != am)
				{
					// The payline sound plays only when a WinLine display is assigned.
					am.Play("Win.Payline.1");
				}
			}
		}

		public override void HideWin (int nLine)
		{
			base.HideWin (nLine);
			if(null != WinLine) WinLine.HideWin();
		}

		public override void HideWin (IEnumerable<KeyValuePair<int, int>> ieSymbols)
		{
			base.HideWin (ieSymbols);
			if(null != WinLine) WinLine.HideWin();
		}

		public override void StopWinCycle ()
		{
			base.StopWinCycle ();
			HideAllLines();
		}


		protected override IEnumerator CycleWins ()
		{

			bool bLineWins		= LineWins !=null && LineWins.Length > 0;
			bool bScatterWins	= ScatterWins !=null && ScatterWins.Length > 0;

			if(!bLineWins && !bScatterWins)		// only send the event if there is a win
			{
				if(CycleComplete != null)
					CycleComplete(this, System.EventArgs.Empty);

				yield break;
			}

			int nWinsRemaining = NumberOfCycles;
			bool bFirstIteration = true;
			
			// In the endless mode, line wins are first shown together for one second; this branch
			// shows no scatter wins.
			if(nWinsRemaining == INFINITE_CYCLES )
			{
				if(bLineWins)
				{
					ShowAllLines();
					yield return new WaitForSeconds(1.0f);
					HideAllLines();


				}
			}
			else
			{
				if(bScatterWins)
				{
					// The scatter coroutine is not awaited; it gets a fixed 1.5 seconds before
					// cycling moves on.
					StartCoroutine(CycleScatterWins(bFirstIteration));
					yield return new WaitForSeconds(1.5f);
						
				}
				
				yield return new WaitForSeconds(0.2f);
				
				if(CycleComplete != null)
					CycleComplete(this, System.EventArgs.Empty);
				
				yield return true;
				
				// Whatever NumberOfCycles was, finite cycling then runs for CycleIterations.Ten.
				nWinsRemaining = (int)CycleIterations.Ten;
			}
			
			
			while(nWinsRemaining != 0)
			{
				if(WinCycleStarted != null)
					WinCycleStarted(this, System.EventArgs.Empty);
				
				yield return StartCoroutine(DoWinCycleIteration(bFirstIteration));
				
				if(WinCycleCompleted != null)
					WinCycleCompleted(this, System.EventArgs.Empty);
				
				yield return true;
				
				// Only positive counts are decremented, so a count below zero keeps the loop
				// running until the coroutine is stopped.
				if(nWinsRemaining > 0)
					--nWinsRemaining;
				
				bFirstIteration = false;

			}


			
			// StopWinCycle also hides the win display and resets all 15 symbols through
			// HideAllLines.
			StopWinCycle();
			
			if(WinCycleFinished != null)
				WinCycleFinished(this, System.EventArgs.Empty);
		}
		
		private void ShowAllLines()
		{
			allWins.Clear();
			int nCharIndex = 0;
			long totalWins = 0;
			foreach(PaylineData paylineData in LineWins)
			{
				// For each reel within the win length, the last non-"*" row in that reel's
				// configuration gives the cell 3 * reel + row. For example, reel 2, row 1 gives
				// cell 7. Each cell is recorded once.
				for (int i = 0; i < 5; i ++) {
					if(i<paylineData.OfKind)
					{
						for(int j =0; j < paylineData.Configuration[i].Symbols.Length; j++)
						{
							if(!paylineData.Configuration[i].Symbols[j].Symbol.Equals("*"))
							{
								nCharIndex = 3*i+j;
							}
						}
						
						if(!allWins.Contains(nCharIndex))
						{
							allWins.Add(nCharIndex);
						}
					}
				}

				totalWins = totalWins + paylineData.Prize;
			}
		
			
			lAnimName.Clear();
			for(int ireel = 0; ireel < 5; ireel++)
			{
				for(int isymb = 0; isymb < 3; isymb++)
				{
					MMSymbol symb = reels.Reels[ireel].Symbols[isymb] as MMSymbol;					
					MMScrollingReelSet _reels = reels as MMScrollingReelSet;					
					
					// Winning cells play looping animations and the rest are stopped.
					if(!allWins.Contains(3*ireel+isymb))
					{
						symb.Stop();
						lAnimName.Add("*");
					}
					else{
						symb.Play(true);
						lAnimName.Add("*");
					}
					
					
				}
			}
			
			// The display shows the sum of all line prizes.
			if(null != WinLine) WinLine.ShowWin(totalWins);
			allWins.Clear();
		}
		public void ToggleBonus(bool isBonus){
			if(bIsBonus!=isBonus)
			{
				bIsBonus = isBonus;
			}
		}
		/// <summary>
		/// Plays the "&lt;symbol&gt;Bonus" reel animation at nIndex only in bonus mode with
		/// isMirror set, and returns true only in that case.
		/// </summary>
		private bool PlayAnimation(int nIndex, string symbolName, bool isMirror)
		{
			if(bIsBonus)
			{
				if(isMirror)
				{
					AnimationName = symbolName+"Bonus";
					animationSetGenerator.GetReelAimationByKey(AnimationName).Play(nIndex);
				}
				return isMirror;
			}
			return false;
		}
		/// <summary>
		/// Outside bonus mode the name list is kept as it is.
		/// </summary>
		private void ClearAnimations(){
			if(bIsBonus){
				for(int i=0;i<lAnimName.Count;i++)
				{
					if(lAnimName[i]!="*"){
						animationSetGenerator.GetReelAimationByKey(lAnimName[i]).Hide(i);
					}
				}
			lAnimName.Clear();
			}
		}
		private void HideAllLines()
		{
			if(null != WinLine) WinLine.HideWin();
			
			// Resets every cell of the 5 x 3 grid.
			for(int ireel = 0; ireel < 5; ireel++)
			{
				for(int isymb = 0; isymb < 3; isymb++)
				{
					MMSymbol symb = reels.Reels[ireel].Symbols[isymb] as MMSymbol;
					symb.Reset();
				}
			}
		}

}

}
