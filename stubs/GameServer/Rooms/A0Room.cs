// Stand-in for the game server: an A0 room (line slot with free spins, the free-spin bonus shot and the
// staged bonus game), answering reset, betting, spin, bonus-shot and bonus-game requests by the A0 rules.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineA0;
using Newtonsoft.Json.Linq;

namespace StandIn.Rooms
{
	public class A0Room : LineSlotRoom
	{
		SlotMachineA0State state = SlotMachineA0State.SMA0S_Undefined;
		int bonusShotCount;
		long bonusShotMoney;
		int bonusShotMultiple = 100;
		List<SlotMachineA0_BonusItem> bonusShotTable = new List<SlotMachineA0_BonusItem>();
		List<SlotMachineA0_BonusItem> bonusShotSelected = new List<SlotMachineA0_BonusItem>();
		List<List<SlotMachineA0_BonusItem>> bonusGameTable = new List<List<SlotMachineA0_BonusItem>>();
		int bonusGameStage;
		long bonusGameAccMoney;
		int bonusGameAccMultiple = 100;
		long finalRewardMoney;

		/// <summary>SlotLogic.BonusType: Money, Multiple, Spin, None.</summary>
		const int Money = 0, Multiple = 1, Spin = 2, None = 3;

		public A0Room(Room room) : base(room, "A0") { }

		protected override GameAdlGroupID Group { get { return GameAdlGroupID.GAGID_SlotMachineA0; } }

		bool FreeSpinState
		{
			get { return this.state == SlotMachineA0State.SMA0S_FreeSpinStart || this.state == SlotMachineA0State.SMA0S_FreeSpin || this.state == SlotMachineA0State.SMA0S_FreeSpinBonusShotStart; }
		}

		static SlotMachineA0_BonusItem Item(JToken t)
		{
			return new SlotMachineA0_BonusItem {
				Type = (int)Enum.Parse(typeof(A0BonusType), (string)t["type"]),
				Reward = (int?)t["reward"] ?? 0,
				Min = (int)t["min"], Max = (int)t["max"], Quantization = (int?)t["quantization"] ?? 1,
			};
		}

		enum A0BonusType { Money, Multiple, Spin, None }

		/// <summary>Draws each item's reward in [Min, Max] in steps of Quantization and shuffles the items.</summary>
		List<SlotMachineA0_BonusItem> Draw(List<SlotMachineA0_BonusItem> items)
		{
			return this.Draw(items, x => { x.Index = -1; x.Reward = this.Reward(x.Min, x.Max, x.Quantization); });
		}

		protected override void OnMachine(Account account, RoomFrame frame)
		{
			switch ((TAGID)frame.Tag)
			{
				case TAGID._ResetReq_Tag: this.OnReset(account); break;
				case TAGID._BettingNtf_Tag: this.OnBetting(account, (int)frame.Long(), (int)frame.Long()); break;
				case TAGID._SpinReq_Tag: this.OnSpin(account); break;
				case TAGID._BonusShotReq_Tag: this.OnBonusShot(account, (int)frame.Long(-1)); break;
				case TAGID._BonusGameReq_Tag: this.OnBonusGame(account, (int)frame.Long(-1)); break;
			}
		}

		void OnReset(Account account)
		{
			this.Reset();
			this.bonusShotTable = this.Tables.Data["bonusShotTable"].Select(Item).ToList();
			this.bonusGameTable = this.Tables.Data["bonusGameTable"].Select(s => s["items"].Select(Item).ToList()).ToList();
			this.bonusShotSelected.Clear();
			this.bonusShotCount = 0;
			this.bonusGameStage = 0;
			this.state = SlotMachineA0State.SMA0S_Reset;

			this.Send(account, this.Group, (uint)TAGID._ResetAns_Tag, new SlotMachineA0_ResetAns {
				ErrorCode = 0,
				State = (int)this.state,
				Money = account.Balance,
				BetMoneyPerLine = this.BetMoneyPerLine,
				BetLineCount = this.BetLineCount,
				MaxBetLineCount = this.Tables.MaxBetLineCount,
				BetMoneyTable = this.Tables.BetMoneyTable,
				WinLevelTable = this.Tables.WinLevelsA0(),
				ReelTables = this.ReelTables,
				PayTable = this.Tables.PayTable,
			});
		}

