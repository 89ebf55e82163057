// Stand-in for the game server: the tables of a line-slot machine (the data file the client's SlotLogic
// reads, Resources/Games/<machine>/SlotLogic.json) and the rules the machine pays by: line wins from
// the left on the lines bet, scatters and bonuses anywhere in view; pay row = symbol kind, rewards[n-1]
// = pay for n symbols; kind 10 is the scatter (free spins), kind 11 the bonus.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVDALIX.ELTATEC.SlotMachineA0;
using Newtonsoft.Json.Linq;

namespace StandIn.Rooms
{
	public class LineSlotTables
	{
		public const int Scatter = 10;
		public const int Bonus = 11;

		public readonly JObject Data;
		public readonly int ReelCount;
		public readonly int RowCount;
		public readonly int MaxBetLineCount;
		public readonly List<List<int>> Lines;
		public readonly List<List<int>> PayTable;
		public readonly List<int> BetMoneyTable;

		public LineSlotTables(JObject data)
		{
			this.Data = data;
			this.ReelCount = (int)data["reelCount"];
			this.RowCount = (int)data["rowCount"];
			this.MaxBetLineCount = (int)data["maxBetLineCount"];
			this.Lines = data["lines"].ToObject<List<List<int>>>();
			this.PayTable = data["payTable"].Select(p => p["rewards"].ToObject<List<int>>()).ToList();
			this.BetMoneyTable = data["betMoneyTable"].ToObject<List<int>>();
		}

		public static LineSlotTables Load(string machine)
		{
			string file = Path.Combine(UnityEngine.Resources.RootPath, "Games", machine, "SlotLogic.json");
			return new LineSlotTables(JObject.Parse(File.ReadAllText(file)));
		}

		/// <summary>Reel tables under a key of the data file ("reelTables", "reelTablesFreespin").</summary>
		public List<List<List<int>>> ReelTables(string key = "reelTables")
		{
			return this.Data[key].Select(t => t["reels"].Select(r => r["kinds"].ToObject<List<int>>()).ToList()).ToList();
		}

		public List<long[]> WinLevels()
		{
			return this.Data["winLevelTable"].Select(w => new long[] { (long)w["X"], (long)w["Money"] }).ToList();
		}

		public int PayCount(int kind)
		{
			List<int> rewards = this.PayTable[kind];
			for (int i = 0; i < rewards.Count; i++)
			{
				if (rewards[i] > 0) return i + 1;
			}
			return rewards.Count + 1;
		}

		/// <summary>What a spin shows and pays.</summary>
		public class Result
		{
			public int[,] View;
			/// <summary>Pay per line bet of the lines made.</summary>
			public long LinePay;
			public int Scatters;
			public int Bonuses;
		}

		public Result Evaluate(List<List<int>> reels, List<int> stops, int lineCount)
		{
			Result result = new Result { View = new int[this.RowCount, this.ReelCount] };
			for (int reel = 0; reel < this.ReelCount; reel++)
			{
				for (int row = 0; row < this.RowCount; row++)
				{
					int kind = reels[reel][(stops[reel] + row) % reels[reel].Count];
					result.View[row, reel] = kind;
					if (kind == Scatter) result.Scatters++;
					if (kind == Bonus) result.Bonuses++;
				}
			}
			for (int line = 0; line < Math.Min(lineCount, this.Lines.Count); line++)
			{
				int first = result.View[this.Lines[line][0], 0];
				if (first == Scatter || first == Bonus || first >= this.PayTable.Count) continue;
				int count = 1;
				while (count < this.ReelCount && result.View[this.Lines[line][count], count] == first) count++;
				if (count - 1 < this.PayTable[first].Count) result.LinePay += this.PayTable[first][count - 1];
			}
			return result;
		}

		/// <summary>The pay-table value of a special kind for the count in view (0 below its pay count).</summary>
		public int SpecialReward(int kind, int count)
		{
			if (count < this.PayCount(kind)) return 0;
			List<int> rewards = this.PayTable[kind];
			return rewards[Math.Min(count, rewards.Count) - 1];
		}

		/// <summary>Random stops on a table (every reel drawn on the length of reel 0, as the machines do), or the next of a fixed deck.</summary>
		public List<int> Stops(List<List<List<int>>> tables, Queue<int> deck, Random random, out int table)
		{
			List<int> stops = new List<int>();
			if (deck.Count >= 1 + this.ReelCount)
			{
				table = deck.Dequeue();
				if (table < 0 || table >= tables.Count) table = 0;
				for (int i = 0; i < this.ReelCount; i++) stops.Add(deck.Dequeue() % tables[table][i].Count);
				return stops;
			}
			table = random.Next(tables.Count);
			for (int i = 0; i < this.ReelCount; i++) stops.Add(random.Next(tables[table][0].Count));
			return stops;
		}

		/// <summary>The win tier table as the machines' messages carry it.</summary>
		public List<SlotMachineA0_WinLevelInfo> WinLevelsA0()
		{
			return this.WinLevels().Select(w => new SlotMachineA0_WinLevelInfo { X = (int)w[0], Money = w[1] }).ToList();
		}
	}
}
