/*
 * Holds the slot game's betting state as a singleton: per-line bet amounts, the selected index
 * into them, the bet line count, and the total and maximum bets derived from these. Initialize
 * selects the first amount with every line and writes the total into the slot machine's bet
 * display. ResetLocalData installs a new amount list and runs Initialize again. Changing the
 * selected index updates the per-line bet and notifies the slot machine.
 */
using UnityEngine;

namespace EVDALIX.Games.E0
{
	public class SlotInfo : SingletonMonoBehaviour<SlotInfo>
	{
		[SerializeField]
		private int[] autoSpinCount;

		public int[] bettingMoney;

		[SerializeField]
		private float[] symbolProb;

		public int[][] lineRule;

		private int bettingLineCount;

		private int maxBettingLineCount;

		private int currentBettingIndex;

		private int bettingMoneyPerLine;

		private float maxSymbolProb;

		public int JackpotMoneyMinBet;

		public SlotMachine SlotMachine
		{
			get
			{
				return EVDALIX.UI.UIBaseLayout<EVDALIX.Games.GameMain>.Instance as SlotMachine;
			}
		}

		public int[,] ResultSymbols
		{
			get;
			set;
		}

		public int WinLevel
		{
			get;
			set;
		}

		public int CurrentBettingIndex
		{
			get
			{
				return this.currentBettingIndex;
			}
			// The per-line amount is read before the index is stored, so value must be a valid
			// index into BettingMoney. The slot machine is notified only when the old index is not
			// -1, and assigning the same index does nothing.
			set
			{
				if (this.currentBettingIndex != value)
				{
					this.BettingMoneyPerLine = this.BettingMoney[value];
					if (this.currentBettingIndex != -1)
					{
						this.SlotMachine.SendBettingNtf();
					}
					this.currentBettingIndex = value;
				}
			}
		}

		public int MaxBettingLineCount
		{
			get
			{
				return this.maxBettingLineCount;
			}
			set
			{
				this.maxBettingLineCount = value;
			}
		}

		public int BettingLineCount
		{
			get
			{
				return this.bettingLineCount;
			}
			set
			{
				this.bettingLineCount = value;
			}
		}

		public int BettingMoneyPerLine
		{
			get
			{
				return this.bettingMoneyPerLine;
			}
			set
			{
				this.bettingMoneyPerLine = value;
			}
		}

		public int[] BettingMoney
		{
			get
			{
				return this.bettingMoney;
			}
			set
			{
				this.bettingMoney = value;
			}
		}

		public int[] AutoSpinCount
		{
			get
			{
				return this.autoSpinCount;
			}
		}

		/// <summary>
		/// The last BettingMoney entry times the maximum line count. For example, amounts {10, 50,
		/// 100} with 9 lines give 900.
		/// </summary>
		public int MaxBetMoney
		{
			get
			{
				return this.BettingMoney[this.BettingMoney.Length - 1] * this.MaxBettingLineCount;
			}
		}

		public int TotalBettingMoney
		{
			get
			{
				return this.BettingMoneyPerLine * this.BettingLineCount;
			}
		}

		private void Awake()
		{
		}

		/// <summary>
		/// BettingMoney needs at least one entry. If the index is already 0, the assignment to 0
		/// below changes nothing and sends no notice.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			this.bettingMoneyPerLine = this.BettingMoney[0];
			this.bettingLineCount = this.MaxBettingLineCount;
			this.CurrentBettingIndex = 0;
			this.SlotMachine.curBetMoney = this.bettingMoneyPerLine * this.bettingLineCount;
			this.SlotMachine.betMoney.text = string.Empty + this.SlotMachine.curBetMoney;
		}

		/// <summary>
		/// Builds nine rules of three values each, in the range 0 to 2. Rule 1 is a zero-filled
		/// array, so it reads 0, 0, 0.
		/// </summary>
		public void SetLineRule()
		{
			this.lineRule = new int[9][];
			this.lineRule[0] = new int[]
			{
				1,
				1,
				1
			};
			this.lineRule[1] = new int[3];
			this.lineRule[2] = new int[]
			{
				2,
				2,
				2
			};
			this.lineRule[3] = new int[]
			{
				0,
				1,
				2
			};
			this.lineRule[4] = new int[]
			{
				2,
				1,
				0
			};
			this.lineRule[5] = new int[]
			{
				0,
				1,
				0
			};
			this.lineRule[6] = new int[]
			{
				2,
				1,
				2
			};
			this.lineRule[7] = new int[]
			{
				1,
				0,
				1
			};
			this.lineRule[8] = new int[]
			{
				1,
				2,
				1
			};
		}

		/// <summary>
		/// betData is kept by reference, so later changes to the caller's array show up here.
		/// </summary>
		public void ResetLocalData(int[] betData)
		{
			this.bettingMoney = new int[betData.Length];
			this.bettingMoney = betData;
			this.Initialize();
		}
	}
}
