/*
 * Drives the win cycle on a grid of 5 reels by 4 rows. Single wins are highlighted payline by
 * payline, and a combined view shows all line wins at once. Cells are numbered 4 * reel + row,
 * both for the winning set and for the loop that dims every other symbol. CycleWins chooses
 * between a one-off combined preview followed by ten iterations, a fixed count or endless cycling.
 * It then stops the cycle and raises WinCycleFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Genesis.Audio;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Paylines;
using Genesis.Presentation.Wincycle;
using Genesis.Presentation.Symbols;
using EVDALIX.Games.I0;

namespace Genesis.Presentation.Wincycle
{
public class OrionWincycleController : TimedWinCycleController
{
    [SerializeField]
    private  SlotWinLine WinLine;

    // Private data
    private List<int> allWins = new List<int>();

    /// <summary>
    /// Each payline position holds the row as Key and the reel as Value. Only the first nNumSymbols
    /// positions count as winning and are played.
    /// </summary>
    public override void ShowWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft)
    {
        string szSymbol = null;

        List<int>  allLines = new List<int>();
        List<int>  allReels = new List<int>();

        for (int col = 0; col < nNumSymbols; col++)
        {
            KeyValuePair<int, int> pair = paylineCntrl.Paylines[nLine].ReelPositions[col];

            Symbol symbol = reels.Reels[pair.Value].Symbols[pair.Key];
            symbol.Play(false);

            if (null == szSymbol)
            {
                szSymbol = symbol.SymbolName;
            }

            // WinIndicator's index is what paylineCntrl.ShowLine expects, kept apart from the grid
            // index used for dimming.
            int index = WinIndicator.GetIndex(pair.Key, pair.Value, reels.Rows, reels.Columns);
            allLines.Add(index);
            // Same cell numbering as the dimming loop below. For example, reel 2, row 1 gives 9.
            int index2 = 4 * pair.Value + pair.Key;
            allReels.Add(index2);
        }

        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (!allReels.Contains((4 * i) + j))
                {
                    Symbol symbol2 = reels.Reels[i].Symbols[j];
                    symbol2.Lose(true);
                }
            }
        }
        // show the payline
        paylineCntrl.ShowLine(nLine, allLines.ToArray());

        if (null != WinLine)
        {
            WinLine.ShowWin(nPrize);

            // Default audio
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

    public override void StopWinCycle()
    {
        base.StopWinCycle();

        HideAllLines();
    }

    /// <summary>
    /// Raises CycleComplete even when there are no wins, so listeners are not left waiting.
    /// </summary>
    protected override IEnumerator CycleWins()
    {
        // loop through all wins
        bool bLines = LineWins != null && LineWins.Length > 0;
        bool bScatters = ScatterWins != null && ScatterWins.Length > 0;
        if (!bLines && !bScatters)
        {
            // fire the cycle completion anyway
            if (null != CycleComplete)
            {
                CycleComplete(this, System.EventArgs.Empty);
            }
            yield break;
        }

        int numCycles       = NumberOfCycles;
        bool bFirstIteration    = true;

        // A value of -2 first shows every line win together for 0.7 seconds and hides it for 0.2
        // seconds. It starts the scatter cycle without waiting, allows 1.5 seconds, raises
        // CycleComplete and then runs 10 normal iterations.
        if (numCycles == -2)
        {
            // Show the big line
            // always show lines when using infinite cycling
            if (bLines)
            {
                ShowAllLines();
                yield return new WaitForSeconds(0.7f);

                HideAllLines();

                yield return new WaitForSeconds(0.2f);
            }

            if (bScatters)
            {
                StartCoroutine(CycleScatterWins(bFirstIteration));
                yield return new WaitForSeconds(1.5f);
            }

            if (null != CycleComplete)
            {
                CycleComplete(this, System.EventArgs.Empty);
            }
            yield return true; // wait for one frame only
            numCycles = 10;
        }

        while (numCycles != 0)
        {
            yield return StartCoroutine(DoWinCycleIteration(bFirstIteration));
            yield return true; // wait for one frame only
            // Other negative counts are never decremented, so the loop runs until the cycle is
            // stopped from outside.
            if (numCycles > 0)
            {
                --numCycles;
            }

            // Only the first iteration receives true. After the -2 preview it is still true.
            bFirstIteration = false;
        }

        // make sure to stop the win cycle
        StopWinCycle();
        if (null != WinCycleFinished)
        {
            WinCycleFinished(this, System.EventArgs.Empty);
        }
    }

    private void ShowAllLines()
    {
        allWins.Clear();
        int index = 0;
        long prize = 0L;

        foreach (PaylineData data in LineWins)
        {
            for (int j = 0; j < 5; j++)
            {
                if (j < data.OfKind)
                {
                    // LineNumber is one-based, hence the -1. Cells shared by several lines are
                    // counted once, while every line's prize is added to the total shown.
                    index = (4 * paylineCntrl.Paylines[data.LineNumber - 1].ReelPositions[j].Value) + paylineCntrl.Paylines[data.LineNumber - 1].ReelPositions[j].Key;
                    if (!allWins.Contains(index))
                    {
                        allWins.Add(index);
                    }
                }
            }
            prize += data.Prize;
        }

        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                Symbol symbol = reels.Reels[i].Symbols[j];
                if (!allWins.Contains((4 * i) + j))
                {
                    symbol.Lose(true);
                }
                else
                {
                    symbol.Play(false);
                }
            }
        }
        if (null != WinLine)
            WinLine.ShowWin(prize);
        allWins.Clear();
    }

    /// <summary>
    /// Clears the prize display and resets all 20 symbols, undoing both the playing and the dimmed
    /// states.
    /// </summary>
    private void HideAllLines()
    {
        if (null != WinLine)
        {
            WinLine.HideWin();
        }


        // hide the symbols
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                Symbol symbol = reels.Reels[i].Symbols[j];
                symbol.Reset();
            }
        }
    }
}
}
