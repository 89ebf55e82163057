// Stand-in for the game server: an H0 room (a multiplier column and three reels on one pay line), answering
// reset, betting and spin requests by the rules of the machine's local helpers (SlotMachine.SetLocalMatirx,
// LocalResultLineWin, SlotInfo.GetSymbolRandom/CheckWinLevel): three sevens on the line start the free spins,
// on the free-spin reels two equal weapons pay times the middle reel's multiplier and a penguin adds a spin.
// Tables come from the machine's data file, Resources/Games/H0/SlotInfo.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineH0;
using Newtonsoft.Json.Linq;

namespace StandIn.Rooms
{
	public class H0Room : SlotRoom
	{
		/// <summary>Reel types (H0 ReelType) and symbols (H0 KindOfSymbol, KindOfFreeSymbol).</summary>
		public const int Multiple = 0, Normal = 1, FreeSpin = 2;
		public const int None = 0, Cherry = 1, Bar1 = 2, Bar2 = 3, Bar3 = 4, Seven = 5, Wild = 6, Penguin = 8;
		public const int Reels = 3, Rows = 4, Line = 2;

		readonly JObject data = JObject.Parse(File.ReadAllText(Path.Combine(UnityEngine.Resources.RootPath, "Games", "H0", "SlotInfo.json")));
		readonly Random random = new Random();
		readonly List<float[]> reelProb;
		readonly List<int[]> pay;
		readonly int[] anyBarPay;
		readonly List<int> betTable;
		readonly int lineCount;
		bool reset;
		int betMoneyPerLine;
		int betLineCount;

		public H0Room(Room room) : base(room)
		{
			this.reelProb = this.data["reelProb"].Select(p => p["prob"].ToObject<float[]>()).ToList();
			this.pay = this.data["payInfo"].Select(p => p["rewards"].ToObject<int[]>()).ToList();
			this.anyBarPay = this.data["anyBarPayInfo"]["rewards"].ToObject<int[]>();
			this.betTable = this.data["bettingMoney"].ToObject<List<int>>();
			this.lineCount = this.data["lineRule"].Count();
		}

		protected override GameAdlGroupID Group { get { return GameAdlGroupID.GAGID_SlotMachineH0; } }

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
			this.betLineCount = this.lineCount;
			this.Send(account, this.Group, (uint)TAGID._ResetAns_Tag, new SlotMachineH0_ResetAns {
				ErrorCode = (int)ErrorCode.EC_OK,
				Money = account.Balance,
				BetMoneyPerLine = this.betMoneyPerLine,
				BetLineCount = this.betLineCount,
				MaxBetLineCount = this.lineCount,
				BetMoneyTable = this.betTable,
			});
		}

		void OnBetting(Account account, int betMoneyPerLine, int betLineCount)
		{
			long total = (long)betMoneyPerLine * betLineCount;
			if (!this.reset || total <= 0 || total > account.Balance || !this.betTable.Contains(betMoneyPerLine) || betLineCount > this.lineCount) return;
			this.betMoneyPerLine = betMoneyPerLine;
			this.betLineCount = betLineCount;
		}

		/// <summary>SlotInfo.GetSymbolRandom: free-spin reels draw in half the weight, the middle one only multipliers.</summary>
		int Draw(int type, bool freeMultiple)
		{
			float[] probs = this.reelProb[type];
			float max = probs.Sum();
			float sum = 0f;
			if (type == FreeSpin)
			{
				double r = this.random.NextDouble() * max / 2;
				for (int i = 0; i < probs.Length; i++)
				{
					bool multiple = i >= 5 && i <= 7;
					if (multiple != freeMultiple) continue;
					sum += probs[i];
					if (r <= sum) return i;
				}
				return 0;
			}
			double n = this.random.NextDouble() * max;
			for (int i = 0; i < probs.Length; i++)
			{
				sum += probs[i];
				if (n <= sum) return i;
			}
			return 0;
		}

		/// <summary>SlotMachine.SetLocalMatirx: [reel][row], symbols on alternate rows (rows 0 and 2 on free spins); the test deck gives the line.</summary>
		List<List<int>> Matrix(int type)
		{
			List<List<int>> matrix = new List<List<int>>();
			bool deck = this.Deck.Count >= Reels;
			for (int reel = 1; reel <= Reels; reel++)
			{
				int r = type == FreeSpin ? 0 : this.random.Next(2);
				List<int> rows = new List<int>();
				for (int row = 0; row < Rows; row++) rows.Add((row + r) % 2 == 0 ? this.Draw(type, reel == 2) : 0);
				if (deck) rows[Line] = this.Deck.Dequeue();
				matrix.Add(rows);
			}
			return matrix;
		}

