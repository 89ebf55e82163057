/*
 * Holds the rules and tables of a three-reel, one-line slot and works out payouts from the spin
 * results kept in SpinResult. Initialize fills the line payout table, the collection payouts, the
 * bet steps, the base and free-spin reel tables, the win thresholds and the reel-table weights,
 * and most other members read these. Many members switch on IsFreeSpinState, which picks free-spin
 * or base tables. PayoutLine scores a spin by its sorted symbols and, on a base spin, sets the
 * free-spin count and draws three symbols to collect. PayoutCollection then scores the latest free
 * spin against those three symbols, and both rewards scale by Machine.BetMoneyPerLine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.ELTATEC.SlotMachineC0;

namespace EVDALIX.Games.C0
{
	[UnityEngine.AddComponentMenu("EVDALIX/SLOTS/C0/C000/Logic")]
	
	[UnityEngine.ExecuteInEditMode]
	/// <summary>
	/// 슬롯룰 - 러너입니다.
	/// </summary>
	public class SlotLogic : EVDALIX.UI.UIBaseLayout<SlotLogic>
	{
		/// <summary>
		/// 머신을 반환합니다.
		/// </summary>
		protected SlotMachine Machine { get { return GameMain.Instance as SlotMachine; } }
		/// <summary>
		/// 프리스핀으로 밀리는지 ?
		/// </summary>
		public bool IsFreeSpinState
		{
			get
			{
                // When GRCLogic is set, the state comes from the SlotGRC singleton instead of the
                // machine. ReelTables, ChanceValues, SymbolCount and PayoutLine all follow this
                // choice, so it must match the mode of the spin being read.
                if (GRCLogic)
                    return SlotGRC.Instance.IsFreeSpinState();
				else return Machine.IsFreeSpinState();
			}
		}

		/// <summary>
		/// Symbol numbers run from 0 (Scatter) to 8 (Bonus). Reel tables, payout keys and spin
		/// ReelSymbols hold these numbers, since ScatterCount, WildCount and SymbolCount compare
		/// them directly against this enum.
		/// </summary>
		public enum KindOfCard
		{
			Scatter,
			Wild,
			Seven,
			Bar3,
			Bar2,
			Bar1,
			Cherry,
            None,
            Bonus,
		}

		/// <summary>
		/// The reel symbols the reels treat specially, numbered as KindOfCard (None is the blank
		/// between symbols).
		/// </summary>
		public enum SymbolIndex
		{
			SCATTER = (int)KindOfCard.Scatter,
			WILD = (int)KindOfCard.Wild,
			EMPTY = (int)KindOfCard.None,
			BONUS = (int)KindOfCard.Bonus,
		}

		/// <summary>
		/// Indexes winLevelTable, which Initialize fills with exactly three entries for indices 0
		/// to 2.
		/// </summary>
		public enum WinTableIndex
		{
			BigWin = 0,
			SuperWin = 1,
			MegaWin = 2,
			Max = 3,
		}

        /// <summary>
        /// GRC 로직을 사용하는지 여부
        /// </summary>
        internal bool GRCLogic;

        /// <summary>
        /// 카드 갯수 - 기본값 8
        /// </summary>
        internal int cardCount = 8;

        /// <summary>
        /// 보드에 표시될 릴 갯수 - 3개합니다.
        /// </summary>
        internal int reelCount = 3;

        /// <summary>
        /// 보드에 표시될 심볼 갯수
        /// </summary>
        internal int rowCount = 1;

        /// <summary>
        /// 배팅 라인수
        /// </summary>
        internal int maxBetLineCount = 1;

        /// <summary>
        /// 승리 조합에 대한 지불표s
        /// </summary>
        internal Dictionary<List<int>, List<int>> winningCombinationPayout = new Dictionary<List<int>, List<int>>();
        
        /// <summary>
        /// 수집 심볼에 대한 지불표
        /// </summary>
        internal Dictionary<int, int> collectionSymbolPayout = new Dictionary<int, int>();

        /// <summary>
        /// 표시용 지불표
        /// </summary>
        internal List<int> displayPayTable = new List<int>();
        /// <summary>
        /// Per-line bet steps in ascending order. It is null until Initialize runs, and
        /// MaxBetMoneyPerLine and the Next/Prev stepping rely on that order.
        /// </summary>
        internal List<int> betMoneyTable;

        /// <summary>
        /// 확률표 - 배팅 인덱스별 릴 테이블 선택 확률
        /// </summary>
        internal List<List<int>> reelTableChance = null;
        /// <summary>
        /// Free-spin counterpart of reelTableChance, chosen by ChanceValues while IsFreeSpinState
        /// is true.
        /// </summary>
        internal List<List<int>> reelTableFreespinChance = null;
        internal List<List<int>> reelTableBuyChance = null;

        /// <summary>
        /// 릴표 - (0) 테이블 (1) 릴 (2) 심볼 번호
        /// </summary>
        internal List<List<List<int>>> reelTables;
        /// <summary>
        /// Same table/reel/stop layout as reelTables. ReelTables returns it during free spins.
        /// </summary>
        internal List<List<List<int>>> freeReelTables;

        /// <summary>
        /// 승리 수준 테이블
        /// </summary>
        internal List<SlotMachineC0_WinLevelInfo> winLevelTable;

        /// <summary>
        /// 수집심볼값 - 수집 심볼에 대한 기호 번호 테이블
        /// </summary>
        internal List<int> collectionSymbols;
        /// <summary>
        /// 슬롯 결과 정보
        /// </summary>
        internal SlotMachineC0_SpinResult spinResult;

		/// <summary>
		/// 클리어-!
		/// </summary>
		public void Clear()
		{
            // Initialize must run first, because these lists are null until then. The payout
            // dictionaries and collectionSymbols are left untouched.
            betMoneyTable.Clear();
            reelTables.Clear();
            freeReelTables.Clear();
            winLevelTable.Clear();
		}

        /// <summary>
        /// 라인 갯수를 반환, 또는 재설정합니다.
        /// </summary>
        public int MaxBetLineCount
        {
            get { return maxBetLineCount; }
            set { maxBetLineCount = value; }
        }

        /// <summary>
        /// 릴의 열 번호를 반환, 또는 재설정합니다.
        /// </summary>
        public int ReelCount
        {
            get { return reelCount; }
            set { reelCount = value; }
        }
        /// <summary>
        /// 릴 테이블 갯수를 반환합니다.
        /// </summary>
        public int ReelTableCount { get { return ReelTables.Count; } }
        /// <summary>
        /// 릴 테이블 목록을 반환, 또는 재설정합니다. 프리스핀 중에는 프리스핀 릴 테이블입니다.
        /// </summary>
        public List<List<List<int>>> ReelTables
        {
            get {  
            	// The getter and the setter both switch on IsFreeSpinState, so an assignment made
            	// during free spins replaces the free tables and leaves the base tables alone.
            	if (IsFreeSpinState)
            	{
            		return freeReelTables;
            	}
            	else
            	{
            		return reelTables;
            	} 
            }
            set {  
            	if (IsFreeSpinState)
            	{
            		freeReelTables = value;
            	}
            	else
            	{
            		reelTables = value;
            	} 
            } 
        }
        /// <summary>
        /// 배팅 금액표를 반환, 또는 재설정합니다.
        /// </summary>
        public List<int> BetMoneyTable
        {
            get { return betMoneyTable; }
            set { betMoneyTable = value; }
        }
        /// <summary>
        /// 배팅표에서 현재 베팅 인덱스를 반환합니다.
        /// </summary>
        public int BetMoneyIndex(int betMoney)
        {
            // An unknown bet returns 0, the same as the first bet step. Callers therefore cannot
            // tell a miss from a bet of 100.
            for (int i = 0; i < BetMoneyTable.Count; i++)
            {
                if (BetMoneyTable[i] == betMoney)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// 승리 수준 목록을 반환, 또는 재설정합니다.
        /// </summary>
        public List<SlotMachineC0_WinLevelInfo> WinLevelTable
        {
            get { return winLevelTable; }
            set { winLevelTable = value; }
        }

        /// <summary>
        /// 수집할 심볼과 지불표를 위해 사전 등록한다.
        /// </summary>
        public Dictionary<int, int> CollectionSymbolPayout { get { return collectionSymbolPayout; } set { collectionSymbolPayout = value; } }

        /// <summary>
        /// 표시용 지불표를 반환, 또는 재설정합니다. 재설정하면 ActionUpdatePayTable을 호출합니다.
        /// </summary>
        public List<int> DisplayPayTable { get { return displayPayTable; } set { displayPayTable = value; if (ActionUpdatePayTable != null) ActionUpdatePayTable(); } }
        public Action ActionUpdatePayTable;

        public int ReelTableCardCount(int table)
        {
            // Counts stops on reel 0 of the table in the current mode only: 36 for base tables and
            // 16 for free tables as Initialize fills them.
            return ReelTables[table][0].Count;
        }
        public bool IsBigWin(Int64 totalBetMoney, Int64 reward)
        {
            // Both limits must be met. With a total bet of 1000 and X = 10, a reward of 10000 or
            // more is a big win, and Money = 0 lets any non-negative reward pass the second test.
            // Super and mega use X = 25 and X = 40.
            return totalBetMoney * WinLevelTable[(int)SlotLogic.WinTableIndex.BigWin].X <= reward && WinLevelTable[(int)SlotLogic.WinTableIndex.BigWin].Money <= reward;
        }
        public bool IsSuperWin(Int64 totalBetMoney, Int64 reward)
        {
            return totalBetMoney * WinLevelTable[(int)SlotLogic.WinTableIndex.SuperWin].X <= reward && WinLevelTable[(int)SlotLogic.WinTableIndex.SuperWin].Money <= reward;
        }
        public bool IsMegaWin(Int64 totalBetMoney, Int64 reward)
        {
            return totalBetMoney * WinLevelTable[(int)SlotLogic.WinTableIndex.MegaWin].X <= reward && WinLevelTable[(int)SlotLogic.WinTableIndex.MegaWin].Money <= reward;
        }

        public List<int> ChanceValues(int betMoney)
        {
            // The row is picked by bet index. A bet of 5000 gives index 3 and the row {8, 27, 25,
            // 40}, one weight per reel table, summing to 100. An unknown bet falls back to row 0.
            var betIndex = BetMoneyIndex(betMoney);
            if (IsFreeSpinState)
            {
                return reelTableFreespinChance[betIndex];
            }
            else
            {
                return reelTableChance[betIndex];
            }
        }
        /// <summary>
        /// 수집 가능한 심볼을 보유한 목록을 반환, 또는 교체합니다.
        /// </summary>
        public List<int> CollectionSymbols
        {
            get { return collectionSymbols; }
            set { collectionSymbols = value; }
        }

        /// <summary>
        /// 슬롯 결과, 또는 돌아오기 위한 기록 슬롯
        /// </summary>
        public SlotMachineC0_SpinResult SpinResult
        {
            get { return spinResult; }
            set { spinResult = value; }
        }

        public int SpinResultReelTableIndex
        {
            get
            {
                // Reads the latest free spin if one exists, otherwise the base spin. The two
                // properties below use the same rule.
                return SpinResult.FreeSpins.Count > 0 ? SpinResult.FreeSpins.Last().ReelTableIndex : SpinResult.Spin.ReelTableIndex;
            }
        }

        public List<int> SpinResultReelIndices
        {
            get
            {
                return SpinResult.FreeSpins.Count > 0 ? SpinResult.FreeSpins.Last().ReelIndices : SpinResult.Spin.ReelIndices;
            }
        }

        public List<int> SpinResultReelSymbols
        {
            get
            {
                return SpinResult.FreeSpins.Count > 0 ? SpinResult.FreeSpins.Last().ReelSymbols : SpinResult.Spin.ReelSymbols;
            }
        }

        public Int64 PayoutLine(SlotMachineC0_Spin spin)
        {
            var reelSymbols = spin.ReelSymbols;
            // Sorting makes the payout ignore reel order. Reels {6, 1, 6} become {1, 6, 6}, which
            // matches rule 22 and pays 10 per line bet.
            var orderedReelSymbols = reelSymbols.OrderBy(x => x).ToList();

            // Keys are List references, so a direct dictionary lookup with a new list would fail.
            // The loop compares contents with SequenceEqual and takes the first match in
            // enumeration order.
            Dictionary<List<int>, List<int>> WinningCombinationPayout = winningCombinationPayout;
            List<int> candidateList = null;
            foreach (var key in WinningCombinationPayout.Keys)
            {
                if (key.SequenceEqual(orderedReelSymbols))
                {
                    candidateList = key;
                    break;
                }
            }

            if (candidateList != null)
            {
                // Each value holds [rule id, payout multiplier, free spins awarded]. For example,
                // {1, 2, 2} gives rule 3 and 140 × BetMoneyPerLine, which is 14000 at a line bet
                // of 100.
                spin.LineRule = WinningCombinationPayout[candidateList][0];
                spin.LineReward = WinningCombinationPayout[candidateList][1] * Machine.BetMoneyPerLine;

                // 프리스핀
                if (IsFreeSpinState == false)
                {
                    // Only a base-spin match sets TotalFreeSpins, and it overwrites the value, so
                    // a base win with no trigger sets it to 0. During free spins, a match pays but
                    // adds no spins and draws no new targets.
                    int addFreeSpinCount = WinningCombinationPayout[candidateList][2];
                    spinResult.TotalFreeSpins = addFreeSpinCount;	// total count = addfreespin
                    if (addFreeSpinCount != 0)
                    {
                        List<int> candidateSymbols = CollectionSymbols;
                        // A Fisher-Yates pass gives a uniform shuffle of the shared
                        // CollectionSymbols list in place. The stored list's
                        // order changes on every trigger.
                        for (int i = candidateSymbols.Count - 1; i > 0; i--)
                        {
                            int j = UnityEngine.Random.Range(0, i + 1);
                            int temp = candidateSymbols[i];
                            candidateSymbols[i] = candidateSymbols[j];
                            candidateSymbols[j] = temp;
                        }
                        // At least three collection symbols are needed. GetRange makes a separate
                        // list, so later shuffles of CollectionSymbols do not change the targets
                        // already drawn; a shuffled {4, 1, 6, 2, 5, 3} gives {4, 1, 6}.
                        spinResult.SymbolsToCollect = candidateSymbols.GetRange(0, 3);
                    }
                }
            }

            // When no key matches, LineRule and LineReward keep whatever the spin already held.
            return spin.LineReward;
        }

        public long PayoutCollection()
        {
            // At least one free spin must already be recorded, because Last throws on an empty
            // list.
            SlotMachineC0_Spin spin = spinResult.FreeSpins.Last();

            Dictionary<int, int> candidateCollectionSymbolPayout = collectionSymbolPayout;
            List<int> collectionSymbols = spinResult.SymbolsToCollect;

            // 모으기
            foreach (int candidateSymbol in spin.ReelSymbols)
            {
                // Symbols with no collection payout never collect; as Initialize fills the table,
                // these are 0 and 7.
                if (candidateCollectionSymbolPayout.ContainsKey(candidateSymbol))
                {
                    if (collectionSymbols.Contains(candidateSymbol))
                    {
                        // One flag is added per reel symbol in reel order, so SymbolsCollected
                        // lines up with ReelSymbols. With targets {2, 5, 3} and reels {2, 7, 6},
                        // only the 2 collects, paying 7 × BetMoneyPerLine. CollectionReward adds
                        // onto any earlier value.
                        spin.SymbolsCollected.Add(true);
                        spin.CollectionReward += candidateCollectionSymbolPayout[candidateSymbol] * Machine.BetMoneyPerLine;
                        continue;
                    }
                }

                spin.SymbolsCollected.Add(false);
            }

            // Logs the drawn targets next to the reel symbols, so a collection result can be
            // checked against its inputs.
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name + string.Format(" > SymbolsToCollect:{0}, ReelSymbols:{1}",
                string.Join(",", collectionSymbols.Select(x => x.ToString()).ToArray()),
                string.Join(",", spin.ReelSymbols.Select(x => x.ToString()).ToArray())));

            return spin.CollectionReward;
        }

        /// <summary>
        /// A base spin has no collection reward, so CollectionReward reports 0 until a free spin
        /// exists.
        /// </summary>
        public Int64 LineReward { get { return SpinResult.FreeSpins.Count > 0 ? SpinResult.FreeSpins.Last().LineReward : SpinResult.Spin.LineReward; } }
        public Int64 CollectionReward { get { return SpinResult.FreeSpins.Count > 0 ? SpinResult.FreeSpins.Last().CollectionReward : 0; } }
        public Int64 LineRule { get { return SpinResult.FreeSpins.Count > 0 ? SpinResult.FreeSpins.Last().LineRule : SpinResult.Spin.LineRule; } }
        public int TotalFreeSpinCount { get { return SpinResult.TotalFreeSpins; } }
        public Int64 FreeSpinsLineReward
        {
            get
            {
                Int64 sum = 0;
                // Adds up every free spin recorded so far, not just the last one.
                for (int i = 0; i < SpinResult.FreeSpins.Count; i++)
                    sum += SpinResult.FreeSpins[i].LineReward;
                return sum;
            }
        }
        public Int64 FreeSpinsCollectionReward
        {
            get
            {
                Int64 sum = 0;
                for (int i = 0; i < SpinResult.FreeSpins.Count; i++)
                    sum += SpinResult.FreeSpins[i].CollectionReward;
                return sum;
            }
        }
        public Int64 FreeSpinsTotalReward { get { return FreeSpinsLineReward + FreeSpinsCollectionReward; } }

        /// <summary>
        /// 라인 보상이 있는지 반환합니다.
        /// </summary>
        public bool IsMadeLine() { return LineReward > 0; }
        /// <summary>
        /// 프리스핀 중 마지막 프리스핀인지 반환합니다.
        /// </summary>
        public bool IsMadeScatter() { return (IsFreeSpinState) ? (SpinResult.FreeSpins.Count == SpinResult.TotalFreeSpins) : false; }

        /// <summary>
        /// 표시된 릴 번호에 따른 심볼 갯수 반환 (스캐터)
        /// </summary>
        public int ScatterCount(int reelIndex)
        {
            int count = 0;
            // Only reels before reelIndex are checked. For example, reelIndex 2 checks reels 0 and
            // 1, reading the symbol at each reel's stop index in the current spin's table.
            for (int i = 0; i < reelIndex; i++)
            {
                // ReelTables follows IsFreeSpinState, so the table index and stop indices must
                // come from a spin of the same mode.
                List<List<int>> randomizer = ReelTables[SpinResultReelTableIndex];
                if (randomizer[i][SpinResultReelIndices[i]] == (int)SlotLogic.KindOfCard.Scatter) count++;
            }
            return count;
        }

        /// <summary>
        /// 표시된 릴 번호에 따른 심볼 갯수 반환 (와일드)
        /// </summary>
        public int WildCount(int reelIndex)
        {
            int count = 0;
            for (int i = 0; i < reelIndex; i++)
            {
                List<List<int>> randomizer = ReelTables[SpinResultReelTableIndex];
                if (randomizer[i][SpinResultReelIndices[i]] == (int)SlotLogic.KindOfCard.Wild) count++;
            }
            return count;
        }

        /// <summary>
        /// 프리스핀 확인할 스핀을 통해 마지막 스핀의 심볼 갯수를 반환합니다.
        /// </summary>
        public int SymbolCount(KindOfCard kind)
        {
            if (IsFreeSpinState)
            {
                // Counts symbols of the given kind on the latest free spin, or on the base spin
                // outside free spins.
                return SpinResult.FreeSpins.Last().ReelSymbols.Count(x => x == (int)kind);
            }
            return SpinResult.Spin.ReelSymbols.Count(x => x == (int)kind);
        }

        /// <summary>
        /// 다음 배율표의 배율을 반환합니다.
        /// </summary>
        public int NextBetMoneyPerLine(int betMoney)
        {
            for (int i = 0; i < BetMoneyTable.Count; i++)
            {
                if (BetMoneyTable[i] == betMoney)
                {
                    // Steps wrap around: 1000000 goes to 100. A bet not in the table gives 0.
                    var index = i + 1 >= BetMoneyTable.Count ? BetMoneyTable[0] : BetMoneyTable[i + 1];
                    return index;
                }
            }

            return 0;
        }

        /// <summary>
        /// 이전 배율표의 배율을 반환합니다.
        /// </summary>
        public int PrevBetMoneyPerLine(int betMoney)
        {
            for (int i = 0; i < BetMoneyTable.Count; i++)
            {
                if (BetMoneyTable[i] == betMoney)
                {
                    // Steps wrap around the other way: 100 goes to 1000000.
                    var index = i - 1 < 0 ? BetMoneyTable[BetMoneyTable.Count - 1] : BetMoneyTable[i - 1];
                    return index;
                }
            }

            return 0;
        }

        public int RowCount { get { return rowCount; } set { rowCount = value; } }
        public int LineCount { get { return Machine.ReelPlayer.Lines.Length; } }
        public int CardCount { get { return cardCount; } set { cardCount = value; } }

        /// <summary>
        /// 베팅표에서 최고 배율을 가져옴
        /// </summary>
        public int MaxBetMoneyPerLine { get { return BetMoneyTable[BetMoneyTable.Count - 1]; } }

        /// <summary>
        /// 최대 베팅 금액
        /// </summary>
        public int MaxBetMoney { get { return MaxBetMoneyPerLine * MaxBetLineCount; } }

		/// <summary>
		/// Line payout keys are the three symbols in ascending order, so they can match the sorted
		/// ReelSymbols in PayoutLine.
		/// </summary>
		public override void Initialize()
		{
            winningCombinationPayout[new List<int> { 1, 1, 1 }] = new List<int> { 1, 1000, 0 };
			winningCombinationPayout[new List<int> { 2, 2, 2 }] = new List<int> { 2, 70, 0 };
			winningCombinationPayout[new List<int> { 1, 2, 2 }] = new List<int> { 3, 140, 0 };
			winningCombinationPayout[new List<int> { 1, 1, 2 }] = new List<int> { 4, 210, 0 };
			winningCombinationPayout[new List<int> { 3, 3, 3 }] = new List<int> { 5, 30, 0 };
			winningCombinationPayout[new List<int> { 1, 3, 3 }] = new List<int> { 6, 60, 0 };
			winningCombinationPayout[new List<int> { 1, 3, 3 }] = new List<int> { 6, 60, 0 };
			winningCombinationPayout[new List<int> { 1, 1, 3 }] = new List<int> { 7, 90, 0 };
			winningCombinationPayout[new List<int> { 4, 4, 4 }] = new List<int> { 8, 25, 0 };
			winningCombinationPayout[new List<int> { 1, 4, 4 }] = new List<int> { 9, 50, 0 };
			winningCombinationPayout[new List<int> { 1, 1, 4 }] = new List<int> { 10, 75, 0 };
			winningCombinationPayout[new List<int> { 5, 5, 5 }] = new List<int> { 11, 5, 0 };
			winningCombinationPayout[new List<int> { 1, 5, 5 }] = new List<int> { 12, 10, 0 };
			winningCombinationPayout[new List<int> { 1, 1, 5 }] = new List<int> { 13, 15, 0 };
			winningCombinationPayout[new List<int> { 3, 3, 4 }] = new List<int> { 14, 3, 0 };
			winningCombinationPayout[new List<int> { 3, 3, 5 }] = new List<int> { 14, 3, 0 };
			winningCombinationPayout[new List<int> { 3, 4, 4 }] = new List<int> { 15, 3, 0 };
			winningCombinationPayout[new List<int> { 4, 4, 5 }] = new List<int> { 15, 3, 0 };
			winningCombinationPayout[new List<int> { 3, 5, 5 }] = new List<int> { 16, 3, 0 };
			winningCombinationPayout[new List<int> { 4, 5, 5 }] = new List<int> { 16, 3, 0 };
			winningCombinationPayout[new List<int> { 3, 4, 5 }] = new List<int> { 17, 3, 0 };
			winningCombinationPayout[new List<int> { 1, 3, 4 }] = new List<int> { 18, 6, 0 };
			winningCombinationPayout[new List<int> { 1, 3, 5 }] = new List<int> { 19, 6, 0 };
			winningCombinationPayout[new List<int> { 1, 4, 5 }] = new List<int> { 20, 6, 0 };
			winningCombinationPayout[new List<int> { 6, 6, 6 }] = new List<int> { 21, 5, 0 };
			winningCombinationPayout[new List<int> { 1, 6, 6 }] = new List<int> { 22, 10, 0 };
			winningCombinationPayout[new List<int> { 1, 1, 6 }] = new List<int> { 23, 15, 0 };
			winningCombinationPayout[new List<int> { 0, 6, 6 }] = new List<int> { 24, 5, 0 };
			winningCombinationPayout[new List<int> { 2, 6, 6 }] = new List<int> { 24, 5, 0 };
			winningCombinationPayout[new List<int> { 3, 6, 6 }] = new List<int> { 24, 5, 0 };
			winningCombinationPayout[new List<int> { 4, 6, 6 }] = new List<int> { 24, 5, 0 };
			winningCombinationPayout[new List<int> { 5, 6, 6 }] = new List<int> { 24, 5, 0 };
            winningCombinationPayout[new List<int> { 6, 6, 7 }] = new List<int> { 24, 5, 0 };
			winningCombinationPayout[new List<int> { 0, 1, 6 }] = new List<int> { 25, 10, 0 };
			winningCombinationPayout[new List<int> { 1, 2, 6 }] = new List<int> { 25, 10, 0 };
			winningCombinationPayout[new List<int> { 1, 3, 6 }] = new List<int> { 25, 10, 0 };
			winningCombinationPayout[new List<int> { 1, 4, 6 }] = new List<int> { 25, 10, 0 };
			winningCombinationPayout[new List<int> { 1, 5, 6 }] = new List<int> { 25, 10, 0 };
            winningCombinationPayout[new List<int> { 1, 6, 7 }] = new List<int> { 25, 10, 0 };
            winningCombinationPayout[new List<int> { 2, 2, 6 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 2, 3, 6 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 2, 4, 6 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 2, 5, 6 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 2, 6, 7 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 3, 3, 6 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 3, 4, 6 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 3, 5, 6 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 3, 6, 7 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 4, 4, 6 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 4, 5, 6 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 4, 6, 7 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 5, 5, 6 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 5, 6, 7 }] = new List<int> { 26, 2, 0 };
            winningCombinationPayout[new List<int> { 6, 7, 7 }] = new List<int> { 26, 2, 0 };
			winningCombinationPayout[new List<int> { 0, 2, 6 }] = new List<int> { 27, 2, 0 };
			winningCombinationPayout[new List<int> { 0, 3, 6 }] = new List<int> { 27, 2, 0 };
			winningCombinationPayout[new List<int> { 0, 4, 6 }] = new List<int> { 27, 2, 0 };
			winningCombinationPayout[new List<int> { 0, 5, 6 }] = new List<int> { 27, 2, 0 };
			winningCombinationPayout[new List<int> { 0, 6, 7 }] = new List<int> { 27, 2, 0 };
			// Two scatters and a cherry both pay 2 per line bet and award five free spins. The
			// pairs below award spins only.
			winningCombinationPayout[new List<int> { 0, 0, 6 }] = new List<int> { 28, 2, 5 };  // FreeSpin 5회 추가
			winningCombinationPayout[new List<int> { 0, 0, 2 }] = new List<int> { 29, 0, 5 };  // FreeSpin 5회 추가
			winningCombinationPayout[new List<int> { 0, 0, 3 }] = new List<int> { 29, 0, 5 };  // FreeSpin 5회 추가
			winningCombinationPayout[new List<int> { 0, 0, 4 }] = new List<int> { 29, 0, 5 };  // FreeSpin 5회 추가
			winningCombinationPayout[new List<int> { 0, 0, 5 }] = new List<int> { 29, 0, 5 };  // FreeSpin 5회 추가
            winningCombinationPayout[new List<int> { 0, 0, 7 }] = new List<int> { 29, 0, 5 };  // FreeSpin 5회 추가
            // Three scatters award eight free spins and pay nothing.
            winningCombinationPayout[new List<int> { 0, 0, 0 }] = new List<int> { 30, 0, 8 };  // FreeSpin 8회 추가

            // Collection payouts are multiplied by BetMoneyPerLine in PayoutCollection.
            collectionSymbolPayout[1] = 10;
            collectionSymbolPayout[2] = 7;
            collectionSymbolPayout[3] = 5;
            collectionSymbolPayout[4] = 4;
            collectionSymbolPayout[5] = 3;
            collectionSymbolPayout[6] = 2;

            // This pool is shuffled in place each time PayoutLine triggers free spins.
            collectionSymbols = new List<int>(){1, 2, 3, 4, 5, 6};

            // This sets the field directly, so ActionUpdatePayTable is not called here, unlike a
            // write through DisplayPayTable.
            displayPayTable = new List<int>() { 1000, 70, 30, 25, 5, 3, 3, 3, 1 };

            // MaxBetMoney is the last step times MaxBetLineCount: 1000000 × 1 by default.
            betMoneyTable = new List<int>() { 100, 500, 1000, 5000, 10000, 50000, 100000, 500000, 1000000 };

            // Four base tables of three reels, each with 36 stops. Symbols alternate with 7, the
            // blank between symbols.
            this.reelTables = new List<List<List<int>>>();
            this.reelTables.Add(new List<List<int>>());
            this.reelTables[0].Add(new List<int> { 6, 7, 0, 7, 5, 7, 1, 7, 5, 7, 6, 7, 0, 7, 5, 7, 3, 7, 0, 7, 5, 7, 2, 7, 3, 7, 2, 7, 5, 7, 4, 7, 5, 7, 2, 7 });
            this.reelTables[0].Add(new List<int> { 7, 6, 7, 6, 7, 1, 7, 2, 7, 3, 7, 0, 7, 0, 7, 5, 7, 5, 7, 0, 7, 5, 7, 3, 7, 2, 7, 5, 7, 5, 7, 5, 7, 2, 7, 4 });
            this.reelTables[0].Add(new List<int> { 0, 7, 5, 7, 6, 7, 1, 7, 2, 7, 3, 7, 5, 7, 0, 7, 4, 7, 5, 7, 5, 7, 5, 7, 3, 7, 2, 7, 5, 7, 4, 7, 0, 7, 2, 7 });
            this.reelTables.Add(new List<List<int>>());
            this.reelTables[1].Add(new List<int> { 1, 7, 6, 7, 5, 7, 0, 7, 2, 7, 3, 7, 5, 7, 5, 7, 4, 7, 5, 7, 1, 7, 6, 7, 3, 7, 2, 7, 5, 7, 4, 7, 1, 7, 2, 7 });
            this.reelTables[1].Add(new List<int> { 7, 6, 7, 5, 7, 0, 7, 2, 7, 3, 7, 5, 7, 5, 7, 4, 7, 5, 7, 5, 7, 6, 7, 3, 7, 2, 7, 1, 7, 4, 7, 1, 7, 2, 7, 5 });
            this.reelTables[1].Add(new List<int> { 0, 7, 6, 7, 5, 7, 5, 7, 2, 7, 3, 7, 5, 7, 5, 7, 4, 7, 4, 7, 5, 7, 2, 7, 3, 7, 2, 7, 1, 7, 4, 7, 1, 7, 5, 7 });
            this.reelTables.Add(new List<List<int>>());
            this.reelTables[2].Add(new List<int> { 1, 7, 6, 7, 5, 7, 0, 7, 2, 7, 3, 7, 5, 7, 5, 7, 4, 7, 5, 7, 6, 7, 5, 7, 3, 7, 2, 7, 5, 7, 4, 7, 1, 7, 2, 7 });
            this.reelTables[2].Add(new List<int> { 7, 6, 7, 5, 7, 0, 7, 5, 7, 3, 7, 5, 7, 5, 7, 4, 7, 5, 7, 5, 7, 6, 7, 3, 7, 2, 7, 5, 7, 4, 7, 1, 7, 2, 7, 5 });
            this.reelTables[2].Add(new List<int> { 0, 7, 6, 7, 5, 7, 5, 7, 2, 7, 3, 7, 5, 7, 5, 7, 4, 7, 4, 7, 5, 7, 2, 7, 3, 7, 2, 7, 1, 7, 4, 7, 1, 7, 5, 7 });
            this.reelTables.Add(new List<List<int>>());
            this.reelTables[3].Add(new List<int> { 1, 7, 4, 7, 5, 7, 0, 7, 3, 7, 3, 7, 5, 7, 5, 7, 4, 7, 5, 7, 4, 7, 5, 7, 3, 7, 2, 7, 5, 7, 4, 7, 4, 7, 2, 7 });
            this.reelTables[3].Add(new List<int> { 7, 6, 7, 5, 7, 0, 7, 4, 7, 3, 7, 5, 7, 3, 7, 4, 7, 5, 7, 5, 7, 4, 7, 3, 7, 2, 7, 5, 7, 4, 7, 1, 7, 2, 7, 5 });
            this.reelTables[3].Add(new List<int> { 0, 7, 6, 7, 5, 7, 3, 7, 4, 7, 3, 7, 5, 7, 5, 7, 4, 7, 4, 7, 5, 7, 2, 7, 3, 7, 2, 7, 4, 7, 4, 7, 1, 7, 5, 7 });
       
            // Four free-spin tables of three reels, each with 16 stops, and all four hold
            // identical reels.
            this.freeReelTables = new List<List<List<int>>>();
            this.freeReelTables.Add(new List<List<int>>());
            this.freeReelTables[0].Add(new List<int> { 1, 7, 6, 7, 4, 7, 2, 7, 2, 7, 3, 7, 5, 7, 5, 7 });
            this.freeReelTables[0].Add(new List<int> { 7, 6, 7, 2, 7, 1, 7, 2, 7, 3, 7, 5, 7, 6, 7, 4 });
            this.freeReelTables[0].Add(new List<int> { 2, 7, 6, 7, 4, 7, 1, 7, 2, 7, 3, 7, 5, 7, 5, 7 });
            this.freeReelTables.Add(new List<List<int>>());
            this.freeReelTables[1].Add(new List<int> { 1, 7, 6, 7, 4, 7, 2, 7, 2, 7, 3, 7, 5, 7, 5, 7 });
            this.freeReelTables[1].Add(new List<int> { 7, 6, 7, 2, 7, 1, 7, 2, 7, 3, 7, 5, 7, 6, 7, 4 });
            this.freeReelTables[1].Add(new List<int> { 2, 7, 6, 7, 4, 7, 1, 7, 2, 7, 3, 7, 5, 7, 5, 7 });
            this.freeReelTables.Add(new List<List<int>>());
            this.freeReelTables[2].Add(new List<int> { 1, 7, 6, 7, 4, 7, 2, 7, 2, 7, 3, 7, 5, 7, 5, 7 });
            this.freeReelTables[2].Add(new List<int> { 7, 6, 7, 2, 7, 1, 7, 2, 7, 3, 7, 5, 7, 6, 7, 4 });
            this.freeReelTables[2].Add(new List<int> { 2, 7, 6, 7, 4, 7, 1, 7, 2, 7, 3, 7, 5, 7, 5, 7 });
            this.freeReelTables.Add(new List<List<int>>());
            this.freeReelTables[3].Add(new List<int> { 1, 7, 6, 7, 4, 7, 2, 7, 2, 7, 3, 7, 5, 7, 5, 7 });
            this.freeReelTables[3].Add(new List<int> { 7, 6, 7, 2, 7, 1, 7, 2, 7, 3, 7, 5, 7, 6, 7, 4 });
            this.freeReelTables[3].Add(new List<int> { 2, 7, 6, 7, 4, 7, 1, 7, 2, 7, 3, 7, 5, 7, 5, 7 });

            this.winLevelTable = new List<SlotMachineC0_WinLevelInfo>();
            // The three entries are the big, super and mega thresholds, at 10×, 25× and 40× the
            // total bet, with no minimum amount.
            this.winLevelTable.Add(new SlotMachineC0_WinLevelInfo() { X = 10, Money = 0 });
            this.winLevelTable.Add(new SlotMachineC0_WinLevelInfo() { X = 25, Money = 0 });
            this.winLevelTable.Add(new SlotMachineC0_WinLevelInfo() { X = 40, Money = 0 });

            // Rows are indexed by BetMoneyIndex. Bets from 100 to 50000 (indices 0 to 5) use the
            // first weights, and 100000 and above (indices 6 to 8) use the second.
            reelTableChance = new List<List<int>>();
            reelTableChance.Add(new List<int>() { 8, 27, 25, 40 });
            reelTableChance.Add(new List<int>() { 8, 27, 25, 40 });
            reelTableChance.Add(new List<int>() { 8, 27, 25, 40 });
            reelTableChance.Add(new List<int>() { 8, 27, 25, 40 });
            reelTableChance.Add(new List<int>() { 8, 27, 25, 40 });
            reelTableChance.Add(new List<int>() { 8, 27, 25, 40 });
            reelTableChance.Add(new List<int>() { 22, 20, 30, 28 });
            reelTableChance.Add(new List<int>() { 22, 20, 30, 28 });
            reelTableChance.Add(new List<int>() { 22, 20, 30, 28 });
            reelTableChance.Add(new List<int>() { 22, 20, 30, 28 });

            // During free spins, lower bets weight table 0 most (43) and table 3 least (7). Higher
            // bets keep the base-game weights.
            reelTableFreespinChance = new List<List<int>>();
            reelTableFreespinChance.Add(new List<int>() { 43, 20, 30, 7 });
            reelTableFreespinChance.Add(new List<int>() { 43, 20, 30, 7 });
            reelTableFreespinChance.Add(new List<int>() { 43, 20, 30, 7 });
            reelTableFreespinChance.Add(new List<int>() { 43, 20, 30, 7 });
            reelTableFreespinChance.Add(new List<int>() { 43, 20, 30, 7 });
            reelTableFreespinChance.Add(new List<int>() { 43, 20, 30, 7 });
            reelTableFreespinChance.Add(new List<int>() { 22, 20, 30, 28 });
            reelTableFreespinChance.Add(new List<int>() { 22, 20, 30, 28 });
            reelTableFreespinChance.Add(new List<int>() { 22, 20, 30, 28 });
            reelTableFreespinChance.Add(new List<int>() { 22, 20, 30, 28 });
		}

	}
}
