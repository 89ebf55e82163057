/*
 * Highlights wins during the win cycle. For a payline win, it plays each winning symbol, plays the
 * "WinFrame" reel animation on each winning cell and records the cell indices. HideWin and
 * StopWinCycle use those indices to clear exactly those frames. It then draws the line and shows
 * the prize with a sound. The symbol-set overloads defer to the base class and only add or remove
 * the WinLine prize.
 */
using Genesis.Audio;
using Genesis.Presentation;
using Genesis.Presentation.Wincycle;
using Genesis.Presentation.ReelAimationSet;
using Genesis.Presentation.Symbols;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I002/Wincycle Controller")]
	public class LLWincycleController : TimedWinCycleController 
	{	
		[SerializeField]
		private SlotWinLine	WinLine		= null;

		/// <summary>
		/// Cells framed by the last payline ShowWin. They are cleared at the start of each call, so
		/// only the most recent line's cells are ever hidden.
		/// </summary>
		private List<int> idexes = new List<int> ();

		public override void ShowWin (int nLine, int nNumSymbols, long nPrize, bool bPlayAudio,bool IsRightToLeft) 
		{
			ReelAimation aimatin = null;
			if (m_AimatinSet != null) {
				aimatin = m_AimatinSet.GetReelAimationByKey ("WinFrame");
			}

			idexes.Clear ();
			string SymbolName = null;
			for( int x = 0; x < nNumSymbols; ++x ) 
			{
				// Key is the row and Value is the reel, as the symbol lookup on the next line
				// shows.
				KeyValuePair<int,int> ReelPosition = paylineCntrl.Paylines[nLine].ReelPositions[x];
				Symbol symbol = reels.Reels[ReelPosition.Value].Symbols[ReelPosition.Key];
				symbol.Play(false);
				if (SymbolName == null) {
					SymbolName = symbol.SymbolName;
				}
				// Reel-major cell index: reel 2, row 1 with 3 rows gives 2 × 3 + 1 = 7.
				int index = ReelPosition.Value * reels.Rows + ReelPosition.Key;
				if (aimatin != null) {
					aimatin.Play (index);
				}
				idexes.Add (index);
			}

			paylineCntrl.ShowLine(nLine, null);

			// The payline sound plays only when a WinLine is assigned.
			if (null != WinLine) 
			{	
				WinLine.ShowWin (nPrize);
				AudioManager audioManager = AudioManager.Get ();
				if (null != audioManager) {
					audioManager.Play ("Win.Payline.1");
				}
			}
		}

		public override void HideWin (int nLine)
		{
			ReelAimation aimatin = null;
			if (m_AimatinSet != null) {
				aimatin = m_AimatinSet.GetReelAimationByKey ("WinFrame");
				if (aimatin != null) {
					for (int i = 0; i < idexes.Count; i++) {
						aimatin.Hide (idexes [i]);
					}
				}
			}

			base.HideWin(nLine);
			if (null != WinLine) 
			{
				WinLine.HideWin();
			}
		}

		public override void ShowWin(IEnumerable<KeyValuePair<int, int>> ieSymbols, long nPrize, bool bPlayAudio)
		{
			base.ShowWin(ieSymbols, nPrize, bPlayAudio);
			if (null != WinLine) 
			{	
				WinLine.ShowWin(nPrize);
			}
		}
		
		public override void HideWin(IEnumerable<KeyValuePair<int, int>> ieSymbols)
		{
			base.HideWin(ieSymbols);
			if (null != WinLine) 
			{
				WinLine.HideWin();
			}
		}

		public override void StopWinCycle()
		{
			base.StopWinCycle();
			if (null != WinLine) 
			{
				WinLine.HideWin ();
			}
			// Frames are hidden after the base stop, using the indices from the last payline
			// ShowWin.
			ReelAimation aimatin = null;
			if (m_AimatinSet != null) {
				aimatin = m_AimatinSet.GetReelAimationByKey ("WinFrame");
				if (aimatin != null) {
					for (int i = 0; i < idexes.Count; i++) {
						aimatin.Hide (idexes [i]);
					}
				}
			}
		}
	}
}
