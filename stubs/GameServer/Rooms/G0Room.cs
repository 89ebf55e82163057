// Stand-in for the game server: a G0 room (line slot with a wild, free spins with a multiplier and the pick
// bonus game of its variant: G001 one board of 15 tiles and 7 picks, one strike ends it; G002 one board of 20
// tiles and 12 picks, three strikes end it), answering reset, betting, spin and bonus-game picks by the G0 rules.
// Tables: Resources/Games/G0/SlotLogic.json (kind 10 the wild, 11 the scatter, 12 the bonus).
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineG0;

namespace StandIn.Rooms
{
	public class G0Room : LineSlotRoom
	{
		const int Wild = 10, Scatter = 11, Bonus = 12;

		/// <summary>A pick's weights: strike, jackpot, then payouts 1-4 and multipliers 1-4 (times the total bet / added).</summary>
		class Stage
		{
			public int Strike, Jackpot;
			public int[] Payout, Multiplier;
		}

		static readonly int[] Odds = { 250, 325, 275, 150 };
		static readonly int[] None = { 0, 0, 0, 0 };
		static readonly int[] Even = { 100, 100, 100, 100 };

		static Stage S(int strike, int jackpot, bool payout, bool multiplier)
		{
			return new Stage { Strike = strike, Jackpot = jackpot, Payout = payout ? Odds : None, Multiplier = multiplier ? Odds : None };
		}

		readonly List<Stage> stages;
		readonly Stage reveal = new Stage { Payout = Even, Multiplier = Even };
		readonly int tiles;
		readonly int strikeoutCount;
		SlotMachineG0State state = SlotMachineG0State.SMG0S_Undefined;
		int freeSpinMultiplier;
		int bonusGameStage;
		long bonusGameAccLoot;
		int bonusGameAccMultiplier = 1;
		int bonusGameAccStrikes;
		List<SlotMachineG0_BonusItem> board = new List<SlotMachineG0_BonusItem>();

		public G0Room(Room room) : base(room, "G0")
		{
			if (room.CategoryId % 100 == 2)
			{
				this.tiles = 20;
				this.strikeoutCount = 3;
				this.stages = new List<Stage> { S(0, 0, true, false), S(100, 0, true, true), S(100, 0, true, true), S(200, 0, true, true), S(200, 0, true, true),
					S(200, 0, true, true), S(200, 0, true, true), S(500, 0, true, true), S(500, 500, false, false), S(500, 500, false, false),
					S(500, 500, false, false), S(0, 1000, false, false) };
			}
			else
			{
				this.tiles = 15;
				this.strikeoutCount = 1;
				this.stages = new List<Stage> { S(0, 0, true, false), S(100, 0, true, true), S(100, 0, true, true), S(200, 0, true, true),
					S(200, 0, true, true), S(200, 0, true, true), S(500, 500, false, false) };
			}
		}

		protected override GameAdlGroupID Group { get { return GameAdlGroupID.GAGID_SlotMachineG0; } }

		int Jackpot { get { return (int)this.Tables.Data["bonusJackpot"]; } }

		bool FreeSpinState
		{
			get { return this.state == SlotMachineG0State.SMG0S_FreeSpinStart || this.state == SlotMachineG0State.SMG0S_FreeSpin; }
		}

		protected override void OnMachine(Account account, RoomFrame frame)
		{
			switch ((TAGID)frame.Tag)
			{
				case TAGID.TAGID_ResetReq: this.OnReset(account); break;
				case TAGID.TAGID_Betting: this.OnBetting((int)frame.Long(), (int)frame.Long()); break;
				case TAGID.TAGID_SpinReq: this.OnSpin(account); break;
				case TAGID.TAGID_BonusGameReq: this.OnBonusGame(account, frame.Struct<SlotMachineG0_BonusGameReq>()); break;
			}
		}

		void OnReset(Account account)
		{
			this.Reset();
			this.freeSpinMultiplier = 0;
			this.state = SlotMachineG0State.SMG0S_Reset;

			this.Send(account, this.Group, (uint)TAGID.TAGID_ResetAns, new SlotMachineG0_ResetAns {
				ErrorCode = 0,
				State = (int)this.state,
				Money = account.Balance,
				BetMoneyPerLine = this.BetMoneyPerLine,
				BetLineCount = this.BetLineCount,
				MaxBetLineCount = this.Tables.MaxBetLineCount,
				BetMoneyTable = this.Tables.BetMoneyTable,
				WinLevelTable = this.Tables.WinLevels().Select(w => new SlotMachineG0_WinLevelInfo { X = (int)w[0], Money = w[1] }).ToList(),
				ReelTables = this.ReelTables,
				PayTable = this.Tables.PayTable,
				StrikeoutCount = this.strikeoutCount,
			});
		}

