/*
 * Extends the timed win cycle to highlight payline wins. For a line win, it plays each winning
 * symbol and starts the WinFrame animation at the cell's flat index. It records those indexes so
 * HideWin and StopWinCycle can hide the same frames. It then draws the payline and shows the prize
 * on WinLine. Symbol-set wins use the base behaviour and add only the WinLine prize.
 */
using System.Collections.Generic;
using UnityEngine;
using Genesis.Presentation;
using Genesis.Presentation.Wincycle;
using Genesis.Audio;
using Genesis.Presentation.ReelAimationSet;
using Genesis.Presentation.Symbols;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I006/Wincycle Controller")]
	public class JQWincycleController : TimedWinCycleController
	{
		[SerializeField]
		private SlotWinLine WinLine = null;

		/// <summary>
		/// Holds the frame indexes from the latest line ShowWin; each ShowWin clears it, so hiding
		/// affects only the most recent line.
		/// </summary>
		List<int> idexes = new List<int> ();
		public override void ShowWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft)
		{
			ReelAimation WinFrameAimation = null;
			if (m_AimatinSet != null)
				WinFrameAimation = m_AimatinSet.GetReelAimationByKey("WinFrame");
			idexes.Clear ();
			//highlight symbols
			string symbolName = null;
			for (int n = 0; n < nNumSymbols; n++)
			{
				// Key is the row within the reel and Value is the reel index, as the lookup below
				// shows.
				KeyValuePair<int, int> symbolPos = paylineCntrl.Paylines[nLine].ReelPositions[n];
				Symbol currentSym = reels.Reels[symbolPos.Value].Symbols[symbolPos.Key];
				currentSym.Play(false);
				if(symbolName == null)
				{
					symbolName=currentSym.SymbolName;
				}
				// Reel-major flat index. For example, reel 2 and row 1 with 3 rows give 2 * 3 + 1
				// = 7.
				int index = symbolPos.Value * reels.Rows + symbolPos.Key;
				if (WinFrameAimation != null)
					WinFrameAimation.Play (index);
				idexes.Add (index);
			}

			//higlight paylines
			paylineCntrl.ShowLine(nLine, null);
			// The payline sound depends only on WinLine being assigned; bPlayAudio is not read
			// here.
			if (null != WinLine) {
				WinLine.ShowWin (nPrize);
				AudioManager audio_Manager=AudioManager.Get();
				if(null!=audio_Manager){
					audio_Manager.Play("Win.Payline.1");
				}
			}
		}

		public override void HideWin(int nLine)
		{
			ReelAimation WinFrameAimation = null;

			//Stop any winframe playing.
			if (m_AimatinSet != null) {
				WinFrameAimation = m_AimatinSet.GetReelAimationByKey ("WinFrame");

				if (WinFrameAimation != null) {
					for (int i = 0; i < idexes.Count; i++) {
						WinFrameAimation.Hide (idexes [i]);
					}
				}
			}
					
			// The frames are hidden first, then the base class hides the line.
			base.HideWin (nLine);
			if (null != WinLine) {
				WinLine.HideWin ();
			}
		}


		public override void ShowWin(IEnumerable<KeyValuePair<int, int>> ieSymbols,  long nPrize, bool bPlayAudio)
		{
			base.ShowWin (ieSymbols, nPrize, bPlayAudio);
			if (null != WinLine) {
				WinLine.ShowWin (nPrize);
			}
		}


		public override void HideWin(IEnumerable<KeyValuePair<int, int>> ieSymbols)
		{
			base.HideWin (ieSymbols);
			if (null != WinLine) {
				WinLine.HideWin ();
			}
		}

		/// <summary>
		/// The base stop runs first. The WinLine prize and any recorded frames are then hidden.
		/// </summary>
		public override void StopWinCycle()
		{
			base.StopWinCycle();

			if (null != WinLine) {
				WinLine.HideWin ();
			}

			ReelAimation WinFrameAimation = null;

			//Stop any winframe playing.
			if (m_AimatinSet != null) {
				WinFrameAimation = m_AimatinSet.GetReelAimationByKey ("WinFrame");

				if (WinFrameAimation != null) {
					for (int i = 0; i < idexes.Count; i++) {
						WinFrameAimation.Hide (idexes [i]);
					}
				}
			}
		}
	}
}
