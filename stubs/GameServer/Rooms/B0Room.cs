// Stand-in for the game server: a B0 room (line slot with free spins, the free-spin bonus shot, the slicing
// bonus game and, every fourth bonus, the special cutting game), answering reset, betting, spin, bonus-shot,
// bonus-game and special-game messages by the B0 tables (Resources/Games/B0/SlotLogic.json).
// Bonus game: the bet plus, for each cut, its combo's money (hundredths of the total bet), times the starting
// multiple plus what each broken combo and the last combo add. Special game: the bet plus the cuts of each gauge
// section at that section's money per cut, times the finish level's multiple.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineB0;
using Newtonsoft.Json.Linq;

namespace StandIn.Rooms
{
	public class B0Room : LineSlotRoom
	{
		SlotMachineB0State state = SlotMachineB0State.SMB0S_Undefined;
		int bonusShotCount;
		long bonusShotMoney;
		int bonusShotMultiple = 100;
		List<SlotMachineB0_BonusItem> bonusShotTable = new List<SlotMachineB0_BonusItem>();
		List<SlotMachineB0_BonusItem> bonusShotSelected = new List<SlotMachineB0_BonusItem>();
		/// <summary>Bonus games so far, 1..4; the fourth is the special game.</summary>
		int numberOfBonusGames;
		int bonusSymbols;
		bool specialGame;
		int bonusGameWave;
		int bonusGameWaves;
		long bonusGameAccMoney;
		int bonusGameAccMultiple;
		/// <summary>Cuts of the running combo already paid.</summary>
		int comboPaid;
		long specialGameCuttingMoney;

		public B0Room(Room room) : base(room, "B0") { }

		protected override GameAdlGroupID Group { get { return GameAdlGroupID.GAGID_SlotMachineB0; } }

		bool FreeSpinState
		{
			get { return this.state == SlotMachineB0State.SMB0S_FreeSpinStart || this.state == SlotMachineB0State.SMB0S_FreeSpin || this.state == SlotMachineB0State.SMB0S_FreeSpinBonusShotStart; }
		}

		/// <summary>The B0 SlotLogic.BonusType names of the data file, numbered as BonusItemTypeEnum.</summary>
		static int ItemType(string name)
		{
			switch (name)
			{
				case "Money": return SlotMachineB0_BonusItem.BonusItemTypeEnum.MONEY;
				case "Multiply": return SlotMachineB0_BonusItem.BonusItemTypeEnum.MULTIPLY;
				case "Free": return SlotMachineB0_BonusItem.BonusItemTypeEnum.FREE;
			}
			throw new ArgumentException("bonus item type " + name);
		}

		static SlotMachineB0_BonusItem Item(JToken t)
		{
			return new SlotMachineB0_BonusItem {
				Type = ItemType((string)t["type"]), Reward = (int?)t["reward"] ?? 0,
				Min = (int)t["min"], Max = (int)t["max"], Quantization = (int?)t["quantization"] ?? 1,
			};
		}

		List<int> Ints(string key, string sub) { return this.Tables.Data[key][sub].ToObject<List<int>>(); }

		List<SlotMachineB0_ComboTable> Combos(string key)
		{
			return this.Tables.Data[key].Select(t => new SlotMachineB0_ComboTable { Min = (int)t["min"], Max = (int)t["max"], Val = (int)t["val"] }).ToList();
		}

		static int ComboValue(List<SlotMachineB0_ComboTable> table, int combo)
		{
			SlotMachineB0_ComboTable row = table.FirstOrDefault(t => t.Min <= combo && combo <= t.Max);
			return row == null ? 0 : row.Val;
		}

		/// <summary>A by-bonus-symbols setting for the bonus symbols of the spin that started the game.</summary>
		int BySymbols(List<int> values) { return values[Math.Min(Math.Max(this.bonusSymbols, 1), values.Count) - 1]; }

