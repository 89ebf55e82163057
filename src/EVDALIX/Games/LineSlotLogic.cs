using System;
using System.Collections.Generic;
using EVDALIX.UI;
using Newtonsoft.Json;
using UnityEngine;

namespace EVDALIX.Games
{
	/// <summary>
	/// Tables and line evaluation shared by the line-slot machines (A0, D0): reel tables, pay table,
	/// line rule, bet table and win levels, and the result of a spin (the visible symbols, the lines,
	/// scatters and bonuses they make). The tables were Inspector data of each machine's SlotLogic;
	/// they are read from the machine's data file (Resources/&lt;DataPath&gt;.json) when the scene does
	/// not set them, and replaced by the server's tables on ResetAns.
	/// A pay-table row is indexed by symbol kind; rewards[n - 1] is the pay for n symbols (per line bet
	/// for line symbols, free spins for the scatter, shots for the bonus).
	/// </summary>
	public class LineSlotLogic<T> : UIBaseLayout<T> where T : MonoBehaviour
	{
		#region Types
		/// <summary>
		/// What a RankInfo is: a line, or the scatters or bonuses in view. Scatter and Bonus are the
		/// kinds of those symbols, so a card's kind compares with them (where the machine keeps Kind's numbering).
		/// </summary>
		public static class Rank
		{
			public const int Line = -1;
			public const int Scatter = (int)Kind.Scatter;
			public const int Bonus = (int)Kind.Bonus;
		}

		/// <summary>Index of a win level in WinLevelTable; Nothing is no win level.</summary>
		public enum WinTableIndex
		{
			Nothing = -1,
			BigWin = 0,
			SuperWin = 1,
			MegaWin = 2,
		}

		/// <summary>Special symbol kinds: their pay-table rows.</summary>
		public enum Kind
		{
			Scatter = 10,
			Bonus = 11,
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
			public int rank;
			/// <summary>The kind the line pays, or the special kind in view.</summary>
			public int card;
			/// <summary>A wild stood in for the kind on the line.</summary>
			public bool wild;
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

		protected int[,] lineRule;
		protected int reelTableIndex;
		protected int[,] resultTable;
		protected List<RankInfo> resultRank = new List<RankInfo>();
		protected int betLineCount;
		#endregion

		#region Unity
		protected override void Awake()
		{
			base.Awake();
			this.LoadData();
		}
		#endregion

		#region Data
		/// <summary>Resource path of the machine's data file, e.g. "Games/A0/SlotLogic".</summary>
		protected virtual string DataPath { get { return null; } }

		/// <summary>
		/// Fills the tables the scene left empty from the data file; the file's keys are the field
		/// names. Nothing is read when every table is set.
		/// </summary>
		protected void LoadData()
		{
			if (this.reelTables != null && this.reelTables.Length > 0 && this.payTable != null && this.payTable.Length > 0) return;
			if (string.IsNullOrEmpty(this.DataPath)) return;

			TextAsset asset = Resources.Load<TextAsset>(this.DataPath);
			if (asset == null)
			{
				this.Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > no data: " + this.DataPath);
				return;
			}

			JsonConvert.PopulateObject(asset.text, this, new JsonSerializerSettings {
				ContractResolver = new FieldResolver(),
				ObjectCreationHandling = ObjectCreationHandling.Replace,
			});
			this.lineRule = null;
		}

		/// <summary>Reads and writes the serialized fields of the logic (public or not) by their names.</summary>
		protected class FieldResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
		{
			protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<System.Reflection.MemberInfo> members = new List<System.Reflection.MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
					{
						if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) members.Add(f);
					}
				}
				return members;
			}

			protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
			{
				Newtonsoft.Json.Serialization.JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				return property;
			}
		}
		#endregion

		#region Tables
		public int ReelCount { get { return this.reelCount; } set { this.reelCount = value; } }
		public int RowCount { get { return this.rowCount; } set { this.rowCount = value; } }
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
		public int ReelTableCount { get { return this.ReelTables.Length; } }
		public int ReelTableIndex { get { return this.reelTableIndex; } }
		/// <summary>The reel tables the result is read from.</summary>
		protected virtual ReelTableInfo[] CurrentReelTables { get { return this.ReelTables; } }
		public ReelTableInfo ReelTable { get { return this.CurrentReelTables[this.reelTableIndex]; } }
		public int ReelTableCardCount { get { return this.ReelTable.reels[0].kinds.Length; } }

		public PayInfo[] PayTable { get { return this.payTable; } }

		/// <summary>The fewest symbols of a kind that pay (one more than the row holds when none pays).</summary>
		public int PayCount(int kind)
		{
			int[] rewards = this.PayTable[kind].rewards;
			for (int i = 0; i < rewards.Length; i++)
			{
				if (rewards[i] > 0) return i + 1;
			}
			return rewards.Length + 1;
		}

		public List<WinLevelInfo> WinLevelTable { get { return this.winLevelTable; } }

		public List<int> BetMoneyTable { get { return this.betMoneyTable; } set { this.betMoneyTable = value; } }

		protected ReelTableInfo[] ToReelTables(List<List<List<int>>> tables)
		{
			ReelTableInfo[] result = new ReelTableInfo[tables.Count];
			for (int i = 0; i < tables.Count; i++)
			{
				result[i] = new ReelTableInfo { reels = new ReelInfo[tables[i].Count] };
				for (int j = 0; j < tables[i].Count; j++)
				{
					result[i].reels[j] = new ReelInfo { kinds = tables[i][j].ToArray() };
				}
			}
			return result;
		}

		public void UpdateReelTables(List<List<List<int>>> tables)
		{
			this.reelTables = this.ToReelTables(tables);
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

		protected void SetWinLevelTable(int[] xs, long[] moneys)
		{
			this.winLevelTable = new List<WinLevelInfo>();
			for (int i = 0; i < xs.Length; i++)
			{
				this.winLevelTable.Add(new WinLevelInfo { X = xs[i], Money = moneys[i] });
			}
		}
		#endregion

		#region Bet
		public int BetMoneyIndex(int betMoney)
		{
			for (int i = 0; i < this.BetMoneyTable.Count; i++)
			{
				if (this.BetMoneyTable[i] == betMoney) return i;
			}
			return 0;
		}

		/// <summary>The next bet of the table; the highest one stays.</summary>
		public int NextBetMoneyPerLine(int betMoney)
		{
			int index = this.BetMoneyIndex(betMoney);
			return this.BetMoneyTable[Math.Min(index + 1, this.BetMoneyTable.Count - 1)];
		}

		/// <summary>The previous bet of the table; the lowest one stays.</summary>
		public int PrevBetMoneyPerLine(int betMoney)
		{
			int index = this.BetMoneyIndex(betMoney);
			return this.BetMoneyTable[Math.Max(index - 1, 0)];
		}

		public int NextBetLineCount(int lineCount)
		{
			return Math.Min(lineCount + 1, this.MaxBetLineCount);
		}

		public int PrevBetLineCount(int lineCount)
		{
			return Math.Max(lineCount - 1, 1);
		}

		public int MaxBetMoneyPerLine { get { return this.BetMoneyTable[this.BetMoneyTable.Count - 1]; } }

		public long MaxBetMoney { get { return (long)this.MaxBetMoneyPerLine * this.MaxBetLineCount; } }
		#endregion

		#region Result
		/// <summary>ResultTable[row, reel]: the symbols left in view.</summary>
		public int[,] ResultTable { get { return this.resultTable; } }

		public List<RankInfo> ResultRank { get { return this.resultRank; } }

		/// <summary>
		/// Puts the reels of table tableIndex on their stops (the stop is the top row) and evaluates the
		/// first lineCount lines, the scatters and the bonuses.
		/// </summary>
		public virtual bool UpdateResultTable(int tableIndex, List<int> indices, int lineCount)
		{
			if (tableIndex < 0 || tableIndex >= this.CurrentReelTables.Length || indices == null || indices.Count < this.reelCount)
			{
				this.Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > invalid result: table " + tableIndex);
				return false;
			}

			this.reelTableIndex = tableIndex;
			this.betLineCount = lineCount;
			ReelTableInfo table = this.ReelTable;

			this.resultTable = new int[this.rowCount, this.reelCount];
			for (int reel = 0; reel < this.reelCount; reel++)
			{
				int[] kinds = table.reels[reel].kinds;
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
			if (scatter >= this.PayCount(this.ScatterKind))
			{
				this.resultRank.Add(new RankInfo { line = -1, count = scatter, rank = Rank.Scatter, card = this.ScatterKind });
			}

			int bonus = this.BonusCount(this.reelCount);
			if (bonus >= this.PayCount(this.BonusKind))
			{
				this.resultRank.Add(new RankInfo { line = -1, count = bonus, rank = Rank.Bonus, card = this.BonusKind });
			}

			return true;
		}

		/// <summary>The kinds of the scatter and the bonus: their pay-table rows.</summary>
		protected virtual int ScatterKind { get { return (int)Kind.Scatter; } }
		protected virtual int BonusKind { get { return (int)Kind.Bonus; } }

		/// <summary>The run of the line's first symbol from the left; null when it is a scatter or a bonus.</summary>
		protected virtual RankInfo LineRank(int line)
		{
			int kind = this.LineKind(line);
			if (kind == this.ScatterKind || kind == this.BonusKind) return null;
			return new RankInfo { line = line, count = this.LineKindCount(line), rank = Rank.Line, card = kind };
		}

		/// <summary>The symbol a line starts with.</summary>
		protected int LineKind(int line)
		{
			return this.resultTable[this.LineRule[line, 0], 0];
		}

		/// <summary>How many reels from the left show the line's first symbol.</summary>
		protected int LineKindCount(int line)
		{
			int kind = this.LineKind(line);
			int count = 1;
			while (count < this.reelCount && this.resultTable[this.LineRule[line, count], count] == kind)
			{
				count++;
			}
			return count;
		}

		/// <summary>The pay of a line per line bet.</summary>
		protected int LineReward(RankInfo info)
		{
			if (info.card >= this.PayTable.Length) return 0;
			int[] rewards = this.PayTable[info.card].rewards;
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

		public int ScatterCount(int reelCount) { return this.KindCount(this.ScatterKind, reelCount); }
		public int BonusCount(int reelCount) { return this.KindCount(this.BonusKind, reelCount); }

		protected RankInfo FindRank(int rank)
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

		/// <summary>What the pay-table row of a special kind gives for the count in view (0 when it is not made).</summary>
		protected long SpecialReward(int rank)
		{
			RankInfo info = this.FindRank(rank);
			if (info == null) return 0;
			int[] rewards = this.PayTable[info.card].rewards;
			return rewards[Math.Min(info.count, rewards.Length) - 1];
		}

		/// <summary>Free spins won by the scatters.</summary>
		public long RewardScatter() { return this.SpecialReward(Rank.Scatter); }

		/// <summary>Bonus shots won by the bonus symbols.</summary>
		public long RewardBonusShot() { return this.SpecialReward(Rank.Bonus); }
		#endregion

		#region Win level
		protected bool IsWinLevel(WinTableIndex index, long totalBetMoney, long reward)
		{
			WinLevelInfo info = this.WinLevelTable[(int)index];
			return totalBetMoney * info.X <= reward && info.Money <= reward;
		}

		public bool IsBigWin(long totalBetMoney, long reward) { return this.IsWinLevel(WinTableIndex.BigWin, totalBetMoney, reward); }
		public bool IsSuperWin(long totalBetMoney, long reward) { return this.IsWinLevel(WinTableIndex.SuperWin, totalBetMoney, reward); }
		public bool IsMegaWin(long totalBetMoney, long reward) { return this.IsWinLevel(WinTableIndex.MegaWin, totalBetMoney, reward); }
		#endregion
	}
}