		void OnBetting(Account account, int betMoneyPerLine, int betLineCount)
		{
			if (this.state != SlotMachineA0State.SMA0S_Reset && this.state != SlotMachineA0State.SMA0S_Betting && this.state != SlotMachineA0State.SMA0S_Spin &&
				this.state != SlotMachineA0State.SMA0S_FreeSpinResult && this.state != SlotMachineA0State.SMA0S_BonusGameResult) return;
			if (this.Bet(account, betMoneyPerLine, betLineCount)) this.state = SlotMachineA0State.SMA0S_Betting;
		}

		void OnSpin(Account account)
		{
			SlotMachineA0_SpinAns msg = new SlotMachineA0_SpinAns();
			bool freeSpin = this.FreeSpinState;
			msg.ErrorCode = Charge(account, this.ReelTables != null && this.state != SlotMachineA0State.SMA0S_Undefined &&
				this.state != SlotMachineA0State.SMA0S_FreeSpinBonusShotStart && this.state != SlotMachineA0State.SMA0S_BonusGameStart, freeSpin, this.TotalBet);
			if (msg.ErrorCode != 0)
			{
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
				return;
			}
			if (!freeSpin) this.state = SlotMachineA0State.SMA0S_Spin;

			int table;
			List<int> stops;
			msg.MoneyBeforeSpin = account.Balance;
			LineSlotTables.Result result = this.Roll(account, freeSpin, out table, out stops);

			int scatterReward = this.Tables.SpecialReward(LineSlotTables.Scatter, result.Scatters);
			int bonusReward = this.Tables.SpecialReward(LineSlotTables.Bonus, result.Bonuses);
			if (scatterReward > 0)
			{
				this.StartFreeSpins(freeSpin, scatterReward);
				this.state = SlotMachineA0State.SMA0S_FreeSpinStart;
			}
			else if (bonusReward > 0)
			{
				if (freeSpin)
				{
					this.bonusShotTable = this.Draw(this.bonusShotTable);
					this.bonusShotSelected.Clear();
					this.bonusShotMoney = 0;
					this.bonusShotMultiple = 100;
					this.bonusShotCount = bonusReward;
					this.state = SlotMachineA0State.SMA0S_FreeSpinBonusShotStart;
				}
				else
				{
					int[] multiples = this.Tables.Data["bonusGameMultiple"].ToObject<int[]>();
					this.bonusGameStage = 0;
					this.bonusGameAccMoney = this.TotalBet;
					this.bonusGameAccMultiple = multiples[Math.Min(result.Bonuses, multiples.Length) - 1];
					this.state = SlotMachineA0State.SMA0S_BonusGameStart;
				}
			}
			else if (freeSpin)
			{
				this.state = this.FreeSpinsOver(account) ? SlotMachineA0State.SMA0S_FreeSpinResult : SlotMachineA0State.SMA0S_FreeSpin;
			}
			else
			{
				this.state = SlotMachineA0State.SMA0S_Spin;
			}

			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.ReelTableIndex = table;
			msg.ReelIndices = stops;
			msg.FreeSpinCount = this.FreeSpinCount;
			msg.FreeSpinAccMoney = this.FreeSpinAccMoney;
			msg.MoneyAfterSpin = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
			if (!freeSpin) this.OnPaidSpin(account, this.TotalBet);
		}

		void OnBonusShot(Account account, int index)
		{
			SlotMachineA0_BonusShotAns msg = new SlotMachineA0_BonusShotAns();
			if (this.state != SlotMachineA0State.SMA0S_FreeSpinBonusShotStart) msg.ErrorCode = -1;
			else if (index < 0 || index >= this.bonusShotTable.Count) msg.ErrorCode = -2;
			else if (this.bonusShotSelected.Any(x => x.Index == index)) msg.ErrorCode = -3;
			if (msg.ErrorCode != 0)
			{
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._BonusShotAns_Tag, msg);
				return;
			}

