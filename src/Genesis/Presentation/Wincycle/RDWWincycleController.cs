/*
 * Runs the win presentation for a 5-column, 4-row slot. It dims the reels with a mask, marks
 * winning cells with frame and symbol animations, shows the total on a win line, and puts
 * multiplier numbers over bonus wilds. InitWincycleController must run first, because it fetches
 * the frame and multiplier animation sets and creates the lists the other methods use. CycleWins
 * either makes one pass that shows everything or repeats the base class's per-line cycle.
 * StopWinCycle then removes the mask, frames, lines and multipliers. A cell is addressed by one
 * index: column times rows plus row.
 */
using UnityEngine;
using System.Collections;
using Genesis.Presentation.Symbols;
using M4 = Genesis.M4.BusinessLogic;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Paylines;
using TimedWincycle = Genesis.Presentation.Wincycle.TimedWinCycleController;
using EVDALIX.Games.I0;
using Genesis.Presentation;
using Genesis.Audio;
using System.Collections.Generic;
using System;

namespace Genesis.Presentation.Wincycle
{
    public class RDWWincycleController : TimedWincycle
#region Memeber Variables
    {
        [SerializeField]
        private SlotWinLine WinLine;

        [SerializeField] private SpriteRenderer spWinMask;
        [SerializeField] private UISprite uiWinMask;

        [SerializeField] private string WinFrameAnimationKey;
        [SerializeField] private string MultiplierNumberAnimationKey;

        [SerializeField] private Sprite[] MultiplierNumbers;

        /// <summary>
        /// Either field stays null when its key is not found in the animation set.
        /// </summary>
        private ReelAimationSet.ReelAimation WinFrameObjects;
        private ReelAimationSet.ReelAimation MultiplierNumberObjects;
        #endregion

        /// <summary>
        /// StopWinCycle hides a frame at each index listed here.
        /// </summary>
        private List<int> lsCurrentWinFromIdx;
        /// <summary>
        /// Multipliers passed to SetBounsWild, used in the order that WILD cells are found, column
        /// by column.
        /// </summary>
        private List<long> lsCurrentMulitiplier;
        /// <summary>
        /// Cells whose multiplier animation was started; PullWiningBonusWildMultiplier and
        /// PushBonusWildMultiplier only move objects listed here.
        /// </summary>
        private List<int> lsCurrentShowingMultiplierObjects;

        /// <summary>
        /// Scratch list for ShowAllLines, cleared at its start and at its end.
        /// </summary>
        private List<int> allWins = new List<int>();

        public override void InitWincycleController(ReelSet reelSet, PaylineController payline)
        {
            base.InitWincycleController(reelSet, payline);

            // Without an animation set, both animation fields stay null and the frame and
            // multiplier steps are skipped.
            if (m_AimatinSet != null)
            {
                if (m_AimatinSet.GetReelAimationByKey(WinFrameAnimationKey) != null)
                {
                    WinFrameObjects = m_AimatinSet.GetReelAimationByKey(WinFrameAnimationKey);
                }
              
                if (m_AimatinSet.GetReelAimationByKey(MultiplierNumberAnimationKey) != null)
                {
                    MultiplierNumberObjects = m_AimatinSet.GetReelAimationByKey(MultiplierNumberAnimationKey);
                }
                
            }
            // The lists exist only from here on, so StopWinCycle and SetBounsWild need this call
            // first.
            lsCurrentWinFromIdx = new List<int>();
            lsCurrentMulitiplier = new List<long>();
            lsCurrentShowingMultiplierObjects = new List<int>();
        }

        public override void StartWincycle()
        {
            base.StartWincycle();
            AudioManager Audio = AudioManager.Get();
            if (null != Audio)
            {
                Audio.Play("Win.Payline.1");      ////  win guid 재생
            }
        }
        /// <summary>
        /// Single lines are not hidden one by one; HideAllLines clears the whole board when the
        /// cycle stops.
        /// </summary>
        public override void HideWin(int nLine)
        {
        }

        public override void StopWinCycle()
        {
            // The mask, base cycle, win line, frames, all cells and multiplier numbers are cleared
            // in that order.
            HideWiningMask();
            base.StopWinCycle();
            if (null != WinLine)
            {
                WinLine.HideWin();
            }
            if (lsCurrentWinFromIdx.Count > 0)
            {
                if (null != WinFrameObjects)
                {
                    for (int i = 0; i < lsCurrentWinFromIdx.Count; i++)
                    {
                        WinFrameObjects.Hide(lsCurrentWinFromIdx[i]);
                    }
                }
            }
            HideAllLines();
            HideBounsWildList();
        }

        public void SetBounsWild(long[] WildMultiplers)
        {
            // Old multipliers are hidden and their values cleared before the new values are
            // appended, so the list holds only this call's values.
            this.HideBounsWildList();
            lsCurrentMulitiplier.AddRange(WildMultiplers);
            SetBounsWildShowingList();
        }

        /// <summary>
        /// Plays the SCATTER symbols now on the reels, so they animate from the start of the win
        /// presentation, a bonus trigger without a scatter prize included.
        /// </summary>
        public void CheckScatterAnim()
        {
            for (int i = 0; i < reels.Columns; i++)
            {
                for (int j = 0; j < reels.Rows; j++)
                {
                    if (reels.Reels[i].Symbols[j].SymbolName.Equals("SCATTER"))
                    {
                        reels.Reels[i].Symbols[j].Play(false);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps x and y and sets the multiplier object's z to -60; PushBonusWildMultiplier sets it
        /// to 40, which moves it to the other depth.
        /// </summary>
        void PullWiningBonusWildMultiplier(int winingIdx)
        {
            if (lsCurrentShowingMultiplierObjects != null)
            {
                if (lsCurrentShowingMultiplierObjects.Count > 0)
                {
                    if (lsCurrentShowingMultiplierObjects.Contains(winingIdx))
                    {
                        var go = MultiplierNumberObjects.GetAnimationObj(winingIdx);
                        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -60f);
                    }
                }
            }

        }


        void PushBonusWildMultiplier(int grayIdx)
        {
            if (lsCurrentShowingMultiplierObjects != null)
            {
                if (lsCurrentShowingMultiplierObjects.Count > 0)
                {
                    if (lsCurrentShowingMultiplierObjects.Contains(grayIdx))
                    {
                        var go = MultiplierNumberObjects.GetAnimationObj(grayIdx);
                        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 40f);
                    }
                }
            }
        }

        void SetBounsWildShowingList()
        {
            if (lsCurrentMulitiplier.Count > 0)
            {
                if (MultiplierNumberObjects != null)
                {
                    int rpCount = 0;
                    for (int i = 0; i < reels.Columns; i++)
                    {
                        for (int j = 0; j < reels.Rows; j++)
                        {
                            if (reels.Reels[i].Symbols[j].SymbolName.Equals("WILD"))
                            {
                                // With 4 rows, column 2 row 1 gives index 9.
                                int idx = i * reels.Rows + j;

                                MultiplierNumberObjects.Play(idx);
                                lsCurrentShowingMultiplierObjects.Add(idx);

                                var go = MultiplierNumberObjects.GetAnimationObj(idx);
                                if (go != null)
                                {
                                    var sp = go.transform.Find("spNum");
                                    if (sp.GetComponentInChildren<SpriteRenderer>() != null)
                                    {
                                        // The sprite index is the multiplier minus 2, so a x2 wild
                                        // uses MultiplierNumbers[0] and a x5 wild uses [3]; the
                                        // n-th WILD found takes the n-th multiplier.
                                        sp.GetComponentInChildren<SpriteRenderer>().sprite = MultiplierNumbers[lsCurrentMulitiplier[rpCount] - 2];    //// 보너스 승리배수 설정
                                    }
                                }
                                rpCount++;
                            }
                        }
                    }
                }
            }
        }

        void HideBounsWildList()
        {
            if (lsCurrentShowingMultiplierObjects.Count > 0)
            {
                if (MultiplierNumberObjects != null)
                {
                    for (int i = 0; i < lsCurrentShowingMultiplierObjects.Count; i++)
                    {
                        MultiplierNumberObjects.Hide(lsCurrentShowingMultiplierObjects[i]);
                    }
                }
            }
            // The multiplier values are cleared even when nothing was showing.
            lsCurrentMulitiplier.Clear();
        }
        private void ShowWiningMask()
        {
            if (spWinMask != null)
            {
                // White at 40% alpha dims the board; HideWiningMask uses alpha 0 instead.
                spWinMask.color = new Color(1f, 1f, 1f, 0.4f);
            }
            if (uiWinMask != null)
            {
                uiWinMask.color = new Color(1f, 1f, 1f, 0.4f);
            }
        }
        private void HideWiningMask()
        {
            if (spWinMask != null)
            {
                spWinMask.color = new Color(1f, 1f, 1f, 0f);
            }
            if (uiWinMask != null)
            {
                uiWinMask.color = new Color(1f, 1f, 1f, 0f);
            }
        }

        protected override IEnumerator CycleWins()
        {
            //Set the flag for win echo checking
            bool bHasWins = (null != LineWins && LineWins.Length > 0);
            bool bHasScatterWins = (null != ScatterWins && ScatterWins.Length > 0);

            //If there are no wins of any kind then end the cycle now.
            if (false == bHasWins && false == bHasScatterWins)
            {
                if (null != CycleComplete)
                {
                    CycleComplete(this, System.EventArgs.Empty);
                }

                yield break;
            }

            int nNumCycles = NumberOfCycles;
            bool bFirstIteration = true;

            // -2 means a single pass: all lines together for 0.8 s, then scatters for 1.5 s. It
            // ends with CycleComplete rather than WinCycleFinished and does not call StopWinCycle,
            // so the mask stays shown.
            if (-2 == nNumCycles)
            {
                ShowWiningMask();
                if (bHasWins)
                {
                    ShowAllLines();
                    yield return new WaitForSeconds(0.8f);
                    HideAllLines();
                }


                if (bHasScatterWins)
                {
                    // The scatter cycle runs at the same time as this one; the 1.5 s wait gives it
                    // time to play.
                    this.StartCoroutine(CycleScatterWins(bFirstIteration));
                    
                    yield return new WaitForSeconds(1.5f);
                    
                }

                if (null != CycleComplete)
                {
                    CycleComplete(this, System.EventArgs.Empty);
                }
                yield return true;
            }
            else
            {
                // -1 means ten iterations, a positive count runs that many times, and 0 skips the
                // loop. Only positive counts go down, so any other negative value keeps looping
                // until the coroutine is stopped.
                if (-1 == nNumCycles)
                {
                    nNumCycles = 10;
                }

                while (0 != nNumCycles)
                {
                    //Play the win cycle & get back the loop count

                    Coroutine coWinCycle = StartCoroutine(DoWinCycleIteration(bFirstIteration));
                    // Waiting on the started coroutine makes each iteration finish before the
                    // count changes.
                    yield return coWinCycle;

                    //If cycles remaining is > 0 reduce by one.
                    if (nNumCycles > 0)
                    {
                        --nNumCycles;
                    }

                    // Only the first iteration is passed true.
                    bFirstIteration = false;
                }
                //Fire the cycle complete event
                StopWinCycle();

                if (null != WinCycleFinished)
                {
                    WinCycleFinished(this, System.EventArgs.Empty);
                }
            }

            yield return null;
        }


        void ShowAllLines()
        {
            allWins.Clear();
            int idx = 0;
            long lastPrize = 0;
            foreach (M4.BusinessLogic.PaylineData pd in LineWins)
            {
                // Only the first OfKind of the 5 columns count. In each, the last row whose symbol
                // is not "*" gives cell i * 4 + j, matching SetBounsWildShowingList when Rows is
                // 4.
                for (int i = 0; i < 5; i++)
                {
                    if (i < pd.OfKind)
                    {
                        for (int j = 0; j < pd.Configuration[i].Symbols.Length; j++)   // 1~4
                        {
                            var key = pd.Configuration[i].Symbols[j];
                            if (false == key.Symbol.Equals("*"))
                            {
                                idx = i * 4 + j;
                            }
                        }
                        // A cell shared by several lines is added only once.
                        if (!allWins.Contains(idx))
                        {
                            allWins.Add(idx);
                        }
                    }
                }
                // The win line shows the sum of all line prizes: lines paying 10 and 25 show 35.
                lastPrize += pd.Prize;

            }



            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 4; j++) // 1~4
                {
                    var sb = reels.Reels[i].Symbols[j];
                    // Cells on no winning line play their losing state; winning cells get a frame
                    // and their symbol animation.
                    if (!allWins.Contains(i * 4 + j))
                    {
                        sb.Lose(true);
                    }
                    else
                    {
                        if (null != WinFrameObjects)
                        {
                            WinFrameObjects.Play(i * 4 + j);
                        }
                        sb.Play(false);

                    }
                }
            }
            
            if (null != WinLine)
                WinLine.ShowWin(lastPrize);
            allWins.Clear();
        }

        void HideAllLines()
        {
            if (null != WinLine)
            {
                WinLine.HideWin();
            }
            // Resets all 20 cells and hides their frames, whatever was shown before.
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    var sb = reels.Reels[i].Symbols[j];
                    sb.Reset();
                    if (null != WinFrameObjects)
                    {
                        WinFrameObjects.Hide(i * 4 + j);
                    }
                }
            }
        }

    }
}
