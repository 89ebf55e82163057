// Stand-in for the game server: an F0 room (5 reels of 4 rows, 50 lines, wild 8, scatter 9), answering
// reset, betting and spin requests by the rules the machine's own local server plays (SlotMachine.OnRcvSpinReq),
// with the scatter free spins (sticky wilds respin) and the long-wild / big-symbol events. Tables come from
// the machine's data file, Resources/Games/F0/SlotInfo.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineF0;
using Newtonsoft.Json.Linq;

namespace StandIn.Rooms
{
	public class F0Room : SlotRoom
	{
		public const int ReelCount = 5, RowCount = 4, Wild = 8, Scatter = 9, Bonus = 10;

		readonly JObject data = JObject.Parse(File.ReadAllText(Path.Combine(UnityEngine.Resources.RootPath, "Games", "F0", "SlotInfo.json")));
		readonly Random random = new Random();
		readonly List<int[]> lines;
		readonly List<int[]> pay;
		readonly List<int> betTable;
		readonly float[] weights;
		bool reset;
		int betMoneyPerLine;
		int betLineCount;

		public F0Room(Room room) : base(room)
		{
			this.lines = this.data["lineRule"].Select(l => l["index"].ToObject<int[]>()).ToList();
			this.pay = this.data["payTable"].Select(l => l["index"].ToObject<int[]>()).ToList();
			this.betTable = this.data["bettingMoney"].ToObject<List<int>>();
			this.weights = this.data["symbolProb"].ToObject<float[]>();
		}

		protected override GameAdlGroupID Group { get { return GameAdlGroupID.GAGID_SlotMachineF0; } }

		long TotalBet { get { return (long)this.betMoneyPerLine * this.betLineCount; } }

		JToken Rules { get { return this.data["rules"]; } }

		protected override void OnMachine(Account account, RoomFrame frame)
		{
			switch ((TAGID)frame.Tag)
			{
				case TAGID._ResetReq_Tag: this.OnReset(account); break;
				case TAGID._BettingNtf_Tag: this.OnBetting(account, (int)frame.Long(), (int)frame.Long()); break;
				case TAGID._SpinReq_Tag: this.OnSpin(account); break;
			}
		}

		void OnReset(Account account)
		{
			this.reset = true;
			this.betMoneyPerLine = this.betTable[0];
			this.betLineCount = this.lines.Count;
			this.Send(account, this.Group, (uint)TAGID._ResetAns_Tag, new SlotMachineF0_ResetAns {
				ErrorCode = 0,
				Money = account.Balance,
				BetMoneyPerLine = this.betMoneyPerLine,
				BetLineCount = this.betLineCount,
				MaxBetLineCount = this.lines.Count,
				BetMoneyTable = this.betTable,
			});
		}

		void OnBetting(Account account, int betMoneyPerLine, int betLineCount)
		{
			long total = (long)betMoneyPerLine * betLineCount;
			if (!this.reset || total <= 0 || total > account.Balance || !this.betTable.Contains(betMoneyPerLine) || betLineCount > this.lines.Count) return;
			this.betMoneyPerLine = betMoneyPerLine;
			this.betLineCount = betLineCount;
		}

		/// <summary>A symbol drawn by the weights of the symbols 0..last.</summary>
		int Draw(int last)
		{
			float max = 0f;
			for (int i = 0; i <= last; i++) max += this.weights[i];
			double r = this.random.NextDouble() * max;
			for (int i = 0; i <= last; i++)
			{
				r -= this.weights[i];
				if (r < 0) return i;
			}
			return 0;
		}

		/// <summary>[reel][row]; the test deck, when it holds a whole matrix (reel by reel), else drawn.</summary>
		List<List<int>> Matrix(int last)
		{
			bool deck = this.Deck.Count >= ReelCount * RowCount;
			List<List<int>> matrix = new List<List<int>>();
			for (int reel = 0; reel < ReelCount; reel++)
			{
				List<int> rows = new List<int>();
				for (int row = 0; row < RowCount; row++) rows.Add(deck ? this.Deck.Dequeue() : this.Draw(last));
				matrix.Add(rows);
			}
			return matrix;
		}

		/// <summary>
		/// The lines bet, read from reel 0: wild 8 takes the next symbol, a scatter or bonus pays nothing, a run of
		/// three or more pays payTable[symbol][run - 1] times the bet per line.
		/// </summary>
		public static List<SlotMachineF0_LineWin> LineWins(List<List<int>> matrix, List<int[]> lines, List<int[]> pay, int lineCount, int betMoneyPerLine)
		{
			List<SlotMachineF0_LineWin> wins = new List<SlotMachineF0_LineWin>();
			for (int line = 0; line < lines.Count && line < lineCount; line++)
			{
				int[] index = lines[line];
				int symbol = matrix[0][index[0]];
				int run;
				for (run = 1; run < ReelCount; run++)
				{
					int next = matrix[run][index[run]];
					if (symbol == Wild) symbol = next;
					if (symbol == Scatter || symbol == Bonus) { run = 0; break; }
					if (symbol != next && next != Wild) break;
				}
				if (run >= 3 && pay[symbol][run - 1] > 0)
					wins.Add(new SlotMachineF0_LineWin { PayLine = line, LineWin = (long)pay[symbol][run - 1] * betMoneyPerLine });
			}
			return wins;
		}

