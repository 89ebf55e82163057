using System;
using System.Collections.Generic;
using EVDALIX.ELTATEC.SlotMachineB0;
using UnityEngine;

namespace EVDALIX.Games.B0
{
	/// <summary>
	/// B0 tables and evaluation: the line-slot logic plus the bonus shot (free-spin bonus), the
	/// slicing bonus game (combo money and multiple tables, combo tiers) and the special game
	/// (cutting time and money per cut). Data: Resources/Games/B0/SlotLogic.json.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/Logic")]
	public class SlotLogic : LineSlotLogic<SlotLogic>
	{
		#region Types
		/// <summary>The special kinds (lucky card = scatter, lucky bonus = bonus), as card kinds.</summary>
		public static class Special
		{
			public const int Scatter = (int)SlotMachineB0_PlateslotPlate.CardTypeEnum.LUCKYCARD;
			public const int Bonus = (int)SlotMachineB0_PlateslotPlate.CardTypeEnum.LUCKYBONUS;
		}

		/// <summary>Bonus-shot item types, numbered as SlotMachineB0_BonusItem.BonusItemTypeEnum.</summary>
		public enum BonusType
		{
			Money = SlotMachineB0_BonusItem.BonusItemTypeEnum.MONEY,
			Multiply = SlotMachineB0_BonusItem.BonusItemTypeEnum.MULTIPLY,
			Free = SlotMachineB0_BonusItem.BonusItemTypeEnum.FREE,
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

		/// <summary>A combo of min..max cuts gives val.</summary>
		[Serializable]
		public class ComboInfo
		{
			public int min;
			public int max;
			public int val;
		}

		/// <summary>By bonus symbols - 1: starting multiple and waves of the bonus game.</summary>
		[Serializable]
		public class BonusGameSettings
		{
			public List<int> initialMultiple = new List<int>();
			public List<int> numberOfWaves = new List<int>();
		}

		/// <summary>Cutting time (seconds) by bonus symbols - 1; money per cut (hundredths of the total bet) by gauge section.</summary>
		[Serializable]
		public class SpecialGameSettings
		{
			public List<int> cuttingPlayTime = new List<int>();
			public List<int> moneyPerCut = new List<int>();
		}
		#endregion

		#region Field
		[SerializeField] protected List<BonusItem> bonusShotTable;
		[SerializeField] protected BonusGameSettings bonusGameSettings = new BonusGameSettings();
		[SerializeField] protected SpecialGameSettings specialGameSettings = new SpecialGameSettings();
		/// <summary>Money of each cut (hundredths of the total bet) by the combo it makes.</summary>
		[SerializeField] protected List<ComboInfo> bonusGameMoneyTable;
		/// <summary>Multiple a combo adds when it breaks, by its length.</summary>
		[SerializeField] protected List<ComboInfo> bonusGameMultipleTable;
		[SerializeField] protected int comboSmallCutline = 5;
		[SerializeField] protected int comboMiddleCutline = 10;
		#endregion

		protected override string DataPath { get { return "Games/B0/SlotLogic"; } }

		public List<BonusItem> BonusShotTable { get { return this.bonusShotTable; } }
		public BonusGameSettings BonusGameSettingsData { get { return this.bonusGameSettings; } }
		public SpecialGameSettings SpecialGameSettingsData { get { return this.specialGameSettings; } }
		public List<ComboInfo> BonusGameMoneyTable { get { return this.bonusGameMoneyTable; } }
		public List<ComboInfo> BonusGameMultipleTable { get { return this.bonusGameMultipleTable; } }
		public int ComboSmallCutline { get { return this.comboSmallCutline; } }
		public int ComboMiddleCutline { get { return this.comboMiddleCutline; } }

		/// <summary>Bonus symbols in view on all reels.</summary>
		public int BonusCount() { return this.BonusCount(this.ReelCount); }

		/// <summary>The starting multiple of the bonus game for the bonus symbols in view (0 when no bonus is made).</summary>
		public long RewardBonusGame()
		{
			RankInfo info = null;
			if (!this.IsMadeBonus(ref info) || this.bonusGameSettings.initialMultiple.Count == 0) return 0;
			return this.bonusGameSettings.initialMultiple[Math.Min(info.count, this.bonusGameSettings.initialMultiple.Count) - 1];
		}

		protected static int ComboValue(List<ComboInfo> table, int combo)
		{
			if (table == null) return 0;
			foreach (ComboInfo info in table)
			{
				if (info.min <= combo && combo <= info.max) return info.val;
			}
			return 0;
		}

		/// <summary>Money of a cut (hundredths of the total bet) when it makes this combo.</summary>
		public int GetBonusGameMoney(int combo) { return ComboValue(this.bonusGameMoneyTable, combo); }

		/// <summary>Multiple a combo of this length adds when it breaks.</summary>
		public int GetBonusGameMultiple(int combo) { return ComboValue(this.bonusGameMultipleTable, combo); }

		#region Update from server
		public void UpdateWinLevelTable(List<SlotMachineB0_WinLevelInfo> table)
		{
			this.winLevelTable = new List<WinLevelInfo>();
			foreach (SlotMachineB0_WinLevelInfo info in table)
			{
				this.winLevelTable.Add(new WinLevelInfo { X = info.X, Money = info.Money });
			}
		}

		public void UpdateBonusGameSettings(SlotMachineB0_BonusGameSettings settings)
		{
			this.bonusGameSettings = new BonusGameSettings {
				initialMultiple = new List<int>(settings.InitialMultiple),
				numberOfWaves = new List<int>(settings.NumberOfWaves),
			};
		}

		public void UpdateSpecialGameSettings(SlotMachineB0_SpecialGameSettings settings)
		{
			this.specialGameSettings = new SpecialGameSettings {
				cuttingPlayTime = new List<int>(settings.CuttingPlayTime),
				moneyPerCut = new List<int>(settings.MoneyPerCut),
			};
		}

		protected static List<ComboInfo> ToComboTable(List<SlotMachineB0_ComboTable> table)
		{
			List<ComboInfo> result = new List<ComboInfo>();
			foreach (SlotMachineB0_ComboTable info in table)
			{
				result.Add(new ComboInfo { min = info.Min, max = info.Max, val = info.Val });
			}
			return result;
		}

		public void UpdateBonusGameMoneyTable(List<SlotMachineB0_ComboTable> table) { this.bonusGameMoneyTable = ToComboTable(table); }
		public void UpdateBonusGameMultipleTable(List<SlotMachineB0_ComboTable> table) { this.bonusGameMultipleTable = ToComboTable(table); }
		#endregion
	}
}
