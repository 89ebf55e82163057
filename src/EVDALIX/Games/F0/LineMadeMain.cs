/*
 * Coordinates the win presentation after a spin. It uses one LineMade per pay line plus a shared
 * scatter instance, overlay symbols borrowed from SlotDataPool, long wilds per reel and wilds that
 * stay on the board during free respins. StartLineMade chooses its behaviour from the free-spin
 * state, fills each winning line with overlays and hooks follow-up actions onto the last winning
 * line's events. LoopLineMade chains the winners into a repeating cycle. Overlays are shared
 * through a dictionary keyed by board cell, so lines that cross one cell reuse one overlay. Reset
 * returns them to the pool, while free-spin wilds remain until ResetFreeSpinWild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using EVDALIX.Tools;

namespace EVDALIX.Games.F0
{
    /// <summary>
    /// Pairs a board cell with the wild overlay placed on it during free respins.
    /// </summary>
    public class FreeSpinWild
    {
        public SymbolPosition pos;
        public Symbol symbol;

        public bool Find(SymbolPosition inPos)
        {
            // Matches on both X and Y, which SetupFreeSpinWild passes to GetSymbolRoot as row and
            // reel.
            if (inPos.X == pos.X && inPos.Y == pos.Y)
            {
                return true;
            }
            return false;
        }
    }

    public class LineMadeMain : LinkedEventBase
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
        private UnityEvent linkedFreeSpinStartEvent;
        [SerializeField]
        private UnityEvent linkedFreeSpinEndEvent;

        [SerializeField]
        private GameObject lineMadeRoot;
        [SerializeField]
        private GameObject symbolMadeRoot;
        [SerializeField]
        private GameObject freeSpinWildRoot;
        [SerializeField]
        private GameObject respin;
        [SerializeField]
        private LineMade lineMade;
        [SerializeField]
        private Symbol[] longWilds;

        private LineMade[] lineMadeList;
        private LineMade scatterMadeList;

        /// <summary>
        /// The key is row + reel * RowCount; with RowCount 3, reel 2 and row 1 give 7.
        /// </summary>
        private Dictionary<int, Symbol> madeSymbolList = new Dictionary<int, Symbol>();
        /// <summary>
        /// Instances shown for the current result, which ResetLineMade resets together.
        /// </summary>
        private List<LineMade> activeLineMadeList = new List<LineMade>();
        /// <summary>
        /// Not touched by Reset, so the wilds stay on the board between respins.
        /// </summary>
        private List<FreeSpinWild> freeSpinWildList = new List<FreeSpinWild>();

        private bool FindFreeSpinWild(SymbolPosition pos)
        {
            for (int i = 0; i < freeSpinWildList.Count; i++)
            {
                var data = freeSpinWildList[i];

                if (data.Find(pos))
                {
                    return true;
                }
            }

            return false;
        }

        void Start()
        {
            SetupUI();
        }

        private void SetupUI()
        {
            {
                int maxLine = SlotInfo.LineRule.Length;
                // One hidden clone per pay-line rule, indexed by line number. Ranks whose line
                // falls outside this range are skipped later.
                lineMadeList = new LineMade[maxLine];

                for (int i = 0; i < maxLine; i++)
                {
                    LineRule lineRule = SlotInfo.LineRule[i];
                    lineMadeList[i] = Instantiate(lineMade);
                    lineMadeList[i].transform.SetParent(lineMadeRoot.transform);
                    lineMadeList[i].transform.localScale = Vector3.one;
                    lineMadeList[i].transform.localPosition = Vector3.zero;
                    lineMadeList[i].SetLineRule(lineRule);
                    CommonTools.SetActive(lineMadeList[i], false);
                }
            }

            scatterMadeList = Instantiate(lineMade);
            scatterMadeList.transform.SetParent(lineMadeRoot.transform);
            // The scatter instance is scaled to zero. Its overlay symbols are parented under
            // symbolMadeRoot instead, so its scale does not affect them.
            scatterMadeList.transform.localScale = Vector3.zero;
            scatterMadeList.transform.localPosition = Vector3.zero;
            CommonTools.SetActive(scatterMadeList, false);

            for (int i = 0; i < longWilds.Length; i++)
            {
                CommonTools.SetActive(longWilds[i], false);
            }

            // Leftover free-spin wilds go back to the pool before both collections are emptied.
            for (int i = 0; i < freeSpinWildList.Count; i++)
            {
                SlotDataPool.SetFreeSymbol(freeSpinWildList[i].symbol);
            }
            madeSymbolList.Clear();
            freeSpinWildList.Clear();
        }

        private List<Symbol> SetupMadeSymbols(int line, int count)
        {
            LineRule lineRule = SlotInfo.LineRule[line];
            List<Symbol> madeSymbols = new List<Symbol>();

            for (int i = 0; i < count; i++)
            {
                // i is the reel, so the first count reels of the line are covered, as the rank
                // counts them.
                int row = lineRule.index[i];
                int dataIndex = row + (i * SlotMachine.RowCount);
                int symbols = SlotInfo.ResultSymbols[row, i];

                // A reel under an active long wild uses that reel's long wild. The long wild is
                // not stored in madeSymbolList, so ResetMadeSymbols does not return it to the
                // pool.
                if (IsLongWild(symbols, i))
                {
                    madeSymbols.Add(longWilds[i]);
                    continue;
                }

                // A cell already used by another winning line reuses that line's overlay.
                if (madeSymbolList.ContainsKey(dataIndex))
                {
                    madeSymbols.Add(madeSymbolList[dataIndex]);
                    continue;
                }

                Symbol symbol = SlotDataPool.GetSymbol(symbols);

                if (!symbol)
                {
                    continue;
                }

                var trans = SlotDataPool.GetSymbolRoot(row, i);

                if(trans == null)
                {
                    continue;
                }
                symbol.gameObject.transform.SetParent(symbolMadeRoot.transform);
                // The world position is copied so the overlay sits on the reel cell whatever
                // transform symbolMadeRoot has.
                symbol.gameObject.transform.position = trans.position;
                symbol.gameObject.transform.localScale = Vector3.one;

                madeSymbolList.Add(dataIndex, symbol);
                madeSymbols.Add(madeSymbolList[dataIndex]);
            }

            return madeSymbols;
        }

        private List<Symbol> SetupScatterSymbols()
        {
            List<Symbol> madeSymbols = new List<Symbol>();
            int scatterSymbol = 9;

            // Reel-major order matches the order in which LineMade walks its scatter rows.
            for (int i = 0; i < SlotMachine.ReelCount; i++)
            {
                for (int j = 0; j < SlotMachine.RowCount; j++)
                {
                    int dataIndex = j + (i * SlotMachine.RowCount);
                    int symbol = SlotInfo.ResultSymbols[j, i];

                    if (symbol != scatterSymbol)
                    {
                        continue;
                    }
                    Symbol prefab = SlotDataPool.GetSymbol(symbol);

                    if (prefab)
                    {
                        var trans = SlotDataPool.GetSymbolRoot(j, i);
                        if (trans == null)
                        {
                            continue;
                        }

                        prefab.gameObject.transform.SetParent(symbolMadeRoot.transform);
                        prefab.gameObject.transform.position = trans.position;
                        prefab.gameObject.transform.localScale = Vector3.one;

                        madeSymbolList.Add(dataIndex, prefab);
                        madeSymbols.Add(madeSymbolList[dataIndex]);
                    }
                }
            }

            return madeSymbols;
        }

        private void SetupLongWild()
        {
            // Only the LongWild event places long wilds, and the Y of each bonus entry is the
            // reel.
            if (SlotMachine.EventType != EventType.LongWild)
            {
                return;
            }

            for (int i = 0; i < SlotInfo.ResultBonus.Count; i++)
            {
                var bonus = SlotInfo.ResultBonus[i];

                if(bonus.Y >= longWilds.Length)
                {
                    continue;
                }

                CommonTools.SetActive(longWilds[bonus.Y], true);
                longWilds[bonus.Y].SetAnimation(Symbol.AnimationType.Active);
            }
        }

        private void SetupFreeSpinWild()
        {
            // Runs only when the next spin is a free respin. Positions that already hold a wild
            // are skipped, so the wilds build up across respins.
            if(!SlotMachine.IsNextFreeRespin())
            {
                return;
            }

            if (SlotInfo.ResultRespin.Count > 0)
            {
                for (int i = 0; i < SlotInfo.ResultRespin.Count; i++)
                {
                    FreeSpinWild data = new FreeSpinWild();
                    data.pos = SlotInfo.ResultRespin[i];

                    if(FindFreeSpinWild(data.pos))
                    {
                        continue;
                    }

                    // This is the same id 8 that IsLongWild checks for.
                    data.symbol = SlotDataPool.GetSymbol(8);

                    if (data.symbol == null)
                    {
                        continue;
                    }

                    var trans = SlotDataPool.GetSymbolRoot(data.pos.X, data.pos.Y);

                    if(trans == null)
                    {
                        continue;
                    }

                    data.symbol.gameObject.transform.SetParent(freeSpinWildRoot.transform);
                    data.symbol.gameObject.transform.position = trans.position;
                    data.symbol.gameObject.transform.localScale = Vector3.one;

                    CommonTools.SetActive(data.symbol, true);
                    data.symbol.SetAnimation(Symbol.AnimationType.Fever1);

                    freeSpinWildList.Add(data);
                }

                // Switching off and then on restarts the respin object's enable logic even if it
                // was already showing.
                CommonTools.SetActive(respin, false);
                CommonTools.SetActive(respin, true);
                CommonTools.SetActive(freeSpinWildRoot, true);
            }
        }

        private bool IsLongWild(int symbols, int index)
        {
            if (SlotMachine.EventType != EventType.LongWild)
            {
                return false;
            }

            // Returns true only for id 8 on a reel listed in ResultBonus during the LongWild
            // event.
            if (symbols != 8)
            {
                return false;
            }

            for (int i = 0; i < SlotInfo.ResultBonus.Count; i++)
            {
                if (index == SlotInfo.ResultBonus[i].Y)
                {
                    return true;
                }
            }

            return false;
        }

        public void ActiveLongWild(int index)
        {
            if(index >= longWilds.Length)
            {
                // Logs the method name and the out-of-range index, then leaves the long wilds
                // unchanged.
                CommonTools.LogWarning(System.Reflection.MethodBase.GetCurrentMethod().Name, ("index over : " + index.ToString()));
                return;
            }

            longWilds[index].SetAnimation(Symbol.AnimationType.Made);
        }

        private void ResetMadeSymbols()
        {
            foreach(var symbol in madeSymbolList)
            {
                SlotDataPool.SetFreeSymbol(symbol.Value);
            }

            madeSymbolList.Clear();
        }

        private void ResetLineMade()
        {
            for (int i = 0; i < activeLineMadeList.Count; i++)
            {
                activeLineMadeList[i].Reset();
            }

            activeLineMadeList.Clear();
        }

        public void ResetFreeSpinWild()
        {
            if(freeSpinWildList.Count > 0)
            {
                for (int i = 0; i < freeSpinWildList.Count; i++)
                {
                    SlotDataPool.SetFreeSymbol(freeSpinWildList[i].symbol);
                }

                freeSpinWildList.Clear();
            }
            CommonTools.SetActive(freeSpinWildRoot, false);
        }

        public void Reset()
        {
            // Hides the long wilds and resets the scatter instance, the active lines and the
            // overlays. Free-spin wilds are left for ResetFreeSpinWild.
            for (int i = 0; i < longWilds.Length; i++)
            {
                CommonTools.SetActive(longWilds[i], false);
            }

            scatterMadeList.Reset();

            ResetLineMade();
            ResetMadeSymbols();
        }

        public void StartLineMade()
        {
            LineMade lineMade = null;

            // The start event fires before any branch, whatever the free-spin state.
            base.OnLinkedStartEvent();

            switch (SlotMachine.FreeSpinState)
            {
                case FreeSpinState.Start:
                    {
                        scatterMadeList.SetScatterSymbol(SetupScatterSymbols());
                        // The scatter instance's end event is replaced, so
                        // linkedFreeSpinStartEvent fires through it.
                        scatterMadeList.linkedEndEvent = linkedFreeSpinStartEvent;
                        scatterMadeList.StartLineMade();

                        activeLineMadeList.Add(scatterMadeList);
                        SlotMachine.SlotBottomUI.SetLineInfo(0);

                        SlotSound.PlaySound(SoundName.SCATTER_MADE);
                    }
                    break;
                case FreeSpinState.Spin:
                    {
                        RankInfo rank;
                        int rankCount = SlotInfo.ResultRank.Count;
                        long reward = 0;

                        // During free spins every win plays Made at once. lineMade ends up as the
                        // last in-range rank, and its end event triggers the respin wilds and the
                        // next spin.
                        for (int i = 0; i < rankCount; i++)
                        {
                            rank = SlotInfo.ResultRank[i];

                            if (rank.line >= lineMadeList.Length)
                            {
                                continue;
                            }

                            lineMade = lineMadeList[rank.line];
                            // Clearing first removes listeners left on reused instances by earlier
                            // spins.
                            lineMade.ClearEvent();
                            lineMade.SetSymbol(SetupMadeSymbols(rank.line, rank.count));
                            lineMade.SetActive(Symbol.AnimationType.Made);

                            activeLineMadeList.Add(lineMade);

                            reward += rank.lineWin * SlotMachine.FreeSpinMultiple;
                        }

                        SlotMachine.SlotBottomUI.SetLineInfo(SlotMachine.FreeSpinReward);
                        
                        if (lineMade)
                        {
                            lineMade.linkedEndEvent.AddListener(SetupFreeSpinWild);
                            lineMade.linkedEndEvent.AddListener(SlotMachine.ReadyToSpin);
                            SlotSound.PlaySound(SoundName.LINE_MADE);
                        }
                        else
                        {
                            // With no winning line, the wilds and the next spin happen at once.
                            SetupFreeSpinWild();
                            SlotMachine.ReadyToSpin();
                        }
                    }
                    break;
                default:
                    {
                        // In the Result state, the free-spin end event fires before this spin's
                        // lines are shown.
                        if (SlotMachine.FreeSpinState == FreeSpinState.Result)
                        {
                            linkedFreeSpinEndEvent.Invoke();
                        }

                        RankInfo rank;
                        int rankCount = SlotInfo.ResultRank.Count;

                        for (int i = 0; i < rankCount; i++)
                        {
                            rank = SlotInfo.ResultRank[i];

                            if (rank.line >= lineMadeList.Length)
                            {
                                continue;
                            }

                            lineMade = lineMadeList[rank.line];
                            lineMade.ClearEvent();
                            lineMade.SetSymbol(SetupMadeSymbols(rank.line, rank.count));

                            // Auto spin plays the Made animation, while manual play shows Active.
                            if (SlotMachine.AutoSpin)
                            {
                                lineMade.SetActive(Symbol.AnimationType.Made);

                            }
                            else
                            {
                                lineMade.SetActive(Symbol.AnimationType.Active);

                            }

                            activeLineMadeList.Add(lineMade);
                        }

                        SetupLongWild();
                        
                        if (lineMade)
                        {
                            if (SlotMachine.AutoSpin)
                            {
                                // Auto spin waits for the last line's end event before ending this
                                // event. Manual play ends it from that line's start event instead.
                                lineMade.linkedEndEvent.AddListener(OnLinkedEndEvent);
                                SlotSound.PlaySound(SoundName.LINE_MADE);
                            }
                            else
                            {
                                lineMade.linkedStartEvent.AddListener(OnLinkedEndEvent);
                            }
                        }
                        else
                        {
                            // With no win, the event ends at once.
                            OnLinkedEndEvent();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Readies the next spin, then in manual play links the winning lines into a loop. Walking
        /// the ranks from last to first, each line's end event hides it and starts the line after
        /// it, and the last line links back to the line of rank 0. With ranks A, B and C the links
        /// are C→A, B→C and A→B, and A starts, so A, B, C repeat until the events are cleared.
        /// </summary>
        public void LoopLineMade()
        {
            SlotMachine.ReadyToSpin();

            if (SlotMachine.AutoSpin)
            {
                return;
            }

            LineMade nextLineMade = null;

            RankInfo rank;
            int rankCount = SlotInfo.ResultRank.Count;

            for (int i = rankCount - 1; i >= 0; i--)
            {
                rank = SlotInfo.ResultRank[i];

                if (rank.line >= lineMadeList.Length)
                {
                    continue;
                }

                LineMade lineMade = lineMadeList[rank.line];
                lineMade.ClearEvent();
                lineMade.SetDeactive();
                // Gives each line its rank so that its StartLineMade shows the line number and the
                // win.
                lineMade.SetReward(rank);

                if (nextLineMade == null)
                {
                    rank = SlotInfo.ResultRank[0];

                    if (rank.line >= lineMadeList.Length)
                    {
                        continue;
                    }

                    lineMade.linkedEndEvent.AddListener(lineMade.SetDeactive);
                    lineMade.linkedEndEvent.AddListener(lineMadeList[rank.line].StartLineMade);
                }
                else
                {
                    lineMade.linkedEndEvent.AddListener(lineMade.SetDeactive);
                    lineMade.linkedEndEvent.AddListener(nextLineMade.StartLineMade);
                }
                nextLineMade = lineMade;
            }

            if (nextLineMade)
            {
                // After the loop this holds the lowest in-range rank, and starting it begins the
                // cycle.
                nextLineMade.StartLineMade();
            }
        }
    }
}
