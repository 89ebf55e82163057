/*
 * Runs the slot game's server side inside the client when there is no live connection, and
 * forwards requests over the network when there is one. Requests enter through SendToGRC, which
 * starts a coroutine that waits NetworkDelay in local mode and then dispatches by tag to the OnRcv
 * handlers. In local mode most handlers check State, update the balance and the free-spin,
 * bonus-shot and bonus-game counters, and answer by serializing a message into Machine.OnRcvMsg.
 * Reset copies the tables from SlotLogic, and spins take their reel stops from a test mode, a
 * queued test deck or random draws. Because handlers gate on State, calls must follow the order
 * reset, betting, spin, then the bonus-shot or bonus-game steps.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using Thrift.Protocol;
using EVDALIX.ELTATEC.SlotMachineB0;
using Test = EVDALIX.ELTATEC.Test;
using TAGID_Game = EVDALIX.ELTATEC.Game.TAGID;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/GRC")]
	public class SlotGRC : UIBaseLayout<SlotGRC>
	{
		[SerializeField]
		protected bool useLocalServer = true;

		/// <summary>
		/// Seconds that OnSendToGRC waits before dispatching a request, applied only while
		/// UseLocalServer is true.
		/// </summary>
		[SerializeField]
		protected float networkDelay = 0.1f;

		/// <summary>
		/// The balance is stored as text; PlayerMoney parses it on every read and writes it back as
		/// decimal digits.
		/// </summary>
		[SerializeField]
		protected string playerMoney = "1000000";

		/// <summary>
		/// Selects the fixed reel stops used by UpdateResultTable; SendTestSetDeck switches it with
		/// the words "none", "scatter" and "bonus".
		/// </summary>
		protected enum TestValue
		{
			None,
			ScatterTest,
			BonusTest
		};
		[SerializeField]
		protected TestValue testMode = TestValue.None;

		/// <summary>
		/// Counts spins taken in ScatterTest mode; only certain counts get fixed stops.
		/// </summary>
		protected int testCount;

		/// <summary>
		/// In local mode the balance is seeded from MyInfo, replacing the inspector value.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			if (UseLocalServer)
			{
				PlayerMoney = Singleton<MyInfo>.Instance.Balance;
			}

			Log(MethodBase.GetCurrentMethod().Name + " > Local Server: " + UseLocalServer);
		}

		/// <summary>
		/// Decided on every read from the connector alone, so the mode can change between calls;
		/// each handler checks it again when it runs.
		/// </summary>
		public bool UseLocalServer
		{
			get
			{
				if (KLPConnector.Instance.Connected == true) return false;

				return true;
			}
		}
		public float NetworkDelay
		{
			get { return networkDelay; }
		}

		protected SlotLogic Logic
		{
			get { return SlotLogic.Instance; }
		}

		/// <summary>
		/// The as cast yields null when the current GameMain is not a SlotMachine.
		/// </summary>
		protected SlotMachine Machine
		{
			get
			{
				return GameMain.Instance as SlotMachine;
			}
		}

		/// <summary>
		/// The setter moves the current value into statePrev before assigning, so StatePrev holds
		/// the value before the last assignment, even when the same state is set twice.
		/// </summary>
		protected SlotMachineB0State state = SlotMachineB0State.SMB0S_Reset;
		protected SlotMachineB0State statePrev = SlotMachineB0State.SMB0S_Init;
		public SlotMachineB0State StatePrev
		{
			get { return statePrev; }
		}
		public SlotMachineB0State State
		{
			get
			{
				return state;
			}
			set
			{
				statePrev = state;
				state = value;
				Log(MethodBase.GetCurrentMethod().Name + " > state: " + state);
			}
		}

		/// <summary>
		/// If the text does not parse, TryParse leaves r at 0, so the balance reads as zero; for
		/// example "1000000" reads as 1000000.
		/// </summary>
		public long PlayerMoney
		{
			get
			{
				Int64 r = 0;
				Int64.TryParse(playerMoney, out r);
				return r;
			}
			set
			{
				playerMoney = value.ToString();
				Log(MethodBase.GetCurrentMethod().Name + " > balance: " + playerMoney);
			}
		}

		/// <summary>
		/// Free spins remaining. Each free spin takes one, and scatters and FREE bonus items add to
		/// it; when it reaches zero the accumulated money is paid out.
		/// </summary>
		protected int freeSpinCount;
		public int FreeSpinCount
		{
			get { return freeSpinCount; }
			set { freeSpinCount = value; }
		}
		protected int bonusShotCount;
		public int BonusShotCount
		{
			get { return bonusShotCount; }
			set { bonusShotCount = value; }
		}

		/// <summary>
		/// Winnings from free spins and bonus shots. They are kept apart from PlayerMoney until the
		/// free spins end.
		/// </summary>
		protected long freeSpinAccMoney;
		public long FreeSpinAccMoney
		{
			get { return freeSpinAccMoney; }
			set { freeSpinAccMoney = value; }
		}
		protected long bonusShotMoney;
		public long BonusShotMoney
		{
			get { return bonusShotMoney; }
			set { bonusShotMoney = value; }
		}
		/// <summary>
		/// A percentage where 100 means ×1; a bonus shot pays BonusShotMoney × BonusShotMultiple /
		/// 100, so 500 at 250 gives 1250.
		/// </summary>
		protected int bonusShotMultiple;
		public int BonusShotMultiple
		{
			get { return bonusShotMultiple; }
			set { bonusShotMultiple = value; }
		}

		protected int betLineCount;
		protected int betMoneyPerLine;

		/// <summary>
		/// BonusGameAccCount cycles through 1 to 4 across base-game bonus triggers, and the fourth
		/// one marks a special game; BonusGameAccMultiple is reset to 100.
		/// </summary>
		protected int bonusGameStage;
		protected int bonusGameAccCount;
		protected long bonusGameAccMoney;
		protected int bonusGameAccMultiple;
		public int BonusGameAccCount
		{
			get { return bonusGameAccCount; }
			set { bonusGameAccCount = value; }
		}
		public int BonusGameStage
		{
			get { return bonusGameStage; }
			set { bonusGameStage = value; }
		}
		public long BonusGameAccMoney
		{
			get { return bonusGameAccMoney; }
			set { bonusGameAccMoney = value; }
		}
		public int BonusGameAccMultiple
		{
			get { return bonusGameAccMultiple; }
			set { bonusGameAccMultiple = value; }
		}

		protected long finalRewardMoney;
		public long FinalRewardMoney
		{
			get { return finalRewardMoney; }
			set { finalRewardMoney = value; }
		}

		/// <summary>
		/// Indexed by table, then reel, then stop position; each entry is a symbol kind copied from
		/// Logic and sent to the client in the reset answer.
		/// </summary>
		protected List<List<List<int>>> reelTables = new List<List<List<int>>>();
		public List<List<List<int>>> ReelTables
		{
			get { return reelTables; }
			set { reelTables = value; }
		}
		protected List<List<int>> payTable = new List<List<int>>();
		public List<List<int>> PayTable
		{
			get { return payTable; }
			set { payTable = value; }
		}
		/// <summary>
		/// Reshuffled and rerolled by UpdateBonusShotTable at the start of each bonus-shot round;
		/// OnRcvBonusShotReq picks from it by index.
		/// </summary>
		protected List<SlotMachineB0_BonusItem> bonusShotTable = new List<SlotMachineB0_BonusItem>();
		public List<SlotMachineB0_BonusItem> BonusShotTable
		{
			get { return bonusShotTable; }
			set { bonusShotTable = value; }
		}
		protected SlotMachineB0_SpecialGameSettings specialGameSettings = new SlotMachineB0_SpecialGameSettings();
		public SlotMachineB0_SpecialGameSettings SpecialGameSettings
		{
			get { return specialGameSettings; }
			set { specialGameSettings = value; }
		}
		protected SlotMachineB0_BonusGameSettings bonusGameSettings = new SlotMachineB0_BonusGameSettings();
		public SlotMachineB0_BonusGameSettings BonusGameSettings
		{
			get { return bonusGameSettings; }
			set { bonusGameSettings = value; }
		}
		protected List<SlotMachineB0_ComboTable> bonusGameMoneyTable = new List<SlotMachineB0_ComboTable>();
		public List<SlotMachineB0_ComboTable> BonusGameMoneyTable
		{
			get { return bonusGameMoneyTable; }
			set { bonusGameMoneyTable = value; }
		}
		protected List<SlotMachineB0_ComboTable> bonusGameMultipleTable = new List<SlotMachineB0_ComboTable>();
		public List<SlotMachineB0_ComboTable> BonusGameMultipleTable
		{
			get { return bonusGameMultipleTable; }
			set { bonusGameMultipleTable = value; }
		}
		protected List<SlotMachineB0_WinLevelInfo> winLevelTable = new List<SlotMachineB0_WinLevelInfo>();
		public List<SlotMachineB0_WinLevelInfo> WinLevelTable
		{
			get { return winLevelTable; }
			set { winLevelTable = value; }
		}

		/// <summary>
		/// Items already picked in the current bonus-shot round, used to reject a repeated index.
		/// </summary>
		protected List<SlotMachineB0_BonusItem> bonusShotSelectedItems = new List<SlotMachineB0_BonusItem>();
		public List<SlotMachineB0_BonusItem> BonusShotSelectedItems
		{
			get { return bonusShotSelectedItems; }
			set { bonusShotSelectedItems = value; }
		}

		/// <summary>
		/// One stop position per reel for the latest spin, sent in the spin answer.
		/// </summary>
		protected List<int> reelIndices = new List<int>();
		public List<int> ReelIndices
		{
			get { return reelIndices; }
			set { reelIndices = value; }
		}

		public int BetLineCount
		{
			get { return betLineCount; }
			set { betLineCount = value; }
		}

		public int BetMoneyPerLine
		{
			get { return betMoneyPerLine; }
			set { betMoneyPerLine = value; }
		}

		/// <summary>
		/// For example, 100 per line × 25 lines gives 2500.
		/// </summary>
		public int TotalBetMoney
		{
			get { return BetMoneyPerLine * BetLineCount; }
		}

		/// <summary>
		/// Rebuilds every table as new lists from Logic, sets the bet to the maximum line count and
		/// the first bet-table entry, and clears all bonus counters. PlayerMoney is left unchanged.
		/// </summary>
		protected void Reset()
		{
			ResetReelTables();
			ResetPayTable();
			ResetBonusShotTable();
			ResetSpecialGameSettings();
			ResetBonusGameSettings();
			ResetBonusGameMoneyTable();
			ResetBonusGameMultipleTable();
			ResetWinLevelTable();
			BonusShotSelectedItems.Clear();
			BetLineCount = Logic.MaxBetLineCount;
			BetMoneyPerLine = Logic.BetMoneyTable[0];
			// GOLD ZONE
			FreeSpinCount = 0;
			FreeSpinAccMoney = 0;
			// BONUS SHOT
			BonusShotMoney = 0;
			BonusShotMultiple = 0;
			BonusShotCount = 0;
			// BONUS GAME
			BonusGameStage = 0;
			BonusGameAccMoney = 0;
			BonusGameAccMultiple = 100;
			BonusGameAccCount = 0;
			FinalRewardMoney = 0;
		}

		protected void ResetReelTables()
		{
			// The setter stores the new list in reelTables, so the loop below adds through the
			// field into this same list.
			ReelTables = new List<List<List<int>>>();
			for (int table = 0; table < Logic.ReelTables.Length; ++table)
			{
				List<List<int>> reels = new List<List<int>>();
				reelTables.Add(reels);

				for (int reel = 0; reel < Logic.ReelTables[table].reels.Length; ++reel)
				{
					List<int> kinds = new List<int>();
					reels.Add(kinds);

					for (int kind = 0; kind < Logic.ReelTables[table].reels[reel].kinds.Length; ++kind)
					{
						kinds.Add(Logic.ReelTables[table].reels[reel].kinds[kind]);
					}
				}
			}
		}

		/// <summary>
		/// Builds one reward list per symbol kind, in the same order as Logic.PayTable.
		/// </summary>
		protected void ResetPayTable()
		{
			PayTable = new List<List<int>>();
			for (int kind = 0; kind < Logic.PayTable.Length; ++kind)
			{
				List<int> rewards = new List<int>();
				PayTable.Add(rewards);

				for (int factor = 0; factor < Logic.PayTable[kind].rewards.Length; ++factor)
				{
					rewards.Add(Logic.PayTable[kind].rewards[factor]);
				}
			}
		}
		/// <summary>
		/// Copies each entry into the message type so the reset answer can carry it.
		/// </summary>
		protected void ResetWinLevelTable()
		{
			WinLevelTable = new List<SlotMachineB0_WinLevelInfo>();
			foreach (var _table in Logic.WinLevelTable)
			{
				var table = new SlotMachineB0_WinLevelInfo();

				table.X = _table.X;
				table.Money = _table.Money;

				WinLevelTable.Add(table);
			}
		}
		protected void ResetBonusShotTable()
		{
			BonusShotTable = new List<SlotMachineB0_BonusItem>();
			for (int index = 0; index < Logic.BonusShotTable.Count; ++index)
			{
				var item = Logic.BonusShotTable[index];

				var _item = new SlotMachineB0_BonusItem();
				// The item type is stored as its integer value.
				_item.Type = (int)item.type;
				_item.Reward = item.reward;
				_item.Min = item.min;
				_item.Max = item.max;
				_item.Quantization = item.quantization;

				BonusShotTable.Add(_item);
			}
		}
		/// <summary>
		/// Copies the cutting play times and the money per cut element by element into a fresh
		/// settings object.
		/// </summary>
		protected void ResetSpecialGameSettings()
		{
			SpecialGameSettings = new SlotMachineB0_SpecialGameSettings();

			foreach (var value in Logic.SpecialGameSettingsData.cuttingPlayTime)
			{
				SpecialGameSettings.CuttingPlayTime.Add(value);
			}
			foreach (var value in Logic.SpecialGameSettingsData.moneyPerCut)
			{
				SpecialGameSettings.MoneyPerCut.Add(value);
			}
		}
		/// <summary>
		/// Copies the wave counts and initial multiples element by element into a fresh settings
		/// object.
		/// </summary>
		protected void ResetBonusGameSettings()
		{
			BonusGameSettings = new SlotMachineB0_BonusGameSettings();

			foreach (var value in Logic.BonusGameSettingsData.numberOfWaves)
			{
				BonusGameSettings.NumberOfWaves.Add(value);
			}
			foreach (var value in Logic.BonusGameSettingsData.initialMultiple)
			{
				BonusGameSettings.InitialMultiple.Add(value);
			}
		}
		/// <summary>
		/// Copies each min/max/value row; BonusGameMultipleTable below is built the same way.
		/// </summary>
		protected void ResetBonusGameMoneyTable()
		{
			BonusGameMoneyTable = new List<SlotMachineB0_ComboTable>();
			foreach (var _table in Logic.BonusGameMoneyTable)
			{
				var table = new SlotMachineB0_ComboTable();

				table.Min = _table.min;
				table.Max = _table.max;
				table.Val = _table.val;

				BonusGameMoneyTable.Add(table);
			}
		}
		protected void ResetBonusGameMultipleTable()
		{
			BonusGameMultipleTable = new List<SlotMachineB0_ComboTable>();
			foreach (var _table in Logic.BonusGameMultipleTable)
			{
				var table = new SlotMachineB0_ComboTable();

				table.Min = _table.min;
				table.Max = _table.max;
				table.Val = _table.val;

				BonusGameMultipleTable.Add(table);
			}
		}

		/// <summary>
		/// Swaps each position with a random position anywhere in the list, so the order of items
		/// is reshuffled each round.
		/// </summary>
		protected void UpdateBonusShotTable()
		{
			for (int i = 0; i < BonusShotTable.Count; ++i)
			{
				var index = UnityEngine.Random.Range(0, BonusShotTable.Count);
				var temp = BonusShotTable[i];
				BonusShotTable[i] = BonusShotTable[index];
				BonusShotTable[index] = temp;
			}

			// k counts how many times in a row an item has been redrawn because its reward
			// duplicated an earlier one.
			int k = 0;
			for (int i = 0; i < BonusShotTable.Count; ++i)
			{
				var item = BonusShotTable[i];
				// Items with a fixed range always take Min and skip the duplicate check.
				if (item.Min == item.Max)
				{
					item.Reward = item.Min;
					continue;
				}

				// Range's upper bound is exclusive, so Max + 1 makes Max reachable. The draw is
				// rounded down to a multiple of Quantization: with Min 100, Max 500 and
				// Quantization 50, a draw of 237 becomes 200.
				var reward = UnityEngine.Random.Range(item.Min, item.Max + 1);
				item.Reward = (reward / item.Quantization) * item.Quantization;

				// After more than ten redraws in a row, the current reward is kept even if it
				// repeats an earlier one, which ends the retrying.
				if (k > 10)
				{
					k = 0;
					continue;
				}

				int j = 0;
				for (j = 0; j < i; ++j)
				{
					if (BonusShotTable[j].Reward == item.Reward)
					{
						break;
					}
				}

				// A match with an earlier item moves i back one step, so the loop redraws this
				// same item.
				if (j < i)
				{
					--i;
					++k;
					continue;
				}

				k = 0;
			}

			// Starts the new round with no picks recorded.
			BonusShotSelectedItems.Clear();
		}
		/// <summary>
		/// The stops come from the first source that applies: a test mode, then the queued deck,
		/// then random draws. Logic.UpdateResultTable keeps the outcome, which later calls such as
		/// RewardLine and IsMadeScatter read without arguments.
		/// </summary>
		protected void UpdateResultTable()
		{
			ReelIndices.Clear();

			if (testMode == TestValue.ScatterTest)
			{
				++testCount;

				// Only spins 1, 3, 4 and 12 get fixed stops on table 0; every other count falls
				// through to a random spin.
				if (testCount == 1)
				{
					ReelIndices.Add(24);
					ReelIndices.Add(10);
					ReelIndices.Add(0);
					ReelIndices.Add(0);
					ReelIndices.Add(0);

					var temp = Logic.UpdateResultTable(0, ReelIndices, BetLineCount);
				}
				else if (testCount == 3)
				{
					ReelIndices.Add(32);
					ReelIndices.Add(10);
					ReelIndices.Add(32);
					ReelIndices.Add(32);
					ReelIndices.Add(0);

					var temp = Logic.UpdateResultTable(0, ReelIndices, BetLineCount);
				}
				else if (testCount == 4)
				{
					ReelIndices.Add(24);
					ReelIndices.Add(10);
					ReelIndices.Add(0);
					ReelIndices.Add(0);
					ReelIndices.Add(0);

					var temp = Logic.UpdateResultTable(0, ReelIndices, BetLineCount);
				}
				else if (testCount == 12)
				{
					ReelIndices.Add(24);
					ReelIndices.Add(10);
					ReelIndices.Add(0);
					ReelIndices.Add(0);
					ReelIndices.Add(0);

					var temp = Logic.UpdateResultTable(0, ReelIndices, BetLineCount);
				}
				else
				{
					OnUpdateResultTable();
				}
			}
			else if (testMode == TestValue.BonusTest)
			{
				// Every spin in this mode uses the same fixed stops on table 0.
				ReelIndices.Add(32);
				ReelIndices.Add(32);
				ReelIndices.Add(32);
				ReelIndices.Add(32);
				ReelIndices.Add(0);

				var temp = Logic.UpdateResultTable(0, ReelIndices, BetLineCount);
			}
			else if (indicesTan.Count > 0)
			{
				// Each spin takes one group: a table index followed by up to ReelCount stops. A
				// deck of N groups therefore fixes the next N spins.
				int table = indicesTan.Dequeue();
				// A table index out of range falls back to table 0.
				if (table < 0 || table >= Logic.ReelTableCount)
				{
					table = 0;
				}

				ReelIndices.Clear();
				// Stops early if the queue runs out, which leaves ReelIndices shorter than
				// ReelCount.
				for (int reel = 0; reel < Logic.ReelCount && indicesTan.Count > 0; ++reel)
				{
					ReelIndices.Add(indicesTan.Dequeue());
				}

				var temp = Logic.UpdateResultTable(table, ReelIndices, BetLineCount);
			}
			else
			{
				OnUpdateResultTable();
			}
		}

		/// <summary>
		/// Filled by SendTestSetDeck and drained by UpdateResultTable, one group per spin.
		/// </summary>
		protected Queue<int> indicesTan = new Queue<int>();
		/// <summary>
		/// Picks a random table, then a random stop within each reel's length in that table.
		/// </summary>
		public void OnUpdateResultTable()
		{
			ReelIndices.Clear();

			// Each reel's index is drawn from the length of that reel in the chosen table.
			int table = UnityEngine.Random.Range(0, Logic.ReelTableCount);
			for (int reel = 0; reel < Logic.ReelCount; ++reel)
			{
				ReelIndices.Add(UnityEngine.Random.Range(0, Logic.ReelTables[table].reels[reel].kinds.Length));
			}

			var temp = Logic.UpdateResultTable(table, ReelIndices, BetLineCount);
		}
		
		/// <summary>
		/// True in the three free-spin states. The spin handler uses it to skip charging the bet
		/// and to route the reward into FreeSpinAccMoney.
		/// </summary>
		public bool FreeSpinState()
		{
			return (State == SlotMachineB0State.SMB0S_FreeSpinStart || State == SlotMachineB0State.SMB0S_FreeSpin || State == SlotMachineB0State.SMB0S_FreeSpinBonusShotStart);
		}
		
		/// <summary>
		/// Serializes msg into a memory stream and hands it to Machine as if it had come from the
		/// server. The stream is disposed once OnRcvMsg returns, so the receiver must read it
		/// during that call.
		/// </summary>
		public void SendToClient(GameAdlGroupID groupID, UInt32 tagID, TBase msg)
		{
			using (var sending = new MemoryStream())
			{
				GameNetwork.Store(msg, sending);
				// Rewinds so that Machine reads from the start of the written bytes.
				sending.Position = 0;

				// To Client
				Machine.OnRcvMsg(groupID, tagID, sending);
			}
		}

		public void SendTestSetDeck(string deck)
		{
			// In local mode a deck is parsed and queued here; otherwise it is sent to the server
			// as a test message.
			if (UseLocalServer)
			{
				if (deck == "none")
				{
					testMode = TestValue.None;
					return;
				}
				else if (deck == "scatter")
				{
					testMode = TestValue.ScatterTest;
					return;
				}
				else if (deck == "bonus")
				{
					testMode = TestValue.BonusTest;
					return;
				}

				// * : -1 (random)
				// 0~9, A~Z : 0~35
				// a~z : 36~61

				int size = deck.Length;
				int[] table = new int[size];

				int tableIndexCount = 1 + Logic.ReelCount;
				// The length must be whole groups of 1 + ReelCount characters; with 5 reels that
				// means 6, 12, 18 and so on.
				if (size == 0 || size % tableIndexCount != 0)
				{
					Warning(MethodBase.GetCurrentMethod().Name + string.Format(" > Invalid TAN (size:{0})", size));
					return;
				}

				// Maps each character to a number: '0' gives 0, 'A' gives 10, 'Z' gives 35, 'a'
				// gives 36 and 'z' gives 61. With 5 reels, "0AB012" means table 0 with stops 10,
				// 11, 0, 1 and 2. A character below '0' gives a negative value, which the check
				// below rejects.
				for (int i = 0; i < size; ++i)
				{
					if (deck[i] == '*')
					{
						table[i] = -1;
					}
					else if (deck[i] >= 'a')
					{
						table[i] = 36 + deck[i] - 'a';
					}
					else if (deck[i] >= 'A')
					{
						table[i] = 10 + deck[i] - 'A';
					}
					else
					{
						table[i] = deck[i] - '0';
					}
				}

				int index = 0; int reelTableIndex = 0;
				// The first value of each group sets reelTableIndex and must be a valid table. The
				// other values must fall within that reel's length, where the reel is the position
				// in the group minus one. The table is checked before any reel of its group is
				// read, and the loop stops at the first bad value.
				for (index = 0; index < size; ++index)
				{
					int value = table[index];

					if (index % tableIndexCount != 0)
					{
						if (0 > value || value >= Logic.ReelTables[reelTableIndex].reels[index % tableIndexCount - 1].kinds.Length) break;

						continue;
					}

					reelTableIndex = value;

					if (0 > value || value >= Logic.ReelTables.Length) break;
				}

				// index equals size only when every value passed. The old queue is then replaced
				// as a whole; a bad deck leaves it untouched.
				if (index == size)
				{
					while (indicesTan.Count > 0)
					{
						var temp = indicesTan.Dequeue();
					}

					for (index = 0; index < size; ++index)
					{
						indicesTan.Enqueue(table[index]);
					}
				}
				else
				{
					Warning(MethodBase.GetCurrentMethod().Name + string.Format(" > Invalid TAN (size:{0})", size));
					return;
				}

				Log(MethodBase.GetCurrentMethod().Name + string.Format(" > TestSetDeck : Set({0}), indicesTan({1})", deck, string.Join(",", (from x in indicesTan select x.ToString()).ToArray())));
			}
			else
			{
				var test = new Test.Msg_TestSetDeck();
				test.Deck = deck;
				GameNetwork.Send(GameAdlGroupID.GAGID_Test, (uint)Test.Test.MsgTag.Set_Deck, test);
			}
		}

		/// <summary>
		/// Entry point for every request. In local mode the coroutine yields, so the answer arrives
		/// later, not during this call. In remote mode there is no yield, so the body runs straight
		/// through within StartCoroutine.
		/// </summary>
		public void SendToGRC(GameAdlGroupID groupID, TAGID tagID, params long[] value)
		{
			StartCoroutine(OnSendToGRC(groupID, tagID, value));
		}
		protected IEnumerator OnSendToGRC(GameAdlGroupID groupID, TAGID tagID, params long[] value)
		{
			// R3C Network Delay
			if (UseLocalServer) yield return new WaitForSeconds(NetworkDelay);

			// Other groups, and tags not listed below, are dropped without any answer.
			if (groupID == GameAdlGroupID.GAGID_SlotMachineB0)
			{
				switch (tagID)
				{
				case TAGID._ResetReq_Tag:
					OnRcvResetReq(groupID, tagID, value);
					break;
				case TAGID._BettingNtf_Tag:
					OnRcvBettingNtf(groupID, tagID, value);
					break;
				case TAGID._SpinReq_Tag:
					OnRcvSpinReq(groupID, tagID, value);
					break;
				case TAGID._BonusShotReq_Tag:
					OnRcvBonusShotReq(groupID, tagID, value);
					break;
				case TAGID._BonusGameReport_Tag:
					OnRcvBonusGameReport(groupID, tagID, value);
					break;
				case TAGID._BonusGameComboBreak_Tag:
					OnRcvBonusGameComboBreakReq(groupID, tagID, value);
					break;
				case TAGID._SpecialGameCuttingReport_Tag:
					OnRcvSpecialGameCuttingReport(groupID, tagID, value);
					break;
				case TAGID._SpecialGameFinishReport_Tag:
					OnRcvSpecialGameFinishReport(groupID, tagID, value);
					break;
				}
			}
		}

		// C2GS
		protected void OnRcvResetReq(GameAdlGroupID groupID, TAGID tagID, params long[] value)
		{
			if (UseLocalServer)
			{
				Reset();
				State = SlotMachineB0State.SMB0S_Reset;

				// SlotMachineB0_ResetAns
				var reset_ans = new SlotMachineB0_ResetAns();

				// [Basic]
				reset_ans.ErrorCode = 0;
				reset_ans.State = (int)State;
				// [Init]
				reset_ans.Money = PlayerMoney;
				reset_ans.BetMoneyPerLine = BetMoneyPerLine;
				reset_ans.BetLineCount = BetLineCount;
				reset_ans.MaxBetLineCount = Logic.MaxBetLineCount;
				reset_ans.BetMoneyTable = Logic.BetMoneyTable;
				reset_ans.WinLevelTable = WinLevelTable;
				// [ReelTable]
				reset_ans.ReelTables = ReelTables;
				// [PayTable]
				reset_ans.PayTable = PayTable;
				// [GameSettings]
				reset_ans.BonusGameSettings = BonusGameSettings;
				reset_ans.BonusMoneyTable = BonusGameMoneyTable;
				reset_ans.BonusMultipleTable = BonusGameMultipleTable;
				reset_ans.SpecialGameSettings = SpecialGameSettings;

				SendToClient(groupID, (uint)TAGID._ResetAns_Tag, reset_ans);
			}
			else
			{
				bool temp = GameNetwork.Send(groupID, (uint)tagID);

				temp = GameNetwork.Send(GameAdlGroupID.GAGID_Game, (uint)TAGID_Game._CheckDefaultReq_Tag, 0); // For Common Module
			}
		}
		/// <summary>
		/// value[0] is the bet per line and value[1] the line count; both are read before the mode
		/// check, so both modes need two values.
		/// </summary>
		protected void OnRcvBettingNtf(GameAdlGroupID groupID, TAGID tagID, params long[] value)
		{
			var betMoneyPerLine = (int)value[0];
			var betLineCount = (int)value[1];

			if (UseLocalServer)
			{
				// State Check
				if (State != SlotMachineB0State.SMB0S_Reset &&
					State != SlotMachineB0State.SMB0S_Betting &&
					State != SlotMachineB0State.SMB0S_Spin &&
					State != SlotMachineB0State.SMB0S_FreeSpinResult &&
					State != SlotMachineB0State.SMB0S_BonusGameResult)
				{
					Warning(MethodBase.GetCurrentMethod().Name + " > Invalid state");
					return;
				}

				// Validate bet
				var betMoney = betMoneyPerLine * betLineCount;
				if (betMoney <= 0 || betMoney > PlayerMoney)
				{
					Warning(MethodBase.GetCurrentMethod().Name + " > NOT enough money");
					return;
				}

				BetMoneyPerLine = betMoneyPerLine;
				BetLineCount = betLineCount;

				State = SlotMachineB0State.SMB0S_Betting;
			}
			else
			{
				bool temp = GameNetwork.Send(groupID, (uint)tagID, betMoneyPerLine, betLineCount);
			}
		}
		protected void OnRcvSpinReq(GameAdlGroupID groupID, TAGID tagID, params long[] value)
		{
			if (UseLocalServer)
			{
				// SlotMachineB0_SpinAns
				var spin_ans = new SlotMachineB0_SpinAns();

				// State Check
				if (State != SlotMachineB0State.SMB0S_Reset &&
					State != SlotMachineB0State.SMB0S_Betting &&
					State != SlotMachineB0State.SMB0S_Spin &&
					State != SlotMachineB0State.SMB0S_FreeSpinStart &&
					State != SlotMachineB0State.SMB0S_FreeSpin &&
					State != SlotMachineB0State.SMB0S_FreeSpinResult &&
					State != SlotMachineB0State.SMB0S_BonusGameResult)
				{
					Warning(MethodBase.GetCurrentMethod().Name + " > Invalid state");

					spin_ans.ErrorCode = -1;
					spin_ans.State = (int)State;

					SendToClient(groupID, (uint)TAGID._SpinAns_Tag, spin_ans);
					return;
				}

				// Validate bet
				if (FreeSpinState() == false)
				{
					if (TotalBetMoney <= 0 || TotalBetMoney > PlayerMoney)
					{
						Warning(MethodBase.GetCurrentMethod().Name + " > NOT enough money");

						spin_ans.ErrorCode = -2;
						spin_ans.State = (int)State;

						SendToClient(groupID, (uint)TAGID._SpinAns_Tag, spin_ans);
						return;
					}
				}

				// Paid spins start from Spin, so FreeSpinState stays false for them below, while
				// free-spin states are kept as they are.
				if (State == SlotMachineB0State.SMB0S_Reset ||
					State == SlotMachineB0State.SMB0S_Betting ||
					State == SlotMachineB0State.SMB0S_FreeSpinResult ||
					State == SlotMachineB0State.SMB0S_BonusGameResult)
				{
					State = SlotMachineB0State.SMB0S_Spin;
				}

				if (FreeSpinState() == false)
				{
					// The bet is deducted before the result is drawn.
					PlayerMoney -= TotalBetMoney;
				}

				UpdateResultTable();

				// Line wins are computed on the per-line bet.
				var reward = Logic.RewardLine(BetMoneyPerLine);

				// This is the balance after the bet is deducted but before the reward is added.
				spin_ans.MoneyBeforeSpin = PlayerMoney;

				SlotLogic.RankInfo rankLine = null;
				SlotLogic.RankInfo rankScatter = null;

				// A free spin uses up one spin and banks its reward instead of paying it out.
				if (FreeSpinState())
				{
					--FreeSpinCount;
					FreeSpinAccMoney += reward;
				}
				else
				{
					PlayerMoney += reward;
				}

				// A scatter takes priority over a bonus. In the base game the free-spin counters
				// restart first; during free spins the new spins are added on top. For example, 3
				// left, minus this spin, plus 10 awarded gives 12. The state returns to
				// FreeSpinStart in both cases.
				if (Logic.IsMadeScatter(ref rankScatter))
				{
					if (FreeSpinState() == false)
					{
						FreeSpinCount = 0;
						FreeSpinAccMoney = 0;
					}

					FreeSpinCount += (int)Logic.RewardScatter();
					State = SlotMachineB0State.SMB0S_FreeSpinStart;
				}
				else if (Logic.IsMadeBonus(ref rankLine))
				{
					// A bonus during free spins opens a bonus-shot round: the table is reshuffled,
					// the money is cleared, the multiple is set to ×1 and Logic decides how many
					// picks are allowed.
					if (FreeSpinState())
					{
						UpdateBonusShotTable();

						BonusShotMoney = 0;
						BonusShotMultiple = 100;
						BonusShotCount = (int)Logic.RewardBonusShot();
						State = SlotMachineB0State.SMB0S_FreeSpinBonusShotStart;
					}
					else
					{
						// BONUS
						BonusGameStage = 0;
						// A base-game bonus starts its pot at the total bet. The count cycles 1,
						// 2, 3, 4, 1.
						BonusGameAccMoney = TotalBetMoney;
						BonusGameAccMultiple = (int)Logic.RewardBonusGame();
						if (++BonusGameAccCount > 4)
						{
							BonusGameAccCount = 1;
						}

						State = SlotMachineB0State.SMB0S_BonusGameStart;
					}
				}
				else if (FreeSpinState())
				{
					// When no free spins remain, the banked money is paid and the free-spin run
					// ends.
					if (FreeSpinCount <= 0)
					{
						// FREE
						PlayerMoney += FreeSpinAccMoney;
						State = SlotMachineB0State.SMB0S_FreeSpinResult;
					}
					else
					{
						State = SlotMachineB0State.SMB0S_FreeSpin;
					}
				}
				else
				{
					State = SlotMachineB0State.SMB0S_Spin;
				}

				// [Basic]
				spin_ans.ErrorCode = 0;
				spin_ans.State = (int)State;
				// [ReelTable]
				spin_ans.ReelTableIndex = Logic.ReelTableIndex;
				spin_ans.ReelIndices = ReelIndices;
				// [GoldZone]
				spin_ans.FreeSpinCount = FreeSpinCount;
				spin_ans.FreeSpinAccMoney = FreeSpinAccMoney;
				spin_ans.MoneyAfterSpin = PlayerMoney;
				// [BonusGame]
				spin_ans.NumberOfBonusGames = BonusGameAccCount;
				spin_ans.NumberOfBonusSymbols = Logic.BonusCount();
				// [SpecialGame]
				spin_ans.IsSpecialGame = (State == SlotMachineB0State.SMB0S_BonusGameStart && BonusGameAccCount == 4);

				SendToClient(groupID, (uint)TAGID._SpinAns_Tag, spin_ans);
			}
			else
			{
				bool temp = GameNetwork.Send(groupID, (uint)tagID);
			}
		}
		/// <summary>
		/// value[0] is the index of the picked item.
		/// </summary>
		protected void OnRcvBonusShotReq(GameAdlGroupID groupID, TAGID tagID, params long[] value)
		{
			var index = (int)value[0];

			if (UseLocalServer)
			{
				// SlotMachineB0_BonusShotAns
				var bonusShot_ans = new SlotMachineB0_BonusShotAns();

				if (State != SlotMachineB0State.SMB0S_FreeSpinBonusShotStart)
				{
					Warning(MethodBase.GetCurrentMethod().Name + " > Invalid state");

					bonusShot_ans.ErrorCode = -1;
					bonusShot_ans.State = (int)State;

					SendToClient(groupID, (uint)TAGID._BonusShotAns_Tag, bonusShot_ans);
					return;
				}

				// "-1" error for hacking
				if (index < 0)
				{
					Warning(MethodBase.GetCurrentMethod().Name + " > Invalid message");

					bonusShot_ans.ErrorCode = -2;
					bonusShot_ans.State = (int)State;

					SendToClient(groupID, (uint)TAGID._BonusShotAns_Tag, bonusShot_ans);
					return;
				}

				// The same index cannot be picked twice in one round.
				if (BonusShotSelectedItems.Find(source => source.Index == index) != null)
				{
					Warning(MethodBase.GetCurrentMethod().Name + " > Invalid item index");

					bonusShot_ans.ErrorCode = -3;
					bonusShot_ans.State = (int)State;

					SendToClient(groupID, (uint)TAGID._BonusShotAns_Tag, bonusShot_ans);
					return;
				}

				// 보너스 아이템
				var item = BonusShotTable[index];
				item.Index = index;
				BonusShotSelectedItems.Add(item);

				switch (item.Type)
				{
				case SlotMachineB0_BonusItem.BonusItemTypeEnum.MONEY:// 골드
					// A MONEY item adds a percentage of the total bet; a reward of 150 on a 2500
					// bet adds 3750, with the cast dropping any fraction.
					BonusShotMoney += (long)(TotalBetMoney * (item.Reward / 100.0f));
					break;
				case SlotMachineB0_BonusItem.BonusItemTypeEnum.MULTIPLY:// 멀티
					// A MULTIPLY item scales the current percentage; 100 with a reward of 300
					// gives 300, and then a reward of 200 gives 600.
					BonusShotMultiple = (int)((BonusShotMultiple / 100.0f) * item.Reward);
					break;
				case SlotMachineB0_BonusItem.BonusItemTypeEnum.FREE:// 추가 스핀
					FreeSpinCount += item.Reward;
					break;
				}

				// The last pick pays money × multiple / 100 into the free-spin bank; for example,
				// 3750 at 600 gives 22500. The shot counters are then reset, and the run either
				// pays out or returns to free spins.
				if (--BonusShotCount <= 0)
				{
					bonusShot_ans.BonusShotReward = (long)(BonusShotMoney * (BonusShotMultiple / 100.0f));
					FreeSpinAccMoney += bonusShot_ans.BonusShotReward;

					BonusShotMultiple = 100;
					BonusShotMoney = 0;

					if (FreeSpinCount <= 0)
					{
						PlayerMoney += FreeSpinAccMoney;
						State = SlotMachineB0State.SMB0S_FreeSpinResult;
					}
					else
					{
						State = SlotMachineB0State.SMB0S_FreeSpin;
					}
				}
				else
				{
					bonusShot_ans.BonusShotReward = 0;
				}

				bonusShot_ans.ErrorCode = 0;
				bonusShot_ans.State = (int)State;
				bonusShot_ans.SelectedItem = item;
				// The full table is revealed only with the last pick; earlier answers carry an
				// empty list.
				bonusShot_ans.ResultItems = (BonusShotCount <= 0 ? BonusShotTable : new List<SlotMachineB0_BonusItem>());
				bonusShot_ans.BonusShotCount = BonusShotCount;
				bonusShot_ans.FreeSpinCount = FreeSpinCount;
				bonusShot_ans.FreeSpinAccMoney = FreeSpinAccMoney;
				bonusShot_ans.PlayerMoney = PlayerMoney;

				SendToClient(groupID, (uint)TAGID._BonusShotAns_Tag, bonusShot_ans);
			}
			else
			{
				bool temp = GameNetwork.Send(groupID, (uint)tagID, index);
			}
		}
		/// <summary>
		/// value[0] is the current combo; only the remote path uses it.
		/// </summary>
		protected void OnRcvBonusGameReport(GameAdlGroupID groupID, TAGID tagID, params long[] value)
		{
			var currentCombo = (int)value[0];

			if (UseLocalServer)
			{
				// SlotMachineB0_BonusGameAnswer
				var bonusGame_ans = new SlotMachineB0_BonusGameAnswer();

				if (State != SlotMachineB0State.SMB0S_BonusGameStart)
				{
					Warning(MethodBase.GetCurrentMethod().Name + " > Invalid state");

					bonusGame_ans.ErrorCode = -1;
					bonusGame_ans.State = (int)State;

					SendToClient(groupID, (uint)TAGID._BonusGameAns_Tag, bonusGame_ans);
					return;
				}

				// Each report advances one wave, and the fifth one ends the bonus game. The answer
				// reports a constant reward of 1000, and PlayerMoney is not changed here.
				++BonusGameStage;
				if (BonusGameStage >= 5)
				{
					State = SlotMachineB0State.SMB0S_BonusGameResult;
				}

				bonusGame_ans.ErrorCode = 0;
				bonusGame_ans.State = (int)State;
				bonusGame_ans.PlayerMoney = PlayerMoney;
				bonusGame_ans.BonusGameWave = BonusGameStage;
				bonusGame_ans.RewardBonusGame = 1000;

				SendToClient(groupID, (uint)TAGID._BonusGameAns_Tag, bonusGame_ans);
			}
			else
			{
				var bonusGameResult = new SlotMachineB0_BonusGameReport();
				bonusGameResult.CurrentCombo = currentCombo;

				bool temp = GameNetwork.Send(groupID, (uint)tagID, bonusGameResult);
			}
		}
		protected void OnRcvBonusGameComboBreakReq(GameAdlGroupID groupID, TAGID tagID, params long[] value)
		{
			var combo = (int)value[0];

			// In local mode a combo break changes nothing and sends no answer.
			if (UseLocalServer)
			{
			}
			else
			{
				var bonusGameComboBreak = new SlotMachineB0_BonusGameComboBreak();
				bonusGameComboBreak.Combo = combo;

				bool temp = GameNetwork.Send(groupID, (uint)tagID, bonusGameComboBreak);
			}
		}

		protected void OnRcvSpecialGameCuttingReport(GameAdlGroupID groupID, TAGID tagID, params long[] value)
		{
			// The three cut counts are read in both modes but sent only in remote mode.
			var firstCuts = (int)value[0];
			var secondCuts = (int)value[1];
			var thirdCuts = (int)value[2];

			if (UseLocalServer)
			{
				var specialGameCutting = new SlotMachineB0_SpecialGameCuttingAnswer();

				// Requires an open bonus game. The local answer reports a constant 500 and leaves
				// the state and the balance as they are.
				if (State != SlotMachineB0State.SMB0S_BonusGameStart)
				{
					Warning(MethodBase.GetCurrentMethod().Name + " > Invalid state");

					specialGameCutting.ErrorCode = -1;
					specialGameCutting.State = (int)State;

					SendToClient(groupID, (uint)TAGID._SpecialGameCuttingAns_Tag, specialGameCutting);
					return;
				}

				specialGameCutting.ErrorCode = 0;
				specialGameCutting.State = (int)State;
				specialGameCutting.PlayerMoney = PlayerMoney;
				specialGameCutting.RewardSpecialGameCutting = 500;

				SendToClient(groupID, (uint)TAGID._SpecialGameCuttingAns_Tag, specialGameCutting);
			}
			else
			{
				var specialGameCutting = new SlotMachineB0_SpecialGameCuttingReport();
				specialGameCutting.FirstCuts = firstCuts;
				specialGameCutting.SecondCuts = secondCuts;
				specialGameCutting.ThirdCuts = thirdCuts;

				bool temp = GameNetwork.Send(groupID, (uint)tagID, specialGameCutting);
			}
		}
		protected void OnRcvSpecialGameFinishReport(GameAdlGroupID groupID, TAGID tagID, params long[] value)
		{
			var finishLevel = (int)value[0];

			if (UseLocalServer)
			{
				// SlotMachineB0_SpecialGameFinishAnswer
				var specialGameFinish = new SlotMachineB0_SpecialGameFinishAnswer();

				// Requires an open bonus game. Finishing moves to BonusGameResult, which lets
				// betting and spins resume; the reported reward of 400 and the multiple of 200 are
				// constants, and PlayerMoney is not changed.
				if (State != SlotMachineB0State.SMB0S_BonusGameStart)
				{
					Warning(MethodBase.GetCurrentMethod().Name + " > Invalid state");

					specialGameFinish.ErrorCode = -1;
					specialGameFinish.State = (int)State;

					SendToClient(groupID, (uint)TAGID._SpecialGameFinishAns_Tag, specialGameFinish);
					return;
				}

				State = SlotMachineB0State.SMB0S_BonusGameResult;

				specialGameFinish.ErrorCode = 0;
				specialGameFinish.State = (int)State;
				specialGameFinish.PlayerMoney = PlayerMoney;
				specialGameFinish.RewardSpecialGame = 400;
				specialGameFinish.FinishMultiple = 200;

				SendToClient(groupID, (uint)TAGID._SpecialGameFinishAns_Tag, specialGameFinish);
			}
			else
			{
				var specialGameFinish = new SlotMachineB0_SpecialGameFinishReport();
				specialGameFinish.FinishLevel = finishLevel;

				bool temp = GameNetwork.Send(groupID, (uint)tagID, specialGameFinish);
			}
		}
	}
}
