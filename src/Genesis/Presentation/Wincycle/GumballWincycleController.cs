/*
 * Handles a slot win cycle whose wins come from a gumball machine. DoWinCycleIteration runs the
 * scatter wins first and the line wins after, each as a coroutine that runs to the end before the
 * next starts. ShowWin plays the payline's winning symbols, dims every other symbol, and shows the
 * WinLine prize. Credit-prize and multiplier scatters use placeholder positions instead of places
 * on the board. Once turnOnIsMultiplier is called, the credit-prize animation also plays and
 * resets with each line win.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Symbols;
using Genesis.Audio;

namespace Genesis.Presentation.Wincycle
{
    /// <summary>
    /// A wincycle controller that uses time to loop
    /// </summary>
    public class GumballWincycleController : TimedWinCycleController
    {
        /// <summary>
        /// When this is null, ShowWin still marks the symbols but shows no prize, no credit-prize
        /// animation and plays no sound.
        /// </summary>
        [SerializeField] private EVDALIX.Games.I0.SlotWinLine WinLine;
        [SerializeField] private Animator CreditPrizeAnim;
        
        /// <summary>
        /// Only set by turnOnIsMultiplier; no code in this class sets it back to false.
        /// </summary>
        private bool IsMultiplier = false;

        /// <summary>
        /// Walks the symbols reel by reel and row by row, comparing each with the payline position
        /// it expects next (Key is the row, Value is the reel). Example: positions
        /// (1,0),(1,1),(0,2) with nNumSymbols 2 play reel 0 row 1 and reel 1 row 1, and reel 2 row
        /// 0 loses. This only works if ReelPositions is sorted the same way.
        /// </summary>
        public override void ShowWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft)
        {
            int symbolCount = 0;
            KeyValuePair<int, int> nextStop = paylineCntrl.Paylines[nLine].ReelPositions[symbolCount];

            for (int reelIndex = 0; reelIndex < reels.Reels.Count; reelIndex++)
            {
                for (int symbolIndex = 0; symbolIndex < reels.Reels[reelIndex].Symbols.Count; symbolIndex++)
                {
                    Symbol symbol = reels.Reels[reelIndex].Symbols[symbolIndex];
                    int iSymbol = (reelIndex * reels.Rows) + symbolIndex;
                    if (nextStop.Value == reelIndex && nextStop.Key == symbolIndex && nNumSymbols > symbolCount)
                    {
                        symbol.Play(false);
                        symbolCount++;

                        // This guard stops the lookup from reading past the end of ReelPositions
                        // after the last position has matched.
                        if (symbolCount < paylineCntrl.Paylines[nLine].ReelPositions.Count)
                        {
                            nextStop = paylineCntrl.Paylines[nLine].ReelPositions[symbolCount];
                        }
                    }
                    else
                    {
                        symbol.Lose(true);
                    }
                }
            }

            if (null != WinLine)
            {
                WinLine.ShowWin(nPrize);
                if (IsMultiplier)
                {
                    CreditPrizeAnim.Play("eCreditPrize", 0, 0f);
                }

                AudioManager audio = AudioManager.Get();
                if (null != audio)
                {
                    // Any payline sound that is already playing is stopped first, so each line win
                    // plays it from the start.
                    if (audio.IsPlaying("Win.Payline.1"))
                    {
                        audio.StopSound("Win.Payline.1");
                    }

                    audio.Play("Win.Payline.1");
                }
            }
        }

        /// <summary>
        /// Runs the base hide first and then the WinLine and credit-prize resets that ShowWin
        /// started.
        /// </summary>
        public override void HideWin(int nLine)
        {
            base.HideWin(nLine);
            if (null != WinLine)
            {
                WinLine.HideWin();
            }

            if (IsMultiplier)
            {
                CreditPrizeAnim.Play("eIdle");
            }
        }

        protected override IEnumerator CycleScatterWins(bool bPlaySounds)
        {
            if (ScatterWins != null)
            {
                foreach (ScatterWin scatterWin in ScatterWins)
                {
                    if (scatterWin != null)
                    {
                        List<KeyValuePair<int, int>> positions = new List<KeyValuePair<int, int>>();
                        // Credit-prize and multiplier wins get placeholder pairs (-1,-1) and
                        // (-1,-2), so no board position matches them.
                        if (scatterWin.Symbol == "CreditPrize")
                        {
                            positions.Add(new KeyValuePair<int, int>(-1, -1));
                        }
                        else if (scatterWin.Symbol == "Multiplier")
                        {
                            positions.Add(new KeyValuePair<int, int>(-1, -2));
                        }
                        else
                        {
                            //need to highlight scatter symbols.
                            for (int reelIndex = 0; reelIndex < scatterWin.Configuration.Length; reelIndex++)
                            {
                                Reel reel = scatterWin.Configuration[reelIndex];
                                for (int symIndex = 0; symIndex < reel.Symbols.Length; symIndex++)
                                {
                                    if (reel.Symbols[symIndex].Symbol == scatterWin.Symbol)
                                    {
                                        // Pairs are stored as (row, reel), the same order as the
                                        // payline positions in ShowWin.
                                        positions.Add(new KeyValuePair<int, int>(symIndex, reelIndex));
                                    }
                                }
                            }
                        }

                        ShowWin(positions, scatterWin.Prize, bPlaySounds);

                        // Each scatter stays on screen for WinDisplayTime and is hidden before the
                        // next one is shown.
                        yield return new WaitForSeconds(WinDisplayTime);

                        HideWin(positions);
                    }
                }
            }
        }
        
        protected override IEnumerator DoWinCycleIteration(bool bPlaySounds)
        {
            yield return StartCoroutine(CycleScatterWins(bPlaySounds));
            yield return StartCoroutine(CycleLineWins(bPlaySounds));
        }

        public void turnOnIsMultiplier()
        {
            IsMultiplier = true;
        }
    }
}