		protected override void OnMachine(Account account, RoomFrame frame)
		{
			switch ((TAGID)frame.Tag)
			{
				case TAGID._ResetReq_Tag: this.OnReset(account); break;
				case TAGID._BettingNtf_Tag: this.OnBetting(account, (int)frame.Long(), (int)frame.Long()); break;
				case TAGID._SpinReq_Tag: this.OnSpin(account); break;
				case TAGID._BonusShotReq_Tag: this.OnBonusShot(account, (int)frame.Long(-1)); break;
				case TAGID._BonusGameComboBreak_Tag: this.OnComboBreak(frame.Struct<SlotMachineB0_BonusGameComboBreak>().Combo); break;
				case TAGID._BonusGameReport_Tag: this.OnBonusGameReport(account, frame.Struct<SlotMachineB0_BonusGameReport>().CurrentCombo); break;
				case TAGID._SpecialGameCuttingReport_Tag: this.OnCuttingReport(account, frame.Struct<SlotMachineB0_SpecialGameCuttingReport>()); break;
				case TAGID._SpecialGameFinishReport_Tag: this.OnFinishReport(account, frame.Struct<SlotMachineB0_SpecialGameFinishReport>().FinishLevel); break;
			}
		}

		void OnReset(Account account)
		{
			this.Reset();
			this.bonusShotTable = this.Tables.Data["bonusShotTable"].Select(Item).ToList();
			this.bonusShotSelected.Clear();
			this.bonusShotCount = 0;
			this.state = SlotMachineB0State.SMB0S_Reset;

			SlotMachineB0_BonusGameSettings bonusGame = new SlotMachineB0_BonusGameSettings();
			bonusGame.InitialMultiple.AddRange(this.Ints("bonusGameSettings", "initialMultiple"));
			bonusGame.NumberOfWaves.AddRange(this.Ints("bonusGameSettings", "numberOfWaves"));
			SlotMachineB0_SpecialGameSettings special = new SlotMachineB0_SpecialGameSettings();
			special.CuttingPlayTime.AddRange(this.Ints("specialGameSettings", "cuttingPlayTime"));
			special.MoneyPerCut.AddRange(this.Ints("specialGameSettings", "moneyPerCut"));

			this.Send(account, this.Group, (uint)TAGID._ResetAns_Tag, new SlotMachineB0_ResetAns {
				ErrorCode = 0,
				State = (int)this.state,
				Money = account.Balance,
				BetMoneyPerLine = this.BetMoneyPerLine,
				BetLineCount = this.BetLineCount,
				MaxBetLineCount = this.Tables.MaxBetLineCount,
				BetMoneyTable = this.Tables.BetMoneyTable,
				WinLevelTable = this.Tables.WinLevels().Select(w => new SlotMachineB0_WinLevelInfo { X = (int)w[0], Money = w[1] }).ToList(),
				ReelTables = this.ReelTables,
				PayTable = this.Tables.PayTable,
				BonusGameSettings = bonusGame,
				BonusMoneyTable = this.Combos("bonusGameMoneyTable"),
				BonusMultipleTable = this.Combos("bonusGameMultipleTable"),
				SpecialGameSettings = special,
			});
		}

		void OnBetting(Account account, int betMoneyPerLine, int betLineCount)
		{
			if (this.state != SlotMachineB0State.SMB0S_Reset && this.state != SlotMachineB0State.SMB0S_Betting && this.state != SlotMachineB0State.SMB0S_Spin &&
				this.state != SlotMachineB0State.SMB0S_FreeSpinResult && this.state != SlotMachineB0State.SMB0S_BonusGameResult) return;
			if (this.Bet(account, betMoneyPerLine, betLineCount)) this.state = SlotMachineB0State.SMB0S_Betting;
		}

