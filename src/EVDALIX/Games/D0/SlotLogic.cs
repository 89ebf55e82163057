/*
 * Adds free-spin reel tables and a bonus-shot table to the line-slot logic. The freespinReelTable
 * flag decides whether CurrentReelTables returns the free-spin tables or the base ReelTables. The
 * four-argument UpdateResultTable sets that flag and then calls the three-argument overload. Win
 * levels are rebuilt from server-side info.
 */
using System;
using System.Collections.Generic;
using EVDALIX.ELTATEC.SlotMachineD0;
using UnityEngine;

namespace EVDALIX.Games.D0
{
	/// <summary>
	/// D0 tables and evaluation: the line-slot logic with its own reel tables for free spins and the
	/// bonus shot. Data: Resources/Games/D0/SlotLogic.json.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/D0/D000/Logic")]
	public class SlotLogic : LineSlotLogic<SlotLogic>
	{
		#region Types
		[Serializable]
		public class BonusItem
		{
			public BonusTypes type;
			public int reward;
			public int min;
			public int max;
			public int quantization = 1;
		}
		#endregion

		#region Field
		[SerializeField] protected ReelTableInfo[] reelTablesFreespin;
		[SerializeField] protected List<BonusItem> bonusShotTable;

		/// <summary>
		/// This stays set after a flagged UpdateResultTable call, so later three-argument calls
		/// keep the tables it last chose.
		/// </summary>
		protected bool freespinReelTable;
		#endregion

		protected override string DataPath { get { return "Games/D0/SlotLogic"; } }

		public ReelTableInfo[] ReelTablesFreespin { get { return this.reelTablesFreespin; } }

		protected override ReelTableInfo[] CurrentReelTables { get { return this.freespinReelTable ? this.reelTablesFreespin : this.ReelTables; } }

		public List<BonusItem> BonusShotTable { get { return this.bonusShotTable; } }

		public void UpdateReelTablesFreespin(List<List<List<int>>> tables)
		{
			this.reelTablesFreespin = this.ToReelTables(tables);
		}

		public void UpdateWinLevelTable(List<SlotMachineD0_WinLevelInfo> table)
		{
			// A fresh list is built on each call, so the old entries are replaced, not appended
			// to.
			this.winLevelTable = new List<WinLevelInfo>();
			foreach (SlotMachineD0_WinLevelInfo info in table)
			{
				this.winLevelTable.Add(new WinLevelInfo { X = info.X, Money = info.Money });
			}
		}

		/// <summary>Evaluates the stops on the free-spin reel tables when freespinReelTable is set.</summary>
		public bool UpdateResultTable(int tableIndex, List<int> indices, int lineCount, bool freespinReelTable)
		{
			this.freespinReelTable = freespinReelTable;
			return this.UpdateResultTable(tableIndex, indices, lineCount);
		}
	}
}