		void OnBetting(int betMoneyPerLine, int betLineCount)
		{
			if (this.state != SlotMachineG0State.SMG0S_Reset && this.state != SlotMachineG0State.SMG0S_Betting && this.state != SlotMachineG0State.SMG0S_Spin &&
				this.state != SlotMachineG0State.SMG0S_FreeSpinResult && this.state != SlotMachineG0State.SMG0S_BonusGameResult) return;
			if (!this.Tables.BetMoneyTable.Contains(betMoneyPerLine) || betLineCount < 1 || betLineCount > this.Tables.MaxBetLineCount) return;
			this.BetMoneyPerLine = betMoneyPerLine;
			this.BetLineCount = betLineCount;
			this.state = SlotMachineG0State.SMG0S_Betting;
		}

		/// <summary>Pay per line bet of the lines made: a run from the left, the wild standing in for line symbols.</summary>
		protected override long LinePay(LineSlotTables.Result result)
		{
			int[,] view = result.View;
			long pay = 0;
			for (int line = 0; line < Math.Min(this.BetLineCount, this.Tables.Lines.Count); line++)
			{
				int card = -1, count = 0;
				for (int reel = 0; reel < this.Tables.ReelCount; reel++)
				{
					int kind = view[this.Tables.Lines[line][reel], reel];
					if (kind == Scatter || kind == Bonus || (kind != Wild && card >= 0 && kind != card)) break;
					if (kind != Wild && card < 0) card = kind;
					count++;
				}
				if (count == 0) continue;
				List<int> rewards = this.Tables.PayTable[card < 0 ? Wild : card];
				if (count - 1 < rewards.Count) pay += rewards[count - 1];
			}
			return pay;
		}

		void OnSpin(Account account)
		{
			SlotMachineG0_SpinAns msg = new SlotMachineG0_SpinAns();
			bool freeSpin = this.FreeSpinState;
			msg.ErrorCode = Charge(account, this.ReelTables != null && this.state != SlotMachineG0State.SMG0S_Undefined && this.state != SlotMachineG0State.SMG0S_BonusGameStart,
				freeSpin, this.TotalBet);
			if (msg.ErrorCode != 0)
			{
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID.TAGID_SpinAns, msg);
				return;
			}
			if (!freeSpin) this.state = SlotMachineG0State.SMG0S_Spin;

			int table;
			List<int> stops;
			msg.MoneyBeforeSpin = account.Balance;
			LineSlotTables.Result view = this.Roll(account, freeSpin, out table, out stops);
			int scatters = view.View.Cast<int>().Count(k => k == Scatter);
			int bonuses = view.View.Cast<int>().Count(k => k == Bonus);

			int freeSpins = this.Tables.SpecialReward(Scatter, scatters);
			int bonusMultiplier = this.Tables.SpecialReward(Bonus, bonuses);
			if (freeSpins > 0)
			{
				if (!freeSpin) this.freeSpinMultiplier = 0;
				int[] multipliers = this.Tables.Data["freeSpinMultiplier"].ToObject<int[]>();
				this.StartFreeSpins(freeSpin, freeSpins);
				this.freeSpinMultiplier += multipliers[Math.Min(scatters, multipliers.Length) - 1];
				this.state = SlotMachineG0State.SMG0S_FreeSpinStart;
			}
			else if (freeSpin)
			{
				this.state = this.FreeSpinsOver(account, this.freeSpinMultiplier) ? SlotMachineG0State.SMG0S_FreeSpinResult : SlotMachineG0State.SMG0S_FreeSpin;
			}
			else if (bonusMultiplier > 0)
			{
				this.bonusGameStage = 0;
				this.bonusGameAccStrikes = 0;
				this.bonusGameAccLoot = this.TotalBet;
				this.bonusGameAccMultiplier = bonusMultiplier;
				this.board = Enumerable.Range(0, this.tiles).Select(i => new SlotMachineG0_BonusItem { Index = i, Type = 0, Reward = 0, Description = "" }).ToList();
				this.state = SlotMachineG0State.SMG0S_BonusGameStart;
			}
			else
			{
				this.state = SlotMachineG0State.SMG0S_Spin;
			}

			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.ReelTableIndex = table;
			msg.ReelIndices = stops;
			msg.FreeSpinCount = this.FreeSpinCount;
			msg.FreeSpinMultiplier = this.freeSpinMultiplier;
			msg.FreeSpinAccLoot = this.FreeSpinAccMoney;
			msg.BonusGameAccLoot = this.bonusGameAccLoot;
			msg.BonusGameAccMultiplier = this.bonusGameAccMultiplier;
			msg.MoneyAfterSpin = account.Balance;
			this.Send(account, this.Group, (uint)TAGID.TAGID_SpinAns, msg);
			if (!freeSpin) this.OnPaidSpin(account, this.TotalBet);
		}

