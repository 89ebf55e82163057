// Stand-in for the game server: a D0 room (line slot with its own free-spin reel tables and the bonus
// shot), answering reset, betting, spin and bonus-shot requests by the D0 rules.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineD0;

namespace StandIn.Rooms
{
	public class D0Room : SlotRoom
	{
		readonly LineSlotTables tables = LineSlotTables.Load("D0");
		readonly Random random = new Random();
		List<List<List<int>>> reelTables;
		List<List<List<int>>> reelTablesFreespin;
		SlotMachineD0State state = SlotMachineD0State.SMD0S_Undefined;
		int betMoneyPerLine;
		int betLineCount;
		int freeSpinCount;
		long spinAccMoney;
		int bonusShotCount;
		long bonusShotMoney;
		int bonusShotMultiple = 100;
		List<SlotMachineD0_BonusItem> bonusShotTable = new List<SlotMachineD0_BonusItem>();
		readonly List<SlotMachineD0_BonusItem> bonusShotSelected = new List<SlotMachineD0_BonusItem>();

		public D0Room(Room room) : base(room) { }

		protected override GameAdlGroupID Group { get { return GameAdlGroupID.GAGID_SlotMachineD0; } }

		protected override int SeatedState { get { return GameStateSpin; } }

		long TotalBet { get { return (long)this.betMoneyPerLine * this.betLineCount; } }

		protected override void OnMachine(Account account, RoomFrame frame)
		{
			switch ((TAGID)frame.Tag)
			{
				case TAGID._ResetReq_Tag: this.OnReset(account); break;
				case TAGID._BettingNtf_Tag: this.OnBetting(account, (int)frame.Long(), (int)frame.Long()); break;
				case TAGID._SpinReq_Tag: this.OnSpin(account); break;
				case TAGID._BonusShotReq_Tag: this.OnBonusShot(account, (int)frame.Long(-1)); break;
			}
		}

		void OnReset(Account account)
		{
			this.reelTables = this.tables.ReelTables();
			this.reelTablesFreespin = this.tables.ReelTables("reelTablesFreespin");
			this.bonusShotTable = this.tables.Data["bonusShotTable"].Select(t => new SlotMachineD0_BonusItem {
				Type = (string)t["type"] == "Multiple" ? SlotMachineD0_BonusItem.Content.Multiple : SlotMachineD0_BonusItem.Content.Money,
				Reward = (int?)t["reward"] ?? 0, Min = (int)t["min"], Max = (int)t["max"], Quantization = (int?)t["quantization"] ?? 1,
			}).ToList();
			this.bonusShotSelected.Clear();
			this.betLineCount = this.tables.MaxBetLineCount;
			this.betMoneyPerLine = this.tables.BetMoneyTable[0];
			this.freeSpinCount = 0;
			this.spinAccMoney = 0;
			this.bonusShotCount = 0;
			this.state = SlotMachineD0State.SMD0S_Reset;

			this.Send(account, this.Group, (uint)TAGID._ResetAns_Tag, new SlotMachineD0_ResetAns {
				ErrorCode = 0,
				State = (int)this.state,
				Money = account.Balance,
				BetMoneyPerLine = this.betMoneyPerLine,
				BetLineCount = this.betLineCount,
				MaxBetLineCount = this.tables.MaxBetLineCount,
				BetMoneyTable = this.tables.BetMoneyTable,
				WinLevelTable = this.tables.WinLevels().Select(w => new SlotMachineD0_WinLevelInfo { X = (int)w[0], Money = w[1] }).ToList(),
				ReelTables = this.reelTables,
				ReelTablesFreespin = this.reelTablesFreespin,
				PayTable = this.tables.PayTable,
			});
		}

		void OnBetting(Account account, int betMoneyPerLine, int betLineCount)
		{
			if (this.state != SlotMachineD0State.SMD0S_Reset && this.state != SlotMachineD0State.SMD0S_Betting && this.state != SlotMachineD0State.SMD0S_Spin) return;
			long total = (long)betMoneyPerLine * betLineCount;
			if (total <= 0 || total > account.Balance || !this.tables.BetMoneyTable.Contains(betMoneyPerLine) || betLineCount > this.tables.MaxBetLineCount) return;
			this.betMoneyPerLine = betMoneyPerLine;
			this.betLineCount = betLineCount;
			this.state = SlotMachineD0State.SMD0S_Betting;
		}

