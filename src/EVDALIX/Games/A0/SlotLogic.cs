using System;
using System.Collections.Generic;
using EVDALIX.ELTATEC.SlotMachineA0;
using UnityEngine;

namespace EVDALIX.Games.A0
{
	/// <summary>
	/// A0 tables and evaluation: the line-slot logic plus the bonus shot (free-spin bonus) and the
	/// staged bonus game. Data: Resources/Games/A0/SlotLogic.json.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/A0/A000/Logic")]
	public class SlotLogic : LineSlotLogic<SlotLogic>
	{
		#region Types
		/// <summary>Item types, numbered as SlotMachineA0_BonusItemTypeEnum; None ends the bonus game when it pays 0.</summary>
		public enum BonusType
		{
			Money = (int)SlotMachineA0_BonusItemTypeEnum.SMA0BIT_Reward,
			Multiple = (int)SlotMachineA0_BonusItemTypeEnum.SMA0BIT_Multiply,
			Spin = (int)SlotMachineA0_BonusItemTypeEnum.SMA0BIT_FreeSpin,
			None = 3,
		}

		[Serializable]
		public class BonusItem
		{
			public BonusType type;
			public int reward;
			public int min;
			public int max;
			public int quantization = 1;
		}

		[Serializable]
		public class BonusStageInfo
		{
			public BonusItem[] items;
		}
		#endregion

		#region Field
		[SerializeField] protected List<BonusItem> bonusShotTable;
		[SerializeField] protected List<BonusStageInfo> bonusGameTable;
		/// <summary>Starting multiple of the bonus game (hundredths) by bonus count - 1.</summary>
		[SerializeField] protected int[] bonusGameMultiple;
		/// <summary>The final reward of the bonus game is this many total bets, drawn between the two.</summary>
		[SerializeField] protected int bonusGameFinalRewardMin = 1;
		[SerializeField] protected int bonusGameFinalRewardMax = 1;
		#endregion

		protected override string DataPath { get { return "Games/A0/SlotLogic"; } }

		public List<BonusItem> BonusShotTable { get { return this.bonusShotTable; } }
		public List<BonusStageInfo> BonusGameTable { get { return this.bonusGameTable; } }
		public int BonusGameStageCount { get { return this.bonusGameTable.Count; } }

		public int PayCount(KindSymbol kind) { return this.PayCount((int)kind); }

		public void UpdateWinLevelTable(List<SlotMachineA0_WinLevelInfo> table)
		{
			this.winLevelTable = new List<WinLevelInfo>();
			foreach (SlotMachineA0_WinLevelInfo info in table)
			{
				this.winLevelTable.Add(new WinLevelInfo { X = info.X, Money = info.Money });
			}
		}

		/// <summary>The starting multiple of the bonus game for the bonus symbols in view (0 when no bonus is made).</summary>
		public long RewardBonusGame()
		{
			RankInfo info = null;
			if (!this.IsMadeBonus(ref info)) return 0;
			return this.bonusGameMultiple[Math.Min(info.count, this.bonusGameMultiple.Length) - 1];
		}

		public long BonusGameFinalRewardMoney(long totalBetMoney)
		{
			return totalBetMoney * UnityEngine.Random.Range(this.bonusGameFinalRewardMin, this.bonusGameFinalRewardMax + 1);
		}
	}
}
