using System;
using System.Collections.Generic;
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.ELTATEC.SlotMachineG0;

namespace EVDALIX.Games.G0
{
	/// <summary>
	/// G0 tables and evaluation: reel tables, pay table, line rule, bet table and win levels (replaced by
	/// the server's on ResetAns), the result of a spin (lines with the wild standing in, scatters and
	/// bonuses), and the bonus-game tables of the pick games (G001Logic and G002Logic fill those in Reset).
	/// Kinds 0-9 are line symbols, 10 the wild, 11 the scatter, 12 the bonus; a pay-table row is indexed
	/// by kind and rewards[n - 1] pays n symbols (per line bet for line symbols, free spins for the
	/// scatter, the starting multiplier of the bonus game for the bonus).
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/G0/G000/Logic")]
	public class SlotLogic : UIBaseLayout<SlotLogic>
	{
		#region Types
		public enum Rank
		{
			Line,
			Scatter,
			Bonus,
		}

		/// <summary>Index of a win level in WinLevelTable; Nothing is no win level.</summary>
		public enum WinTableIndex
		{
			Nothing = -1,
			BigWin = 0,
			SuperWin = 1,
			MegaWin = 2,
		}

		/// <summary>Kinds named by the reel animations: the tenth and eleventh symbols after the wild.</summary>
		public static class ReelSymbolIndex
		{
			public const int SYMBOL10 = SlotSymbol.SLOT_SYMBOL_SCATTER;
			public const int SYMBOL11 = SlotSymbol.SLOT_SYMBOL_BONUS;
		}

		/// <summary>What a bonus-game tile holds (the values of SlotMachineG0_BonusItem.Type).</summary>
		public enum BonusType
		{
			HIDDEN = 0,
			MONEY = EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_PAYOUT,
			MULTIPLIER = EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_MULTIPLIER,
			STRIKEOUT = EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_STRIKE,
			JACKPOT = EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_JACKPOT,
			BYPASS = EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_TILE,
		}

		[Serializable]
		public class ReelInfo
		{
			public int[] kinds;
		}

		[Serializable]
		public class ReelTableInfo
		{
			public ReelInfo[] reels;
		}

		[Serializable]
		public class PayInfo
		{
			public int[] rewards;
		}

		[Serializable]
		public class WinLevelInfo
		{
			public int X;
			public long Money;
		}

		public class RankInfo
		{
			public int line;
			public int count;
			public Rank rank;
			/// <summary>The kind the line pays.</summary>
			public int card;
			/// <summary>A wild stood in for the kind on the line.</summary>
			public bool wild;
		}

		/// <summary>Free spins won by the scatters and the multiplier they add.</summary>
		public class FreeSpinItem
		{
			public int count;
			public int multiplier;
		}

		public class BonusItem
		{
			public BonusType type;
			public int reward;
		}

		/// <summary>
		/// One pick of a bonus game: tiles on the board and the weights of what a tile turns out to be
		/// (a strike, the jackpot, payout[i] times the total bet, or multiplier[i] more multiplier).
		/// </summary>
		[Serializable]
		public class BonusStageInfo
		{
			public int itemCount;
			public int oddsStrike;
			public int oddsJackpot;
			public int[] oddsPayout = new int[0];
			public int[] payout = new int[0];
			public int[] oddsMultiplier = new int[0];
			public int[] multiplier = new int[0];
		}

		/// <summary>One board of a bonus game: its stages, a pick each.</summary>
		[Serializable]
		public class BonusGroupInfo
		{
			public List<BonusStageInfo> stages = new List<BonusStageInfo>();
		}
		#endregion

		#region Field
		[SerializeField] protected int reelCount = 5;
		[SerializeField] protected int rowCount = 3;
		[SerializeField] protected int maxBetLineCount = 1;
		[SerializeField] protected int[][] lines;
		[SerializeField] protected ReelTableInfo[] reelTables;
		[SerializeField] protected PayInfo[] payTable;
		[SerializeField] protected List<int> betMoneyTable;
		[SerializeField] protected List<WinLevelInfo> winLevelTable;
		/// <summary>The free-spin multiplier for n scatters at [n - 1].</summary>
		[SerializeField] protected int[] freeSpinMultiplier;
		/// <summary>The jackpot tile's reward, a multiple of the total bet.</summary>
		[SerializeField] protected int bonusJackpot;
		[SerializeField] protected int bonusStrikeoutCount = 1;
		[SerializeField] protected List<BonusGroupInfo> bonusGameTables;
		[SerializeField] protected BonusStageInfo bonusGameRevealInfo;

