/*
 * Plays the symbols of one winning payline, marks all others as losing, then shows the prize on
 * the win line with a sound. ShowWin scans every grid position, reel by reel and row by row, and
 * matches each against the payline's positions in sequence. During free spins it reads symbols
 * through rotated indices. Both HideWin overloads also hide the win line after the base call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Genesis.Presentation.Symbols;

namespace Genesis.Presentation.Wincycle
{
    public class GOGWincycleController : TimedWinCycleController
    {
        [SerializeField]
        EVDALIX.Games.I0.SlotWinLine WinLine = null;

        public override void ShowWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft)
        {
            int nCurrentMatches = 0;
            // Key is the row and Value the reel of the next expected payline position. The scan
            // goes reel by reel, so the positions must be listed in that same order for all of
            // them to match.
            KeyValuePair<int, int> pairCheckReel = paylineCntrl.Paylines[nLine].ReelPositions[nCurrentMatches];
            for (int nReel = 0; nReel < reels.Reels.Count; ++nReel)
            {
                for (int nSymbol = 0; nSymbol < reels.Reels[nReel].Symbols.Count; ++nSymbol)
                {
                    int reel = nReel;
                    int symobol = nSymbol;
                    ///< 프리스핀 일때는 릴의 회전 상태에 맞춰 좌표를 돌린다.
                    if (EVDALIX.Games.I0.GOGSlotMachine.gogSlotMachine.IsFreeSpin)
                    {
                        // Each pass maps (reel, row) to (row, 3 - reel), so both axes must run 0
                        // to 3. With RotationsCount 3, one pass sends reel 0 row 1 to reel 1 row
                        // 3. RotationsCount 0 gives four passes, which end where they began.
                        for (int rotation = 0; rotation < 4 - EVDALIX.Games.I0.GOGSlotMachine.gogSlotMachine.RotationsCount; rotation++)
                        {
                            int temp = reel;
                            reel = symobol;
                            symobol = 3 - temp;
                        }
                    }
                    Symbol symbol = reels.Reels[reel].Symbols[symobol];
                    // Matching uses the unrotated nReel and nSymbol, and it stops after
                    // nNumSymbols matches, so later payline positions lose.
                    if (pairCheckReel.Value == nReel && pairCheckReel.Key == nSymbol && nNumSymbols > nCurrentMatches)
                    {
                        symbol.Play(false);
                        nCurrentMatches++;

                        if (nCurrentMatches < paylineCntrl.Paylines[nLine].ReelPositions.Count)
                            pairCheckReel = paylineCntrl.Paylines[nLine].ReelPositions[nCurrentMatches];

                    }
                    else
                    {
                        symbol.Lose(true);
                    }
                }
            }

            if (null != WinLine)
            {
                // The prize display and the payline sound happen only when a win line is assigned.
                WinLine.ShowWin(nPrize);

                Genesis.Audio.AudioManager audioManager = Genesis.Audio.AudioManager.Get();
                if (null != audioManager)
                {
                    audioManager.Play("Win.Payline.1");
                }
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
        public override void HideWin(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<int, int>> ieSymbols)
        {
            base.HideWin(ieSymbols);

            if (null != WinLine)
            {
                WinLine.HideWin();
            }
        }
    }
}
