using System;
using System.Collections.Generic;
using UnityEngine;
using EVDALIX.ELTATEC.SlotMachineG0;

namespace EVDALIX.Games.G0
{
	/// <summary>
	/// G0 tables and evaluation: the line-slot logic (tables replaced by the server's on ResetAns) with
	/// lines the wild stands in on, free spins with a multiplier, and the bonus-game tables of the pick
	/// games (G001Logic and G002Logic fill those in Reset).
	/// Kinds 0-9 are line symbols, 10 the wild, 11 the scatter, 12 the bonus; a pay-table row is indexed
	/// by kind and rewards[n - 1] pays n symbols (per line bet for line symbols, free spins for the
	/// scatter, the starting multiplier of the bonus game for the bonus).
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/G0/G000/Logic")]
	public class SlotLogic : LineSlotLogic<SlotLogic>
	{
		#region Types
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
		/// <summary>The free-spin multiplier for n scatters at [n - 1].</summary>
		[SerializeField] protected int[] freeSpinMultiplier;
		/// <summary>The jackpot tile's reward, a multiple of the total bet.</summary>
		[SerializeField] protected int bonusJackpot;
		[SerializeField] protected int bonusStrikeoutCount = 1;
		[SerializeField] protected List<BonusGroupInfo> bonusGameTables;
		[SerializeField] protected BonusStageInfo bonusGameRevealInfo;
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
		public void UpdateWinLevelTable(List<SlotMachineG0_WinLevelInfo> table)
		{
			this.winLevelTable = new List<WinLevelInfo>();
			foreach (SlotMachineG0_WinLevelInfo info in table)
			{
				this.winLevelTable.Add(new WinLevelInfo { X = info.X, Money = info.Money });
			}
		}
		#endregion

		#region Result
		protected override int ScatterKind { get { return SlotSymbol.SLOT_SYMBOL_SCATTER; } }
		protected override int BonusKind { get { return SlotSymbol.SLOT_SYMBOL_BONUS; } }

		/// <summary>
		/// The run of one kind a line makes from the left, the wild standing in for any line symbol
		/// (a run of wilds alone pays as wilds); null when the line starts with a scatter or a bonus.
		/// </summary>
		protected override RankInfo LineRank(int line)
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

		/// <summary>The free spins and multiplier the scatters in view give (none when they are not made).</summary>
		public new FreeSpinItem RewardScatter()
		{
			FreeSpinItem item = new FreeSpinItem();
			RankInfo info = this.FindRank(Rank.Scatter);
			if (info == null) return item;
			item.count = (int)this.SpecialReward(Rank.Scatter);
			item.multiplier = this.freeSpinMultiplier[Math.Min(info.count, this.freeSpinMultiplier.Length) - 1];
			return item;
		}

		/// <summary>The multiplier the bonus game starts with for the bonuses in view (0 when they are not made).</summary>
		public int RewardBonus() { return (int)this.SpecialReward(Rank.Bonus); }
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