		void OnSpin(Account account)
		{
			SlotMachineB0_SpinAns msg = new SlotMachineB0_SpinAns();
			bool freeSpin = this.FreeSpinState;
			msg.ErrorCode = Charge(account, this.ReelTables != null && this.state != SlotMachineB0State.SMB0S_Undefined &&
				this.state != SlotMachineB0State.SMB0S_FreeSpinBonusShotStart && this.state != SlotMachineB0State.SMB0S_BonusGameStart, freeSpin, this.TotalBet);
			if (msg.ErrorCode != 0)
			{
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
				return;
			}
			if (!freeSpin) this.state = SlotMachineB0State.SMB0S_Spin;

			int table;
			List<int> stops;
			msg.MoneyBeforeSpin = account.Balance;
			LineSlotTables.Result result = this.Roll(account, freeSpin, out table, out stops);

			int scatterReward = this.Tables.SpecialReward(LineSlotTables.Scatter, result.Scatters);
			int bonusReward = this.Tables.SpecialReward(LineSlotTables.Bonus, result.Bonuses);
			if (scatterReward > 0)
			{
				this.StartFreeSpins(freeSpin, scatterReward);
				this.state = SlotMachineB0State.SMB0S_FreeSpinStart;
			}
			else if (bonusReward > 0 && freeSpin)
			{
				this.bonusShotTable = this.Draw(this.bonusShotTable, x => { x.Index = -1; x.Reward = this.Reward(x.Min, x.Max, x.Quantization); });
				this.bonusShotSelected.Clear();
				this.bonusShotMoney = 0;
				this.bonusShotMultiple = 100;
				this.bonusShotCount = bonusReward;
				this.state = SlotMachineB0State.SMB0S_FreeSpinBonusShotStart;
			}
			else if (bonusReward > 0)
			{
				this.numberOfBonusGames = this.numberOfBonusGames % 4 + 1;
				this.specialGame = this.numberOfBonusGames == 4;
				this.bonusSymbols = result.Bonuses;
				this.bonusGameWave = 0;
				this.bonusGameWaves = this.BySymbols(this.Ints("bonusGameSettings", "numberOfWaves"));
				this.bonusGameAccMoney = this.TotalBet;
				this.bonusGameAccMultiple = this.BySymbols(this.Ints("bonusGameSettings", "initialMultiple"));
				this.comboPaid = 0;
				this.specialGameCuttingMoney = 0;
				this.state = SlotMachineB0State.SMB0S_BonusGameStart;
			}
			else if (freeSpin)
			{
				this.state = this.FreeSpinsOver(account) ? SlotMachineB0State.SMB0S_FreeSpinResult : SlotMachineB0State.SMB0S_FreeSpin;
			}
			else
			{
				this.state = SlotMachineB0State.SMB0S_Spin;
			}

			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.ReelTableIndex = table;
			msg.ReelIndices = stops;
			msg.FreeSpinCount = this.FreeSpinCount;
			msg.FreeSpinAccMoney = this.FreeSpinAccMoney;
			msg.MoneyAfterSpin = account.Balance;
			msg.NumberOfBonusGames = this.numberOfBonusGames;
			msg.NumberOfBonusSymbols = result.Bonuses;
			msg.IsSpecialGame = this.state == SlotMachineB0State.SMB0S_BonusGameStart && this.specialGame;
			this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, msg);
			if (!freeSpin) this.OnPaidSpin(account, this.TotalBet);
		}

		void OnBonusShot(Account account, int index)
		{
			SlotMachineB0_BonusShotAns msg = new SlotMachineB0_BonusShotAns();
			if (this.state != SlotMachineB0State.SMB0S_FreeSpinBonusShotStart) msg.ErrorCode = -1;
			else if (index < 0 || index >= this.bonusShotTable.Count) msg.ErrorCode = -2;
			else if (this.bonusShotSelected.Any(x => x.Index == index)) msg.ErrorCode = -3;
			if (msg.ErrorCode != 0)
			{
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._BonusShotAns_Tag, msg);
				return;
			}

