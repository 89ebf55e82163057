/*
 * Draws one winning pay line, or in scatter mode a scattered win, over the reels and animates its
 * symbols. SetLineRule fixes which row each reel uses. SetSymbol builds the line graphics and
 * stores the overlay symbols, while SetScatterSymbol records a scatter row per reel instead. Once
 * those rows exist, SetActive and SetDeactive switch into scatter mode. SetActive shows the
 * overlays and calls SlotMachine.ActiveSymbol(false, …) for the covered cells, and SetDeactive
 * shows none of them and passes true for the same cells. Reset clears the events, hides everything
 * and re-arms the one-time sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.F0
{
    public class LineMade : LinkedEventBase
    {
        private SlotMachine SlotMachine
        {
            get
            {
                return GameMain.Instance as SlotMachine;
            }
        }

        private SlotDataPool SlotDataPool
        {
            get
            {
                return SlotDataPool.Instance;
            }
        }

        private SlotInfo SlotInfo
        {
            get
            {
                return SlotInfo.Instance;
            }
        }

        private SlotSound SlotSound
        {
            get
            {
                return SlotSound.Instance;
            }
        }

        [SerializeField]
        private GameObject lineRoot;
        [SerializeField]
        private RawImage[] lines;

        private Animator animator;
        [SerializeField]
        private float height = 6f;
        [SerializeField]
        private float pointLength = 100f;

        /// <summary>
        /// Read in OnEnable to pick the animator State, so it has to be set before the object is
        /// activated.
        /// </summary>
        private Symbol.AnimationType animationType = Symbol.AnimationType.Idle;

        private LineRule lineRule;
        private List<Symbol> madeSymbolList = new List<Symbol>();

        /// <summary>
        /// Row of the scatter symbol on each reel, or -1 when a reel has none. It stays null for
        /// ordinary line instances, which keeps them out of scatter mode.
        /// </summary>
        private int[] scatterLine;

        /// <summary>
        /// Arms NextLineMade. OnDisable clears it on every disable.
        /// </summary>
        private bool enableLinkedEndEvent = false;

        private RankInfo rankInfo;

        /// <summary>
        /// Limits the line sound to the first StartLineMade after each Reset.
        /// </summary>
        private bool oncePlaySound = true;

        void Awake()
        {
            animator = gameObject.GetComponent<Animator>();
        }

        public void Reset()
        {
            RemoveEvents();
            SetDeactive();

            if (scatterLine != null)
            {
                for (int i = 0; i < scatterLine.Length; i++)
                {
                    // Rows go back to -1 but the array is kept, so this instance stays in scatter
                    // mode.
                    scatterLine[i] = -1;
                }
            }

            oncePlaySound = true;
        }

        void OnEnable()
        {
            if (animator)
            {
                animator.enabled = true;

                // Active maps to State 0 and Made maps to State 1. Any other type leaves State as
                // it was.
                if (animationType == Symbol.AnimationType.Active)
                {
                    animator.SetInteger("State", 0);
                }
                else if (animationType == Symbol.AnimationType.Made)
                {
                    animator.SetInteger("State", 1);
                }
            }
        }

        void OnDisable()
        {
            // After a disable, SetupLinkedEndEvent must be called again before NextLineMade will
            // pass the end event on.
            enableLinkedEndEvent = false;

            if (animator)
            {
                animator.Stop();
            }
        }

        public void ClearEvent()
        {
            RemoveEvents();
        }

        public void SetLineRule(LineRule value)
        {
            lineRule = value;
        }

        public void SetSymbol(List<Symbol> madeSymbols)
        {
            madeSymbolList = madeSymbols;

            Transform start;
            Transform end;

            Vector3 pos;
            float rotate = 0f;

            // One segment per neighbouring pair of reels goes into lines[1..maxLength]. lines[0]
            // is the lead-in and the last entry is the tail, so with a five-entry rule, lines
            // needs six images for them not to overlap.
            int maxLength = lineRule.index.Length - 1;
            for (int i = 0; i < maxLength; i++)
            {
                start = SlotDataPool.GetSymbolRoot(lineRule.index[i], i);
                end = SlotDataPool.GetSymbolRoot(lineRule.index[i + 1], i + 1);

                pos = end.localPosition - start.localPosition;

                // The left-middle pivot makes each image grow from the start cell toward the end
                // cell, and the 2 extra units overlap the joints. For example, start (0,0) and end
                // (200,150) give a width of 252 and an angle of about 36.9 degrees.
                lines[i + 1].rectTransform.sizeDelta = new Vector2(pos.magnitude + 2f, height);
                lines[i + 1].rectTransform.pivot = new Vector2(0f, 0.5f);
                lines[i + 1].rectTransform.localPosition = start.localPosition;
                rotate = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
                lines[i + 1].rectTransform.rotation = Quaternion.Euler(0, 0, rotate);
            }

            start = SlotDataPool.GetSymbolRoot(lineRule.index[0], 0);
            pos = start.localPosition;
            // After the start is subtracted again, pos is (-pointLength, 0). With pointLength 100
            // the lead-in is 102 wide at 180 degrees, pointing left off the first reel.
            pos.x -= pointLength;
            pos -= start.localPosition;

            lines[0].rectTransform.sizeDelta = new Vector2(pos.magnitude + 2f, height);
            lines[0].rectTransform.pivot = new Vector2(0f, 0.5f);
            lines[0].rectTransform.localPosition = start.localPosition;
            rotate = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
            lines[0].rectTransform.rotation = Quaternion.Euler(0, 0, rotate);
            
            // The row comes from the last rule entry but the column is the last reel; these agree
            // only when the rule has one entry per reel.
            end = SlotDataPool.GetSymbolRoot(lineRule.index[maxLength], SlotMachine.ReelCount - 1);
            pos = end.localPosition;
            // The tail is (pointLength, 0) at angle 0, so it extends right from the last reel.
            pos.x += pointLength;
            pos -= end.localPosition;

            int last = lines.Length - 1;
            lines[last].rectTransform.sizeDelta = new Vector2(pos.magnitude + 2f, height);
            lines[last].rectTransform.pivot = new Vector2(0f, 0.5f);
            lines[last].rectTransform.localPosition = end.localPosition;
            rotate = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
            lines[last].rectTransform.rotation = Quaternion.Euler(0, 0, rotate);
        }

        public void SetReward(RankInfo rank)
        {
            rankInfo = rank;
        }

        public void SetScatterSymbol(List<Symbol> madeSymbols)
        {
            madeSymbolList = madeSymbols;

            int reels = SlotMachine.ReelCount;
            // Symbol id 9 is the one counted as a scatter here and in
            // LineMadeMain.SetupScatterSymbols.
            int scatterSymbol = 9;

            if (scatterLine == null)
            {
                scatterLine = new int[reels];

                for (int i = 0; i < reels; i++)
                {
                    scatterLine[i] = -1;
                }
            }

            // Scans reel by reel. If a reel holds more than one scatter, the one with the highest
            // row index is kept.
            for (int j = 0; j < reels; j++)
            {
                for (int i = 0; i < SlotMachine.RowCount; i++)
                {
                    int symbol = SlotInfo.ResultSymbols[i, j];

                    if (symbol != scatterSymbol)
                    {
                        continue;
                    }

                    scatterLine[j] = i;
                }
            }
        }

        public void SetActive(Symbol.AnimationType type)
        {
            animationType = type;

            CommonTools.SetActive(gameObject, true);

            if (scatterLine != null)
            {
                // madeSymbolList holds one overlay per reel that has a scatter, in reel order, so
                // index advances only on those reels.
                int index = 0;

                for (int i = 0; i < SlotMachine.ReelCount; i++)
                {
                    int row = scatterLine[i];

                    if (row < 0)
                    {
                        continue;
                    }

                    CommonTools.SetActive(madeSymbolList[index], true);
                    
                    madeSymbolList[index].SetAnimation(type);
                    SlotMachine.ActiveSymbol(false, row, i);

                    index++;
                }

                return;
            }


            // In line mode, overlay i belongs to reel i at row lineRule.index[i], so the list
            // cannot be longer than the rule.
            CommonTools.SetActive(lineRoot, true);

            for (int i = 0; i < madeSymbolList.Count; i++)
            {
                CommonTools.SetActive(madeSymbolList[i], true);

                madeSymbolList[i].SetAnimation(type);
                SlotMachine.ActiveSymbol(false, lineRule.index[i], i);
            }
        }

        public void SetDeactive()
        {
            if (animator)
            {
                // The animator is disabled here so that OnEnable can re-enable it and apply the
                // new State.
                animator.enabled = false;
            }

            CommonTools.SetActive(gameObject, false);
            CommonTools.SetActive(lineRoot, false);

            if (scatterLine != null)
            {
                int index = 0;

                for (int i = 0; i < SlotMachine.ReelCount; i++)
                {
                    int row = scatterLine[i];

                    if (row < 0)
                    {
                        continue;
                    }

                    CommonTools.SetActive(madeSymbolList[index], false);
                    SlotMachine.ActiveSymbol(true, row, i);

                    index++;
                }

                return;
            }

            for (int i = 0; i < madeSymbolList.Count; i++)
            {
                CommonTools.SetActive(madeSymbolList[i], false);
                SlotMachine.ActiveSymbol(true, lineRule.index[i], i);
            }
        }

        public void SetupLinkedEndEvent()
        {
            enableLinkedEndEvent = true;
        }

        public void StartLineMade()
        {
            // Deactivating first makes OnEnable run again, which restarts the Made animation even
            // if the line is already showing.
            SetDeactive();
            SetActive(Symbol.AnimationType.Made);

            if (rankInfo != null)
            {
                // Only lines that were given a RankInfo through SetReward update the bottom bar.
                SlotMachine.SlotBottomUI.SetLineInfo(rankInfo.line, rankInfo.lineWin);
            }

            if (oncePlaySound == true)
            {
                SlotSound.PlaySound(SoundName.LINE_MADE);
                oncePlaySound = false;
            }
        }

        public void NextLineMade()
        {
            // Without SetupLinkedEndEvent since the last disable, the call is ignored and the
            // chain does not advance.
            if (!enableLinkedEndEvent)
            {
                return;
            }

            OnLinkedEndEvent();
        }
    }
}
