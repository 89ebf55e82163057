/*
 * Handles the D0 slot machine's server requests. Requests enter through SendToGRC. While no
 * KLPConnector connection exists, they are answered here after NetworkDelay, with results computed
 * through SlotLogic; otherwise they are forwarded through GameNetwork. Local answers are Thrift
 * messages that SendToClient serializes and passes to the SlotMachine's OnRcvMsg together with
 * their group and tag. The handlers share one state value that moves from Reset through Betting
 * and Spin into FreeSpin or BonusShot and back, plus the balance, bet, free-spin and bonus
 * counters. Reset fills the copied tables and bet defaults that the later handlers read.
 * SendTestSetDeck can fix upcoming reel stops through a named test mode or a queue of encoded
 * stops.
 */
namespace EVDALIX.Games.D0
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using UnityEngine;
    using EVDALIX.ELTATEC;
    using EVDALIX.DataPool;
    using Thrift.Protocol;
    using EVDALIX.ELTATEC.SlotMachineD0;
    using EVDALIX.ELTATEC.Test;
    using GameTagID = EVDALIX.ELTATEC.Game.TAGID;

    [UnityEngine.AddComponentMenu("EVDALIX/SLOTS/D0/D000/GRC")]
    public class SlotGRC : 
        EVDALIX.UI.UIBaseLayout<SlotGRC>
    {
        /// <summary>
        /// Selects how UpdateResultTable picks reel stops. None uses the queued stops from
        /// SendTestSetDeck, or random stops once that queue is empty; the other two values play
        /// fixed stop sequences.
        /// </summary>
        protected enum TestValue
        {
            None,
            ScatterTest,
            BonusTest
        }

        [SerializeField]
        protected bool useLocalServer = true;
        /// <summary>
        /// Seconds that OnSendToGRC waits before handling a request, and only in local mode.
        /// </summary>
        [SerializeField]
        protected float networkDelay = 0.1f;
        /// <summary>
        /// The balance is kept as a string so it can be edited in the inspector. The PlayerMoney
        /// property parses it on every read and formats it on every write.
        /// </summary>
        [SerializeField]
        protected string playerMoney = "1000000";

        /// <summary>
        /// Copies of SlotLogic's reel tables as table, then reel, then symbol kind. They are
        /// rebuilt by Reset and sent in the reset answer.
        /// </summary>
        protected List<List<List<int>>> reelTables = new List<List<List<int>>>();
        protected List<List<List<int>>> reelTablesFreespin = new List<List<List<int>>>();
        protected List<List<int>> payTable = new List<List<int>>();

        /// <summary>
        /// The pick items for the current bonus round. UpdateBonusShotTable shuffles them and rolls
        /// their rewards. An Index of -1 marks an item that has not been picked.
        /// </summary>
        protected List<SlotMachineD0_BonusItem> bonusShotTable = new List<SlotMachineD0_BonusItem>();
        protected List<List<SlotMachineD0_BonusItem>> bonusGameTable = new List<List<SlotMachineD0_BonusItem>>();
        protected List<SlotMachineD0_WinLevelInfo> winLevelTable = new List<SlotMachineD0_WinLevelInfo>();

        [SerializeField]
        protected TestValue testMode;
        protected SlotMachineD0State state;
        protected SlotMachineD0State statePrev;
        /// <summary>
        /// Items already picked in this bonus round. They are matched by their Index to reject
        /// repeat picks, and by reference during automatic picking.
        /// </summary>
        protected List<SlotMachineD0_BonusItem> bonusShotSelectedItems = new List<SlotMachineD0_BonusItem>();
        protected List<int> reelIndices = new List<int>();
        /// <summary>
        /// Queued test stops in groups of one table index followed by ReelCount stop indices. Each
        /// spin in None test mode consumes one group.
        /// </summary>
        protected Queue<int> indicesTan = new Queue<int>();

        protected int freeSpinCount;
        protected int bonusShotCount;
        protected long spinAccMoney;
        protected long bonusShotMoney;
        /// <summary>
        /// Multipliers are percentages, so 100 means ×1. The bonus handler divides by 100 before
        /// applying them.
        /// </summary>
        protected int bonusShotMultiple;
        protected int betLineCount;
        protected int betMoneyPerLine;
        protected int bonusGameStage;
        protected long bonusGameAccMoney;
        protected int bonusGameAccMultiple;
        protected long finalRewardMoney;

        /// <summary>
        /// Counts spins in the fixed-stop test modes. ScatterTest never resets it, so once it
        /// passes 18 every later spin in that mode is random.
        /// </summary>
        protected int testCount;
        /// <summary>
        /// Records whether the spin being handled started in free-spin state. It is captured before
        /// the spin changes State, and the spin answer and bonus payout read it later.
        /// </summary>
        protected bool lastSpinFree;

        public SlotGRC()
        {
            
        }

        /// <summary>
        /// In local mode the balance starts from MyInfo's Balance. Otherwise the serialized string
        /// is kept.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (UseLocalServer)
            {
                PlayerMoney = Singleton<MyInfo>.Instance.Balance;
            }

            Log(MethodInfo.GetCurrentMethod().Name + " > Local Server: " + UseLocalServer);
        }

        /// <summary>
        /// The connection is re-read on every access. A request queued by SendToGRC is therefore
        /// routed by the connection state at the moment its handler runs, after any delay.
        /// </summary>
        public bool UseLocalServer
        {
            get
            {
                return !Singleton<KLPConnector>.Instance.Connected;
            }
        }

        public float NetworkDelay
        {
            get
            {
                return networkDelay;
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

        public SlotMachineD0State StatePrev
        {
            get
            {
                return statePrev;
            }
        }

        /// <summary>
        /// Each assignment moves the old value into statePrev, so StatePrev always holds the state
        /// from just before the latest change, even when the same value is set again.
        /// </summary>
        public SlotMachineD0State State
        {
            get
            {
                return state;
            }
            set
            {
                statePrev = state;
                state = value;
                Log(MethodInfo.GetCurrentMethod().Name + " > GRC STATE: " + state.ToString());
            }
        }

        /// <summary>
        /// long.TryParse leaves wealth at 0 when the string does not parse, so an unparsable
        /// balance reads as 0.
        /// </summary>
        public long PlayerMoney
        {
            get
            {
                long wealth = 0;
                bool success = long.TryParse(playerMoney, out wealth);

                return wealth;
            }
            set
            {
                playerMoney = value.ToString();
                Log(MethodInfo.GetCurrentMethod().Name + " > PlayerMoney: " + playerMoney);
            }
        }

        public bool LastSpinFree
        {
            get
            {
                return this.lastSpinFree;
            }
            set
            {
                lastSpinFree = value;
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
                freeSpinCount = value;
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
                bonusShotCount = value;
            }
        }

        public long SpinAccMoney
        {
            get
            {
                return spinAccMoney;
            }
            set
            {
                spinAccMoney = value;
            }
        }

        public long BonusShotMoney
        {
            get
            {
                return bonusShotMoney;
            }
            set
            {
                bonusShotMoney = value;
            }
        }

        public int BonusShotMultiple
        {
            get
            {
                return bonusShotMultiple;
            }
            set
            {
                bonusShotMultiple = value;
            }
        }

        public int BonusGameStage
        {
            get
            {
                return bonusGameStage;
            }
            set
            {
                bonusGameStage = value;
            }
        }

        public long BonusGameAccMoney
        {
            get
            {
                return bonusGameAccMoney;
            }
            set
            {
                bonusGameAccMoney = value;
            }
        }

        public int BonusGameAccMultiple
        {
            get
            {
                return bonusGameAccMultiple;
            }
            set
            {
                bonusGameAccMultiple = value;
            }
        }

        public long FinalRewardMoney
        {
            get
            {
                return finalRewardMoney;
            }
            set
            {
                finalRewardMoney = value;
            }
        }

        public List<List<List<int>>> ReelTables
        {
            get
            {
                return reelTables;
            }
            set
            {
                reelTables = value;
            }
        }

        public List<List<List<int>>> ReelTablesFreespin
        {
            get
            {
                return reelTablesFreespin;
            }
            set
            {
                reelTablesFreespin = value;
            }
        }

        public List<List<int>> PayTable
        {
            get
            {
                return payTable;
            }
            set
            {
                payTable = value;
            }
        }

        public List<SlotMachineD0_BonusItem> BonusShotTable
        {
            get
            {
                return bonusShotTable;
            }
            set
            {
                bonusShotTable = value;
            }
        }

        public List<List<SlotMachineD0_BonusItem>> BonusGameTable
        {
            get
            {
                return bonusGameTable;
            }
            set
            {
                bonusGameTable = value;
            }
        }

        public List<SlotMachineD0_WinLevelInfo> WinLevelTable
        {
            get
            {
                return winLevelTable;
            }
            set
            {
                winLevelTable = value;
            }
        }
        
        public List<SlotMachineD0_BonusItem> BonusShotSelectedItems
        {
            get
            {
                return bonusShotSelectedItems;
            }
            set
            {
                bonusShotSelectedItems = value;
            }
        }

        public List<int> ReelIndices
        {
            get
            {
                return reelIndices;
            }
            set
            {
                reelIndices = value;
            }
        }

        public int BetLineCount
        {
            get
            {
                return betLineCount;
            }
            set
            {
                betLineCount = value;
            }
        }

        public int BetMoneyPerLine
        {
            get
            {
                return betMoneyPerLine;
            }
            set
            {
                betMoneyPerLine = value;
            }
        }

        /// <summary>
        /// This is an int product, for example 10 per line × 25 lines = 250.
        /// </summary>
        public int TotalBetMoney
        {
            get
            {
                return BetMoneyPerLine * BetLineCount;
            }
        }

        /// <summary>
        /// Rebuilds every table from SlotLogic and returns all counters to their starting values.
        /// It runs before each local reset answer.
        /// </summary>
        protected void Reset()
        {
            ResetReelTables();
            ResetPayTable();
            ResetReelTablesFreespin();
            ResetBonusShotTable();
            ResetWinLevelTable();
            BonusShotSelectedItems.Clear();

            // The default bet uses every line and the first entry of the bet table.
            this.BetLineCount = Logic.MaxBetLineCount;
            this.BetMoneyPerLine = Logic.BetMoneyTable[0];
            this.FreeSpinCount = 0;
            this.SpinAccMoney = 0;
            this.BonusShotMoney = 0;
            this.BonusShotMultiple = 0;
            this.BonusShotCount = 0;
            this.BonusGameStage = 0;
            this.BonusGameAccMoney = 0;
            // 100 here means ×1, the same percentage scale as BonusShotMultiple.
            this.BonusGameAccMultiple = 100;
            this.FinalRewardMoney = 0;
        }

        /// <summary>
        /// Makes a deep copy of SlotLogic's reel arrays into nested lists. The loops run over table
        /// t, reel r and symbol kind k. The property assignment and the reelTables field refer to
        /// the same new list.
        /// </summary>
        protected void ResetReelTables()
        {
            this.ReelTables = new List<List<List<int>>>();
            for (int t = 0; t < this.Logic.ReelTables.Length; ++t)
            {
                var reelTable = new List<List<int>>();
                this.reelTables.Add(reelTable);

                // Reels may differ in length. Each one is copied with its own kinds length.
                for (int r = 0; r < this.Logic.ReelTables[t].reels.Length; ++r)
                {
                    var reel = new List<int>();
                    reelTable.Add(reel);

                    for (int k = 0; k < this.Logic.ReelTables[t].reels[r].kinds.Length; ++k)
                    {
                        reel.Add(this.Logic.ReelTables[t].reels[r].kinds[k]);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same copy pattern as ResetReelTables, but for the free-spin reel set.
        /// </summary>
        protected void ResetReelTablesFreespin()
        {
            this.ReelTablesFreespin = new List<List<List<int>>>();
            for (int t = 0; t < this.Logic.ReelTablesFreespin.Length; ++t)
            {
                var reelTable = new List<List<int>>();
                this.reelTablesFreespin.Add(reelTable);

                for (int r = 0; r < this.Logic.ReelTablesFreespin[t].reels.Length; ++r)
                {
                    var reel = new List<int>();
                    reelTable.Add(reel);

                    for (int k = 0; k < this.Logic.ReelTablesFreespin[t].reels[r].kinds.Length; ++k)
                    {
                        reel.Add(this.Logic.ReelTablesFreespin[t].reels[r].kinds[k]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one reward list per symbol kind, in the order SlotLogic stores them.
        /// </summary>
        protected void ResetPayTable()
        {
            this.PayTable = new List<List<int>>();
            for (int k = 0; k < this.Logic.PayTable.Length; ++k)
            {
                var kindPayTable = new List<int>();
                this.PayTable.Add(kindPayTable);

                for (int i = 0; i < this.Logic.PayTable[k].rewards.Length; ++i)
                {
                    kindPayTable.Add(this.Logic.PayTable[k].rewards[i]);
                }
            }
        }

        /// <summary>
        /// Each entry is copied into a new message object, so the answer does not share objects
        /// with SlotLogic's table.
        /// </summary>
        protected void ResetWinLevelTable()
        {
            this.WinLevelTable = new List<SlotMachineD0_WinLevelInfo>();
            foreach (var info in this.Logic.WinLevelTable)
            {
                SlotMachineD0_WinLevelInfo winLevelInfo = new SlotMachineD0_WinLevelInfo();
                winLevelInfo.X = info.X;
                winLevelInfo.Money = info.Money;
                this.WinLevelTable.Add(winLevelInfo);
            }


        }

        /// <summary>
        /// Copies the bonus items into message objects. The enum type is stored as its int value,
        /// which the bonus handler compares against BonusTypes.
        /// </summary>
        protected void ResetBonusShotTable()
        {
            this.BonusShotTable = new List<SlotMachineD0_BonusItem>();
            for (int i = 0; i < this.Logic.BonusShotTable.Count; ++i)
            {
                var item = this.Logic.BonusShotTable[i];

                SlotMachineD0_BonusItem bonusShotTableItem = new SlotMachineD0_BonusItem();
                bonusShotTableItem.Type = (int)item.type;
                bonusShotTableItem.Reward = item.reward;
                bonusShotTableItem.Min = item.min;
                bonusShotTableItem.Max = item.max;
                bonusShotTableItem.Quantization = item.quantization;

                this.BonusShotTable.Add(bonusShotTableItem);
            }
        }

        /// <summary>
        /// Prepares a bonus round by reordering the items, rolling a fresh reward for each one and
        /// clearing earlier picks. It runs when a spin triggers the bonus.
        /// </summary>
        protected void UpdateBonusShotTable()
        {
            int i;

            // Shuffle
            for (i = 0; i < this.BonusShotTable.Count; ++i)
            {
                // Each position swaps with a random position anywhere in the list, which may be
                // itself.
                int r = UnityEngine.Random.Range(0, this.BonusShotTable.Count);

                var swap = this.BonusShotTable[i];
                this.BonusShotTable[i] = this.BonusShotTable[r];
                this.BonusShotTable[r] = swap;
            }

            // Update Reward
            int retry = 0;
            // The loop index is stepped back below to redraw an item whose reward matches an
            // earlier item's reward.
            for (i = 0; i < this.BonusShotTable.Count; ++i)
            {
                SlotMachineD0_BonusItem item = this.BonusShotTable[i];
                // Every item starts the round unpicked. The bonus handler sets Index when an item
                // is picked.
                item.Index = -1;

                // Fixed-reward items skip the duplicate check. They do not change retry.
                if (item.Min == item.Max)
                {
                    item.Reward = item.Min;
                }
                else
                {
                    // The int overload of Random.Range excludes its upper bound, so the +1 makes
                    // Max reachable.
                    int reward = UnityEngine.Random.Range(item.Min, item.Max + 1);
                    // Rounds down to a multiple of Quantization. For example, with Min 100, Max
                    // 500 and Quantization 50, a roll of 237 gives 237 / 50 = 4, and 4 × 50 = 200.
                    // Quantization must be non-zero when Min differs from Max, or the division
                    // throws.
                    item.Reward = reward / item.Quantization * item.Quantization;
                    // This caps redraws. After eleven consecutive rejected rolls, the next roll is
                    // kept even if it matches an earlier reward, and the counter starts over.
                    if (retry > 10)
                    {
                        retry = 0;
                    }
                    else
                    {
                        int j;
                        // Compares against every earlier item, fixed-reward items included.
                        for (j = 0; j < i; ++j)
                        {
                            if (this.BonusShotTable[j].Reward == item.Reward)
                            {
                                break;
                            }
                        }

                        // A match stops the loop early, leaving j below i. In that case the same
                        // position is rolled again.
                        if (j < i)
                        {
                            i--;
                            retry++;
                        }
                        else
                        {
                            retry = 0;
                        }
                    }
                }
            }

            this.BonusShotSelectedItems.Clear();
        }

        /// <summary>
        /// Fills ReelIndices and has SlotLogic evaluate them. The active test mode decides the
        /// stops; any case it does not cover falls back to OnUpdateResultTable's random draw.
        /// </summary>
        protected void UpdateResultTable()
        {
            ReelIndices.Clear();

            if (testMode == TestValue.ScatterTest)
            {
                testCount++;
                // Only calls 1, 3 and 18 use fixed stops. Calls 1 and 18 are evaluated as non-free
                // spins, while call 3 uses the current free-spin state.
                if (testCount == 1)
                {
                    ReelIndices.Add(4);
                    ReelIndices.Add(21);
                    ReelIndices.Add(5);
                    ReelIndices.Add(0);
                    ReelIndices.Add(0);
                    Logic.UpdateResultTable(0, ReelIndices, BetLineCount, false);
                }
                else if (testCount == 3)
                {
                    ReelIndices.Add(38);
                    ReelIndices.Add(38);
                    ReelIndices.Add(38);
                    ReelIndices.Add(38);
                    ReelIndices.Add(0);
                    Logic.UpdateResultTable(0, ReelIndices, BetLineCount, FreeSpinState());
                }
                else if (testCount == 18)
                {
                    ReelIndices.Add(4);
                    ReelIndices.Add(21);
                    ReelIndices.Add(5);
                    ReelIndices.Add(0);
                    ReelIndices.Add(0);
                    Logic.UpdateResultTable(0, ReelIndices, BetLineCount, false);
                }
                else
                {
                    OnUpdateResultTable();
                    return;
                }
            }
            else if (testMode == TestValue.BonusTest)
            {
                // BonusTest plays one fixed spin, then hands over to ScatterTest from its first
                // call. The spin that switches modes is random.
                testCount++;
                if (testCount == 1)
                {
                    ReelIndices.Add(38);
                    ReelIndices.Add(38);
                    ReelIndices.Add(38);
                    ReelIndices.Add(38);
                    ReelIndices.Add(0);
                    Logic.UpdateResultTable(0, ReelIndices, BetLineCount, false);
                }
                else
                {
                    testCount = 0;
                    testMode = TestValue.ScatterTest;
                    OnUpdateResultTable();
                    return;
                }
            }
            else
            {
                int tableIndex;
                // With no queued stops, None mode spins randomly.
                if (indicesTan.Count <= 0)
                {
                    OnUpdateResultTable();
                    return;
                }
                else
                {
                    // An out-of-range table index falls back to table 0 instead of failing.
                    tableIndex = indicesTan.Dequeue();
                    if (tableIndex < 0 || tableIndex >= Logic.ReelTableCount)
                    {
                        tableIndex = 0;
                    }
                    ReelIndices.Clear();

                    int r;
                    // This takes at most ReelCount stops and stops early if the queue runs dry.
                    // SendTestSetDeck only enqueues whole groups.
                    for (r = 0; r < Logic.ReelCount && indicesTan.Count > 0; ++r)
                    {
                        ReelIndices.Add(indicesTan.Dequeue());
                    }

                    // Queued stops are always evaluated as a non-free spin, whatever the current
                    // state.
                    Logic.UpdateResultTable(tableIndex, ReelIndices, BetLineCount, false);
                    return;
                }
            }
        }

        /// <summary>
        /// Picks a random table, then a random stop on each reel of that table. The free-spin flag
        /// follows the current state.
        /// </summary>
        public void OnUpdateResultTable()
        {
            ReelIndices.Clear();
            int tableIndex = UnityEngine.Random.Range(0, Logic.ReelTableCount);
            for (int r = 0; r < Logic.ReelCount; ++r)
            {
                // Each reel's stop range comes from that reel of the chosen table.
                ReelIndices.Add(UnityEngine.Random.Range(0, Logic.ReelTables[tableIndex].reels[r].kinds.Length));
            }

            Logic.UpdateResultTable(tableIndex, ReelIndices, BetLineCount, FreeSpinState());
        }

        /// <summary>
        /// UpdateResultTable and OnRcvSpinReq both read this flag. During a spin it must be checked
        /// before the spin's result changes State.
        /// </summary>
        public bool FreeSpinState()
        {
            return State == SlotMachineD0State.SMD0S_FreeSpin;
        }

        /// <summary>
        /// Produces the answer bytes a network reply would carry and passes them to the
        /// SlotMachine. The stream is disposed when OnRcvMsg returns, so it is readable only during
        /// that call.
        /// </summary>
        public void SendToClient(GameAdlGroupID groupID, uint tagID, TBase msg)
        {
            using (var stream = new MemoryStream())
            {
                GameNetwork.Store(msg, stream);
                // Without the rewind, the reader would start at the end of the written data and
                // find nothing.
                stream.Position = 0; // Rewind for Re-Read
                Machine.OnRcvMsg(groupID, tagID, stream);
            }
        }

        /// <summary>
        /// In local mode, this sets the test mode or queues encoded stops. In remote mode, the raw
        /// string is sent to the server as a deck test message.
        /// </summary>
        public void SendTestSetDeck(string deck)
        {
            if (UseLocalServer)
            {
                // The three keywords only switch the mode. They leave any queued stops and
                // testCount as they are.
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

                // Each character encodes one value, and the string must hold whole groups of one
                // table index plus ReelCount stops.
                int deckLen = deck.Length;
                int[] indices = new int[deckLen];
                // For example, with five reels each group is six characters long.
                int tagLen = 1 + Logic.ReelCount;

                if (deckLen == 0 || deckLen % tagLen != 0)
                {
                    Warning(MethodInfo.GetCurrentMethod().Name + String.Format(" > Invalid TAN (size:{0})", deckLen));
                    return;
                }

                // Decoding maps '0' to '9' to 0 to 9, 'A' to 'Z' to 10 to 35, and lowercase
                // letters from 36 up. With groups of six, "012Ab3" decodes to table 0 and stops 1,
                // 2, 10, 37 and 3.
                for (int i = 0; i < deckLen; i++)
                {
                    if (deck[i] == '*')
                    {
                        indices[i] = -1;
                    }
                    else if (deck[i] >= 'a')
                    {
                        indices[i] = 36 + deck[i] - 'a';
                    }
                    else if (deck[i] >= 'A')
                    {
                        indices[i] = 10 + deck[i] - 'A';
                    }
                    else
                    {
                        indices[i] = deck[i] - '0';
                    }
                }

                int j;
                int reelIndex = 0;
                // Checks each value in place. The first value of a group must be a table in
                // ReelTables. Each later value must be a stop within the reel of that table at
                // that position in the group. The loop breaks at the first failure, leaving j
                // short of deckLen.
                for (j = 0; j < deckLen; j++)
                {
                    int k = indices[j];

                    if (j % tagLen == 0)
                    {
                        reelIndex = k;
                        if (0 <= k && k < Logic.ReelTables.Length)
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (0 <= k && k < Logic.ReelTables[reelIndex].reels[j % tagLen - 1].kinds.Length)
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }

                // The queue is replaced only when every group passed. On failure, the earlier
                // queue stays untouched.
                if (j == deckLen)
                {
                    while (indicesTan.Count > 0)
                    {
                        int dummy = indicesTan.Dequeue();
                    }

                    for (j = 0; j < deckLen; j++)
                    {
                        indicesTan.Enqueue(indices[j]);
                    }
                }
                else
                {
                    Warning(MethodInfo.GetCurrentMethod().Name + String.Format(" > Invalid TAN (size:{0})", deckLen));
                    return;
                }

                Log(MethodInfo.GetCurrentMethod().Name + String.Format(" > Set({0}), indicesTan({1})", deck, string.Join(",", indicesTan.Select(x => x.ToString()).ToArray())));
            }
            else
            {
                Msg_TestSetDeck message = new Msg_TestSetDeck();
                message.Deck = deck;
                GameNetwork.Send(GameAdlGroupID.GAGID_Test, (uint)Test.MsgTag.Set_Deck, message);
            }
        }

        /// <summary>
        /// StartCoroutine runs the coroutine at once until its first yield. In remote mode the
        /// handler therefore runs before this returns, while in local mode it runs after the delay.
        /// </summary>
        public void SendToGRC(GameAdlGroupID groupID, TAGID tagID, params long[] value)
        {
            StartCoroutine(OnSendToGRC(groupID, tagID, value));
        }

        protected IEnumerator OnSendToGRC(GameAdlGroupID groupID, TAGID tagID, params long[] value)
        {
            // The wait imitates a network round trip only for the local answers.
            if (UseLocalServer)
            {
                yield return new WaitForSeconds(NetworkDelay);
            }

            // Requests for other groups, and tags not listed here, are dropped without an answer.
            if (groupID == GameAdlGroupID.GAGID_SlotMachineD0)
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
                }
            }
        }

        /// <summary>
        /// In local mode, this rebuilds all tables and counters and answers with the balance, bet
        /// settings and every table. In remote mode, it forwards the reset request and also asks
        /// for the game info.
        /// </summary>
        protected void OnRcvResetReq(GameAdlGroupID groupID, TAGID tagID, params long[] value)
        {
            if (UseLocalServer)
            {
                // This must run before the answer is built, because the message fields read the
                // freshly copied tables.
                Reset();

                this.State = SlotMachineD0State.SMD0S_Reset;

                SlotMachineD0_ResetAns message = new SlotMachineD0_ResetAns();
                message.ErrorCode = 0;
                message.State = (int)State;
                message.Money = PlayerMoney;
                message.BetMoneyPerLine = BetMoneyPerLine;
                message.BetLineCount = BetLineCount;
                message.MaxBetLineCount = Logic.MaxBetLineCount;
                message.BetMoneyTable = Logic.BetMoneyTable;
                message.WinLevelTable = this.WinLevelTable;
                message.ReelTables = this.ReelTables;
                message.ReelTablesFreespin = this.ReelTablesFreespin;
                message.PayTable = this.PayTable;
                SendToClient(groupID, (uint)((int)TAGID._ResetAns_Tag), message);
            }
            else
            {
                GameNetwork.Send(groupID, (uint)tagID);
                GameNetwork.Send(GameAdlGroupID.GAGID_Game, (uint)GameTagID._ReqGameInfo_Tag, 0);
            }
        }

        /// <summary>
        /// value[0] is the bet per line and value[1] is the line count, so at least two values are
        /// required.
        /// </summary>
        protected void OnRcvBettingNtf(GameAdlGroupID groupID, TAGID tagID, params long[] value)
        {
            int betMoney = (int)value[0];
            int betLine = (int)value[1];

            if (UseLocalServer)
            {
                // The bet can change from any playable state, including a pending bonus. Invalid
                // states, and a total bet that is zero, negative or above the balance, only log a
                // warning and send no answer.
                if (!(State == SlotMachineD0State.SMD0S_Reset ||
                    State == SlotMachineD0State.SMD0S_Betting ||
                    State == SlotMachineD0State.SMD0S_Spin ||
                    State == SlotMachineD0State.SMD0S_FreeSpin ||
                    State == SlotMachineD0State.SMD0S_BonusShot))
                {
                    Warning(MethodInfo.GetCurrentMethod().Name + " > Invalid state");
                    return;
                }
                // For example, 10 per line on 25 lines gives 250, which must not exceed
                // PlayerMoney.
                long totalBetMoney = betMoney * betLine;
                if (totalBetMoney <= 0 || totalBetMoney > PlayerMoney)
                {
                    Warning(MethodInfo.GetCurrentMethod().Name + " > NOT enough money");
                    return;
                }

                BetMoneyPerLine = betMoney;
                BetLineCount = betLine;
                State = SlotMachineD0State.SMD0S_Betting;
            }
            else
            {
                GameNetwork.Send(groupID, (uint)tagID, betMoney, betLine);
            }
        }

        /// <summary>
        /// Performs one spin in local mode. It charges the bet unless the spin is free, evaluates
        /// the reels, pays or accumulates the line win, then chooses the next state from scatter,
        /// bonus or the free-spin count. The answer reports balances before and after the win.
        /// </summary>
        protected void OnRcvSpinReq(GameAdlGroupID groupID, TAGID tagID, params long[] value)
        {
            if (UseLocalServer)
            {
                SlotMachineD0_SpinAns message = new SlotMachineD0_SpinAns();

                // This must be captured before any State change below, because it marks whether
                // this spin was free.
                LastSpinFree = (State == SlotMachineD0State.SMD0S_FreeSpin);

                if (State == SlotMachineD0State.SMD0S_Reset ||
                    State == SlotMachineD0State.SMD0S_Betting ||
                    State == SlotMachineD0State.SMD0S_Spin ||
                    State == SlotMachineD0State.SMD0S_FreeSpin ||
                    State == SlotMachineD0State.SMD0S_BonusShot)
                {
                    // Free spins skip the balance check because they are not charged. A paid spin
                    // with no affordable bet answers with ErrorCode -2 and leaves State unchanged.
                    if (!FreeSpinState())
                    {
                        if (TotalBetMoney <= 0 || TotalBetMoney > PlayerMoney)
                        {
                            Warning(MethodInfo.GetCurrentMethod().Name + " > NOT enough money");
                            message.ErrorCode = -2;
                            message.State = (int)State;
                            SendToClient(groupID, (uint)TAGID._SpinAns_Tag, message);
                            return;
                        }
                    }

                    // FreeSpin and BonusShot keep their state here, so FreeSpinState still reports
                    // this spin correctly below.
                    if (State == SlotMachineD0State.SMD0S_Reset ||
                        State == SlotMachineD0State.SMD0S_Betting)
                    {
                        State = SlotMachineD0State.SMD0S_Spin;
                    }

                    if (!FreeSpinState())
                    {
                        PlayerMoney -= (long)TotalBetMoney;
                    }

                    // This runs after the state update above, so a spin from Reset or Betting is
                    // evaluated as a paid spin.
                    UpdateResultTable();

                    // The line win is based on the per-line bet. The bet is not charged again.
                    long reward = Logic.RewardLine(BetMoneyPerLine);
                    // MoneyBeforeSpin is taken after the bet is charged but before any win is
                    // credited.
                    message.MoneyBeforeSpin = PlayerMoney;

                    SlotLogic.RankInfo bonusRankInfo = null;
                    SlotLogic.RankInfo scatterRankInfo = null;

                    // During free spins the win goes to SpinAccMoney and is paid only when the run
                    // ends. A paid spin is credited at once, and SpinAccMoney then holds just this
                    // spin's win.
                    if (FreeSpinState())
                    {
                        // FreeSpin
                        FreeSpinCount--;
                        SpinAccMoney += reward;
                    }
                    else
                    {
                        PlayerMoney += reward;
                        SpinAccMoney = reward;
                    }

                    // Scatter is checked before bonus, so a spin that makes both enters free
                    // spins.
                    if (Logic.IsMadeScatter(ref scatterRankInfo))
                    {
                        // A new run from a paid spin starts the tally at zero, because that spin's
                        // win is already in PlayerMoney. A retrigger during free spins keeps the
                        // tally and adds spins. For example, 3 remaining becomes 2 after this
                        // spin, and then 12 with 10 awarded.
                        if (!FreeSpinState())
                        {
                            FreeSpinCount = 0;
                            SpinAccMoney = 0;
                        }
                        FreeSpinCount += (int)Logic.RewardScatter();
                        State = SlotMachineD0State.SMD0S_FreeSpin;
                    }
                    else if (Logic.IsMadeBonus(ref bonusRankInfo))
                    {
                        // Rolls a new pick table and resets the round's credit to 0 and the
                        // multiplier to ×1 before the client starts picking.
                        UpdateBonusShotTable();
                        BonusShotMoney = 0;
                        BonusShotMultiple = 100;
                        BonusShotCount = (int)Logic.RewardBonusShot();
                        State = SlotMachineD0State.SMD0S_BonusShot;
                    }
                    else if (FreeSpinState())
                    {
                        // The last free spin pays the whole tally. For example, wins of 100, 0 and
                        // 250 over three free spins credit 350 here.
                        if (FreeSpinCount <= 0)
                        {
                            PlayerMoney += SpinAccMoney;
                            State = SlotMachineD0State.SMD0S_Spin;
                        }
                        else
                        {
                            State = SlotMachineD0State.SMD0S_FreeSpin;
                        }
                    }
                    else
                    {
                        State = SlotMachineD0State.SMD0S_Spin;
                    }

                    message.ErrorCode = 0;
                    message.State = (int)State;
                    // IsFreespinReelTable reports whether this spin started as a free spin, not
                    // the state it ends in.
                    message.ReelTableIndex = Logic.ReelTableIndex;
                    message.IsFreespinReelTable = LastSpinFree;
                    message.ReelIndices = ReelIndices;
                    message.FreeSpinCount = FreeSpinCount;
                    message.SpinAccMoney = SpinAccMoney;
                    message.MoneyAfterSpin = PlayerMoney;
                    SendToClient(groupID, (uint)((int)TAGID._SpinAns_Tag), message);
                }
                else
                {
                    // The error answer carries only ErrorCode -1 and the unchanged state.
                    Warning(MethodInfo.GetCurrentMethod().Name + " > Invalid state");
                    message.ErrorCode = -1;
                    message.State = (int)State;
                    SendToClient(groupID, (uint)TAGID._SpinAns_Tag, message);
                }
            }
            else
            {
                GameNetwork.Send(groupID, (uint)tagID);
            }
        }

        /// <summary>
        /// Applies one bonus pick, or all remaining picks when the index is -1. When the last pick
        /// is spent, it pays the credit times the multiplier and returns to Spin.
        /// </summary>
        protected void OnRcvBonusShotReq(GameAdlGroupID groupID, TAGID tagID, params long[] value)
        {
            int index = (int)value[0];

            if (UseLocalServer)
            {
                SlotMachineD0_BonusShotAns message = new SlotMachineD0_BonusShotAns();

                // Picks are accepted only during a bonus round. Otherwise the answer is ErrorCode
                // -1.
                if (State != SlotMachineD0State.SMD0S_BonusShot)
                {
                    Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > Invalid state");
                    message.ErrorCode = -1;
                    message.State = (int)State;
                    SendToClient(groupID, (uint)TAGID._BonusShotAns_Tag, message);
                    return;
                }

                // Picked items carry their table index. A repeat pick of the same index is
                // therefore refused with ErrorCode -3.
                if (BonusShotSelectedItems.Find(x => x.Index == index) != null)
                {
                    Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > Invalid item index");
                    message.ErrorCode = -3;
                    message.State = (int)State;
                    SendToClient(groupID, (uint)TAGID._BonusShotAns_Tag, message);
                    return;
                }

                SlotMachineD0_BonusItem item = null;

                // -1 takes every remaining pick at once. The round always ends on this path,
                // because BonusShotCount is zeroed afterwards.
                if (index == -1)
                {
                    item = null;
                    // Each pick takes the first item in table order that has not been picked yet.
                    // For example, with table[1] already picked and three picks left, it takes
                    // table[0], table[2] and table[3].
                    for (int i = 0; i < BonusShotCount; ++i)
                    {
                        for (int j = 0; j < BonusShotTable.Count; ++j)
                        {
                            item = BonusShotTable[j];
                            item.Index = j;

                            if (!BonusShotSelectedItems.Contains(item))
                            {
                                BonusShotSelectedItems.Add(item);
                                switch (item.Type)
                                {
                                    case ((int)BonusTypes.Credit):
                                        // A credit item adds a percentage of the total bet. For
                                        // example, a bet of 500 with Reward 40 adds 500 × 0.40 =
                                        // 200.
                                        BonusShotMoney += (long)(TotalBetMoney * (item.Reward / 100.0f));
                                        break;
                                    case ((int)BonusTypes.Multiple):
                                        // A multiplier item scales the running percentage. For
                                        // example, 100 with Reward 200 gives 200 (×2), and a later
                                        // Reward of 150 gives 300 (×3). The cast truncates any
                                        // fraction.
                                        BonusShotMultiple = (int)((BonusShotMultiple / 100.0f) * item.Reward);
                                        break;
                                }
                                break;
                            }
                        }
                    }

                    BonusShotCount = 0;
                }
                else
                {
                    // The chosen item gets its table index, so the duplicate check above can match
                    // it later.
                    item = BonusShotTable[(int)index];
                    item.Index = (int)index;
                    BonusShotSelectedItems.Add(item);

                    switch (item.Type)
                    {
                        case ((int)BonusTypes.Credit):
                            BonusShotMoney += (long)(TotalBetMoney * (item.Reward / 100.0f));
                            break;
                        case ((int)BonusTypes.Multiple):
                            BonusShotMultiple = (int)((BonusShotMultiple / 100.0f) * item.Reward);
                            break;
                    }

                    BonusShotCount--;
                }

                // When no picks remain, the round settles. The answer includes the full table so
                // every item's reward can be shown.
                if (BonusShotCount <= 0)
                {
                    // For example, a credit of 600 with a multiplier of 300 gives 600 × 3 = 1800.
                    message.BonusShotReward = (long)(BonusShotMoney * (BonusShotMultiple / 100.0f));

                    SpinAccMoney += message.BonusShotReward;
                    // SpinAccMoney already holds the line win of the triggering spin. After a paid
                    // spin that win is already in PlayerMoney, so only the bonus payout is added;
                    // after a free spin the unpaid tally is added with it.
                    PlayerMoney += LastSpinFree ? SpinAccMoney : message.BonusShotReward;

                    // These reset only the bonus accumulators. BonusShotSelectedItems is cleared
                    // when the next bonus round is prepared.
                    BonusShotMultiple = 100;
                    BonusShotMoney = 0;
                    State = SlotMachineD0State.SMD0S_Spin;
                }
                else
                {
                    message.BonusShotReward = 0;
                }

                message.ErrorCode = 0;
                message.State = (int)State;
                message.SelectedItem = item;
                // Results are revealed only once the round ends. Earlier answers carry an empty
                // list.
                message.ResultItems = BonusShotCount <= 0 ? BonusShotTable : new List<SlotMachineD0_BonusItem>();
                message.BonusShotCount = BonusShotCount;
                // The field is overwritten with SpinAccMoney. The client receives the triggering
                // spin's win, or the free-spin tally, plus any settled bonus payout.
                message.BonusShotReward = SpinAccMoney;
                message.PlayerMoney = PlayerMoney;

                SendToClient(groupID, (uint)TAGID._BonusShotAns_Tag, message);
            }
            else
            {
                // Remote mode forwards only the picked index, including -1.
                GameNetwork.Send(groupID, (uint)tagID, index);
            }
        }
    }
}
