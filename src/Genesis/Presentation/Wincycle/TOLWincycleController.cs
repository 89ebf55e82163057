/*
 * Cycles through a spin's wins on a grid of 5 reels by 3 rows. When there are no line or scatter
 * wins, CycleWins raises CycleComplete at once. Otherwise it runs DoWinCycleIteration a set number
 * of times, raising CycleComplete after each, then stops the cycle and raises WinCycleFinished.
 * With NumberOfCycles of -2 it first shows every winning line at once through ShowAllLines and
 * plays the scatter wins, then runs ten iterations. StopWinCycle and HideAllLines hide the line
 * display and reset every symbol.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Symbols;
using EVDALIX.Games.I0;

namespace Genesis.Presentation.Wincycle
{
    public class TOLWincycleController : TimedWinCycleController
    {
        [UnityEngine.SerializeField]
        private SlotWinLine WinLine;

        /// <summary>
        /// Scratch list of winning cell indices (3 * reel + row), filled and cleared within each
        /// ShowAllLines call.
        /// </summary>
        private List<int> allWins = new List<int>();
        /// <summary>
        /// Stops all wins.
        /// </summary>
        public override void StopWinCycle()
        {
            base.StopWinCycle();
            HideAllLines();
        }

        /// <summary>
        /// Stops all wins currently in progress.
        /// </summary>
        private void HideAllLines()
        {
            if (null != WinLine)
            {
                WinLine.HideWin();
            }
            // The grid size is fixed at 5 reels of 3 rows, both here and in ShowAllLines.
            for (int x = 0; x < 5; ++x)
            {
                for (int y = 0; y < 3; ++y)
                {
                    Symbol s = reels.Reels[x].Symbols[y];
                    s.Reset();
                }
            }
        }

        /// <summary>
        /// Handles the main loop of cycling through and displaying wins.
        /// </summary>
        /// <returns>The time to wait before displaying the next win.</returns>
        protected override IEnumerator CycleWins()
        {
            bool hasLineWins = LineWins != null && LineWins.Length > 0;
            bool hasScatterWins = ScatterWins != null && ScatterWins.Length > 0;

            // If there are no wins to display, kick back an event early and get out
            if (!hasLineWins && !hasScatterWins)
            {
                if (CycleComplete != null)
                {
                    CycleComplete(this, EventArgs.Empty);
                }
                // This early exit skips StopWinCycle and WinCycleFinished.
                yield break;
            }
            /////////////FOR TOL//////////////
            // Do as many iterations as necessary to fill up the wincycle time
            int you = NumberOfCycles;
            bool isFirst = true;

            // If we're infinitely repeating, set max iterations to 10 (this is arbitrary)
            if (NumberOfCycles == -2)
            {
                if (hasLineWins)
                {
                    ShowAllLines();
                    yield return new UnityEngine.WaitForSeconds(0.8f);
                    HideAllLines();
                }
                if (hasScatterWins)
                {
                   // The scatter coroutine runs beside the 1.5 s wait rather than being waited on.
                   StartCoroutine(CycleScatterWins(isFirst));
                    yield return new UnityEngine.WaitForSeconds(1.5f);
                }
                if (CycleComplete != null)
                {
                    CycleComplete(this, EventArgs.Empty);
                }
                yield return true;
                
                // After the all-lines pass, the loop below runs ten normal iterations, the first
                // with isFirst still true.
                you = 10;
            }

            // The count goes down only while positive: 3 gives three iterations, and 0 runs none
            // and goes straight to StopWinCycle. A negative count other than -2 never reaches
            // zero, so iterations continue until the coroutine is stopped.
            while (you != 0)
            {
                yield return StartCoroutine(DoWinCycleIteration(isFirst));

                if (CycleComplete != null)
                {
                    CycleComplete(this, EventArgs.Empty);
                }
                // Yielding true waits one frame after each iteration.
                yield return true;

                if (you > 0)
                {
                    you = you - 1;
                }

                isFirst = false;
            }
            

            StopWinCycle();

            if (WinCycleFinished != null)
            {
                WinCycleFinished(this, EventArgs.Empty);
            }
        }
        private void ShowAllLines()
        {
            allWins.Clear();
            long totalPrize = 0;

            foreach (PaylineData line in LineWins)
            {
                for (int x = 0; x < 5; ++x)
                {
                    // Every row of the first OfKind reels is checked, so any cell there showing
                    // the line's symbol or WILD is marked, not only the payline's own cells; e.g.
                    // OfKind 3 covers reels 0 to 2, and reel 1 row 2 becomes index 5.
                    if (x < line.OfKind)
                    {
                        for (int y = 0; y < 3; ++y)
                        {
                            // The Contains check stops a cell shared by several lines from being
                            // added twice.
                            if (!allWins.Contains(3 * x + y))
                            {
                                if (reels.Reels[x].Symbols[y].SymbolName == line.Symbol || reels.Reels[x].Symbols[y].SymbolName == "WILD")
                                {
                                    allWins.Add(3 * x + y);
                                }
                            }
                        }
                    }
                }
                totalPrize += line.Prize;
            }

            for (int x = 0; x < 5; ++x)
            {
                for (int y = 0; y < 3; ++y)
                {
                    Symbol s = reels.Reels[x].Symbols[y];
                    if (allWins.Contains(3 * x + y))
                    {
                        // Marked cells are played with Play(false) and every other cell is reset,
                        // so earlier highlights do not linger.
                        s.Play(false);
                    }
                    else
                    {
                        s.Reset();
                    }
                }
            }

            // The line display receives the sum of every winning line's Prize.
            if (null != WinLine)
                WinLine.ShowWin(totalPrize);
            allWins.Clear();
        }
    }
}
