/*
 * Adds a payline display, a win mask and a split-symbol sequence to the timed win cycle.
 * OnReelsSymbolsSpliting stores the split list and plays each transition animation over its hidden
 * reel symbol. After 0.3 seconds it swaps to the win animations, and after another 0.3 seconds it
 * raises EvWincycleSymbolsSplitingComplete. While a list is stored, ShowWin and HideWin use the
 * split paths instead of the base ones. StopWinCycle calls OnHideSplitSymbols, which cancels
 * pending steps, hides the animations, restores the symbols and clears the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Genesis.Presentation.Wincycle;
using Genesis.Audio;
using EVDALIX.Games.I0;
using Genesis.Presentation.Symbols;

namespace Genesis.Presentation.Wincycle
{
    public partial class FGWincycleController : TimedWinCycleController
    {
        [SerializeField]
        SlotWinLine WinLine;

        [SerializeField]
        GameObject WinMask;

       
        public EventHandler<EventArgs> EvWincycleSymbolsSplitingComplete;

        /// <summary>
        /// This list is null when no split is active. When it is set, ShowWin, HideWin and
        /// StopWinCycle switch to the split handling.
        /// </summary>
        private FGSplitingSymbolsData[] splitingSymbolsDatas;

        /// <summary>
        /// 转场动画名字
        /// </summary>
        [SerializeField]
        private string strReelAnimationTransitionKey = "Transition_{0}_X{1}";

        /// <summary>
        /// Win动画名字
        /// </summary>
        [SerializeField]
        private string strReelAnimationWinKey = "Win_{0}_X{1}";

        public override void ShowWin(IEnumerable<KeyValuePair<int, int>> ieSymbols, long nPrize, bool bPlayAudio)
        {
            if (splitingSymbolsDatas == null)
            {
                base.ShowWin(ieSymbols, nPrize, bPlayAudio);
            }
            else
            {
                // ShowSplitingSymbolsWin takes the place of base.ShowWin here, and the payline and
                // mask steps below run either way.
                ShowSplitingSymbolsWin(ieSymbols);
            }



            if (null != WinLine)
            {
                WinLine.ShowWin(nPrize);
                AudioManager amgr = AudioManager.Get();
                if (null != amgr)
                {
                    amgr.Play("Win.Payline.1");
                }
            }

            if (WinMask!=null)
            {
                if (!WinMask.activeSelf)
                {
                    WinMask.SetActive(true);
                }

            }
        }

        public override void HideWin(IEnumerable<KeyValuePair<int, int>> ieSymbols)
        {

            if (splitingSymbolsDatas == null)
            {
                base.HideWin(ieSymbols);
            }
            else
            {
                HideSplitingSymbolsWin(ieSymbols);
            }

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

            if (WinMask != null)
            {
                WinMask.SetActive(false);
            }

            if (splitingSymbolsDatas != null)
            {
                OnHideSplitSymbols();
            }
        }

        public void OnReelsSymbolsSpliting(FGSplitingSymbolsData[] splitingSymbolsData)
        {
            // With nothing to split, completion is raised at once, so anyone waiting for it is not
            // left waiting.
            if (splitingSymbolsData == null || splitingSymbolsData.Length <= 0)
            {
                OnWinCycleSymbolsSplitingComplete();
                return;
            }
            splitingSymbolsDatas = null;


            splitingSymbolsDatas = new FGSplitingSymbolsData[splitingSymbolsData.Length];
            splitingSymbolsDatas = splitingSymbolsData;

            for (int i = 0; i < splitingSymbolsDatas.Length; i++)
            {
                // With strTargetPicX "A" and iSplitNumber 2, the key is Transition_A_X2. An entry
                // with no matching animation is skipped, and its symbol stays visible.
                string reelAnimationTransitionKey = string.Format(strReelAnimationTransitionKey, splitingSymbolsDatas[i].strTargetPicX, splitingSymbolsDatas[i].iSplitNumber);
                ReelAimationSet.ReelAimation splitingReelAiamtion = m_AimatinSet.GetReelAimationByKey(reelAnimationTransitionKey);
                if (splitingReelAiamtion != null)
                {
                    splitingReelAiamtion.Play(splitingSymbolsDatas[i].iPosition);

                    AudioManager amgr = AudioManager.Get();
                    if (null != amgr)
                    {
                        // The split sound plays once for each entry whose animation was found.
                        amgr.Play("Music.BonusGame.Split");
                    }

                    // Positions are numbered four to a reel, so position 9 is reel 2, row 1.
                    int reelIndex = splitingSymbolsDatas[i].iPosition / 4;
                    int rowIndex = splitingSymbolsDatas[i].iPosition % 4;
                    Symbol Symbolno = this.reels.Reels[reelIndex].Symbols[rowIndex];
                    // Hiding the symbol leaves only the transition animation in that cell.
                    // OnHideSplitSymbols shows the symbol again.
                    Symbolno.gameObject.SetActive(false);
                }
            }
            // OnHideSplitSymbols cancels this Invoke by the same method name, so the two names
            // must stay in step.
            Invoke("OnTransitionFinished", 0.3f);


        }

        /// <summary>
        /// Runs 0.3 seconds after the transitions start. Each transition is hidden and the win
        /// animation for the same entry is shown, for example Win_A_X2. Completion follows 0.3
        /// seconds later.
        /// </summary>
        private void OnTransitionFinished()
        {
            for (int i = 0; i < splitingSymbolsDatas.Length; i++)
            {
                string reelAnimationTransitionKey = string.Format(strReelAnimationTransitionKey, splitingSymbolsDatas[i].strTargetPicX, splitingSymbolsDatas[i].iSplitNumber);
                ReelAimationSet.ReelAimation splitingReelAiamtion = m_AimatinSet.GetReelAimationByKey(reelAnimationTransitionKey);
                if (splitingReelAiamtion != null)
                {
                    splitingReelAiamtion.Hide(splitingSymbolsDatas[i].iPosition);
                    splitingReelAiamtion = null;
                }

                reelAnimationTransitionKey = string.Format(strReelAnimationWinKey, splitingSymbolsDatas[i].strTargetPicX, splitingSymbolsDatas[i].iSplitNumber);
                splitingReelAiamtion = m_AimatinSet.GetReelAimationByKey(reelAnimationTransitionKey);
                if (splitingReelAiamtion != null)
                {
                    splitingReelAiamtion.Show(splitingSymbolsDatas[i].iPosition);
                    splitingReelAiamtion = null;
                }
            }

            Invoke("OnWinCycleSymbolsSplitingComplete", 0.3f);

        }

        private void OnWinCycleSymbolsSplitingComplete()
        {
            var eventHandler = EvWincycleSymbolsSplitingComplete;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        private void OnHideSplitSymbols()
        {
            // The pending flag must be read before CancelInvoke, which clears what IsInvoking
            // reports. It is true when the split was stopped before its completion was raised.
            bool bSplitPending = IsInvoking("OnTransitionFinished") || IsInvoking("OnWinCycleSymbolsSplitingComplete");
            CancelInvoke("OnTransitionFinished");
            CancelInvoke("OnWinCycleSymbolsSplitingComplete");

            if (splitingSymbolsDatas != null)
            {
                for (int i = 0; i < splitingSymbolsDatas.Length; i++)
                {
                    string reelAnimationTransitionKey = string.Format(strReelAnimationWinKey, splitingSymbolsDatas[i].strTargetPicX, splitingSymbolsDatas[i].iSplitNumber);
                    ReelAimationSet.ReelAimation splitingReelAiamtion = m_AimatinSet.GetReelAimationByKey(reelAnimationTransitionKey);
                    if (splitingReelAiamtion != null)
                    {
                        splitingReelAiamtion.Hide(splitingSymbolsDatas[i].iPosition);
                        splitingReelAiamtion = null;
                    }

                    // Transitions need hiding only if the sequence was cut short, because
                    // otherwise OnTransitionFinished has already hidden them.
                    if (bSplitPending)
                    {
                        reelAnimationTransitionKey = string.Format(strReelAnimationTransitionKey, splitingSymbolsDatas[i].strTargetPicX, splitingSymbolsDatas[i].iSplitNumber);
                        splitingReelAiamtion = m_AimatinSet.GetReelAimationByKey(reelAnimationTransitionKey);
                        if (splitingReelAiamtion != null)
                        {
                            splitingReelAiamtion.Hide(splitingSymbolsDatas[i].iPosition);
                        }
                    }

                    int reelIndex = splitingSymbolsDatas[i].iPosition / 4;
                    int rowIndex = splitingSymbolsDatas[i].iPosition % 4;
                    Symbol Symbolno = this.reels.Reels[reelIndex].Symbols[rowIndex];
                    // Every entry's symbol is re-enabled, including symbols that were never
                    // hidden.
                    Symbolno.gameObject.SetActive(true);
                }
            }



            // Clearing the list returns ShowWin, HideWin and StopWinCycle to the base behaviour.
            splitingSymbolsDatas = null;

            if (bSplitPending)
            {
                // The cancelled Invoke would have raised completion, so it is raised here instead
                // and listeners still receive it.
                OnWinCycleSymbolsSplitingComplete();
            }
        }
    }
}
