/*
 * Shows and hides slot win presentations, adding a SlotWinLine prize display and a payline sound
 * on top of the timed win cycle. The per-line ShowWin animates the winning symbols itself and
 * passes their flat indices to the payline controller, while the symbol-set overload runs the base
 * version first. Both HideWin overloads and StopWinCycle call the base and then hide WinLine when
 * it is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Genesis.Presentation.Paylines;
using Genesis.Audio;

namespace Genesis.Presentation.Wincycle
{
    public class Bit8WincycleController : TimedWinCycleController
    {
        [SerializeField] EVDALIX.Games.I0.SlotWinLine WinLine;
        public override void ShowWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft)
        {
            string sSymName = null;
            List<int> liSymbolIndices = new List<int>();

            for (int ii = 0; ii < nNumSymbols; ii++)
            {
                // The pair's Key is the row within a reel and its Value the reel index, matching
                // how the symbol is looked up.
                KeyValuePair<int, int> pos = paylineCntrl.Paylines[nLine].ReelPositions[ii];
                Symbols.Symbol sym = reels.Reels[pos.Value].Symbols[pos.Key];
                sym.Play(false);
                
                if (sSymName == null)
                    sSymName = sym.SymbolName;

                // Converts the row and reel into the flat index passed to ShowLine.
                int symIndex = WinIndicator.GetIndex(pos.Key, pos.Value, reels.Rows, reels.Columns);

                liSymbolIndices.Add(symIndex);
            }

            paylineCntrl.ShowLine(nLine, liSymbolIndices.ToArray());

            if (null != WinLine)
            {
                WinLine.ShowWin( nPrize);

                // In this overload the payline sound plays whenever WinLine is set, regardless of
                // bPlayAudio.
                AudioManager aManager = AudioManager.Get();
                if (null != aManager)
                    aManager.Play("Win.Payline.1");
            }
        }
        public override void HideWin(int nLine)
        {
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
                WinLine.ShowWin( nPrize);
            }

            // Here the sound follows bPlayAudio and does not depend on WinLine.
            if (bPlayAudio)
            {
                AudioManager aManager = AudioManager.Get();
                if (null != aManager)
                    aManager.Play("Win.Payline.1");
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
                WinLine.HideWin();
            }
        }
    }
}
