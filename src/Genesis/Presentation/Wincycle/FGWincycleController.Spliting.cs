using System.Collections.Generic;
using EVDALIX.Games.I0;
using Genesis.Presentation.Symbols;

namespace Genesis.Presentation.Wincycle
{
    /// <summary>
    /// The win display while a split is on the reels: a split cell plays its win animation in
    /// place of the hidden symbol, every other cell plays its symbol.
    /// </summary>
    public partial class FGWincycleController
    {
        private void ShowSplitingSymbolsWin(IEnumerable<KeyValuePair<int, int>> ieSymbols)
        {
            foreach (KeyValuePair<int, int> oPosition in ieSymbols)
            {
                ReelAimationSet.ReelAimation splitingReelAiamtion = GetSplitingWinAimation(oPosition);
                if (splitingReelAiamtion != null)
                {
                    splitingReelAiamtion.Play(oPosition.Key + (oPosition.Value * 4));
                }
                else
                {
                    Symbol oSymbol = this.reels.Reels[oPosition.Value].Symbols[oPosition.Key];
                    oSymbol.Play(false);
                }
            }
        }

        /// <summary>
        /// A split cell goes back to the still frame of its win animation; other symbols stop.
        /// </summary>
        private void HideSplitingSymbolsWin(IEnumerable<KeyValuePair<int, int>> ieSymbols)
        {
            foreach (KeyValuePair<int, int> oPosition in ieSymbols)
            {
                ReelAimationSet.ReelAimation splitingReelAiamtion = GetSplitingWinAimation(oPosition);
                if (splitingReelAiamtion != null)
                {
                    splitingReelAiamtion.Show(oPosition.Key + (oPosition.Value * 4));
                }
                else
                {
                    this.reels.Reels[oPosition.Value].Symbols[oPosition.Key].Stop();
                }
            }
        }

        /// <summary>
        /// The win animation of the split at this (row, reel) position, or null where none split.
        /// </summary>
        private ReelAimationSet.ReelAimation GetSplitingWinAimation(KeyValuePair<int, int> oPosition)
        {
            for (int i = 0; i < splitingSymbolsDatas.Length; i++)
            {
                if (splitingSymbolsDatas[i].iPosition == oPosition.Key + (oPosition.Value * 4))
                {
                    return m_AimatinSet.GetReelAimationByKey(string.Format(strReelAnimationWinKey, splitingSymbolsDatas[i].strTargetPicX, splitingSymbolsDatas[i].iSplitNumber));
                }
            }
            return null;
        }
    }
}