		protected int[,] lineRule;
		protected int reelTableIndex;
		protected int[,] resultTable;
		protected List<RankInfo> resultRank = new List<RankInfo>();
		#endregion

		#region Unity
		protected override void Awake()
		{
			base.Awake();

			// The tables were the Inspector values Reset gave the component; a scene without them gets them now.
			if (this.reelTables == null || this.reelTables.Length == 0)
			{
				this.Reset();
			}
		}

		/// <summary>
		/// The machine's default tables (Resources/Games/G0/SlotLogic.json, keys named as the fields);
		/// the variants add their bonus-game tables.
		/// </summary>
		public virtual void Reset()
		{
			TextAsset asset = Resources.Load<TextAsset>("Games/G0/SlotLogic");
			if (asset == null)
			{
				this.Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > no data: Games/G0/SlotLogic");
				return;
			}

			JsonUtility.FromJsonOverwrite(asset.text, this);
			this.lineRule = null;
		}
		#endregion

		#region Tables
		public int ReelCount { get { return this.reelCount; } }
		public int RowCount { get { return this.rowCount; } }
		public int MaxBetLineCount { get { return this.maxBetLineCount; } set { this.maxBetLineCount = value; } }

		/// <summary>LineRule[line, reel] is the row a line passes on that reel.</summary>
		public int[,] LineRule
		{
			get
			{
				if (this.lineRule == null && this.lines != null)
				{
					this.lineRule = new int[this.lines.Length, this.reelCount];
					for (int i = 0; i < this.lines.Length; i++)
					{
						for (int j = 0; j < this.reelCount; j++)
						{
							this.lineRule[i, j] = this.lines[i][j];
						}
					}
				}
				return this.lineRule;
			}
		}

		public int LineCount { get { return this.LineRule.GetLength(0); } }

		public ReelTableInfo[] ReelTables { get { return this.reelTables; } }
		public int ReelTableCount { get { return this.reelTables.Length; } }
		public int ReelTableIndex { get { return this.reelTableIndex; } }
		public ReelTableInfo ReelTable { get { return this.reelTables[this.reelTableIndex]; } }
		public int ReelTableCardCount { get { return this.ReelTable.reels[0].kinds.Length; } }

		public PayInfo[] PayTable { get { return this.payTable; } }

		/// <summary>The fewest symbols of a kind that pay (one more than the row holds when none pays).</summary>
		public int PayCount(int kind)
		{
			int[] rewards = this.payTable[kind].rewards;
			for (int i = 0; i < rewards.Length; i++)
			{
				if (rewards[i] > 0) return i + 1;
			}
			return rewards.Length + 1;
		}

		public List<WinLevelInfo> WinLevelTable { get { return this.winLevelTable; } }

		public List<int> BetMoneyTable { get { return this.betMoneyTable; } set { this.betMoneyTable = value; } }

		public void UpdateReelTables(List<List<List<int>>> tables)
		{
			this.reelTables = new ReelTableInfo[tables.Count];
			for (int i = 0; i < tables.Count; i++)
			{
				this.reelTables[i] = new ReelTableInfo { reels = new ReelInfo[tables[i].Count] };
				for (int j = 0; j < tables[i].Count; j++)
				{
					this.reelTables[i].reels[j] = new ReelInfo { kinds = tables[i][j].ToArray() };
				}
			}
			this.reelTableIndex = 0;
		}

		public void UpdatePayTable(List<List<int>> table)
		{
			this.payTable = new PayInfo[table.Count];
			for (int i = 0; i < table.Count; i++)
			{
				this.payTable[i] = new PayInfo { rewards = table[i].ToArray() };
			}
		}

