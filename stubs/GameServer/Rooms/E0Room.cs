// Stand-in for the game server: an E0 room (the three-reel mesh machine), answering reset, betting and spin
// requests by the E0 rules with the tables of Resources/Games/E0/SlotLogic.json: each reel shows a window of
// five cells of its strip (the middle three in view), lines pay by the machine's pay rows, three bonus symbols
// in view spin the wheel (fixed multiplier, fire or match free spins, or the jackpot).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineE0;
using Newtonsoft.Json.Linq;

namespace StandIn.Rooms
{
	public class E0RoomsModule : IGameServerModule
	{
		public void Register(GameServer server)
		{
			server.RoomHandlers.Register("E0", room => new E0Room(room));
		}
	}

	public class E0Room : SlotRoom
	{
		/// <summary>Symbols as the client counts them (0-based; -1 is a blank cell).</summary>
		public const int Blank = -1;
		public const int Wild = 4;
		public const int Bonus = 5;
		public const int Rows = 3;
		public const int Cells = 5;

		/// <summary>
		/// Wheel outcomes a test deck may name after the stops of a spin with three bonuses (then the free-spin
		/// count, as an offset in its range, and the stops of each free spin).
		/// </summary>
		public enum Wheel { FixedMult1, FixedMult2, Fire, Match, Jackpot }

		/// <summary>Jackpot winners of every E0 room.</summary>
		static long jackpotWinners;

		readonly JObject data;
		readonly List<List<int>> reels;
		readonly List<List<int>> freeReels;
		readonly List<List<int>> lines;
		readonly List<int[]> pays;
		readonly List<int> betMoneyTable;
		readonly List<int> matchGold;
		readonly Random random = new Random();
		bool reset;
		int betMoneyPerLine;
		int betLineCount;

		public E0Room(Room room) : base(room)
		{
			this.data = JObject.Parse(File.ReadAllText(Path.Combine(UnityEngine.Resources.RootPath, "Games", "E0", "SlotLogic.json")));
			this.reels = this.data["reels"].ToObject<List<List<int>>>();
			this.freeReels = this.data["freeReels"].ToObject<List<List<int>>>();
			this.lines = this.data["lines"].ToObject<List<List<int>>>();
			this.pays = this.data["pays"].ToObject<List<int[]>>();
			this.betMoneyTable = this.data["betMoneyTable"].ToObject<List<int>>();
			this.matchGold = this.data["machine"]["fields"]["matchGoldData"].ToObject<List<int>>();
		}

		protected override GameAdlGroupID Group { get { return GameAdlGroupID.GAGID_SlotMachineE0; } }

		long TotalBet { get { return (long)this.betMoneyPerLine * this.betLineCount; } }

		protected override void OnMachine(Account account, RoomFrame frame)
		{
			switch ((TAGID)frame.Tag)
			{
				case TAGID._ResetReq_Tag: this.OnReset(account); break;
				case TAGID._BettingNtf_Tag: this.OnBetting((int)frame.Long(), (int)frame.Long()); break;
				case TAGID._SpinReq_Tag: this.OnSpin(account); break;
				case TAGID._JackpotNtf_Tag: this.Send(account, this.Group, (uint)TAGID._JackpotAns_Tag, new SlotMachineE0_JackpotNtf { NofWinners = jackpotWinners }); break;
			}
		}

		void OnReset(Account account)
		{
			this.reset = true;
			this.betMoneyPerLine = this.betMoneyTable[0];
			this.betLineCount = (int)this.data["maxBetLineCount"];
			this.Send(account, this.Group, (uint)TAGID._ResetAns_Tag, new SlotMachineE0_ResetAns {
				ErrorCode = 0,
				Money = account.Balance,
				BetMoneyPerLine = this.betMoneyPerLine,
				BetLineCount = this.betLineCount,
				MaxBetLineCount = this.betLineCount,
				BetMoneyTable = this.betMoneyTable,
				NofJackpotWinners = jackpotWinners,
				JackpotMoneyMinBet = (int)this.data["jackpotMoneyMinBet"],
			});
		}

		void OnBetting(int betMoneyPerLine, int betLineCount)
		{
			if (!this.reset || !this.betMoneyTable.Contains(betMoneyPerLine) || betLineCount <= 0 || betLineCount > (int)this.data["maxBetLineCount"]) return;
			this.betMoneyPerLine = betMoneyPerLine;
			this.betLineCount = betLineCount;
		}

		int Next(int max)
		{
			return this.Deck.Count > 0 ? Math.Min(this.Deck.Dequeue(), max - 1) : this.random.Next(max);
		}

		/// <summary>A window of five cells of each reel's strip (1-based symbols, 0 blank), as the message carries it.</summary>
		List<List<int>> Spin(List<List<int>> strips)
		{
			List<List<int>> matrix = new List<List<int>>();
			foreach (List<int> strip in strips)
			{
				int stop = this.Next(strip.Count);
				matrix.Add(Enumerable.Range(0, Cells).Select(c => strip[(stop + c) % strip.Count]).ToList());
			}
			return matrix;
		}

