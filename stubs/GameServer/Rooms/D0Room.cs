// Stand-in for the game server: a D0 room (line slot with its own free-spin reel tables and the bonus
// shot), answering reset, betting, spin and bonus-shot requests by the D0 rules.
using System.Collections.Generic;
using System.Linq;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineD0;

namespace StandIn.Rooms
{
	public class D0Room : LineSlotRoom
	{
		List<List<List<int>>> reelTablesFreespin;
		SlotMachineD0State state = SlotMachineD0State.SMD0S_Undefined;
		int bonusShotCount;
		bool bonusShotInFreeSpin;
		int bonusShotMoney = 100;
		int bonusShotMultiple = 100;
		List<SlotMachineD0_BonusItem> bonusShotTable = new List<SlotMachineD0_BonusItem>();
		readonly List<SlotMachineD0_BonusItem> bonusShotSelected = new List<SlotMachineD0_BonusItem>();

		public D0Room(Room room) : base(room, "D0") { }

		protected override GameAdlGroupID Group { get { return GameAdlGroupID.GAGID_SlotMachineD0; } }

		protected override int SeatedState { get { return GameStateSpin; } }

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
			this.Reset();
			this.reelTablesFreespin = this.Tables.ReelTables("reelTablesFreespin");
			this.bonusShotTable = this.Tables.Data["bonusShotTable"].Select(t => new SlotMachineD0_BonusItem {
				Type = (string)t["type"] == "Multiple" ? SlotMachineD0_BonusItem.Content.Multiple : SlotMachineD0_BonusItem.Content.Money,
				Reward = (int?)t["reward"] ?? 0, Min = (int)t["min"], Max = (int)t["max"], Quantization = (int?)t["quantization"] ?? 1,
			}).ToList();
			this.bonusShotSelected.Clear();
			this.bonusShotCount = 0;
			this.state = SlotMachineD0State.SMD0S_Reset;

			this.Send(account, this.Group, (uint)TAGID._ResetAns_Tag, new SlotMachineD0_ResetAns {
				ErrorCode = 0,
				State = (int)this.state,
				Money = account.Balance,
				BetMoneyPerLine = this.BetMoneyPerLine,
				BetLineCount = this.BetLineCount,
				MaxBetLineCount = this.Tables.MaxBetLineCount,
				BetMoneyTable = this.Tables.BetMoneyTable,
				WinLevelTable = this.Tables.WinLevels().Select(w => new SlotMachineD0_WinLevelInfo { X = (int)w[0], Money = w[1] }).ToList(),
				ReelTables = this.ReelTables,
				ReelTablesFreespin = this.reelTablesFreespin,
				PayTable = this.Tables.PayTable,
			});
		}

		void OnBetting(Account account, int betMoneyPerLine, int betLineCount)
		{
			if (this.state != SlotMachineD0State.SMD0S_Reset && this.state != SlotMachineD0State.SMD0S_Betting && this.state != SlotMachineD0State.SMD0S_Spin) return;
			if (this.Bet(account, betMoneyPerLine, betLineCount)) this.state = SlotMachineD0State.SMD0S_Betting;
		}

		void OnSpin(Account account)
		{
			SlotMachineD0_SpinAns msg = new SlotMachineD0_SpinAns();
			bool freeSpin = this.state == SlotMachineD0State.SMD0S_FreeSpin;
			msg.ErrorCode = Charge(account, this.ReelTables != null && (this.state == SlotMachineD0State.SMD0S_Reset || this.state == SlotMachineD0State.SMD0S_Betting ||
				this.state == SlotMachineD0State.SMD0S_Spin || freeSpin), freeSpin, this.TotalBet);
			if (msg.ErrorCode != 0)
			{
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
				return;
			}
			if (!freeSpin) this.state = SlotMachineD0State.SMD0S_Spin;

			int table;
			List<int> stops;
			msg.MoneyBeforeSpin = account.Balance;
			LineSlotTables.Result result = this.Roll(account, freeSpin, out table, out stops, freeSpin ? this.reelTablesFreespin : this.ReelTables);
			// The spin's money (SpinAccMoney) starts with a paid spin's line win too.
			if (!freeSpin) this.FreeSpinAccMoney = result.LinePay * this.BetMoneyPerLine;

			int scatterReward = this.Tables.SpecialReward(LineSlotTables.Scatter, result.Scatters);
			int bonusReward = this.Tables.SpecialReward(LineSlotTables.Bonus, result.Bonuses);
			if (scatterReward > 0)
			{
				this.StartFreeSpins(freeSpin, scatterReward);
				this.state = SlotMachineD0State.SMD0S_FreeSpin;
			}
			else if (bonusReward > 0)
			{
				this.bonusShotTable = this.Draw(this.bonusShotTable, x => { x.Index = -1; x.Reward = this.Reward(x.Min, x.Max, x.Quantization); });
				this.bonusShotSelected.Clear();
				this.bonusShotInFreeSpin = freeSpin;
				this.bonusShotMoney = 100;
				this.bonusShotMultiple = 100;
				this.bonusShotCount = bonusReward;
				this.state = SlotMachineD0State.SMD0S_BonusShot;
			}
			else if (freeSpin && this.FreeSpinsOver(account))
			{
				this.state = SlotMachineD0State.SMD0S_Spin;
			}

			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.ReelTableIndex = table;
			msg.IsFreespinReelTable = freeSpin;
			msg.ReelIndices = stops;
			msg.FreeSpinCount = this.FreeSpinCount;
			msg.SpinAccMoney = this.FreeSpinAccMoney;
			msg.MoneyAfterSpin = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
			if (!freeSpin) this.OnPaidSpin(account, this.TotalBet);
		}

		/// <summary>A pick adds its reward to the money or the multiple (hundredths, from 100), as the panel sums them.</summary>
		void Take(SlotMachineD0_BonusItem item)
		{
			this.bonusShotSelected.Add(item);
			if (item.Type == SlotMachineD0_BonusItem.Content.Money) this.bonusShotMoney += item.Reward;
			else if (item.Type == SlotMachineD0_BonusItem.Content.Multiple) this.bonusShotMultiple += item.Reward;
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
				// The panel's total (SlotBonusShot.UpdateReward): the bet times the money, times the whole multiple. After a
				// paid spin it is paid at once; in free spins it is free-spin money, paid when they are over, and the free
				// spins left go on (with no reward to show now).
				long reward = this.TotalBet * this.bonusShotMoney / 100 * (this.bonusShotMultiple / 100);
				if (!this.bonusShotInFreeSpin) account.Balance += reward;
				this.FreeSpinAccMoney += reward;
				this.bonusShotMultiple = 100;
				this.bonusShotMoney = 100;
				this.state = !this.bonusShotInFreeSpin || this.FreeSpinsOver(account) ? SlotMachineD0State.SMD0S_Spin : SlotMachineD0State.SMD0S_FreeSpin;
			}
			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.SelectedItem = item;
			msg.ResultItems = this.bonusShotCount <= 0 ? this.bonusShotTable : new List<SlotMachineD0_BonusItem>();
			msg.BonusShotCount = this.bonusShotCount;
			msg.BonusShotReward = this.state == SlotMachineD0State.SMD0S_FreeSpin ? 0 : this.FreeSpinAccMoney;
			msg.PlayerMoney = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._BonusShotAns_Tag, msg);
		}
	}
}
