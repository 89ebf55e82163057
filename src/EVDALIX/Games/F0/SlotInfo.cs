/*
 * Holds the slot's configuration and per-spin state: payline patterns, pay table, stake steps,
 * symbol weights and result collections. Betting setters push the new total, per-line stake times
 * line count, to SlotMachine for display. Changing the stake index also sends a betting
 * notification. Awake calls Initialize, which allocates the result grid and lists, seeds
 * local-server betting values and sums the symbol weights. GetSymbolRandom depends on that sum
 * being computed first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.F0
{
	[Serializable]
	public class RankInfo
	{
		public Rank rank;
		public int line;
		public int symbol;
		public int count;
		public long lineWin;
	}

	[Serializable]
	public class LineRule
	{
		public int[] index;
	}

	public class SymbolPosition
	{
		public int X { get; set; }
		public int Y { get; set; }
	}

	public class SlotInfo : SingletonMonoBehaviour<SlotInfo>
	{
		[SerializeField] LineRule[] lineRule;
		[SerializeField] LineRule[] payTable;
		[SerializeField] int[] bettingMoney;
		[SerializeField] LineRule[] introSymbols;
		/// <summary>
		/// Relative weight per symbol index. Initialize sums these into maxSymbolProb, and
		/// GetSymbolRandom draws from them.
		/// </summary>
		[SerializeField] float[] symbolProb;

		int bettingLineCount;
		int maxBettingLineCount;
		int currentBettingIndex;
		int bettingMoneyPerLine;

		float maxSymbolProb;

		// 스핀 결과값.
		public int[,] ResultSymbols { get; set; }

		public LineRule[] IntroSymbols
		{ get { return introSymbols; } }

		public List<RankInfo> ResultRank { get; set; }
		public List<SymbolPosition> ResultBonus { get; set; }
		public List<SymbolPosition> ResultRespin { get; set; }

        public ELTATEC.SlotMachineF0.SlotMachineF0_MatrixLineWins NormSpin { get; set; }
        public List<ELTATEC.SlotMachineF0.SlotMachineF0_FreeSpin> FreeSpins { get; set; }
        public int WinLevel { get; set; }

        public ELTATEC.SlotMachineF0.SlotMachineF0_MatrixLineWins CurrentFreeSpinMatrix { get; set; }

        public float[] SymbolProb
		{ get { return symbolProb; } }

		public SlotMachine SlotMachine
		{
			get
			{
				return UIBaseLayout<GameMain>.Instance as SlotMachine;
			}
		}

		public int CurrentBettingIndex
		{
			get { return currentBettingIndex; }
			set
			{
				// Only a real change of index does anything; the per-line stake is looked up from
				// BettingMoney, which also refreshes the displayed total.
				if (currentBettingIndex != value)
				{
					BettingMoneyPerLine = BettingMoney[value];

                    // A previous index of -1 suppresses the notification, so moving away from -1
                    // updates the stake without sending it.
                    if (currentBettingIndex != -1)
                    {
                        SlotMachine.SendBettingNtf();
                    }

					currentBettingIndex = value;
				}
			}
		}

		public LineRule[] LineRule
		{ get { return lineRule; } }

		public LineRule[] PayTable
		{ get { return payTable; } }

		public int MaxBettingLineCount
		{
			get { return maxBettingLineCount; }
			set { maxBettingLineCount = value; }
		}

		public int BettingLineCount
		{
			get { return bettingLineCount; }
			set
			{
				// Every line-count change refreshes the displayed total, e.g. 20 per line × 50
				// lines shows 1000.
				bettingLineCount = value;
				// 베팅금액 남은 돈에 표시.
				SlotMachine.SetBettingMoney(TotalBettingMoney);
			}

		}

		public int BettingMoneyPerLine
		{
			get { return bettingMoneyPerLine; }
			set
			{
				bettingMoneyPerLine = value;
				// 베팅금액 남은 돈에 표시.
				SlotMachine.SetBettingMoney(TotalBettingMoney);
			}
		}

		public int[] BettingMoney
		{
			get { return bettingMoney; }
			set { bettingMoney = value; }
		}

		public int MaxBetMoney
		{
			// Treats the last BettingMoney entry as the highest stake; with the local table that
			// is 20000 × 50 lines = 1,000,000.
			get { return BettingMoney[BettingMoney.Length - 1] * MaxBettingLineCount; }
		}

		public int TotalBettingMoney
		{
			get { return BettingMoneyPerLine * BettingLineCount; }
		}

		public bool FindRespin(SymbolPosition pos)
		{
			// Matches by X and Y values, because SymbolPosition has no equality override and list
			// lookups would compare references.
			for (int i = 0; i < ResultRespin.Count; i++)
			{
				SymbolPosition respinPos = ResultRespin[i];

				if (respinPos.X == pos.X && respinPos.Y == pos.Y)
				{
					return true;
				}
			}

			return false;
		}

		public int GetSymbolRandom(int symbol)
		{
			// The loop subtracts the weights of every index above symbol, so max becomes the
			// cumulative weight of 0..symbol. Example: weights {1,2,3} and symbol 1 give max 6−3 =
			// 3. A draw below 1 returns 0, and one below 3 returns 1.
			float max = maxSymbolProb;
			for (int i = symbolProb.Length - 1; i > symbol; i--)
			{
				max -= symbolProb[i];
			}

			float r = UnityEngine.Random.Range(0f, max);
			float probSum = 0f;
			for (int i = 0; i < symbolProb.Length; i++)
			{
				probSum += symbolProb[i];
				if (r < probSum)
				{
					return i;
				}
			}

			// Fallback when no cumulative bucket exceeds the draw.
			return 0;
		}

		void Awake()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes the SlotInfo.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			// Allocated before anything reads results; FindRespin and the result lists would throw
			// on null without this.
			ResultSymbols = new int[SlotMachine.RowCount, SlotMachine.ReelCount];
			ResultRank = new List<RankInfo>();
			ResultBonus = new List<SymbolPosition>();
			ResultRespin = new List<SymbolPosition>();

			if (SlotMachine.UseLocalServer)
			{
				// Writes the backing fields directly, so the setters' separate display refreshes
				// are skipped. The single SetBettingMoney call below covers them.
				bettingMoneyPerLine = BettingMoney[0];

				// One betting line per payline pattern, and that count is also the maximum.
				bettingLineCount = MaxBettingLineCount = LineRule.Length;

				// When the index already holds 0, as on the first run, this assignment does
				// nothing, because the setter acts only on a change.
				CurrentBettingIndex = 0;

				// 베팅금액 남은 돈에 표시.
				SlotMachine.SetBettingMoney(TotalBettingMoney);
			}

			// Recomputed on every Initialize; GetSymbolRandom uses this total as its upper bound.
			maxSymbolProb = 0f;
			for (int i = 0; i < symbolProb.Length; i++)
			{
				maxSymbolProb += symbolProb[i];
			}
		}

		// 서버와 통신하지 않을때 로컬에서 돌리는 테스트 버전.
		void ResetLocalData()
		{
			int lineRuleCount = 50;

			// Fifty payline patterns, each five values from 0 to 3, replacing whatever the
			// serialized lineRule held.
			lineRule = new LineRule[lineRuleCount];
			for (int i = 0; i < lineRule.Length; i++)
			{
				lineRule[i] = new LineRule();
			}

			// 가능한 라인 배열들.
			lineRule[0].index = new int[] { 1, 1, 1, 1, 1 };
			lineRule[1].index = new int[] { 0, 0, 0, 0, 0 };
			lineRule[2].index = new int[] { 2, 2, 2, 2, 2 };
			lineRule[3].index = new int[] { 3, 3, 3, 3, 3 };

			lineRule[4].index = new int[] { 0, 1, 2, 1, 0 };
			lineRule[5].index = new int[] { 3, 2, 1, 2, 3 };

			lineRule[6].index = new int[] { 1, 2, 3, 2, 1 };
			lineRule[7].index = new int[] { 2, 1, 0, 1, 2 };

			lineRule[8].index = new int[] { 0, 1, 0, 1, 0 };
			lineRule[9].index = new int[] { 1, 2, 1, 2, 1 };

			lineRule[10].index = new int[] { 2, 3, 2, 3, 2 };
			lineRule[11].index = new int[] { 1, 0, 1, 0, 1 };

			lineRule[12].index = new int[] { 2, 1, 2, 1, 2 };
			lineRule[13].index = new int[] { 3, 2, 3, 2, 3 };

			lineRule[14].index = new int[] { 1, 0, 1, 2, 3 };
			lineRule[15].index = new int[] { 2, 3, 2, 1, 0 };

			lineRule[16].index = new int[] { 0, 1, 2, 3, 2 };
			lineRule[17].index = new int[] { 3, 2, 1, 0, 1 };

			lineRule[18].index = new int[] { 0, 1, 2, 3, 3 };
			lineRule[19].index = new int[] { 3, 2, 1, 0, 0 };

			lineRule[20].index = new int[] { 0, 0, 1, 2, 3 };
			lineRule[21].index = new int[] { 3, 3, 2, 1, 0 };

			lineRule[22].index = new int[] { 0, 1, 1, 1, 2 };
			lineRule[23].index = new int[] { 3, 2, 2, 2, 1 };

			lineRule[24].index = new int[] { 1, 2, 2, 2, 3 };
			lineRule[25].index = new int[] { 2, 1, 1, 1, 0 };

			lineRule[26].index = new int[] { 0, 1, 2, 2, 2 };
			lineRule[27].index = new int[] { 3, 2, 1, 1, 1 };

			lineRule[28].index = new int[] { 1, 1, 1, 2, 3 };
			lineRule[29].index = new int[] { 2, 2, 2, 1, 0 };

			lineRule[30].index = new int[] { 1, 2, 3, 3, 3 };
			lineRule[31].index = new int[] { 2, 1, 0, 0, 0 };

			lineRule[32].index = new int[] { 0, 0, 0, 1, 2 };
			lineRule[33].index = new int[] { 3, 3, 3, 2, 1 };

			lineRule[34].index = new int[] { 1, 0, 0, 1, 2 };
			lineRule[35].index = new int[] { 2, 3, 3, 2, 1 };

			lineRule[36].index = new int[] { 1, 2, 2, 1, 0 };
			lineRule[37].index = new int[] { 2, 1, 1, 2, 3 };

			lineRule[38].index = new int[] { 1, 1, 0, 1, 2 };
			lineRule[39].index = new int[] { 2, 2, 3, 2, 1 };

			lineRule[40].index = new int[] { 1, 2, 3, 2, 2 };
			lineRule[41].index = new int[] { 2, 1, 0, 1, 1 };

			lineRule[42].index = new int[] { 1, 1, 2, 1, 0 };
			lineRule[43].index = new int[] { 2, 2, 1, 2, 3 };

			lineRule[44].index = new int[] { 0, 1, 2, 1, 1 };
			lineRule[45].index = new int[] { 3, 2, 1, 2, 2 };

			lineRule[46].index = new int[] { 1, 0, 1, 2, 2 };
			lineRule[47].index = new int[] { 2, 3, 2, 1, 1 };

			lineRule[48].index = new int[] { 0, 3, 0, 3, 0 };
			lineRule[49].index = new int[] { 3, 0, 3, 0, 3 };

			// Stakes are listed in ascending order, which MaxBetMoney relies on by taking the last
			// entry.
			bettingMoney = new int[] { 2, 10, 20, 100, 200, 1000, 2000, 10000, 20000 };
		}
	}
}