		void OnSpin(Account account)
		{
			SlotMachineD0_SpinAns msg = new SlotMachineD0_SpinAns();
			bool freeSpin = this.state == SlotMachineD0State.SMD0S_FreeSpin;
			if (this.reelTables == null || (this.state != SlotMachineD0State.SMD0S_Reset && this.state != SlotMachineD0State.SMD0S_Betting &&
				this.state != SlotMachineD0State.SMD0S_Spin && this.state != SlotMachineD0State.SMD0S_FreeSpin))
			{
				msg.ErrorCode = -1;
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
				return;
			}
			if (!freeSpin && (this.TotalBet <= 0 || this.TotalBet > account.Balance))
			{
				msg.ErrorCode = -2;
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
				return;
			}
			if (!freeSpin)
			{
				this.state = SlotMachineD0State.SMD0S_Spin;
				account.Balance -= this.TotalBet;
			}

			int table;
			List<int> stops = this.tables.Stops(this.reelTables, this.Deck, this.random, out table);
			List<List<List<int>>> shown = freeSpin ? this.reelTablesFreespin : this.reelTables;
			LineSlotTables.Result result = this.tables.Evaluate(shown[table], stops, this.betLineCount);
			long lineWin = result.LinePay * this.betMoneyPerLine;
			msg.MoneyBeforeSpin = account.Balance;

			if (freeSpin)
			{
				this.freeSpinCount--;
				this.spinAccMoney += lineWin;
			}
			else
			{
				account.Balance += lineWin;
				this.spinAccMoney = lineWin;
			}

			int scatterReward = this.tables.SpecialReward(LineSlotTables.Scatter, result.Scatters);
			int bonusReward = this.tables.SpecialReward(LineSlotTables.Bonus, result.Bonuses);
			if (scatterReward > 0)
			{
				if (!freeSpin)
				{
					this.freeSpinCount = 0;
					this.spinAccMoney = 0;
				}
				this.freeSpinCount += scatterReward;
				this.state = SlotMachineD0State.SMD0S_FreeSpin;
			}
			else if (bonusReward > 0)
			{
				foreach (SlotMachineD0_BonusItem item in this.bonusShotTable)
				{
					item.Index = -1;
					item.Reward = item.Min == item.Max ? item.Min : this.random.Next(item.Min, item.Max + 1) / item.Quantization * item.Quantization;
				}
				this.bonusShotTable = this.bonusShotTable.OrderBy(x => this.random.Next()).ToList();
				this.bonusShotSelected.Clear();
				this.bonusShotMoney = 0;
				this.bonusShotMultiple = 100;
				this.bonusShotCount = bonusReward;
				this.state = SlotMachineD0State.SMD0S_BonusShot;
			}
			else if (freeSpin)
			{
				if (this.freeSpinCount <= 0)
				{
					account.Balance += this.spinAccMoney;
					this.state = SlotMachineD0State.SMD0S_Spin;
				}
			}

			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.ReelTableIndex = table;
			msg.IsFreespinReelTable = freeSpin;
			msg.ReelIndices = stops;
			msg.FreeSpinCount = this.freeSpinCount;
			msg.SpinAccMoney = this.spinAccMoney;
			msg.MoneyAfterSpin = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
			if (!freeSpin) this.OnPaidSpin(account, this.TotalBet);
		}

		void Take(SlotMachineD0_BonusItem item)
		{
			this.bonusShotSelected.Add(item);
			if (item.Type == SlotMachineD0_BonusItem.Content.Money) this.bonusShotMoney += (long)(this.TotalBet * (item.Reward / 100.0));
			else if (item.Type == SlotMachineD0_BonusItem.Content.Multiple) this.bonusShotMultiple = (int)(this.bonusShotMultiple / 100.0 * item.Reward);
		}

		/// <summary>A pick by index, or index -1 to pick every remaining shot at once.</summary>
		void OnBonusShot(Account account, int index)
		{
			SlotMachineD0_BonusShotAns msg = new SlotMachineD0_BonusShotAns();
			if (this.state != SlotMachineD0State.SMD0S_BonusShot) msg.ErrorCode = -1;
			else if (index < -1 || index >= this.bonusShotTable.Count) msg.ErrorCode = -2;
			else if (index >= 0 && this.bonusShotSelected.Any(x => x.Index == index)) msg.ErrorCode = -3;
			if (msg.ErrorCode != 0)
			{
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._BonusShotAns_Tag, msg);
				return;
			}

			SlotMachineD0_BonusItem item = null;
			if (index == -1)
			{
				for (int j = 0; j < this.bonusShotTable.Count && this.bonusShotCount > 0; j++)
				{
					if (this.bonusShotSelected.Contains(this.bonusShotTable[j])) continue;
					item = this.bonusShotTable[j];
					item.Index = j;
					this.Take(item);
					this.bonusShotCount--;
				}
				this.bonusShotCount = 0;
			}
			else
			{
				item = this.bonusShotTable[index];
				item.Index = index;
				this.Take(item);
				this.bonusShotCount--;
			}

			if (this.bonusShotCount <= 0)
			{
				this.spinAccMoney += (long)(this.bonusShotMoney * (this.bonusShotMultiple / 100.0));
				account.Balance += this.spinAccMoney;
				this.bonusShotMultiple = 100;
				this.bonusShotMoney = 0;
				this.state = SlotMachineD0State.SMD0S_Spin;
			}
			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.SelectedItem = item;
			msg.ResultItems = this.bonusShotCount <= 0 ? this.bonusShotTable : new List<SlotMachineD0_BonusItem>();
			msg.BonusShotCount = this.bonusShotCount;
			msg.BonusShotReward = this.spinAccMoney;
			msg.PlayerMoney = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._BonusShotAns_Tag, msg);
		}
	}
}
