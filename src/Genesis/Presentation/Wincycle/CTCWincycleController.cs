/*
 * Presents line wins on a 5-by-3 reel grid. ShowWin lights the symbols of one payline and dims the
 * rest. CycleWins ends at once when there are no line or scatter wins. When NumberOfCycles is -2,
 * it first shows every winning line together with the summed prize, signals CycleComplete and then
 * runs ten single-line iterations. Otherwise it iterates NumberOfCycles times. ShowAllLines and
 * HideAllLines share wild positions through allWilds, packed as reel*3+row.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Genesis.Util;
using Genesis.Presentation.Reels.Behaviours;
using Genesis.M4.BusinessLogic;
using Genesis.Audio;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Symbols.Flexible;
using EVDALIX.Games.I0;

namespace Genesis.Presentation.Wincycle
{
    /// <summary>
    /// Simple win cycle controller that plays all line wins.
    /// </summary>
    public class CTCWincycleController : TimedWinCycleController
    {
        /// <summary>
        /// Optional; when it is null, the prize display and payline sound are skipped.
        /// </summary>
        [SerializeField]
        private SlotWinLine WinLine;

        /// <summary>
        /// Packed positions (reel*3+row) of symbols on winning lines; ShowAllLines rebuilds and
        /// clears it on each call.
        /// </summary>
        private List<int> allWins = new List<int>();
        /// <summary>
        /// Packed positions of wilds that were given a stack animation or hidden; ShowAllLines
        /// fills it and HideAllLines stops and clears them.
        /// </summary>
        private List<int> allWilds = new List<int>();

        /// <summary>
        /// Show the win on the given line.
        /// </summary>
        public override void ShowWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft)
        {
            // Walks every symbol reel by reel while a cursor steps through the payline's
            // ReelPositions (Key is the row, Value is the reel). The cursor matches only in scan
            // order, so positions count only if listed by ascending reel, then row. Example:
            // nNumSymbols 3 plays the first three matched positions and calls Lose on every other
            // symbol.
            int nSymbolIdx = 0;
            var kvpNextSymbol = paylineCntrl.Paylines[nLine].ReelPositions[nSymbolIdx];
            for (int nReelIdx = 0; nReelIdx < reels.Reels.Count; nReelIdx++)
            {
                for (int nSymbolPositionInsideReel = 0; nSymbolPositionInsideReel < reels.Reels[nReelIdx].Symbols.Count; nSymbolPositionInsideReel++)
                {
                    var symbol = reels.Reels[nReelIdx].Symbols[nSymbolPositionInsideReel];
                    int nSymbolPosition = (nReelIdx * reels.Rows) + nSymbolPositionInsideReel; // taking 2D position and converting it to a single index position

                    // Once nNumSymbols symbols have played, any later matching position is dimmed
                    // as well.
                    if(kvpNextSymbol.Value == nReelIdx && kvpNextSymbol.Key == nSymbolPositionInsideReel && nNumSymbols > nSymbolIdx)
                    {
                        symbol.Play(false);
                        nSymbolIdx++;

                        // Keeps the cursor within the payline's list when it is shorter than the
                        // grid scan.
                        if(nSymbolIdx < paylineCntrl.Paylines[nLine].ReelPositions.Count)
                        {
                            kvpNextSymbol = paylineCntrl.Paylines[nLine].ReelPositions[nSymbolIdx];
                        }
                        continue;
                    }
                    symbol.Lose(true);
                }
            }

            if(null != WinLine)
            {
                WinLine.ShowWin(nPrize);
                AudioManager audioManager = AudioManager.Get();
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

        public override void HideWin(IEnumerable<KeyValuePair<int, int>> ieSymbols)
        {
            base.HideWin(ieSymbols);

            if (null != WinLine)
            {
                WinLine.HideWin();
            }
        }

        /// <summary>
        /// Coroutine to cycle through the wins.
        /// </summary>
        protected override IEnumerator CycleWins()
        {
            // Both flags only check that the win arrays are non-empty.
            bool aboveZeroPrize = LineWins != null && LineWins.Length > 0;
            bool aboveZeroWin = ScatterWins != null && ScatterWins.Length > 0;

            if (!aboveZeroPrize && !aboveZeroWin)
            {
                EventHandler<EventArgs> cycleComplete = CycleComplete;
                if (cycleComplete != null)
                    cycleComplete(this, EventArgs.Empty);
                yield break;
            }
            
            int nCycles = NumberOfCycles;
            bool bFirstIteration = true;

            // -2 selects the combined display of all lines before the normal iterations.
            if(nCycles == -2)
            {
                ShowAllLines();
                yield return new WaitForSeconds(0.7f);
                HideAllLines();
                yield return new WaitForSeconds(0.2f);
                EventHandler<EventArgs> cycleComplete = CycleComplete;
                if (cycleComplete != null)
                    cycleComplete(this, EventArgs.Empty);

                yield return true;
                // After the combined view, ten single-line iterations follow.
                nCycles = 10;
            }

            while (nCycles != 0)
            {
                yield return StartCoroutine(DoWinCycleIteration(bFirstIteration));
                yield return true;
                // Negative counts other than -2 are never decremented, so the loop keeps running
                // until the coroutine is stopped.
                if (nCycles > 0)
                    --nCycles;

                bFirstIteration = false;
            }

            StopWinCycle();

            EventHandler<EventArgs> winCycleFinished = WinCycleFinished;
            if (winCycleFinished != null)
                winCycleFinished(this, EventArgs.Empty);
            yield break;
        }

        /// <summary>
        /// Collects the first OfKind positions of every winning line into allWins, plays those
        /// symbols and dims the rest. For each reel with a played WILD it starts the stack
        /// animation on all of that reel's WILDs, and on the other reels it hides them. Example:
        /// row 1 on reel 2 packs to 3*2+1 = 7.
        /// </summary>
        void ShowAllLines()
        {
            allWilds.Clear();
            allWins.Clear();

            int slotNumber = 0;
            long totalPrize = 0;
            bool wild = false;

            if (LineWins != null)
            foreach (PaylineData line in LineWins)
            {
                for(int i=0; i<5; i++) //looping through win kind
                {
                    if(i < line.OfKind)
                    {
                        // LineNumber is 1-based, so 1 is subtracted before indexing Paylines.
                        slotNumber = 3*paylineCntrl.Paylines[line.LineNumber - 1].ReelPositions[i].Value
                                   + paylineCntrl.Paylines[line.LineNumber - 1].ReelPositions[i].Key;

                        if (!allWins.Contains(slotNumber))
                            allWins.Add(slotNumber);
                    }
                }
                totalPrize += line.Prize;
            }

            for(int i=0; i<5; i++)
            {
                for(int j=0; j<3; j++)
                {
                    Symbol symbol = reels.Reels[i].Symbols[j];

                    if (allWins.Contains(3 * i + j))
                    {
                        symbol.Play(false);

                        if(symbol.SymbolName == "WILD")
                        {
                            wild = true;

                            // Each WILD on this reel is animated only once, because allWilds
                            // blocks repeats across lines and across played symbols.
                            for (int k = 0; k < reels.Reels[i].Symbols.Count; k++)
                            {
                                // Needs every symbol to be a CTCSymbol, since the as-cast result
                                // is used without a null check.
                                var wildStart = reels.Reels[i].Symbols[k] as CTCSymbol;

                                if (wildStart.SymbolName == "WILD")
                                {
                                    if (!allWilds.Contains(3 * i + k))
                                    {
                                        allWilds.Add(3 * i + k);
                                        wildStart.FreeSpinStackPlay();
                                    }
                                }
                            }
                        }
                    }

                    else
                    {
                        symbol.Lose(true);
                    }
                }
                
                // The wild flag is reset for each reel so that it cannot carry over into the next
                // reel.
                if (!wild)
                {
                    for (int j = 0; j < reels.Reels[i].Symbols.Count; j++)
                    {
                        CTCSymbol wildEnd = reels.Reels[i].Symbols[j] as CTCSymbol;

                        if (wildEnd.SymbolName == "WILD" && !allWilds.Contains(3 * i + j))
                        {
                            allWilds.Add(3 * i + j);
                            wildEnd.FreeSpinStackHide();
                        }
                    }
                }
                else
                {
                    wild = false; 
                }
            }
            if (null != WinLine)
                WinLine.ShowWin(totalPrize);

            // allWilds is kept for HideAllLines, while allWins is no longer needed after the
            // display.
            allWins.Clear();
        }

        /// <summary>
        /// Resets the 15 visible symbols, then stops the stack effect on each recorded wild by
        /// unpacking position p to reel p/3 and row p%3; for example, 7 gives reel 2, row 1.
        /// </summary>
        void HideAllLines()
        {
            if (null != WinLine)
                WinLine.HideWin();

            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    var symbol = reels.Reels[i].Symbols[j];
                    symbol.Reset();
                }
            }

            if(allWilds.Count > 0)
            {
                foreach (int wildPosition in allWilds)
                {
                    CTCSymbol stullScale = reels.Reels[wildPosition / 3].Symbols[wildPosition % 3] as CTCSymbol;
                    stullScale.FreeSpinStackStop();
                }
                allWilds.Clear();
            }
        }
    }
}
