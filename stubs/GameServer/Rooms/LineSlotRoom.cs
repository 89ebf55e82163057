// Stand-in for the game server: what the line-slot rooms (A0, B0, D0, G0) share: their tables, the bet, the
// spin on the reels, the free-spin count and money, and the draw of bonus items; each room keeps its state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn.Rooms
{
	public abstract class LineSlotRoom : SlotRoom
	{
		protected readonly LineSlotTables Tables;
		protected readonly Random Random = new Random();
		protected List<List<List<int>>> ReelTables;
		protected int BetMoneyPerLine;
		protected int BetLineCount;
		protected int FreeSpinCount;
		protected long FreeSpinAccMoney;

		protected LineSlotRoom(Room room, string machine) : base(room)
		{
			this.Tables = LineSlotTables.Load(machine);
		}

		protected long TotalBet { get { return (long)this.BetMoneyPerLine * this.BetLineCount; } }

		/// <summary>On reset: the reel tables, the least bet on every line and no free spins.</summary>
		protected void Reset()
		{
			this.ReelTables = this.Tables.ReelTables();
			this.BetLineCount = this.Tables.MaxBetLineCount;
			this.BetMoneyPerLine = this.Tables.BetMoneyTable[0];
			this.FreeSpinCount = 0;
			this.FreeSpinAccMoney = 0;
		}

		/// <summary>Takes a bet of the bet table on no more than the lines there are, that the balance pays; false leaves the bet.</summary>
		protected bool Bet(Account account, int betMoneyPerLine, int betLineCount)
		{
			long total = (long)betMoneyPerLine * betLineCount;
			if (total <= 0 || total > account.Balance || !this.Tables.BetMoneyTable.Contains(betMoneyPerLine) || betLineCount > this.Tables.MaxBetLineCount) return false;
			this.BetMoneyPerLine = betMoneyPerLine;
			this.BetLineCount = betLineCount;
			return true;
		}

		/// <summary>Pay per line bet of the lines a spin made.</summary>
		protected virtual long LinePay(LineSlotTables.Result result) { return result.LinePay; }

		/// <summary>
		/// Stops drawn on the reel tables (or the next of the deck) and shown on shown (the reel tables unless
		/// given); the line win goes to the free-spin money in a free spin, to the balance in a paid one (a mega win
		/// is the lobby's broadcast).
		/// </summary>
		protected LineSlotTables.Result Roll(Account account, bool freeSpin, out int table, out List<int> stops, List<List<List<int>>> shown = null)
		{
			stops = this.Tables.Stops(this.ReelTables, this.Deck, this.Random, out table);
			LineSlotTables.Result result = this.Tables.Evaluate((shown ?? this.ReelTables)[table], stops, this.BetLineCount);
			long lineWin = this.LinePay(result) * this.BetMoneyPerLine;
			if (freeSpin)
			{
				this.FreeSpinCount--;
				this.FreeSpinAccMoney += lineWin;
			}
			else
			{
				account.Balance += lineWin;
				this.OnWin(account, this.TotalBet, lineWin);
			}
			return result;
		}

		/// <summary>Free spins won: a paid spin starts a new run of them, a free spin adds to its run.</summary>
		protected void StartFreeSpins(bool freeSpin, int spins)
		{
			if (!freeSpin)
			{
				this.FreeSpinCount = 0;
				this.FreeSpinAccMoney = 0;
			}
			this.FreeSpinCount += spins;
		}

		/// <summary>True, with the free-spin money (times multiplier) paid, once no free spins are left.</summary>
		protected bool FreeSpinsOver(Account account, long multiplier = 1)
		{
			if (this.FreeSpinCount > 0) return false;
			account.Balance += this.FreeSpinAccMoney * multiplier;
			return true;
		}

		/// <summary>Draws each bonus item (draw sets its reward, as Reward draws it) and shuffles the items.</summary>
		protected List<T> Draw<T>(List<T> items, Action<T> draw)
		{
			foreach (T item in items) draw(item);
			return items.OrderBy(x => this.Random.Next()).ToList();
		}

		/// <summary>A bonus item's reward in [min, max] in steps of quantization.</summary>
		protected int Reward(int min, int max, int quantization)
		{
			return min == max ? min : this.Random.Next(min, max + 1) / quantization * quantization;
		}
	}
}