		SlotMachineF0_MatrixLineWins Evaluate(List<List<int>> matrix)
		{
			List<SlotMachineF0_LineWin> wins = LineWins(matrix, this.lines, this.pay, this.betLineCount, this.betMoneyPerLine);
			return new SlotMachineF0_MatrixLineWins { Matrix = matrix, LineWins = wins, TotalWin = wins.Sum(w => w.LineWin) };
		}

		static int Reels(List<List<int>> matrix, int symbol)
		{
			return matrix.Count(reel => reel.Contains(symbol));
		}

		/// <summary>
		/// The free spins: each one a matrix; while a matrix lands new wilds they stay (sticky) and the spin is
		/// played again in the same group, up to maxRespins.
		/// </summary>
		List<SlotMachineF0_FreeSpin> FreeSpins(int count)
		{
			List<SlotMachineF0_FreeSpin> spins = new List<SlotMachineF0_FreeSpin>();
			int maxRespins = (int)this.Rules["maxRespins"];
			HashSet<int> sticky = new HashSet<int>();
			for (int i = 0; i < count; i++)
			{
				SlotMachineF0_FreeSpin spin = new SlotMachineF0_FreeSpin { MatrixLineWins = new List<SlotMachineF0_MatrixLineWins>() };
				for (int respin = 0; respin <= maxRespins; respin++)
				{
					List<List<int>> matrix = this.Matrix(Wild);
					foreach (int p in sticky) matrix[p / RowCount][p % RowCount] = Wild;
					spin.MatrixLineWins.Add(this.Evaluate(matrix));
					int before = sticky.Count;
					for (int reel = 0; reel < ReelCount; reel++)
						for (int row = 0; row < RowCount; row++)
							if (matrix[reel][row] == Wild) sticky.Add(reel * RowCount + row);
					if (sticky.Count == before) break;
				}
				sticky.Clear();
				spin.TotalWin = spin.MatrixLineWins.Sum(m => m.TotalWin);
				spins.Add(spin);
			}
			return spins;
		}

		void OnSpin(Account account)
		{
			SlotMachineF0_SpinAns msg = new SlotMachineF0_SpinAns {
				GameID = (int)SlotMachineF0_GameID.GID_NORM_SPIN, GirlTouchAt = -1, BonusBigSymbol = -1,
				BonusLongWildAt = new List<int>(), BonusBigSymbolAt = new List<int>(), FreeSpins = new List<SlotMachineF0_FreeSpin>(),
			};
			if (!this.reset || this.TotalBet <= 0 || this.TotalBet > account.Balance)
			{
				msg.ErrorCode = this.reset ? 1 : 2;
				this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
				return;
			}
			account.Balance -= this.TotalBet;

			bool deck = this.Deck.Count >= ReelCount * RowCount;
			List<List<int>> matrix = this.Matrix(Scatter);
			int scatters = Reels(matrix, Scatter);
			if (scatters < 3 && !deck && this.random.NextDouble() * 100 <= (double)this.Rules["eventPercent"] && this.random.NextDouble() * 100 <= (double)this.Rules["eventSuccessPercent"])
			{
				msg.GameID = 1 + this.random.Next(2);
				if (msg.GameID == (int)SlotMachineF0_GameID.GID_BONUS_LONG_WILDS)
				{
					// Long wild: one reel all wilds.
					msg.GirlTouchAt = this.random.Next(ReelCount);
					msg.BonusLongWildAt.Add(msg.GirlTouchAt);
					for (int row = 0; row < RowCount; row++) matrix[msg.GirlTouchAt][row] = Wild;
				}
				else
				{
					// Big symbol: reels 2 to 4 show one symbol of 0..3.
					msg.GirlTouchAt = 2 + this.random.Next(2);
					msg.BonusBigSymbol = this.random.Next(4);
					for (int reel = 2; reel < ReelCount; reel++)
					{
						msg.BonusBigSymbolAt.Add(reel);
						for (int row = 0; row < RowCount; row++) matrix[reel][row] = msg.BonusBigSymbol;
					}
				}
			}

			msg.NormSpin = this.Evaluate(matrix);
			long win = msg.NormSpin.TotalWin;
			if (scatters >= 3)
			{
				int n = Math.Min(scatters, 5);
				int[] rule = this.Rules["freeSpins"][n.ToString()].ToObject<int[]>();
				msg.GameID = (int)SlotMachineF0_GameID.GID_FREE_SPIN_3 + n - 3;
				msg.FreeSpinMultiplier = rule[1];
				msg.FreeSpins = this.FreeSpins(rule[0]);
				win += msg.FreeSpins.Sum(s => s.TotalWin) * msg.FreeSpinMultiplier;
			}
			account.Balance += win;

			int[] levels = this.Rules["winLevelX"].ToObject<int[]>();
			for (int i = levels.Length - 1; i >= 0; i--)
				if (win >= this.TotalBet * levels[i]) { msg.WinLevel = i + 1; break; }
			msg.ErrorCode = 0;
			msg.MoneyAfterSpin = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
			this.OnPaidSpin(account, this.TotalBet);
			this.OnWin(account, this.TotalBet, win);
		}
	}
}
