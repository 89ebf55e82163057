// Stand-in for the game server: a C0 room (3-reel slot paying symbol combinations, with free spins that
// collect symbols), answering reset, betting and spin requests by the C0 rules; its tables are the data
// file Resources/Games/C0/SlotLogic.json (the tables C0's SlotLogic holds).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineC0;
using Newtonsoft.Json.Linq;

namespace StandIn.Rooms
{
	public class C0Room : SlotRoom
	{
		readonly JObject data = JObject.Parse(File.ReadAllText(Path.Combine(UnityEngine.Resources.RootPath, "Games", "C0", "SlotLogic.json")));
		readonly Random random = new Random();
		SlotMachineC0State state = SlotMachineC0State.SMC0S_Undefined;
		int betMoneyPerLine;
		int betLineCount;
		SlotMachineC0_SpinResult spinResult;

		public C0Room(Room room) : base(room) { }

		protected override GameAdlGroupID Group { get { return GameAdlGroupID.GAGID_SlotMachineC0; } }

		protected override int SeatedState { get { return GameStateSpin; } }

		List<int> BetMoneyTable { get { return this.data["betMoneyTable"].ToObject<List<int>>(); } }
		int ReelCount { get { return (int)this.data["reelCount"]; } }
		long TotalBet { get { return (long)this.betMoneyPerLine * this.betLineCount; } }
		List<List<List<int>>> Tables(string key) { return this.data[key].ToObject<List<List<List<int>>>>(); }

		protected override void OnMachine(Account account, RoomFrame frame)
		{
			switch ((TAGID)frame.Tag)
			{
				case TAGID._ResetReq_Tag: this.OnReset(account); break;
				case TAGID._BettingNtf_Tag: this.OnBetting(account, (int)frame.Long(), (int)frame.Long()); break;
				case TAGID._SpinReq_Tag: this.OnSpin(account); break;
			}
		}

		static SlotMachineC0_Spin NewSpin()
		{
			return new SlotMachineC0_Spin { ReelIndices = new List<int>(), ReelSymbols = new List<int>(), SymbolsCollected = new List<bool>() };
		}

		static SlotMachineC0_SpinResult NewResult()
		{
			return new SlotMachineC0_SpinResult { Spin = NewSpin(), FreeSpins = new List<SlotMachineC0_Spin>(), SymbolsToCollect = new List<int>() };
		}

		/// <summary>The payout row {rule, pay per line bet, free spins} of the symbols, or null.</summary>
		List<int> Payout(List<int> symbols)
		{
			List<int> ordered = symbols.OrderBy(x => x).ToList();
			foreach (JToken combo in this.data["winningCombinationPayout"])
			{
				if (combo["symbols"].ToObject<List<int>>().SequenceEqual(ordered)) return combo["payout"].ToObject<List<int>>();
			}
			return null;
		}

		void OnReset(Account account)
		{
			this.betLineCount = (int)this.data["maxBetLineCount"];
			this.betMoneyPerLine = this.BetMoneyTable[0];
			this.state = SlotMachineC0State.SMC0S_Reset;

			// The machine shows a losing spin until the first real one.
			List<List<int>> table = this.Tables("reelTables")[0];
			this.spinResult = NewResult();
			while (true)
			{
				SlotMachineC0_Spin spin = NewSpin();
				for (int i = 0; i < this.ReelCount; i++)
				{
					spin.ReelIndices.Add(this.random.Next(table[i].Count));
					spin.ReelSymbols.Add(table[i][spin.ReelIndices[i]]);
				}
				if (this.Payout(spin.ReelSymbols) != null) continue;
				this.spinResult.Spin = spin;
				this.spinResult.MoneyBeforeSpin = account.Balance;
				this.spinResult.MoneyAfterSpin = account.Balance;
				this.spinResult.TotalBet = this.BetMoneyTable[0];
				this.spinResult.IsLogDone = true;
				break;
			}

			this.Send(account, this.Group, (uint)TAGID._ResetAns_Tag, new SlotMachineC0_SnapShot {
				ErrorCode = 0,
				State = (int)this.state,
				Money = account.Balance,
				BetMoneyPerLine = this.betMoneyPerLine,
				BetLineCount = this.betLineCount,
				MaxBetLineCount = (int)this.data["maxBetLineCount"],
				BetMoneyTable = this.BetMoneyTable,
				WinLevelTable = this.data["winLevelTable"].Select(w => new SlotMachineC0_WinLevelInfo { X = (int)w["X"], Money = (long)w["Money"] }).ToList(),
				ReelTables = this.Tables("reelTables"),
				FreeReelTables = this.Tables("freeReelTables"),
				CollectionSymbols = this.data["collectionSymbols"].ToObject<List<int>>(),
				DisplayPayTable = this.data["displayPayTable"].ToObject<List<int>>(),
				CollectionSymbolPayout = this.data["collectionSymbolPayout"].ToObject<Dictionary<int, int>>(),
				SpinResult = this.spinResult,
			});
		}

		void OnBetting(Account account, int betMoneyPerLine, int betLineCount)
		{
			if (this.state != SlotMachineC0State.SMC0S_Reset) return;
			long total = (long)betMoneyPerLine * betLineCount;
			if (total <= 0 || total > account.Balance || !this.BetMoneyTable.Contains(betMoneyPerLine)) return;
			this.betMoneyPerLine = betMoneyPerLine;
			this.betLineCount = betLineCount;
		}