			SlotMachineA0_BonusItem item = this.bonusShotTable[index];
			item.Index = index;
			this.bonusShotSelected.Add(item);
			switch ((int)item.Type)
			{
				case Money: this.bonusShotMoney += (long)(this.TotalBet * (item.Reward / 100.0)); break;
				case Multiple: this.bonusShotMultiple = (int)(this.bonusShotMultiple / 100.0 * item.Reward); break;
				case Spin: this.FreeSpinCount += (int)item.Reward; break;
			}
			this.bonusShotCount--;
			if (this.bonusShotCount <= 0)
			{
				msg.BonusShotReward = (long)(this.bonusShotMoney * (this.bonusShotMultiple / 100.0));
				this.FreeSpinAccMoney += msg.BonusShotReward;
				this.bonusShotMultiple = 100;
				this.bonusShotMoney = 0;
				this.state = this.FreeSpinsOver(account) ? SlotMachineA0State.SMA0S_FreeSpinResult : SlotMachineA0State.SMA0S_FreeSpin;
			}
			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.SelectedItem = item;
			msg.ResultItems = this.bonusShotCount <= 0 ? this.bonusShotTable : new List<SlotMachineA0_BonusItem>();
			msg.BonusShotCount = this.bonusShotCount;
			msg.FreeSpinCount = this.FreeSpinCount;
			msg.FreeSpinAccMoney = this.FreeSpinAccMoney;
			msg.PlayerMoney = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._BonusShotAns_Tag, msg);
		}

		void OnBonusGame(Account account, int index)
		{
			SlotMachineA0_BonusGameAns msg = new SlotMachineA0_BonusGameAns();
			int stages = this.bonusGameTable.Count;
			if (this.state != SlotMachineA0State.SMA0S_BonusGameStart) msg.ErrorCode = -1;
			else if (index < 0) msg.ErrorCode = -2;
			else if (this.bonusGameStage >= stages || index >= this.bonusGameTable[this.bonusGameStage].Count) msg.ErrorCode = -3;
			if (msg.ErrorCode != 0)
			{
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._BonusGameAns_Tag, msg);
				return;
			}

			List<SlotMachineA0_BonusItem> items = this.Draw(this.bonusGameTable[this.bonusGameStage]);
			this.bonusGameTable[this.bonusGameStage] = items;
			if (this.bonusGameStage == stages - 2)
			{
				this.finalRewardMoney = this.TotalBet * this.Random.Next((int)this.Tables.Data["bonusGameFinalRewardMin"], (int)this.Tables.Data["bonusGameFinalRewardMax"] + 1);
			}
			SlotMachineA0_BonusItem item = items[index];
			if (this.bonusGameStage == stages - 1)
			{
				account.Balance += (long)(this.bonusGameAccMoney * (this.bonusGameAccMultiple / 100.0));
				account.Balance += (long)(this.finalRewardMoney * (item.Reward / 100.0));
				this.state = SlotMachineA0State.SMA0S_BonusGameResult;
			}
			else if (item.Type == None)
			{
				if (item.Reward == 0)
				{
					account.Balance += (long)(this.bonusGameAccMoney * (this.bonusGameAccMultiple / 100.0));
					this.state = SlotMachineA0State.SMA0S_BonusGameResult;
				}
			}
			else if (item.Type == Money)
			{
				this.bonusGameAccMoney += (long)(this.TotalBet * (item.Reward / 100.0));
			}
			else if (item.Type == Multiple)
			{
				this.bonusGameAccMultiple += (int)item.Reward;
			}
			this.bonusGameStage++;

			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.ItemIndex = index;
			msg.ResultItems = items;
			msg.BonusGameStage = this.bonusGameStage;
			msg.BonusGameAccMoney = this.bonusGameAccMoney;
			msg.BonusGameAccMultiple = this.bonusGameAccMultiple;
			msg.BonusGameFinalRewardMoney = this.finalRewardMoney;
			msg.PlayerMoney = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._BonusGameAns_Tag, msg);
		}
	}
}
