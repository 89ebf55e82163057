/*
 * Runs the slot game's request handling either against a remote game server or, while the
 * connector is not connected, as an in-process simulated server. Requests enter through SendToGRC,
 * which starts a coroutine that waits NetworkDelay in local mode and then dispatches by tag to the
 * OnRcv handlers. Each handler either forwards the request with GameNetwork.Send or updates local
 * state and builds an answer that SendToClient serializes and feeds back into the SlotMachine's
 * OnRcvMsg. In local mode a state field moves through reset, betting, spin, free-spin, bonus-shot
 * and bonus-game states, and handlers reject requests made in the wrong state. Copies of the
 * SlotLogic tables, the bet, the balance and the free-spin and bonus accumulators are shared by
 * all handlers, and a reset request fills them before play. SendTestSetDeck can force the reel
 * stops of later spins, either through fixed test modes or through a queued deck string.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EVDALIX;
using EVDALIX.ELTATEC;
using SlotMachineA0 = EVDALIX.ELTATEC.SlotMachineA0;
using EVDALIX.UI;

namespace EVDALIX.Games.A0
{
	/// <summary>
	/// Component that answers slot requests locally or relays them to the server, keeping the
	/// simulated game state between requests.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/A0/A000/GRC")]
	public class SlotGRC : UIBaseLayout<SlotGRC>
	{
		// TestValue
		protected enum TestValue
		{
			None,
			ScatterTest,
			BonusTest
		}
		[SerializeField]
		protected TestValue testMode;

		// SlotGRC
		[SerializeField]
		protected bool useLocalServer = true;

		[SerializeField]
		protected float networkDelay = 0.1f;

		[SerializeField]
		protected string playerMoney = "1000000";

		/// <summary>
		/// Current and previous simulated state; the State setter moves the old value into
		/// statePrev on every assignment.
		/// </summary>
		protected SlotMachineA0.SlotMachineA0State state, statePrev;
		protected int freeSpinCount = 0;
		protected int bonusShotCount = 0;
		protected long freeSpinAccMoney = 0;
		protected long bonusShotMoney = 0;
		/// <summary>
		/// Percent multiplier for the bonus shot round, where 100 means 1x; it is multiplied by
		/// Multiple items and applied to bonusShotMoney when the round ends.
		/// </summary>
		protected int bonusShotMultiple = 0;

		protected int betLineCount = 0;
		protected int betMoneyPerLine = 0;

		/// <summary>
		/// Index of the next bonus game stage, used to pick the item list from bonusGameTable.
		/// </summary>
		protected int bonusGameStage = 0;
		protected long bonusGameAccMoney = 0;
		/// <summary>
		/// Percent multiplier for the bonus game, where 100 means 1x; unlike the bonus shot
		/// multiplier, Multiple items add to it rather than multiply it.
		/// </summary>
		protected int bonusGameAccMultiple = 0;
		/// <summary>
		/// Extra payout computed at the second-to-last bonus stage and scaled by the last stage's
		/// chosen item.
		/// </summary>
		protected long finalRewardMoney = 0;

		protected List<List<List<int>>> reelTables = new List<List<List<int>>>();
		protected List<List<int>> payTable = new List<List<int>>();
		protected List<SlotMachineA0.SlotMachineA0_BonusItem> bonusShotTable = new List<SlotMachineA0.SlotMachineA0_BonusItem>();
		protected List<List<SlotMachineA0.SlotMachineA0_BonusItem>> bonusGameTable = new List<List<SlotMachineA0.SlotMachineA0_BonusItem>>();
		protected List<SlotMachineA0.SlotMachineA0_WinLevelInfo> winLevelTable = new List<SlotMachineA0.SlotMachineA0_WinLevelInfo>();

		/// <summary>
		/// Items already picked in the current bonus shot round, kept so the same index cannot be
		/// picked twice.
		/// </summary>
		protected List<SlotMachineA0.SlotMachineA0_BonusItem> bonusShotSelectedItems = new List<SlotMachineA0.SlotMachineA0_BonusItem>();
		protected List<int> reelIndices = new List<int>();

		/// <summary>
		/// Counts spins made under a test mode, deciding which spin gets forced stops.
		/// </summary>
		protected int testCount = 0;
		/// <summary>
		/// Queued deck from SendTestSetDeck: groups made of a reel-table index followed by one stop
		/// per reel, consumed one group per spin.
		/// </summary>
		protected Queue<int> indicesTan = new Queue<int>();
		/// <summary>
		/// When set, fixed-reward None items in the bonus game get a reward of 1, so picking one
		/// does not end the game.
		/// </summary>
		protected bool cheatMode = false;

		protected override void Awake()
		{
			base.Awake();

			// Local mode seeds the simulated balance from the player's stored balance.
			if (this.UseLocalServer)
			{
				this.PlayerMoney = Singleton<DataPool.MyInfo>.Instance.Balance;
			}

			this.Log(MethodBase.GetCurrentMethod().Name + " > Local Server: " + this.UseLocalServer);
		}

		/// <summary>
		/// Decided on every read from the connector's connection state, so each handler can switch
		/// between local and remote handling from one call to the next.
		/// </summary>
		public bool UseLocalServer 
		{
			get 
			{
				if (Singleton<ELTATEC.KLPConnector>.Instance.Connected)
					return false;
				return true;
			}
		}

		public float NetworkDelay 
		{
			get 
			{
				return this.networkDelay;
			}
		}

		protected SlotLogic Logic
		{
			get 
			{
				return SlotLogic.Instance;
			}
		}

		protected SlotMachine Machine
		{
			get 
			{
				return GameMain.Instance as SlotMachine;
			}
		}

		public SlotMachineA0.SlotMachineA0State StatePrev
		{
			get 
			{
				return this.statePrev;
			}
		}

		public SlotMachineA0.SlotMachineA0State State
		{
			get 
			{
				return this.state;
			}
			set 
			{
				this.statePrev = this.state;
				this.state = value;

				this.Log(MethodBase.GetCurrentMethod().Name + " > state: " + this.state.ToString());
			}
		}

		/// <summary>
		/// The balance is held as a string; a value that fails to parse reads as 0, because
		/// TryParse sets its output to 0 on failure.
		/// </summary>
		public long PlayerMoney
		{
			get 
			{
				long balance = 0;
				bool parse = long.TryParse (this.playerMoney, out balance);

				return balance;
			}
			set 
			{
				this.playerMoney = value.ToString ();

				this.Log(MethodBase.GetCurrentMethod().Name + " > balance: " + this.playerMoney);
			}
		}

		public int FreeSpinCount
		{
			get 
			{
				return this.freeSpinCount;
			}
			set 
			{
				this.freeSpinCount = value;
			}
		}

		public int BonusShotCount
		{
			get 
			{
				return this.bonusShotCount;
			}
			set 
			{
				this.bonusShotCount = value;
			}
		}

		public long FreeSpinAccMoney
		{
			get 
			{
				return this.freeSpinAccMoney;
			}
			set 
			{
				this.freeSpinAccMoney = value;
			}
		}

		public long BonusShotMoney
		{
			get 
			{
				return this.bonusShotMoney;
			}
			set 
			{
				this.bonusShotMoney = value;
			}
		}

		public int BonusShotMultiple
		{
			get 
			{
				return this.bonusShotMultiple;
			}
			set 
			{
				this.bonusShotMultiple = value;
			}
		}

		public int BonusGameStage
		{
			get 
			{
				return this.bonusGameStage;
			}
			set 
			{
				this.bonusGameStage = value;
			}
		}

		public long BonusGameAccMoney
		{
			get 
			{
				return this.bonusGameAccMoney;
			}
			set 
			{
				this.bonusGameAccMoney = value;
			}
		}

		public int BonusGameAccMultiple
		{
			get 
			{
				return this.bonusGameAccMultiple;
			}
			set 
			{
				this.bonusGameAccMultiple = value;
			}
		}

		public long FinalRewardMoney
		{
			get 
			{
				return this.finalRewardMoney;
			}
			set 
			{
				this.finalRewardMoney = value;
			}
		}

		public List<List<List<int>>> ReelTables
		{
			get 
			{
				return this.reelTables;
			}
			set 
			{
				this.reelTables = value;
			}
		}

		public List<List<int>> PayTable
		{
			get 
			{
				return this.payTable;
			}
			set 
			{
				this.payTable = value;
			}
		}

		public List<SlotMachineA0.SlotMachineA0_BonusItem> BonusShotTable
		{
			get 
			{
				return this.bonusShotTable;
			}
			set 
			{
				this.bonusShotTable = value;
			}
		}

		public List<List<SlotMachineA0.SlotMachineA0_BonusItem>> BonusGameTable
		{
			get 
			{
				return this.bonusGameTable;
			}
			set 
			{
				this.bonusGameTable = value;
			}
		}

		public List<SlotMachineA0.SlotMachineA0_WinLevelInfo> WinLevelTable
		{
			get 
			{
				return this.winLevelTable;
			}
			set 
			{
				this.winLevelTable = value;
			}
		}

		public List<SlotMachineA0.SlotMachineA0_BonusItem> BonusShotSelectedItems
		{
			get 
			{
				return this.bonusShotSelectedItems;
			}
			set 
			{
				this.bonusShotSelectedItems = value;
			}
		}
		public List<int> ReelIndices
		{
			get 
			{
				return this.reelIndices;
			}
			set 
			{
				this.reelIndices = value;
			}
		}

		public int BetLineCount
		{
			get 
			{
				return this.betLineCount;
			}
			set 
			{
				this.betLineCount = value;
			}
		}

		public int BetMoneyPerLine
		{
			get 
			{
				return this.betMoneyPerLine;
			}
			set 
			{
				this.betMoneyPerLine = value;
			}
		}

		/// <summary>
		/// Product of two ints; for example, 10 per line on 20 lines gives 200.
		/// </summary>
		public int TotalBetMoney
		{
			get 
			{
				return this.BetMoneyPerLine * this.BetLineCount;
			}
		}


		/// <summary>
		/// Rebuilds every table from SlotLogic and starts from the maximum line count and the first
		/// bet-table entry. The bonus game multiplier starts at 100, meaning 1x.
		/// </summary>
		protected void Reset()
		{
			this.ResetReelTables();
			this.ResetPayTable();
			this.ResetBonusShotTable();
			this.ResetBonusGameTable();
			this.ResetWinLevelTable();

			this.BonusShotSelectedItems.Clear();

			this.BetLineCount = this.Logic.MaxBetLineCount;
			this.BetMoneyPerLine = this.Logic.BetMoneyTable[0];

			this.FreeSpinCount = 0;
			this.BonusShotCount = 0;

			this.FreeSpinAccMoney = 0;
			this.BonusShotMoney = 0;
			this.BonusShotMultiple = 0;

			this.BonusGameStage = 0;
			this.BonusGameAccMoney = 0;
			this.BonusGameAccMultiple = 100;
			this.FinalRewardMoney = 0;
		}

		/// <summary>
		/// Copies SlotLogic's reel tables into nested lists shaped table, then reel, then symbol
		/// kind, which is the form the reset answer carries.
		/// </summary>
		protected void ResetReelTables()
		{
			this.ReelTables = new List<List<List<int>>>();

			for(int i = 0; i < this.Logic.ReelTables.Length; i++)
			{
				List<List<int>> table = new List<List<int>>();
				this.reelTables.Add(table);

				for(int j = 0;j < this.Logic.ReelTables[i].reels.Length; j++)
				{
					List<int> kinds = new List<int>();
					table.Add(kinds);

					for(int m = 0;m < this.Logic.ReelTables[i].reels[j].kinds.Length; m++)
					{
						kinds.Add(this.Logic.ReelTables[i].reels[j].kinds[m]);
					}
				}
			}
		}

		protected void ResetPayTable()
		{
			this.PayTable = new List<List<int>>();
			for(int i = 0; i<this.Logic.PayTable.Length; i++)
			{
				List<int> rewards = new List<int>();
				this.PayTable.Add(rewards);
				for(int j = 0; j<this.Logic.PayTable[i].rewards.Length; j++)
				{
					rewards.Add(this.Logic.PayTable[i].rewards[j]);
				}
			}
		}

		/// <summary>
		/// Makes new info objects, so later edits here do not reach SlotLogic's table.
		/// </summary>
		protected void ResetWinLevelTable()
		{
			WinLevelTable = new List<SlotMachineA0.SlotMachineA0_WinLevelInfo>();
			foreach (var item in this.Logic.WinLevelTable)
			{
				SlotMachineA0.SlotMachineA0_WinLevelInfo info = new SlotMachineA0.SlotMachineA0_WinLevelInfo();
				info.X = item.X;
				info.Money = item.Money;
				WinLevelTable.Add(info);
			}
		}
			
		/// <summary>
		/// Copies the bonus shot items into message objects; their rewards are rerolled in place by
		/// UpdateBonusShotTable.
		/// </summary>
		protected void ResetBonusShotTable()
		{
			this.BonusShotTable = new List<SlotMachineA0.SlotMachineA0_BonusItem>();
			for (int i = 0; i<this.Logic.BonusShotTable.Count; i++)
			{
				SlotLogic.BonusItem item = this.Logic.BonusShotTable[i];

				SlotMachineA0.SlotMachineA0_BonusItem info = new SlotMachineA0.SlotMachineA0_BonusItem();
				info.Type = (int)item.type;
				info.Reward = item.reward;
				info.Min = item.min;
				info.Max = item.max;
				info.Quantization = item.quantization;

				this.BonusShotTable.Add(info);
			}
		}

		/// <summary>
		/// Builds one list of message items per bonus game stage; UpdateBonusGameTable rerolls a
		/// stage's list in place before each pick.
		/// </summary>
		protected void ResetBonusGameTable()
		{
			this.BonusGameTable = new List<List<SlotMachineA0.SlotMachineA0_BonusItem>>();
			for(int i = 0; i<this.Logic.BonusGameTable.Count; i++)
			{
				SlotLogic.BonusStageInfo stageInfo = this.Logic.BonusGameTable[i];

				List<SlotMachineA0.SlotMachineA0_BonusItem> infos = new List<SlotMachineA0.SlotMachineA0_BonusItem>();
				this.BonusGameTable.Add(infos);

				for(int j = 0; j<stageInfo.items.Length; j++)
				{
					SlotLogic.BonusItem item = stageInfo.items[j];

					SlotMachineA0.SlotMachineA0_BonusItem info = new SlotMachineA0.SlotMachineA0_BonusItem();
					info.Type = (int)item.type;
					info.Reward = item.reward;
					info.Min = item.min;
					info.Max = item.max;
					info.Quantization = item.quantization;

					infos.Add(info);
				}
			}
		}

		/// <summary>
		/// Shuffles the bonus shot items in place by swapping each position with a random one, then
		/// rolls each item's reward.
		/// </summary>
		protected void UpdateBonusShotTable()
		{
			for(int i = 0; i < this.BonusShotTable.Count; i++)
			{
				int j = UnityEngine.Random.Range(0, this.BonusShotTable.Count);
		
				SlotMachineA0.SlotMachineA0_BonusItem item = this.BonusShotTable[i];
				this.BonusShotTable[i] = this.BonusShotTable[j];
				this.BonusShotTable[j] = item;
			}
		
			int nRetry = 0;
			for(int i = 0; i < this.BonusShotTable.Count; i++)
			{
				SlotMachineA0.SlotMachineA0_BonusItem info = this.BonusShotTable[i];
				// Fixed-reward items keep Min and skip the duplicate check, but items rolled later
				// are still compared against them.
				if (info.Min == info.Max)
				{
					info.Reward = info.Min;
					continue;
				}
		
				// Random.Range with ints excludes its upper bound, hence Max + 1. The draw is
				// floored to a multiple of Quantization; for example, Min 100, Max 500 and
				// Quantization 50 with a draw of 237 give 200.
				int randomNumber = UnityEngine.Random.Range (info.Min, info.Max + 1);
				info.Reward = (randomNumber / info.Quantization) * info.Quantization;
		
				// After more than 10 retries at one position, the latest roll is kept even if it
				// duplicates an earlier reward, and the counter resets. That allows at most 12
				// rolls per position.
				if (nRetry > 10)
				{
					nRetry = 0;
					continue;
				}
		
				int j = 0;
				for( ; j < i; j++)
				{
					if (this.BonusShotTable[j].Reward == info.Reward)
						break;
				}
		
				// A reward equal to an earlier item's reward sends the loop back to roll this
				// position again.
				if (j < i)
				{
					i--;
					nRetry++;
				}
				else
				{
					nRetry = 0;
				}
			}
		
			// A new shot round starts with no picks, so every index can be chosen again.
			this.BonusShotSelectedItems.Clear();
		}

		/// <summary>
		/// Same shuffle-and-roll as UpdateBonusShotTable, applied to the current stage's list,
		/// which is changed in place and returned. BonusGameStage must be a valid stage index.
		/// </summary>
		protected List<SlotMachineA0.SlotMachineA0_BonusItem> UpdateBonusGameTable()
		{
			List<SlotMachineA0.SlotMachineA0_BonusItem> table = this.BonusGameTable[this.BonusGameStage];

			for(int i = 0; i < table.Count; i++)
			{
				int j = UnityEngine.Random.Range(0, table.Count);

				SlotMachineA0.SlotMachineA0_BonusItem item = table[i];
				table[i] = table[j];
				table[j] = item;
			}

			int nRetry = 0;
			for(int i = 0; i < table.Count; i++)
			{
				SlotMachineA0.SlotMachineA0_BonusItem info = table[i];
				if (info.Min == info.Max)
				{
					info.Reward = info.Min;

					// In cheat mode, a fixed None item gets reward 1, so the zero-reward check in
					// OnRcvBonusGameReq does not end the game.
					if( this.cheatMode )
					{
						if (info.Type == (int)SlotLogic.BonusType.None)
						{
							info.Reward = 1;
						}
					}
					continue;
				}

				int randomNumber = UnityEngine.Random.Range (info.Min, info.Max + 1);
				info.Reward = (randomNumber / info.Quantization) * info.Quantization;

				if (nRetry > 10)
				{
					nRetry = 0;
					continue;
				}

				int j = 0;
				for( ; j < i; j++)
				{
					if (table[j].Reward == info.Reward)
						break;
				}

				if (j < i)
				{
					i--;
					nRetry++;
				}
				else
				{
					nRetry = 0;
				}
			}

			return table;
		}

		/// <summary>
		/// Chooses how the next spin's stops are made: a test mode first, then a queued deck, and
		/// otherwise a random spin. Every path ends in SlotLogic.UpdateResultTable with reel table
		/// 0 or a chosen table.
		/// </summary>
		protected void UpdateResultTable()
		{
			this.ReelIndices.Clear();

			// In scatter test mode, spins 1, 3, 4 and 12 of the counter use fixed stops on reel
			// table 0; every other spin is random. The counter is never reset in this mode.
			if( this.testMode == TestValue.ScatterTest  )
			{
				this.testCount++;
				if( this.testCount == 1 )
				{
					this.ReelIndices.Add(4);
					this.ReelIndices.Add(21);
					this.ReelIndices.Add(5);
					this.ReelIndices.Add(0);
					this.ReelIndices.Add(0);

					// Scatter TEST
					bool result = this.Logic.UpdateResultTable(0, ReelIndices, this.BetLineCount);
				}
				else if (this.testCount == 3)
				{
					this.ReelIndices.Add(38);
					this.ReelIndices.Add(38);
					this.ReelIndices.Add(38);
					this.ReelIndices.Add(38);
					this.ReelIndices.Add(0);

					// Scatter TEST
					bool result = this.Logic.UpdateResultTable(0, ReelIndices, this.BetLineCount);
				}
				else if (this.testCount == 4)
				{
					this.ReelIndices.Add(24);
					this.ReelIndices.Add(10);
					this.ReelIndices.Add(0);
					this.ReelIndices.Add(0);
					this.ReelIndices.Add(0);

					// Bonus TEST
					bool result = this.Logic.UpdateResultTable(0, ReelIndices, this.BetLineCount);
				}
				else if (this.testCount == 12)
				{
					this.ReelIndices.Add(24);
					this.ReelIndices.Add(10);
					this.ReelIndices.Add(0);
					this.ReelIndices.Add(0);
					this.ReelIndices.Add(0);

					// Bonus TEST
					bool result = this.Logic.UpdateResultTable(0, ReelIndices, this.BetLineCount);
				}
				else
				{
					// Normal
					this.OnUpdateResultTable();
				}
			}
			else if( this.testMode == TestValue.BonusTest  )
			{
				// In bonus test mode, the first spin is forced. The second spin switches to
				// scatter test with the counter at 0, so the following spin becomes scatter test
				// spin 1.
				this.testCount++;
				if( this.testCount == 1 )
				{
					this.ReelIndices.Add(39);
					this.ReelIndices.Add(39);
					this.ReelIndices.Add(39);
					this.ReelIndices.Add(39);
					this.ReelIndices.Add(5);

					// Bonus TEST
					bool result = this.Logic.UpdateResultTable(0, ReelIndices, this.BetLineCount);
				}
				else
				{
					this.testCount = 0;
					this.testMode = TestValue.ScatterTest;

					// Normal
					this.OnUpdateResultTable();
				}
			}
			else if( this.indicesTan.Count > 0 )
			{
				// A table index outside the reel table range falls back to table 0.
				int nReelTableIndex = this.indicesTan.Dequeue();
				if (nReelTableIndex < 0 || nReelTableIndex >= this.Logic.ReelTableCount)
				{
					nReelTableIndex = 0;
				}

				this.ReelIndices.Clear();
				// Takes up to one stop per reel; if the queue runs out, fewer stops than reels are
				// passed on.
				for(int i = 0; i < this.Logic.ReelCount; i++)
				{
					if ( this.indicesTan.Count == 0 )
						break;

					this.ReelIndices.Add(this.indicesTan.Dequeue());
				}

				bool result = this.Logic.UpdateResultTable(nReelTableIndex, ReelIndices, this.BetLineCount);
			}
			else
			{
				// Normal
				this.OnUpdateResultTable();
			}
		}

		/// <summary>
		/// Picks a random reel table, then a random stop on each reel below that reel's length.
		/// </summary>
		public void OnUpdateResultTable()
		{
			this.ReelIndices.Clear();

			int nReelTableIndex = UnityEngine.Random.Range(0, this.Logic.ReelTableCount);
			for(int i = 0; i < this.Logic.ReelCount; i++)
			{
				// Each reel's stop is drawn from the length of that reel in the table.
				this.ReelIndices.Add(UnityEngine.Random.Range (0, this.Logic.ReelTables[nReelTableIndex].reels[i].kinds.Length));
			}

			// Normal
			bool result = this.Logic.UpdateResultTable(nReelTableIndex, ReelIndices, this.BetLineCount);
		}

		/// <summary>
		/// True in the three states where spins are free and no bet is charged.
		/// </summary>
		public bool FreeSpinState()
		{
			return 
				(this.State == SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpinStart ||
				 this.State == SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpin || 
				 this.State == SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpinBonusShotStart);
		}

		/// <summary>
		/// Serializes the answer into a memory stream and rewinds it so OnRcvMsg reads from the
		/// start, as if the answer had come from the server.
		/// </summary>
		public void SendToClient( GameAdlGroupID groupID, uint tagID, Thrift.Protocol.TBase msg )
		{
			using(System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				GameNetwork.Store(msg, ms);
				ms.Position = 0;

				this.Machine.OnRcvMsg(groupID, tagID, ms);
			}
		}

		/// <summary>
		/// Local mode reads a few keywords that switch test or cheat mode; any other string is
		/// parsed as a deck of reel stops. Remote mode passes the string to the server as a test
		/// message.
		/// </summary>
		public void SendTestSetDeck(string deck)
		{
			if( this.UseLocalServer )
			{
				if(deck == "none")
				{
					this.testMode = TestValue.None;
				}
				else if(deck == "scatter")
				{
					this.testMode = TestValue.ScatterTest;
				}
				else if(deck == "bonus")
				{
					this.testMode = TestValue.BonusTest;
				}
				else if (deck == "cheat on")
				{
					this.cheatMode = true;
				}
				else if (deck == "cheat off")
				{
					this.cheatMode = false;
				}
				else
				{
					// Each character becomes an index: '0'-'9' map to 0-9, 'A'-'Z' to 10-35,
					// 'a'-'z' to 36-61, and '*' to -1. For example, "1A0b34" gives 1, 10, 0, 37,
					// 3, 4.
					int nLength = deck.Length;
					int[] indices = new int[nLength];

					// Parse
					int i = 0;
					for (i = 0; i < nLength; i++)
					{
						if (deck[i] == '*')
							indices[i] = -1;
						else if (deck[i] >= 'a')
							indices[i] = (10 + 26) + (deck[i] - 'a');
						else if (deck[i] >= 'A')
							indices[i] = (10) + (deck[i] - 'A');
						else
							indices[i] = (deck[i] - '0');
					}

					// Validate
					int nTableDeck = 1 + this.Logic.ReelCount;
					// The deck must be whole groups of one table index plus ReelCount stops; with
					// 5 reels, the length must be a positive multiple of 6.
					if (nLength == 0 || nLength % nTableDeck != 0)
					{
						Warning(MethodBase.GetCurrentMethod().Name + string.Format(" > Invalid TAN (size:{0})", nLength));
						return;
					}

					int nTableIndex = 0;
					for (i = 0 ; i < nLength ; i++)
					{
						int nIndex = indices[i];
						// A stop is checked against the length of its reel in the table named at
						// the start of its group; with 5 reels, position 7 is reel 1 of the second
						// group.
						if ((i % nTableDeck) != 0)
						{
							if ((nIndex >= 0 && nIndex < this.Logic.ReelTables[nTableIndex].reels[(i % nTableDeck) - 1].kinds.Length) == false)
							{
								break;
							}
							else
							{
								continue;
							}
						}

						// The first character of a group selects the reel table used to check the
						// stops that follow.
						nTableIndex = nIndex;

						if ((nIndex >= 0 && nIndex < this.Logic.ReelTables.Length) == false)
						{
							break;
						}
					}

					// The loop reaches nLength only when nothing failed. The old queue is then
					// emptied so the new deck replaces it; on failure, the old queue is left as it
					// was.
					if (i == nLength)
					{
						while (this.indicesTan.Count > 0)
						{
							int nIndex = this.indicesTan.Dequeue();
						}
						for (i = 0 ; i < nLength ; i++)
						{
							this.indicesTan.Enqueue(indices[i]);
						}
					}
					else
					{
						Warning(MethodBase.GetCurrentMethod().Name + string.Format(" > Invalid TAN (size:{0})", nLength));
						return;
					}

					Log(MethodBase.GetCurrentMethod().Name + string.Format(" > TestSetDeck : Set({0}), indicesTan({1})", deck, string.Join(",", this.indicesTan.Select(x => x.ToString()).ToArray())));
				}
			}
			else
			{
				ELTATEC.Test.Msg_TestSetDeck msg = new ELTATEC.Test.Msg_TestSetDeck();
				msg.Deck = deck;

				bool b = GameNetwork.Send(GameAdlGroupID.GAGID_Test, (uint)ELTATEC.Test.Test.MsgTag.Set_Deck, msg);
			}
		}

		/// <summary>
		/// Runs the dispatch as a coroutine so that local answers arrive after NetworkDelay rather
		/// than within the caller's frame.
		/// </summary>
		public void SendToGRC( GameAdlGroupID groupID, SlotMachineA0.TAGID tagID, params long[] value )
		{
			base.StartCoroutine( this.OnSendToGRC(groupID, tagID, value) );
		}

		protected IEnumerator OnSendToGRC( GameAdlGroupID groupID, SlotMachineA0.TAGID tagID, params long[] value )
		{
			if (this.UseLocalServer)
			{
				yield return new WaitForSeconds(this.NetworkDelay);
			}

			// Only SlotMachineA0 group requests are handled; other groups and unlisted tags are
			// dropped.
			if (groupID == GameAdlGroupID.GAGID_SlotMachineA0) 
			{
				switch (tagID) 
				{
				case SlotMachineA0.TAGID._ResetReq_Tag:
					this.OnRcvResetReq(groupID, tagID, value);
					break;
				case SlotMachineA0.TAGID._BettingNtf_Tag:
					this.OnRcvBettingNtf(groupID, tagID, value);
					break;
				case SlotMachineA0.TAGID._SpinReq_Tag:
					this.OnRcvSpinReq(groupID, tagID, value);
					break;
				case SlotMachineA0.TAGID._BonusShotReq_Tag:
					this.OnRcvBonusShotReq(groupID, tagID, value);
					break;
				case SlotMachineA0.TAGID._BonusGameReq_Tag:
					this.OnRcvBonusGameReq(groupID, tagID, value);
					break;
				}
			}
		}

		/// <summary>
		/// Locally, this rebuilds all state and answers with the balance, bet settings and every
		/// table the client needs. Remotely, it forwards the request and then asks the server for
		/// the game state with LoadingComplete.
		/// </summary>
		protected void OnRcvResetReq( GameAdlGroupID groupID, SlotMachineA0.TAGID tagID, params long[] value )
		{
			if (this.UseLocalServer)
			{
				this.Reset();

				this.State = SlotMachineA0.SlotMachineA0State.SMA0S_Reset;

				SlotMachineA0.SlotMachineA0_ResetAns msg = new SlotMachineA0.SlotMachineA0_ResetAns();
				msg.ErrorCode = 0;
				msg.State = (int)this.State;
				msg.Money = PlayerMoney;
				msg.BetMoneyPerLine = this.BetMoneyPerLine;
				msg.BetLineCount = this.BetLineCount;
				msg.MaxBetLineCount = this.Logic.MaxBetLineCount;
				msg.BetMoneyTable = this.Logic.BetMoneyTable;
				msg.WinLevelTable = this.WinLevelTable;
				msg.ReelTables = this.ReelTables;
				msg.PayTable = this.PayTable;

				this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._ResetAns_Tag, msg);
			}
			else
			{
				bool result = GameNetwork.Send (groupID, (uint)tagID);

				// Request GameState
				GameNetwork.Send (GameAdlGroupID.GAGID_Game, (uint)ELTATEC.Game.TAGID.LoadingComplete, 0L);
			}
		}

		/// <summary>
		/// value carries the bet per line and the line count, in that order. Locally, the bet is
		/// accepted only in the listed idle or result states and only if its total is positive and
		/// within the balance; a rejected bet only logs a warning and sends no answer.
		/// </summary>
		protected void OnRcvBettingNtf( GameAdlGroupID groupID, SlotMachineA0.TAGID tagID, params long[] value )
		{
			int nBetMoneyPerLine = (int)value[0];
			int nBetLineCount = (int)value[1];
				
			if (this.UseLocalServer)
			{
				if (this.State != SlotMachineA0.SlotMachineA0State.SMA0S_Reset && 
					this.State != SlotMachineA0.SlotMachineA0State.SMA0S_Betting && 
					this.State != SlotMachineA0.SlotMachineA0State.SMA0S_Spin && 
					this.State != SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpinResult && 
					this.State != SlotMachineA0.SlotMachineA0State.SMA0S_BonusGameResult)
				{
					this.Warning(MethodBase.GetCurrentMethod().Name + " > Invalid state");
					return;
				}

				long totalBetMoney = nBetMoneyPerLine * nBetLineCount;
				if (totalBetMoney <= 0 || totalBetMoney > this.PlayerMoney)
				{
					this.Warning(MethodBase.GetCurrentMethod().Name + " > NOT enough money");
					return;
				}

				this.BetMoneyPerLine = nBetMoneyPerLine;
				this.BetLineCount = nBetLineCount;

				this.State = SlotMachineA0.SlotMachineA0State.SMA0S_Betting;
			}
			else
			{
				bool result = GameNetwork.Send (groupID, (uint)tagID, nBetMoneyPerLine, nBetLineCount);
			}
		}

		/// <summary>
		/// Local spin flow: check the state and the funds, charge the bet unless the spin is free,
		/// get the stops and line win, then pick the next state. Scatter takes precedence over
		/// bonus, and bonus over the end of free spins.
		/// </summary>
		protected void OnRcvSpinReq( GameAdlGroupID groupID, SlotMachineA0.TAGID tagID, params long[] value )
		{
			if (this.UseLocalServer)
			{
				SlotMachineA0.SlotMachineA0_SpinAns msg = new SlotMachineA0.SlotMachineA0_SpinAns ();

				if (this.State != SlotMachineA0.SlotMachineA0State.SMA0S_Reset &&
					this.State != SlotMachineA0.SlotMachineA0State.SMA0S_Betting && 
					this.State != SlotMachineA0.SlotMachineA0State.SMA0S_Spin && 
					this.State != SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpinStart && 
					this.State != SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpin && 
					this.State != SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpinResult && 
					this.State != SlotMachineA0.SlotMachineA0State.SMA0S_BonusGameResult)
				{
					this.Warning(MethodBase.GetCurrentMethod().Name + " > Invalid state");
					msg.ErrorCode = -1;
					msg.State = (int)this.State;

					this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._SpinAns_Tag, msg);
					return;
				}

				if (FreeSpinState() == false)
				{
					if (this.TotalBetMoney <= 0 || this.TotalBetMoney > this.PlayerMoney)
					{
						this.Warning(MethodBase.GetCurrentMethod().Name + " > NOT enough money");
						msg.ErrorCode = -2;
						msg.State = (int)this.State;

						this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._SpinAns_Tag, msg);
						return;
					}
				}

				// Result and idle states move to Spin before charging; free-spin states are kept,
				// so FreeSpinState below still treats the spin as free.
				if (this.State == SlotMachineA0.SlotMachineA0State.SMA0S_Reset ||
					this.State == SlotMachineA0.SlotMachineA0State.SMA0S_Betting || 
					this.State == SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpinResult || 
					this.State == SlotMachineA0.SlotMachineA0State.SMA0S_BonusGameResult)
				{
					this.State = SlotMachineA0.SlotMachineA0State.SMA0S_Spin;
				}

				if (this.FreeSpinState() == false)
				{
					this.PlayerMoney -= this.TotalBetMoney;
				}

				this.UpdateResultTable();
				long moneyLine = this.Logic.RewardLine(this.BetMoneyPerLine);

				// Read after the bet is taken but before any win is added; for example, a balance
				// of 1000 with a bet of 200 reports 800.
				msg.MoneyBeforeSpin = this.PlayerMoney;

				SlotLogic.RankInfo scatterRank = null;
				SlotLogic.RankInfo bonusRank = null;
				// Free spins pile wins into FreeSpinAccMoney, which is paid only when the free
				// spins end. Normal spins pay the line win at once.
				if (this.FreeSpinState())
				{
					this.FreeSpinCount--;
					this.FreeSpinAccMoney += moneyLine;
				}
				else
				{
					this.PlayerMoney += moneyLine;
				}

				if (this.Logic.IsMadeScatter(ref scatterRank))
				{
					// A scatter on a normal spin starts a fresh free-spin run from zero. A scatter
					// during free spins adds to the spins left and keeps the total won so far.
					if (this.FreeSpinState() == false)
					{
						this.FreeSpinCount = 0;
						this.FreeSpinAccMoney = 0;
					}

					this.FreeSpinCount += (int)this.Logic.RewardScatter();
					this.State = SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpinStart;
				}
				else if (this.Logic.IsMadeBonus(ref bonusRank))
				{
					// A bonus during free spins opens a bonus shot round with a new item table and
					// a 1x multiplier. On a normal spin it opens the bonus game, with the total
					// bet as starting money.
					if( this.FreeSpinState() )
					{
						this.UpdateBonusShotTable();
					
						this.BonusShotMoney = 0;
						this.BonusShotMultiple = 100;
						this.BonusShotCount = (int)this.Logic.RewardBonusShot();
					
						this.State = SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpinBonusShotStart;
					}
					else
					{
						this.BonusGameStage = 0;
						this.BonusGameAccMoney = this.TotalBetMoney;
						this.BonusGameAccMultiple = (int)this.Logic.RewardBonusGame();
					
						this.State = SlotMachineA0.SlotMachineA0State.SMA0S_BonusGameStart;
					}
				}
				else if (this.FreeSpinState())
				{
					// The count was already lowered for this spin, so the spin that takes it to 0
					// pays the total won and ends the run.
					if (this.FreeSpinCount <= 0)
					{
						this.PlayerMoney += this.FreeSpinAccMoney;
						this.State = SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpinResult;
					}
					else
					{
						this.State = SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpin;
					}
				}
				else
				{
					this.State = SlotMachineA0.SlotMachineA0State.SMA0S_Spin;
				}

				msg.ErrorCode = 0;
				msg.State = (int)this.State;
				msg.ReelTableIndex = this.Logic.ReelTableIndex;
				msg.ReelIndices = this.ReelIndices;
				msg.FreeSpinCount = this.FreeSpinCount;
				msg.FreeSpinAccMoney = this.FreeSpinAccMoney;
				msg.MoneyAfterSpin = this.PlayerMoney;

				this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._SpinAns_Tag, msg);
			}
			else
			{
				bool result = GameNetwork.Send (groupID, (uint)tagID);
			}
		}

		/// <summary>
		/// Handles one pick in a bonus shot round. value[0] is the item index, which must not be
		/// negative and must not have been picked already in this round.
		/// </summary>
		protected void OnRcvBonusShotReq( GameAdlGroupID groupID, SlotMachineA0.TAGID tagID, params long[] value )
		{
			int nItemIndex = (int)value[0];

			if (this.UseLocalServer)
			{
				SlotMachineA0.SlotMachineA0_BonusShotAns msg = new SlotMachineA0.SlotMachineA0_BonusShotAns ();

				if (this.State != SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpinBonusShotStart)
				{
					this.Warning(MethodBase.GetCurrentMethod().Name + " > Invalid state");
					msg.ErrorCode = -1;
					msg.State = (int)this.State;

					this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._BonusShotAns_Tag, msg);
					return;
				}
				
				if ( nItemIndex < 0 )
				{
					this.Warning(MethodBase.GetCurrentMethod().Name + " > Invalid message");
					msg.ErrorCode = -2;
					msg.State = (int)this.State;

					this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._BonusShotAns_Tag, msg);
					return;
				}

				if (this.BonusShotSelectedItems.Find(source => source.Index == nItemIndex) != null)
				{
					this.Warning(MethodBase.GetCurrentMethod().Name + " > Invalid item index");
					msg.ErrorCode = -3;
					msg.State = (int)this.State;

					this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._BonusShotAns_Tag, msg);
					return;
				}

				SlotMachineA0.SlotMachineA0_BonusItem item = this.BonusShotTable[nItemIndex];
				item.Index = nItemIndex;

				this.BonusShotSelectedItems.Add(item);

				switch (item.Type)
				{
				// Money items add a percent of the total bet; for example, a reward of 200 on a
				// bet of 500 adds 1000.
				case (int)SlotLogic.BonusType.Money:
					this.BonusShotMoney += (long)(this.TotalBetMoney * (item.Reward / 100.0f));
					break;
				
				case (int)SlotLogic.BonusType.Multiple:
					// Multiple items multiply the percent multiplier; for example, 100 with reward
					// 300 gives 300, and a following reward of 200 gives 600.
					this.BonusShotMultiple = (int)((this.BonusShotMultiple / 100.0f) * item.Reward);
					break;

				case (int)SlotLogic.BonusType.Spin:
					this.FreeSpinCount += (int)item.Reward;
					break;
				}

				this.BonusShotCount--;

				// When the last shot is used, the round's money times its multiplier goes to the
				// free-spin total. For example, 1000 at 600 adds 6000. The shot values are then
				// reset, and the free spins either continue or pay out.
				if (this.BonusShotCount <= 0)
				{
					msg.BonusShotReward = (long)(this.BonusShotMoney * (this.BonusShotMultiple / 100.0f));

					this.FreeSpinAccMoney += msg.BonusShotReward;

					this.BonusShotMultiple = 100;
					this.BonusShotMoney = 0;

					if (this.FreeSpinCount <= 0)
					{
						this.PlayerMoney += this.FreeSpinAccMoney;

						this.State = SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpinResult;
					}
					else
					{
						this.State = SlotMachineA0.SlotMachineA0State.SMA0S_FreeSpin;
					}
				}
				else
				{
					msg.BonusShotReward = 0;
				}

				msg.ErrorCode = 0;
				msg.State = (int)this.State;
				msg.SelectedItem = item;
				// The full table, with every reward, is revealed only when the round ends; until
				// then, the answer carries an empty list.
				msg.ResultItems = (this.BonusShotCount <= 0 ? this.BonusShotTable : new List<SlotMachineA0.SlotMachineA0_BonusItem> ());
				msg.BonusShotCount = this.BonusShotCount;
				msg.FreeSpinCount = this.FreeSpinCount;
				msg.FreeSpinAccMoney = this.FreeSpinAccMoney;
				msg.PlayerMoney = this.PlayerMoney;

				this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._BonusShotAns_Tag, msg);
			}
			else
			{
				bool result = GameNetwork.Send (groupID, (uint)tagID, nItemIndex);
			}
		}

		/// <summary>
		/// Handles one pick per bonus game stage. The stage's items are rerolled on every request,
		/// and the chosen index is looked up in the new roll.
		/// </summary>
		protected void OnRcvBonusGameReq( GameAdlGroupID groupID, SlotMachineA0.TAGID tagID, params long[] value )
		{
			int nItemIndex = (int)value[0];

			if (this.UseLocalServer)
			{
				SlotMachineA0.SlotMachineA0_BonusGameAns msg = new SlotMachineA0.SlotMachineA0_BonusGameAns ();

				if (this.State != SlotMachineA0.SlotMachineA0State.SMA0S_BonusGameStart)
				{
					this.Warning(MethodBase.GetCurrentMethod().Name + " > Invalid state");
					msg.ErrorCode = -1;
					msg.State = (int)this.State;

					this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._BonusGameAns_Tag, msg);
					return;
				}

				if ( nItemIndex < 0 )
				{
					this.Warning(MethodBase.GetCurrentMethod().Name + " > Invalid message");
					msg.ErrorCode = -2;
					msg.State = (int)this.State;

					this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._BonusGameAns_Tag, msg);
					return;
				}

				if ( this.BonusGameStage >= this.Logic.BonusGameStageCount )
				{
					this.Warning(MethodBase.GetCurrentMethod().Name + " > Invalid stage");
					msg.ErrorCode = -3;
					msg.State = (int)this.State;
					
					this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._BonusGameAns_Tag, msg);
					return;
				}

				List<SlotMachineA0.SlotMachineA0_BonusItem> items = this.UpdateBonusGameTable();

				// The final reward is fixed one stage before the last, so the answer for that
				// stage already carries it.
				if (this.BonusGameStage == (this.Logic.BonusGameStageCount - 2))
				{
					this.FinalRewardMoney = this.Logic.BonusGameFinalRewardMoney(this.TotalBetMoney);
				}

				// The last stage must be a Multiple pick. It pays the accumulated money times the
				// accumulated multiplier, plus the final reward scaled by the picked percent; for
				// example, 1000 at 150 pays 1500.
				if (this.BonusGameStage == (this.Logic.BonusGameStageCount - 1))
				{
					Assert(items[nItemIndex].Type == (int)SlotLogic.BonusType.Multiple);
					this.PlayerMoney += (long)(this.BonusGameAccMoney * (this.BonusGameAccMultiple / 100.0f));
					this.PlayerMoney += (long)(this.FinalRewardMoney * (items[nItemIndex].Reward / 100.0f));

					this.State = SlotMachineA0.SlotMachineA0State.SMA0S_BonusGameResult;
				}
				else
				{
					if (items[nItemIndex].Type == (int)SlotLogic.BonusType.None)
					{
						// A None pick with zero reward ends the game early, paying the money and
						// multiplier gathered so far. A None pick with a nonzero reward changes
						// nothing.
						if (items[nItemIndex].Reward == 0)
						{
							this.PlayerMoney += (long)(this.BonusGameAccMoney * (this.BonusGameAccMultiple / 100.0f));
							this.State = SlotMachineA0.SlotMachineA0State.SMA0S_BonusGameResult;
						}
					}
					else if (items[nItemIndex].Type == (int)SlotLogic.BonusType.Money)
					{
						// Money picks add a percent of the total bet; for example, a reward of 50
						// on a bet of 200 adds 100.
						this.BonusGameAccMoney += (long)(this.TotalBetMoney * (items[nItemIndex].Reward / 100.0f));
					}
					else if (items[nItemIndex].Type == (int)SlotLogic.BonusType.Multiple)
					{
						this.BonusGameAccMultiple += (int)items[nItemIndex].Reward;
					}
					else
					{
						Assert(false);
					}
				}

				// The stage advances even after the game ends, so the answer reports the stage
				// after the one just played.
				this.BonusGameStage++;

				msg.ErrorCode = 0;
				msg.State = (int)this.State;
				msg.ItemIndex = nItemIndex;
				msg.ResultItems = items;
				msg.BonusGameStage = this.BonusGameStage;
				msg.BonusGameAccMoney = this.BonusGameAccMoney;
				msg.BonusGameAccMultiple = this.BonusGameAccMultiple;
				msg.BonusGameFinalRewardMoney = this.FinalRewardMoney;
				msg.PlayerMoney = this.PlayerMoney;

				this.SendToClient(groupID, (uint)SlotMachineA0.TAGID._BonusGameAns_Tag, msg);
			}
			else
			{
				GameNetwork.Send (groupID, (uint)tagID, nItemIndex);
			}
		}
	}
}