		void OnSpin(Account account)
		{
			SlotMachineC0_SpinAns answer = new SlotMachineC0_SpinAns();
			bool freeSpin = this.state == SlotMachineC0State.SMC0S_FreeSpin;
			answer.ErrorCode = Charge(account, this.state == SlotMachineC0State.SMC0S_Reset || freeSpin, freeSpin, this.TotalBet);
			if (answer.ErrorCode != 0)
			{
				answer.State = (int)this.state;
				this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, answer);
				return;
			}

			SlotMachineC0_Spin spin;
			if (!freeSpin)
			{
				this.spinResult = NewResult();
				spin = this.spinResult.Spin;
			}
			else
			{
				spin = NewSpin();
				this.spinResult.FreeSpins.Add(spin);
			}
			this.spinResult.MoneyBeforeSpin = account.Balance;
			this.spinResult.TotalBet = this.TotalBet;

			// The reel table is drawn by the chances of the bet, or taken from a fixed deck.
			List<List<List<int>>> tables = this.Tables(freeSpin ? "freeReelTables" : "reelTables");
			if (this.Deck.Count >= 1 + this.ReelCount)
			{
				spin.ReelTableIndex = this.Deck.Dequeue();
				if (spin.ReelTableIndex < 0 || spin.ReelTableIndex >= tables.Count) spin.ReelTableIndex = 0;
				for (int i = 0; i < this.ReelCount; i++) spin.ReelIndices.Add(this.Deck.Dequeue() % tables[spin.ReelTableIndex][0].Count);
			}
			else
			{
				int betIndex = Math.Max(0, this.BetMoneyTable.IndexOf(this.betMoneyPerLine));
				List<int> chances = this.data[freeSpin ? "reelTableFreespinChance" : "reelTableChance"][betIndex].ToObject<List<int>>();
				int r = this.random.Next(100);
				for (int i = 0; i < tables.Count; i++)
				{
					if (r < chances[i]) { spin.ReelTableIndex = i; break; }
					r -= chances[i];
				}
				for (int i = 0; i < this.ReelCount; i++) spin.ReelIndices.Add(this.random.Next(tables[spin.ReelTableIndex][0].Count));
			}
			for (int i = 0; i < this.ReelCount; i++) spin.ReelSymbols.Add(tables[spin.ReelTableIndex][i][spin.ReelIndices[i]]);

			List<int> payout = this.Payout(spin.ReelSymbols);
			if (payout != null)
			{
				spin.LineRule = payout[0];
				spin.LineReward = (long)payout[1] * this.betMoneyPerLine;
				if (!freeSpin)
				{
					this.spinResult.TotalFreeSpins = payout[2];
					if (payout[2] != 0) this.spinResult.SymbolsToCollect = this.data["collectionSymbols"].ToObject<List<int>>().OrderBy(x => this.random.Next()).Take(3).ToList();
				}
			}
			if (freeSpin)
			{
				Dictionary<int, int> collection = this.data["collectionSymbolPayout"].ToObject<Dictionary<int, int>>();
				foreach (int symbol in spin.ReelSymbols)
				{
					bool collected = collection.ContainsKey(symbol) && this.spinResult.SymbolsToCollect.Contains(symbol);
					spin.SymbolsCollected.Add(collected);
					if (collected) spin.CollectionReward += (long)collection[symbol] * this.betMoneyPerLine;
				}
			}

			if (!freeSpin) account.Balance += spin.LineReward;
			this.spinResult.MoneyAfterSpin = account.Balance;
			bool end = (!freeSpin && this.spinResult.TotalFreeSpins == 0) || (freeSpin && this.spinResult.FreeSpins.Count >= this.spinResult.TotalFreeSpins);
			if (end && this.spinResult.TotalFreeSpins != 0)
			{
				long free = this.spinResult.FreeSpins.Sum(x => x.LineReward + x.CollectionReward);
				account.Balance += free;
				this.spinResult.MoneyAfterSpin = account.Balance;
				long reward = this.spinResult.Spin.LineReward + free;
				List<JToken> levels = this.data["winLevelTable"].ToList();
				this.spinResult.WinType = 0;
				for (int i = levels.Count - 1; i >= 0; i--)
				{
					if (this.TotalBet * (long)levels[i]["X"] <= reward && (long)levels[i]["Money"] <= reward) { this.spinResult.WinType = i + 1; break; }
				}
			}

			answer.ErrorCode = 0;
			answer.State = (int)(this.spinResult.FreeSpins.Count == 0 ? SlotMachineC0State.SMC0S_Spin : SlotMachineC0State.SMC0S_FreeSpin);
			answer.SpinResult = this.spinResult;
			this.state = end ? SlotMachineC0State.SMC0S_Reset : SlotMachineC0State.SMC0S_FreeSpin;
			this.Send(account, this.Group, (uint)TAGID._SpinAns_Tag, answer);
			if (freeSpin) return;
			this.OnPaidSpin(account, this.TotalBet);
			this.OnWin(account, this.TotalBet, spin.LineReward);
		}
	}
}