		public void UpdateWinLevelTable(List<SlotMachineG0_WinLevelInfo> table)
		{
			this.winLevelTable = new List<WinLevelInfo>();
			foreach (SlotMachineG0_WinLevelInfo info in table)
			{
				this.winLevelTable.Add(new WinLevelInfo { X = info.X, Money = info.Money });
			}
		}
		#endregion

		#region Bet
		public int BetMoneyIndex(int betMoney)
		{
			for (int i = 0; i < this.betMoneyTable.Count; i++)
			{
				if (this.betMoneyTable[i] == betMoney) return i;
			}
			return 0;
		}

		/// <summary>The next bet of the table; the highest one stays.</summary>
		public int NextBetMoneyPerLine(int betMoney)
		{
			return this.betMoneyTable[Math.Min(this.BetMoneyIndex(betMoney) + 1, this.betMoneyTable.Count - 1)];
		}

		/// <summary>The previous bet of the table; the lowest one stays.</summary>
		public int PrevBetMoneyPerLine(int betMoney)
		{
			return this.betMoneyTable[Math.Max(this.BetMoneyIndex(betMoney) - 1, 0)];
		}

		public int NextBetLineCount(int lineCount)
		{
			return Math.Min(lineCount + 1, this.maxBetLineCount);
		}

		public int PrevBetLineCount(int lineCount)
		{
			return Math.Max(lineCount - 1, 1);
		}

		public int MaxBetMoneyPerLine { get { return this.betMoneyTable[this.betMoneyTable.Count - 1]; } }

		public long MaxBetMoney { get { return (long)this.MaxBetMoneyPerLine * this.maxBetLineCount; } }
		#endregion

		#region Result
		/// <summary>ResultTable[row, reel]: the symbols left in view (null before the first result).</summary>
		public int[,] ResultTable { get { return this.resultTable; } }

		public List<RankInfo> ResultRank { get { return this.resultRank; } }

		/// <summary>
		/// Puts the reels of table tableIndex on their stops (the stop is the top row) and evaluates the
		/// first lineCount lines, the scatters and the bonuses.
		/// </summary>
		public bool UpdateResultTable(int tableIndex, List<int> indices, int lineCount)
		{
			if (tableIndex < 0 || tableIndex >= this.reelTables.Length || indices == null || indices.Count < this.reelCount)
			{
				this.Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > invalid result: table " + tableIndex);
				return false;
			}

			this.reelTableIndex = tableIndex;
			this.resultTable = new int[this.rowCount, this.reelCount];
			for (int reel = 0; reel < this.reelCount; reel++)
			{
				int[] kinds = this.ReelTable.reels[reel].kinds;
				for (int row = 0; row < this.rowCount; row++)
				{
					this.resultTable[row, reel] = kinds[(indices[reel] + row) % kinds.Length];
				}
			}

			this.resultRank.Clear();
			int lines = Math.Min(lineCount, this.LineCount);
			for (int line = 0; line < lines; line++)
			{
				RankInfo info = this.LineRank(line);
				if (info != null && this.LineReward(info) > 0)
				{
					this.resultRank.Add(info);
				}
			}

			int scatter = this.ScatterCount(this.reelCount);
			if (scatter >= this.PayCount(SlotSymbol.SLOT_SYMBOL_SCATTER))
			{
				this.resultRank.Add(new RankInfo { line = -1, count = scatter, rank = Rank.Scatter, card = SlotSymbol.SLOT_SYMBOL_SCATTER });
			}

			int bonus = this.BonusCount(this.reelCount);
			if (bonus >= this.PayCount(SlotSymbol.SLOT_SYMBOL_BONUS))
			{
				this.resultRank.Add(new RankInfo { line = -1, count = bonus, rank = Rank.Bonus, card = SlotSymbol.SLOT_SYMBOL_BONUS });
			}

			return true;
		}

