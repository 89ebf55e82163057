/*
 * Extends the timed win cycle for payline wins. It highlights the winning symbols, marks the rest
 * of the line as losing, draws the line through the winning cells, and shows the prize on an
 * optional SlotWinLine. The other ShowWin, HideWin and StopWinCycle defer to the base class and
 * mirror the change on the WinLine.
 */
using System.Collections.Generic;
using UnityEngine;
using Genesis.Audio;
using Genesis.Presentation.Paylines;
using Genesis.Presentation.Reels;

namespace Genesis.Presentation.Wincycle
{
public class MysticWincycleController : TimedWinCycleController
{
    [SerializeField]
    private EVDALIX.Games.I0.SlotWinLine WinLine;

    public override void ShowWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio,  bool IsRightToLeft)
    {
        List<int> liPositions = new List<int>();
        for (int i = 0; i < nNumSymbols; ++i)
        {
            // Key is the position within the reel and Value is the reel index, as passed to
            // PlayHighlight and GetIndex.
            var pnPosition = paylineCntrl.Paylines[nLine].ReelPositions[i];
            reels.Reels[pnPosition.Value].PlayHighlight(pnPosition.Key, false);

            int nIndex = WinIndicator.GetIndex(pnPosition.Key, pnPosition.Value, reels.Rows, reels.Columns);

            liPositions.Add(nIndex);
        }

        // Positions past the winning count are the losing part of the line. The cast expects these
        // reels to be MysticScrollingReel.
        for (int i = nNumSymbols; i < paylineCntrl.Paylines[nLine].ReelPositions.Count; ++i) // loser
        {
            var pnPosition = paylineCntrl.Paylines[nLine].ReelPositions[i];

            MysticScrollingReel msrSource = reels.Reels[pnPosition.Value] as MysticScrollingReel;
            msrSource.LoseSymbol(pnPosition.Key);
        }

        // Only the winning cells' indices are passed, so the line is drawn through the winners
        // alone.
        paylineCntrl.ShowLine(nLine, liPositions.ToArray());

        // The payline sound plays only when a WinLine is assigned.
        if (null != WinLine)
        {
            WinLine.ShowWin(nPrize);
            AudioManager amAudio = AudioManager.Get();
            if (null != amAudio)
            {
                amAudio.Play("Win.Payline.1");
            }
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
            WinLine.HideWin();
        }
    }
}
}