		/// <summary>Draws what a tile holds by a stage's weights.</summary>
		void Draw(Stage stage, SlotMachineG0_BonusItem item)
		{
			int draw = this.Random.Next(stage.Strike + stage.Jackpot + stage.Payout.Sum() + stage.Multiplier.Sum());
			item.Reward = 0;
			if ((draw -= stage.Strike) < 0) { item.Type = (int)BonusType.BONUS_STRIKE; return; }
			if ((draw -= stage.Jackpot) < 0) { item.Type = (int)BonusType.BONUS_JACKPOT; item.Reward = this.Jackpot; return; }
			for (int i = 0; i < 4; i++)
			{
				if ((draw -= stage.Payout[i]) < 0) { item.Type = (int)BonusType.BONUS_PAYOUT; item.Reward = i + 1; return; }
			}
			for (int i = 0; i < 4; i++)
			{
				if ((draw -= stage.Multiplier[i]) < 0) { item.Type = (int)BonusType.BONUS_MULTIPLIER; item.Reward = i + 1; return; }
			}
		}

		void OnBonusGame(Account account, SlotMachineG0_BonusGameReq req)
		{
			SlotMachineG0_BonusGameAns ans = new SlotMachineG0_BonusGameAns();
			int error = this.state != SlotMachineG0State.SMG0S_BonusGameStart ? -1 : req.Index < 0 || req.Index >= this.board.Count ? -2 : 0;
			if (error != 0)
			{
				ans.ErrorCode = error;
				ans.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID.TAGID_BonusGameAns, ans);
				return;
			}

			SlotMachineG0_BonusItem item = this.board[req.Index];
			item.Description = req.Description ?? "";
			// A tile opened only to show a symbol: marked, no answer.
			if (req.Bypass)
			{
				item.Type = (int)BonusType.BONUS_TILE;
				return;
			}

			this.Draw(this.stages[this.bonusGameStage], item);
			bool over = false;
			switch ((BonusType)item.Type)
			{
				case BonusType.BONUS_PAYOUT: this.bonusGameAccLoot += this.TotalBet * item.Reward; break;
				case BonusType.BONUS_MULTIPLIER: this.bonusGameAccMultiplier += item.Reward; break;
				case BonusType.BONUS_JACKPOT: this.bonusGameAccLoot += this.TotalBet * item.Reward; over = true; break;
				case BonusType.BONUS_STRIKE: over = ++this.bonusGameAccStrikes >= this.strikeoutCount; break;
			}
			if (this.bonusGameStage >= this.stages.Count - 1) over = true;

			if (over)
			{
				bool jackpot = this.board.Any(t => t.Type == (int)BonusType.BONUS_JACKPOT);
				List<SlotMachineG0_BonusItem> hidden = this.board.Where(t => t.Type == 0).ToList();
				int jackpotAt = jackpot || hidden.Count == 0 ? -1 : this.Random.Next(hidden.Count);
				for (int i = 0; i < hidden.Count; i++)
				{
					if (i == jackpotAt) { hidden[i].Type = (int)BonusType.BONUS_JACKPOT; hidden[i].Reward = this.Jackpot; }
					else this.Draw(this.reveal, hidden[i]);
				}
				account.Balance += this.bonusGameAccLoot * this.bonusGameAccMultiplier;
				this.state = SlotMachineG0State.SMG0S_BonusGameResult;
			}
			else
			{
				this.bonusGameStage++;
			}

			ans.ErrorCode = 0;
			ans.State = (int)this.state;
			ans.ItemIndex = req.Index;
			ans.ResultItems = this.board;
			ans.BonusGameGroup = 0;
			ans.BonusGameStage = this.bonusGameStage;
			ans.BonusGameAccLoot = this.bonusGameAccLoot;
			ans.BonusGameAccMultiplier = this.bonusGameAccMultiplier;
			ans.BonusGameAccStrikes = this.bonusGameAccStrikes;
			ans.PlayerMoney = account.Balance;
			this.Send(account, this.Group, (uint)TAGID.TAGID_BonusGameAns, ans);
		}
	}

	/// <summary>Registers the G0 room logic.</summary>
	public class G0RoomsModule : IGameServerModule
	{
		public void Register(GameServer server)
		{
			server.RoomHandlers.Register("G0", room => new G0Room(room));
		}
	}
}