		/// <summary>
		/// The run of one kind a line makes from the left, the wild standing in for any line symbol
		/// (a run of wilds alone pays as wilds); null when the line starts with a scatter or a bonus.
		/// </summary>
		protected RankInfo LineRank(int line)
		{
			int card = -1;
			int count = 0;
			bool wild = false;
			for (int reel = 0; reel < this.reelCount; reel++)
			{
				int kind = this.resultTable[this.LineRule[line, reel], reel];
				if (kind == SlotSymbol.SLOT_SYMBOL_SCATTER || kind == SlotSymbol.SLOT_SYMBOL_BONUS) break;
				if (kind == SlotSymbol.SLOT_SYMBOL_WILD)
				{
					wild = true;
				}
				else if (card < 0)
				{
					card = kind;
				}
				else if (kind != card)
				{
					break;
				}
				count++;
			}

			if (count == 0) return null;
			if (card < 0) return new RankInfo { line = line, count = count, rank = Rank.Line, card = SlotSymbol.SLOT_SYMBOL_WILD };
			return new RankInfo { line = line, count = count, rank = Rank.Line, card = card, wild = wild };
		}

		/// <summary>The pay of a line per line bet.</summary>
		protected int LineReward(RankInfo info)
		{
			if (info.card >= this.payTable.Length) return 0;
			int[] rewards = this.payTable[info.card].rewards;
			return (info.count - 1 < rewards.Length) ? rewards[info.count - 1] : 0;
		}

		public int LineMadeCount()
		{
			int count = 0;
			foreach (RankInfo info in this.resultRank)
			{
				if (info.rank == Rank.Line) count++;
			}
			return count;
		}

		public bool IsMadeLine() { return this.LineMadeCount() > 0; }

		/// <summary>The line wins of the result, in money, for a line bet.</summary>
		public long RewardLine(int betMoneyPerLine)
		{
			long reward = 0;
			foreach (RankInfo info in this.resultRank)
			{
				if (info.rank == Rank.Line) reward += (long)this.LineReward(info) * betMoneyPerLine;
			}
			return reward;
		}

		/// <summary>The index in ResultRank of the line that pays most (0 when none pays).</summary>
		public int MostRewardLine(int betMoneyPerLine)
		{
			int index = 0;
			long best = -1;
			for (int i = 0; i < this.resultRank.Count; i++)
			{
				RankInfo info = this.resultRank[i];
				if (info.rank != Rank.Line) continue;
				long reward = (long)this.LineReward(info) * betMoneyPerLine;
				if (reward > best)
				{
					best = reward;
					index = i;
				}
			}
			return index;
		}

		/// <summary>How many symbols of a kind are in view on the first reelCount reels.</summary>
		protected int KindCount(int kind, int reelCount)
		{
			int count = 0;
			if (this.resultTable == null) return 0;
			for (int reel = 0; reel < reelCount && reel < this.reelCount; reel++)
			{
				for (int row = 0; row < this.rowCount; row++)
				{
					if (this.resultTable[row, reel] == kind) count++;
				}
			}
			return count;
		}

		public int ScatterCount(int reelCount) { return this.KindCount(SlotSymbol.SLOT_SYMBOL_SCATTER, reelCount); }
		public int BonusCount(int reelCount) { return this.KindCount(SlotSymbol.SLOT_SYMBOL_BONUS, reelCount); }

		protected RankInfo FindRank(Rank rank)
		{
			foreach (RankInfo info in this.resultRank)
			{
				if (info.rank == rank) return info;
			}
			return null;
		}

		public bool IsMadeScatter() { return this.FindRank(Rank.Scatter) != null; }
		public bool IsMadeScatter(ref RankInfo rankInfo) { rankInfo = this.FindRank(Rank.Scatter); return rankInfo != null; }
		public bool IsMadeBonus() { return this.FindRank(Rank.Bonus) != null; }
		public bool IsMadeBonus(ref RankInfo rankInfo) { rankInfo = this.FindRank(Rank.Bonus); return rankInfo != null; }

		/// <summary>The free spins and multiplier the scatters in view give (none when they are not made).</summary>
		public FreeSpinItem RewardScatter()
		{
			FreeSpinItem item = new FreeSpinItem();
			RankInfo info = this.FindRank(Rank.Scatter);
			if (info == null) return item;
			int[] rewards = this.payTable[SlotSymbol.SLOT_SYMBOL_SCATTER].rewards;
			item.count = rewards[Math.Min(info.count, rewards.Length) - 1];
			item.multiplier = this.freeSpinMultiplier[Math.Min(info.count, this.freeSpinMultiplier.Length) - 1];
			return item;
		}