		/// <summary>
		/// SlotMachine.LocalResultLineWin on row 2: wilds count for the first other symbol, cherries pay by their
		/// count, mixed bars pay the any-bar table, three of a kind their own; times the multiplier index + 1.
		/// Lights run last reel first.
		/// </summary>
		public static SlotMachineH0_LineWin LineWin(List<List<int>> matrix, int multiIndex, List<int[]> pay, int[] anyBarPay, int betMoneyPerLine, out bool sevens)
		{
			SlotMachineH0_LineWin lineWin = new SlotMachineH0_LineWin();
			int[] lit = new int[Reels];
			bool ranked = false, anyBar = false;
			int start = None, win = 0, cherries = 0;
			for (int reel = 0; reel < Reels; reel++)
			{
				int kind = matrix[reel][Line];
				if (kind == None) continue;
				if (start == None && kind != Wild) start = kind;
				if (kind == Cherry) { ranked = true; lit[reel] = kind; cherries++; }
				else if (kind == Wild) win++;
				else if (start == kind) win++;
				else if ((start == Bar1 || start == Bar2 || start == Bar3) && (kind == Bar1 || kind == Bar2 || kind == Bar3)) { win++; anyBar = true; }
			}
			sevens = false;
			if (win == 3)
			{
				sevens = matrix[0][Line] == Seven;
				ranked = true;
				for (int reel = 0; reel < Reels; reel++) lit[reel] = matrix[reel][Line];
			}
			if (!ranked) return lineWin;
			if (anyBar) lineWin.Win = (long)anyBarPay[win - 1] * betMoneyPerLine;
			else if (cherries > 0) lineWin.Win = (long)pay[Cherry][cherries - 1] * betMoneyPerLine;
			else lineWin.Win = (long)pay[start][win - 1] * betMoneyPerLine;
			lineWin.Win *= multiIndex + 1;
			lineWin.Lights = new List<bool>();
			for (int reel = Reels - 1; reel >= 0; reel--) lineWin.Lights.Add(lit[reel] != 0);
			return lineWin;
		}

		/// <summary>A free spin: equal weapons on reels 1 and 3 pay freePay times the middle multiplier; each penguin adds a spin.</summary>
		SlotMachineH0_FreeSpin Free()
		{
			List<List<int>> matrix = this.Matrix(FreeSpin);
			int left = matrix[0][Line], middle = matrix[1][Line], right = matrix[2][Line];
			SlotMachineH0_LineWin lineWin = new SlotMachineH0_LineWin();
			JToken multipliers = this.Rules["freeMultiplier"];
			if (left == right && left >= 1 && left <= 4 && multipliers[middle.ToString()] != null)
			{
				lineWin.Win = (long)(int)this.Rules["freePay"][left] * this.betMoneyPerLine * (int)multipliers[middle.ToString()];
				lineWin.Lights = new List<bool> { true, true, true };
			}
			return new SlotMachineH0_FreeSpin {
				MatrixLineWin = new SlotMachineH0_MatrixLineWin { Matrix = matrix, LineWin = lineWin },
				AdditionalNumber = (left == Penguin ? 1 : 0) + (right == Penguin ? 1 : 0),
			};
		}

		int WinLevel(long win)
		{
			int[] levels = this.data["winLevelValues"].ToObject<int[]>();
			for (int i = levels.Length - 1; i >= 0; i--) if (win >= levels[i]) return i;
			return 0;
		}

		void OnSpin(Account account)
		{
			SlotMachineH0_SpinAns msg = new SlotMachineH0_SpinAns { FreeSpins = new List<SlotMachineH0_FreeSpin>() };
			if (!this.reset || this.TotalBet <= 0 || this.TotalBet > account.Balance)
			{
				msg.ErrorCode = (int)ErrorCode.EC_NOT_ENOUGH_MONEY;
				this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
				return;
			}
			account.Balance -= this.TotalBet;

			bool sevens;
			int multiIndex = this.Draw(Multiple, false);
			List<List<int>> matrix = this.Matrix(Normal);
			SlotMachineH0_LineWin lineWin = LineWin(matrix, multiIndex, this.pay, this.anyBarPay, this.betMoneyPerLine, out sevens);
			msg.PaidSpin = new SlotMachineH0_PaidSpin { MultiplierIndex = multiIndex, MatrixLineWin = new SlotMachineH0_MatrixLineWin { Matrix = matrix, LineWin = lineWin } };
			msg.GameID = (int)SlotMachineH0_GameID.GID_PAID_SPIN;
			long win = lineWin.Win;
			if (sevens)
			{
				msg.GameID = (int)SlotMachineH0_GameID.GID_FREE_SPIN;
				for (int left = (int)this.Rules["freeSpinCount"]; left > 0; left--)
				{
					SlotMachineH0_FreeSpin spin = this.Free();
					left += spin.AdditionalNumber;
					msg.FreeSpins.Add(spin);
					win += spin.MatrixLineWin.LineWin.Win;
				}
			}
			account.Balance += win;
			msg.ErrorCode = (int)ErrorCode.EC_OK;
			msg.WinLevel = this.WinLevel(win);
			msg.MoneyAfterSpin = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
			this.OnPaidSpin(account, this.TotalBet);
			this.OnWin(account, this.TotalBet, win);
		}
	}
}