			SlotMachineB0_BonusItem item = this.bonusShotTable[index];
			item.Index = index;
			this.bonusShotSelected.Add(item);
			switch (item.Type)
			{
				case SlotMachineB0_BonusItem.BonusItemTypeEnum.MONEY: this.bonusShotMoney += this.TotalBet * item.Reward / 100; break;
				case SlotMachineB0_BonusItem.BonusItemTypeEnum.MULTIPLY: this.bonusShotMultiple = this.bonusShotMultiple * item.Reward / 100; break;
				case SlotMachineB0_BonusItem.BonusItemTypeEnum.FREE: this.FreeSpinCount += item.Reward; break;
			}
			this.bonusShotCount--;
			if (this.bonusShotCount <= 0)
			{
				msg.BonusShotReward = this.bonusShotMoney * this.bonusShotMultiple / 100;
				this.FreeSpinAccMoney += msg.BonusShotReward;
				this.bonusShotMultiple = 100;
				this.bonusShotMoney = 0;
				this.state = this.FreeSpinsOver(account) ? SlotMachineB0State.SMB0S_FreeSpinResult : SlotMachineB0State.SMB0S_FreeSpin;
			}
			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.SelectedItem = item;
			msg.ResultItems = this.bonusShotCount <= 0 ? this.bonusShotTable : new List<SlotMachineB0_BonusItem>();
			msg.BonusShotCount = this.bonusShotCount;
			msg.FreeSpinCount = this.FreeSpinCount;
			msg.FreeSpinAccMoney = this.FreeSpinAccMoney;
			msg.PlayerMoney = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._BonusShotAns_Tag, msg);
		}

		bool InBonusGame { get { return this.state == SlotMachineB0State.SMB0S_BonusGameStart && !this.specialGame; } }

		/// <summary>Pays the cuts of the running combo up to combo (each at its place in the combo).</summary>
		void PayCombo(int combo)
		{
			List<SlotMachineB0_ComboTable> money = this.Combos("bonusGameMoneyTable");
			for (int cut = this.comboPaid + 1; cut <= combo; cut++)
			{
				this.bonusGameAccMoney += this.TotalBet * ComboValue(money, cut) / 100;
			}
			this.comboPaid = Math.Max(this.comboPaid, combo);
		}

		void OnComboBreak(int combo)
		{
			if (!this.InBonusGame || combo < 0) return;
			this.PayCombo(combo);
			this.bonusGameAccMultiple += ComboValue(this.Combos("bonusGameMultipleTable"), combo);
			this.comboPaid = 0;
		}

		void OnBonusGameReport(Account account, int currentCombo)
		{
			SlotMachineB0_BonusGameAnswer msg = new SlotMachineB0_BonusGameAnswer();
			if (!this.InBonusGame || currentCombo < 0)
			{
				msg.ErrorCode = this.InBonusGame ? -2 : -1;
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._BonusGameAnswer_Tag, msg);
				return;
			}

			this.PayCombo(currentCombo);
			this.bonusGameWave++;
			if (this.bonusGameWave >= this.bonusGameWaves)
			{
				// The last combo adds its multiple when the game ends.
				this.bonusGameAccMultiple += ComboValue(this.Combos("bonusGameMultipleTable"), currentCombo);
				msg.RewardBonusGame = this.bonusGameAccMoney * Math.Max(this.bonusGameAccMultiple, 1);
				account.Balance += msg.RewardBonusGame;
				this.state = SlotMachineB0State.SMB0S_BonusGameResult;
			}
			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.PlayerMoney = account.Balance;
			msg.BonusGameWave = this.bonusGameWave;
			this.Send(account, this.Group, (uint)TAGID._BonusGameAnswer_Tag, msg);
		}

		bool InSpecialGame { get { return this.state == SlotMachineB0State.SMB0S_BonusGameStart && this.specialGame; } }

		void OnCuttingReport(Account account, SlotMachineB0_SpecialGameCuttingReport report)
		{
			SlotMachineB0_SpecialGameCuttingAnswer msg = new SlotMachineB0_SpecialGameCuttingAnswer();
			int[] cuts = { report.FirstCuts, report.SecondCuts, report.ThirdCuts };
			if (!this.InSpecialGame || this.specialGameCuttingMoney != 0 || cuts.Any(c => c < 0))
			{
				msg.ErrorCode = this.InSpecialGame ? -2 : -1;
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._SpecialGameCuttingAnswer_Tag, msg);
				return;
			}

			List<int> moneyPerCut = this.Ints("specialGameSettings", "moneyPerCut");
			this.specialGameCuttingMoney = this.TotalBet;
			for (int i = 0; i < cuts.Length && i < moneyPerCut.Count; i++)
			{
				this.specialGameCuttingMoney += this.TotalBet * cuts[i] * moneyPerCut[i] / 100;
			}
			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.PlayerMoney = account.Balance;
			msg.RewardSpecialGameCutting = this.specialGameCuttingMoney;
			this.Send(account, this.Group, (uint)TAGID._SpecialGameCuttingAnswer_Tag, msg);
		}

		void OnFinishReport(Account account, int finishLevel)
		{
			SlotMachineB0_SpecialGameFinishAnswer msg = new SlotMachineB0_SpecialGameFinishAnswer();
			List<int> multiples = this.Tables.Data["specialGameFinishMultiple"].ToObject<List<int>>();
			if (!this.InSpecialGame || this.specialGameCuttingMoney == 0 || finishLevel < 0 || finishLevel >= multiples.Count)
			{
				msg.ErrorCode = this.InSpecialGame ? -2 : -1;
				msg.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._SpecialGameFinishAnswer_Tag, msg);
				return;
			}

			msg.FinishMultiple = multiples[finishLevel];
			msg.RewardSpecialGame = this.specialGameCuttingMoney * msg.FinishMultiple;
			account.Balance += msg.RewardSpecialGame;
			this.specialGameCuttingMoney = 0;
			this.state = SlotMachineB0State.SMB0S_BonusGameResult;
			msg.ErrorCode = 0;
			msg.State = (int)this.state;
			msg.PlayerMoney = account.Balance;
			this.Send(account, this.Group, (uint)TAGID._SpecialGameFinishAnswer_Tag, msg);
		}
	}
}
