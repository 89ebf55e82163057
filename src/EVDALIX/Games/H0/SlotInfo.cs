/*
 * Holds the slot game's configured rules and the runtime state of a spin. The configuration covers
 * line rules, payouts, bet amounts, intro layouts, reel weights and win thresholds. The runtime
 * state covers the result grid, ranks per line, and paid and free spin data. Changes to the bet
 * amount per line or to the line count push the new total to SlotMachine right away. Changing the
 * bet index also sends a betting notice. Initialize picks an intro layout, sizes the result grid
 * from SlotMachine, and sets local-server bet defaults. It then sums each reel's weights into
 * maxProb, which GetSymbolRandom uses as the range for its weighted draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.H0
{
    [Serializable]
    public class RankInfo
    {
        public Rank rank;
        public int lineRule;
        /// <summary>
        /// Defaults to three entries until serialized data replaces it.
        /// </summary>
        public int[] symbol = new int[3];
    }

    [Serializable]
    public class LineRule
    {
        public int[] index;
    }

    [Serializable]
    public class IntroSymbol
    {
        public LineRule[] lines;
    }

    [Serializable]
    public class PayInfo
    {
        public int[] rewards;
    }

    [Serializable]
    public class ReelProb
    {
        public float[] prob;
        /// <summary>
        /// Any serialized value is overwritten by Initialize with the sum of prob, so this acts as
        /// the total weight for the draw.
        /// </summary>
        public float maxProb;
    }

    public class SymbolPosition
    {
        public int X { set; get; }
        public int Y { set; get; }
    }

    public class SlotInfo : SingletonMonoBehaviour<SlotInfo>
    {
        [SerializeField] LineRule[] lineRule;               // 라인 규칙
        [SerializeField] PayInfo[] payInfo;                 // 페이라인 
        [SerializeField] PayInfo anyBarPayInfo;             // 페이라인 
        [SerializeField] int[] bettingMoney;                // 배팅 금액

        /* 시작 시 */
        [SerializeField] IntroSymbol[] introNormalSymbols;   // 인트로 심볼 배열
        [SerializeField] LineRule[] introFreeSymbols;        // 인트로 심볼 배열
        [SerializeField] ReelProb[] reelProb;
        [SerializeField] int[] winLevelValues;              // 빅윈, 메가윈, 슈퍼윈, 엑스트라윈별 하한금액

        int bettingLineCount;
        int maxBettingLineCount;                             // 최대 라인 수
        /// <summary>
        /// Starts at 0, so assigning 0 through the property before any other index is a no-op.
        /// </summary>
        int currentBettingIndex = 0;
        int bettingMoneyPerLine;
        /// <summary>
        /// Chosen once in Initialize and used by GetIntroNormalSymbols to pick one of the intro
        /// layouts.
        /// </summary>
        int introSymbolsIndex;
        
        /// <summary>
        /// Sized [RowCount, ReelCount] in Initialize, the same [row, reel] order as the pool's cell
        /// grid.
        /// </summary>
        public int[,] ResultSymbols { set; get; }                                       // 최종 릴에 배치된 심볼
        public LineRule[] IntroFreeSymbols { get { return introFreeSymbols; } }         // 인트로 심볼 배열
        public List<RankInfo> ResultRank { set; get; }                                  // 릴에서 나온 라인 마다의 족보
        public ELTATEC.SlotMachineH0.SlotMachineH0_PaidSpin PaidSpin { set; get; }          // 페이스핀 데이터
        public List<ELTATEC.SlotMachineH0.SlotMachineH0_FreeSpin> FreeSpins { set; get; }   // 프리스핀 데이터
        public int WinLevel { set; get; }                                               // 승리 정보
        public ELTATEC.SlotMachineH0.SlotMachineH0_FreeSpin CurrentFreeSpin { set; get; }   // 현재 플레이 중인 프리 스핀

        /* 시작 시 */
        public int CurrentBettingIndex
        {
            get
            {
                return currentBettingIndex;
            }
            // Nothing happens when the value is unchanged; otherwise the per-line amount is looked
            // up first, which pushes a new total through its setter.
            set
            {
                if (currentBettingIndex != value)
                {
                    BettingMoneyPerLine = BettingMoney[value];

                    // The check reads the old index before it is overwritten, so moving away from
                    // -1 updates the amount without sending the betting notice.
                    if (currentBettingIndex != -1)
                    {
                        SlotMachine.SendBettingNtf();
                    }
                    currentBettingIndex = value;
                }
            }
        }
        public LineRule[] LineRule { get { return lineRule; } }                         // 라인 규칙
        public PayInfo[] PayInfo { get { return payInfo; } }                            // 페이라인
        public int[] WinLevelValues { get { return winLevelValues; } }                  // 빅윈, 메가윈, 슈퍼윈, 엑스트라윈별 하한금액

        public PayInfo AnyBarPayInfo { get { return anyBarPayInfo; } }
        public SlotMachine SlotMachine { get { return EVDALIX.UI.UIBaseLayout<GameMain>.Instance as SlotMachine; } }

        public int MaxBettingLineCount { get { return maxBettingLineCount; } set { maxBettingLineCount = value; } }
        /// <summary>
        /// Setting the line count pushes the recomputed total to SlotMachine, e.g. 20 lines at 50
        /// per line sends 1000.
        /// </summary>
        public int BettingLineCount
        {
            set
            {
                bettingLineCount = value;
                SlotMachine.SetBettingMoney(TotalBettingMoney);
            }
            get { return bettingLineCount; }
        }

        public int BettingMoneyPerLine
        {
            set
            {
                bettingMoneyPerLine = value;
                SlotMachine.SetBettingMoney(TotalBettingMoney);
            }
            get { return bettingMoneyPerLine; }
        }

        public int[] BettingMoney
        {
            set
            {
                bettingMoney = value;
            }
            get { return bettingMoney; }
        }

        /// <summary>
        /// Uses the last entry of the bet table times the maximum line count, e.g. a table ending
        /// in 100 with 20 lines gives 2000.
        /// </summary>
        public int MaxBetMoney
        {
            get
            {
                return BettingMoney[BettingMoney.Length - 1] * MaxBettingLineCount;
            }
        }

        public int TotalBettingMoney { get { return BettingMoneyPerLine * BettingLineCount; } }

        public LineRule[] GetIntroNormalSymbols()
        {
            return introNormalSymbols[introSymbolsIndex].lines;
        }

        /// <summary>
        /// Weighted pick: draws a float, then adds weights in index order until the running sum
        /// reaches the draw, e.g. weights {2,3,5} and a draw of 4 give sums 2, then 5, returning
        /// index 1.
        /// </summary>
        public int GetSymbolRandom(ReelType type, bool FreeMultiple = false)
        {
            ReelProb prob = reelProb[(int)type];

            float[] probs = prob.prob;
            float prepro = 0f;
            float randomNumber = 0f;

            if (type == ReelType.FreeSpin)
            {
                // Free spins draw from only half the total weight, so the subset of indices
                // considered below has to cover that range.
                randomNumber = UnityEngine.Random.Range(0f, prob.maxProb / 2f);

                // With FreeMultiple, only the three multiple symbol types add weight, so only they
                // can be returned; without it they are skipped entirely.
                if (FreeMultiple)
                {
                    for (int i = 0; i < probs.Length; i++)
                    {
                        if (i == (int)Symbol.Type.MULTIPLE || i == (int)Symbol.Type.MULTIPLE2 || i == (int)Symbol.Type.MULTIPLE3)
                        {
                            prepro += probs[i];
                            if (randomNumber <= prepro)
                            {
                                return i;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < probs.Length; i++)
                    {
                        if (i == (int)Symbol.Type.MULTIPLE || i == (int)Symbol.Type.MULTIPLE2 || i == (int)Symbol.Type.MULTIPLE3)
                        {
                            continue;
                        }
                        prepro += probs[i];

                        if (randomNumber <= prepro)
                        {
                            return i;
                        }
                    }
                }
            }
            else
            {
                // Other reel types draw over the full summed weight, so some index is reached
                // unless rounding leaves the draw above the last sum.
                randomNumber = UnityEngine.Random.Range(0f, prob.maxProb);
                for (int i = 0; i < probs.Length; i++)
                {
                    prepro += probs[i];

                    if (randomNumber <= prepro)
                    {
                        return i;
                    }
                }
            }
            // Reached when the draw exceeds every running sum considered, so index 0 is the
            // fallback.
            return 0;
        }

        private void Awake()
        {
            Initialize();
        }

        public override void Initialize()
        {
            base.Initialize();

            // The integer overload excludes the upper bound, giving 0 to Length - 1.
            introSymbolsIndex = UnityEngine.Random.Range(0, introNormalSymbols.Length);     // 인트로에서 처음 나온 심볼값
            ResultSymbols = new int[SlotMachine.RowCount, SlotMachine.ReelCount];          // 최종 릴에 배치된 심볼
            ResultRank = new List<RankInfo>();                                              // 릴에서 나온 라인 마다의 족보

            if (SlotMachine.UseLocalServer)
            {
                // Writes the fields directly so that neither setter pushes a partial total; a
                // single SetBettingMoney call follows once both are set.
                bettingMoneyPerLine = bettingMoney[0];                                      // 라인 당 배팅금액
                bettingLineCount = MaxBettingLineCount = LineRule.Length;                   // 기본 배팅 라인 수, 최대 라인 수
                // Right after startup the index is already 0, so this assignment changes nothing,
                // and the explicit SetBettingMoney below provides the total.
                CurrentBettingIndex = 0;                                                    // 현재 배팅금액 인덱스
                SlotMachine.SetBettingMoney(TotalBettingMoney);                             // 배팅 라인 수 * 라인당 배팅금액
            }

            // Recomputes each maxProb as the sum of that reel's weights, e.g. {2,3,5} gives 10;
            // GetSymbolRandom needs this before its first draw.
            for (int j = 0; j < reelProb.Length; j++)
            {
                reelProb[j].maxProb = 0f;
                for (int i = 0; i < reelProb[j].prob.Length; i++)
                {
                    reelProb[j].maxProb += reelProb[j].prob[i];
                }
            }
        }

        /// <summary>
        /// Scans thresholds from highest to lowest and returns the first index whose lower bound
        /// the value reaches, e.g. {100,500,1000,5000} with 700 gives 1.
        /// </summary>
        public int CheckWinLevel(long value)
        {
            for (int i = WinLevelValues.Length - 1; i >= 0; i--)
            {
                if (value >= WinLevelValues[i])
                {
                    return i;
                }
            }
            // A value below every threshold also returns 0, the same as reaching only the lowest
            // level.
            return 0;
        }

    }
}