		/// <summary>The cell in view at row (0-2) of reel, 0-based as the client reads it.</summary>
		static int Cell(List<List<int>> matrix, int row, int reel)
		{
			return matrix[reel][row + 1] - 1;
		}

		static int CountInView(List<List<int>> matrix, int symbol)
		{
			int count = 0;
			for (int reel = 0; reel < matrix.Count; reel++)
				for (int row = 0; row < Rows; row++)
					if (Cell(matrix, row, reel) == symbol) count++;
			return count;
		}

		/// <summary>
		/// The pay multiple of each line (0 past lineCount): a run of one symbol from the left, the wild (4) on
		/// the first two reels restarting the run on itself and carrying it across a blank, else any three bars
		/// (0-2); pay rows {symbol, count, normal multiple, free-spin multiple}, the last row (-1) for any bars.
		/// </summary>
		public List<int> LineMultiples(List<List<int>> matrix, int lineCount, bool freeSpin)
		{
			List<int> result = new List<int>();
			int reelCount = matrix.Count;
			for (int i = 0; i < this.lines.Count; i++)
			{
				int multiple = 0;
				if (i < lineCount)
				{
					List<int> line = this.lines[i];
					int chased = Cell(matrix, line[0], 0);
					int equal = 0;
					int anyBar = 0;
					for (int j = 0; j < reelCount; j++)
					{
						int found = Cell(matrix, line[j], j);
						int next = j + 1 < reelCount ? Cell(matrix, line[j + 1], j + 1) : Blank;
						if (found == Wild && j <= 1)
						{
							if (chased != found) equal = 0;
							chased = found;
						}
						if (found < Bonus && found > Blank)
						{
							if (chased == found) equal++;
							else if (chased != Wild)
							{
								equal = 0;
								anyBar = 0;
								for (int k = 0; k < reelCount; k++)
								{
									int bar = Cell(matrix, line[k], k);
									if (bar >= 0 && bar <= 2)
									{
										if (anyBar == 0) chased = bar;
										anyBar++;
									}
								}
								if (anyBar >= reelCount) break;
							}
						}
						else if (j < reelCount - 1 && found <= Blank && chased != Wild && next != Wild)
						{
							equal = 0;
							anyBar = 0;
							break;
						}
					}
					int[] pay = this.pays.FirstOrDefault(p => p[0] == chased && equal >= p[1]);
					if (pay != null) multiple = freeSpin ? pay[3] : pay[2];
					else if (anyBar >= this.pays.Last()[1]) multiple = freeSpin ? this.pays.Last()[3] : this.pays.Last()[2];
				}
				result.Add(multiple);
			}
			return result;
		}

		SlotMachineE0_MatrixLineWin LineWin(List<List<int>> matrix, int lineCount, bool freeSpin)
		{
			return new SlotMachineE0_MatrixLineWin {
				Matrix = matrix,
				LineWins = this.LineMultiples(matrix, lineCount, freeSpin).Select(m => new SlotMachineE0_LineWin {
					Lights = Enumerable.Repeat(m > 0, matrix.Count).ToList(),
					Win = (long)m * this.betMoneyPerLine,
				}).ToList(),
			};
		}

		int Between(string key)
		{
			List<int> range = this.data[key].ToObject<List<int>>();
			return range[0] + this.Next(range[1] - range[0] + 1);
		}

		void OnSpin(Account account)
		{
			SlotMachineE0_SpinAns msg = new SlotMachineE0_SpinAns {
				ErrorCode = 0,
				GameID = (int)SlotMachineE0_GameID.GID_PAID_SPIN,
				PaidSpin = new SlotMachineE0_PaidSpin { RespinIndex = -1, RespinColumn = new List<int>() },
				RandomFire = new SlotMachineE0_RandomFire { MatrixLineWins = new List<SlotMachineE0_MatrixLineWin>() },
				FixedMult1 = new SlotMachineE0_FixedMult1 { Multiplier = 0, Win = 0 },
				FixedMult2 = new SlotMachineE0_FixedMult2 { Multiplier = 0, Win = 0 },
				FreeSpinFire = new SlotMachineE0_FreeSpinFire { MatrixLineWins = new List<SlotMachineE0_MatrixLineWin>() },
				FreeSpinMatch = new SlotMachineE0_FreeSpinMatch { MatchSymbols = new List<int>(), MatrixMatchWins = new List<SlotMachineE0_MatrixMatchWin>() },
				Jackpot = new SlotMachineE0_Jackpot { Multiplier = 0, Win = 0, NofWinners = jackpotWinners },
				MoneyAfterSpin = account.Balance,
				WinLevel = 0,
			};
			if (!this.reset || this.TotalBet <= 0 || this.TotalBet > account.Balance)
			{
				msg.ErrorCode = this.reset ? -2 : -1;
				this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
				return;
			}
			account.Balance -= this.TotalBet;

			List<List<int>> matrix = this.Spin(this.reels);
			msg.PaidSpin.MatrixLineWin = this.LineWin(matrix, (int)this.data["lineCount"], false);
			long win = msg.PaidSpin.MatrixLineWin.LineWins.Sum(l => l.Win);

			if (CountInView(matrix, Bonus) >= this.reels.Count) win += this.SpinWheel(msg);

			account.Balance += win;
			long times = win / this.TotalBet;
			msg.WinLevel = times >= 50 ? 3 : times >= 25 ? 2 : times >= 10 ? 1 : 0;
			msg.MoneyAfterSpin = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
			this.OnPaidSpin(account, this.TotalBet);
			this.OnWin(account, this.TotalBet, win);
		}