		/// <summary>The multiplier the bonus game starts with for the bonuses in view (0 when they are not made).</summary>
		public int RewardBonus()
		{
			RankInfo info = this.FindRank(Rank.Bonus);
			if (info == null) return 0;
			int[] rewards = this.payTable[SlotSymbol.SLOT_SYMBOL_BONUS].rewards;
			return rewards[Math.Min(info.count, rewards.Length) - 1];
		}
		#endregion

		#region Win level
		protected bool IsWinLevel(WinTableIndex index, long totalBetMoney, long reward)
		{
			WinLevelInfo info = this.winLevelTable[(int)index];
			return totalBetMoney * info.X <= reward && info.Money <= reward;
		}

		public bool IsBigWin(long totalBetMoney, long reward) { return this.IsWinLevel(WinTableIndex.BigWin, totalBetMoney, reward); }
		public bool IsSuperWin(long totalBetMoney, long reward) { return this.IsWinLevel(WinTableIndex.SuperWin, totalBetMoney, reward); }
		public bool IsMegaWin(long totalBetMoney, long reward) { return this.IsWinLevel(WinTableIndex.MegaWin, totalBetMoney, reward); }
		#endregion

		#region Bonus game
		public List<BonusGroupInfo> BonusGameTables { get { return this.bonusGameTables; } set { this.bonusGameTables = value; } }

		/// <summary>What the tiles left hidden at the end of the bonus game turn out to be.</summary>
		public BonusStageInfo BonusGameRevealInfo { get { return this.bonusGameRevealInfo; } set { this.bonusGameRevealInfo = value; } }

		/// <summary>Strikes that end a board.</summary>
		public int BonusStrikeoutCount { get { return this.bonusStrikeoutCount; } set { this.bonusStrikeoutCount = value; } }

		public int BonusJackpot { get { return this.bonusJackpot; } }

		public int BonusGameGroupCount { get { return this.bonusGameTables.Count; } }

		public int BonusGameStageCount(int group) { return this.bonusGameTables[group].stages.Count; }

		public int BonusGameItemCount(int group, int stage) { return this.bonusGameTables[group].stages[stage].itemCount; }

		/// <summary>What the tile picked at a stage of a board turns out to be.</summary>
		public BonusItem GenerateBonusItem(int group, int stage)
		{
			return this.GenerateItem(this.bonusGameTables[group].stages[stage]);
		}

		/// <summary>What a tile left hidden turns out to be.</summary>
		public BonusItem GenerateRevealItem()
		{
			return this.GenerateItem(this.bonusGameRevealInfo);
		}

		/// <summary>Draws a tile by the stage's weights: a strike, the jackpot, a payout or a multiplier.</summary>
		protected BonusItem GenerateItem(BonusStageInfo info)
		{
			int total = info.oddsStrike + info.oddsJackpot;
			foreach (int odds in info.oddsPayout) total += odds;
			foreach (int odds in info.oddsMultiplier) total += odds;

			int draw = UnityEngine.Random.Range(0, total);
			if ((draw -= info.oddsStrike) < 0) return new BonusItem { type = BonusType.STRIKEOUT };
			if ((draw -= info.oddsJackpot) < 0) return new BonusItem { type = BonusType.JACKPOT, reward = this.bonusJackpot };
			for (int i = 0; i < info.oddsPayout.Length; i++)
			{
				if ((draw -= info.oddsPayout[i]) < 0) return new BonusItem { type = BonusType.MONEY, reward = info.payout[i] };
			}
			for (int i = 0; i < info.oddsMultiplier.Length; i++)
			{
				if ((draw -= info.oddsMultiplier[i]) < 0) return new BonusItem { type = BonusType.MULTIPLIER, reward = info.multiplier[i] };
			}
			return new BonusItem { type = BonusType.STRIKEOUT };
		}
		#endregion
	}
}
