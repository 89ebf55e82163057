/*
 * Adds slot-specific presentation to the timed win cycle. ShowWin dims every symbol that is not
 * part of the win, optionally plays the payline sound, and shows the win line with the prize.
 * HideWin and StopWinCycle reset symbols and hide the line, so shaded symbols do not stay dimmed
 * between wins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Genesis.Audio;
using UnityEngine;
using EVDALIX.Games.I0;

namespace Genesis.Presentation.Wincycle
{
    public class FTWincycleController : TimedWinCycleController
    {
        [SerializeField] SlotWinLine    WinLine = null;

        #region Virtual Methods
        public override void ShowWin(IEnumerable<KeyValuePair<int, int>> ieSymbols, long nPrize, bool bPlayAudio)
        {
            base.ShowWin(ieSymbols, nPrize, bPlayAudio);

            // Make sure to shade any symbols that are not part of the win
            for (int i = 0; i < reels.Reels.Count; ++i)
            {
                for (int j = 0; j < reels.Reels[i].Symbols.Count; ++j)
                {
                    // Win positions are pairs of (symbol index, reel index); Contains compares
                    // whole pairs and re-enumerates ieSymbols for each cell.
                    if (!ieSymbols.Contains(new KeyValuePair<int, int>(j, i)))
                    {
                        Symbols.Symbol symbol = reels.Reels[i].Symbols[j];
                        symbol.Lose(true);
                    }
                }
            }
            
            if (bPlayAudio)
            {
                AudioManager cAudioMgr = AudioManager.Get();
                if (null != cAudioMgr)
                {
                    // The sound plays only when the caller asks for it.
                    cAudioMgr.Play("Win.Payline.1");
                }
            }

            // We also need a win line activated
            if (null != WinLine)
                WinLine.ShowWin(nPrize);
        }

        public override void HideWin(IEnumerable<KeyValuePair<int, int>> ieSymbols)
        {
            base.HideWin(ieSymbols);

            for (int i = 0; i < reels.Reels.Count; ++i)
            {
                for (int j = 0; j < reels.Reels[i].Symbols.Count; ++j)
                {
                    Symbols.Symbol symbol = reels.Reels[i].Symbols[j];
                    // Resets every visible symbol, not just those in ieSymbols, clearing the
                    // shading from ShowWin.
                    symbol.Reset();
                }
            }

            // Hide the win line as well
            if (null != WinLine)
                WinLine.HideWin();
        }

        private void HideAllSymbols()
        {
            // Walks a fixed grid of 5 reels by 3 symbols rather than the actual counts, so the
            // reels must have at least that many or indexing fails.
            for (int i = 0; i < 5; ++i)
            {
                for (int j = 0; j < 3; ++j)
                {
                    Symbols.Symbol symbol = reels.Reels[i].Symbols[j];
                    symbol.Reset();
                }
            }
        }

        public override void StopWinCycle()
        {
            base.StopWinCycle();

            HideAllSymbols();

            // Make sure win line is hidden
            if (null != WinLine)
                WinLine.HideWin();
        }
        #endregion
    }
}