		/// <summary>The wheel's outcome by the odds of the data file (or the next deck value); returns its win.</summary>
		long SpinWheel(SlotMachineE0_SpinAns msg)
		{
			Wheel wheel;
			if (this.Deck.Count > 0) wheel = (Wheel)Math.Min(this.Deck.Dequeue(), (int)Wheel.Jackpot);
			else
			{
				int n = this.random.Next(100);
				JObject odds = (JObject)this.data["wheelOdds"];
				int normal = (int)odds["normal"], fire = (int)odds["fire"], jackpot = (int)odds["jackpot"];
				wheel = n < normal ? (this.random.Next(2) == 0 ? Wheel.FixedMult1 : Wheel.FixedMult2)
					: n < normal + fire ? Wheel.Fire
					: n < normal + fire + jackpot ? Wheel.Jackpot
					: Wheel.Match;
			}
			switch (wheel)
			{
				case Wheel.FixedMult1:
					msg.GameID = (int)SlotMachineE0_GameID.GID_FIXED_MULT1;
					msg.FixedMult1 = new SlotMachineE0_FixedMult1 { Multiplier = (int)this.data["fixedMult1"], Win = this.TotalBet * (int)this.data["fixedMult1"] };
					return msg.FixedMult1.Win;
				case Wheel.FixedMult2:
					msg.GameID = (int)SlotMachineE0_GameID.GID_FIXED_MULT2;
					msg.FixedMult2 = new SlotMachineE0_FixedMult2 { Multiplier = (int)this.data["fixedMult2"], Win = this.TotalBet * (int)this.data["fixedMult2"] };
					return msg.FixedMult2.Win;
				case Wheel.Fire:
				{
					msg.GameID = (int)SlotMachineE0_GameID.GID_FREE_SPIN_FIRE;
					int spins = this.Between("fireSpins");
					for (int i = 0; i < spins; i++) msg.FreeSpinFire.MatrixLineWins.Add(this.LineWin(this.Spin(this.freeReels), this.lines.Count, true));
					return msg.FreeSpinFire.MatrixLineWins.Sum(m => m.LineWins.Sum(l => l.Win));
				}
				case Wheel.Match:
				{
					msg.GameID = (int)SlotMachineE0_GameID.GID_FREE_SPIN_MATCH;
					// Three target symbols among the paying ones (not the bonus).
					for (int i = 0; i < this.reels.Count; i++) msg.FreeSpinMatch.MatchSymbols.Add(1 + this.random.Next(Bonus));
					int spins = this.Between("matchSpins");
					long total = 0;
					for (int i = 0; i < spins; i++)
					{
						List<List<int>> matrix = this.Spin(this.freeReels);
						long gold = 0;
						for (int reel = 0; reel < matrix.Count; reel++)
							for (int row = 0; row < Rows; row++)
							{
								int cell = Cell(matrix, row, reel);
								if (cell > Blank) gold += msg.FreeSpinMatch.MatchSymbols.Count(t => t - 1 == cell) * this.matchGold[cell];
							}
						long spinWin = gold * this.TotalBet;
						msg.FreeSpinMatch.MatrixMatchWins.Add(new SlotMachineE0_MatrixMatchWin {
							Matrix = matrix,
							LineWin = new SlotMachineE0_LineWin { Lights = Enumerable.Repeat(gold > 0, matrix.Count).ToList(), Win = spinWin },
						});
						total += spinWin;
					}
					return total;
				}
				default:
					msg.GameID = (int)SlotMachineE0_GameID.GID_JACKPOT;
					jackpotWinners++;
					msg.Jackpot = new SlotMachineE0_Jackpot { Multiplier = (int)this.data["jackpotMultiplier"], Win = this.TotalBet * (int)this.data["jackpotMultiplier"], NofWinners = jackpotWinners };
					return msg.Jackpot.Win;
			}
		}
	}
}
