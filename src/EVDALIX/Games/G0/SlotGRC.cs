/*
 * Runs an in-process server for the G0 slot machine while KLPConnector is not connected, and
 * forwards the same requests through GameNetwork when it is. Client requests enter through
 * SendToGRC, which waits NetworkDelay and then dispatches by group and tag to the reset, bet,
 * spin, bonus-pick and test-deck handlers. These handlers share the state, balance, bet, free-spin
 * and bonus counters held on this component. Each one checks State before acting and answers by
 * serializing a message and feeding it to the slot machine's OnRcvMsg, as a network reply would
 * arrive. Spin outcomes come from SlotLogic, either drawn at random or forced by queued test decks
 * and test modes. The reset request fills the bet values and the copied tables that the later
 * answers read.
 */
namespace EVDALIX.Games.G0
{
    using System;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;
	using System.Linq;
    using UnityEngine;
    using EVDALIX.UI;
    using EVDALIX.ELTATEC;
    using EVDALIX.DataPool;
    using Thrift.Protocol;
    using SlotMachineG0 = EVDALIX.ELTATEC.SlotMachineG0;
    using Test = EVDALIX.ELTATEC.Test;
    using GameAdlGameTag = EVDALIX.ELTATEC.Game.TAGID;

    [AddComponentMenu("EVDALIX/SLOTS/G0/G000/GRC")]
    public class SlotGRC : UIBaseLayout<SlotGRC>
    {
        // 테스트 모드
        protected enum TestMode
        {
            /// <summary>
            /// UpdateResultTable reads this value on every spin. The inspector sets it, and so do
            /// the keyword decks of a Set_Deck test message. A queued test deck takes priority over
            /// all of these modes.
            /// </summary>
            None,
            FreeSpins,
            FreeSpinsRetrigger,
            Bonus,
            BigWin,
            SuperWin,
            MegaWin
        }

        [SerializeField]
        protected bool useLocalServer = true;

        [SerializeField]
        protected TestMode testMode;

        [SerializeField]
        protected float networkDelay = 0.1f;

        /// <summary>
        /// The balance is kept as text so it can be edited in the inspector. PlayerMoney parses it
        /// on every read and formats it back on every write.
        /// </summary>
        [SerializeField]
        protected string playerMoney = "1000000";

        protected SlotMachineG0.SlotMachineG0State state;

        protected SlotMachineG0.SlotMachineG0State statePrev;

        protected int freeSpinCount;

        protected int freeSpinMultiplier;

        /// <summary>
        /// Line wins gathered during free spins. They are paid only once the free spins run out,
        /// multiplied by freeSpinMultiplier.
        /// </summary>
        protected long freeSpinAccLoot;

        protected int betLineCount;

        protected int betMoneyPerLine;

        protected int bonusGameGroup;

        protected int bonusGameStage;

        /// <summary>
        /// The running bonus pot. A bonus game starts it at the total bet, and the pot times
        /// bonusGameAccMultiplier is paid when the last group ends.
        /// </summary>
        protected long bonusGameAccLoot;

        protected int bonusGameAccMultiplier;

        protected int bonusGameAccStrikes;

        /// <summary>
        /// Copy of SlotLogic's reel tables, indexed as [table][reel][position]. Each innermost
        /// entry is a symbol kind. It is sent whole in the reset answer.
        /// </summary>
        protected List<List<List<int>>> reelTables = new List<List<List<int>>>();

        protected List<List<int>> payTable = new List<List<int>>();

        protected List<SlotMachineG0.SlotMachineG0_BonusItem> bonusGameTable = new List<SlotMachineG0.SlotMachineG0_BonusItem>();

        protected List<SlotMachineG0.SlotMachineG0_WinLevelInfo> winLevelTable = new List<SlotMachineG0.SlotMachineG0_WinLevelInfo>();

        /// <summary>
        /// Stop positions of the latest spin, one per reel, in the reel table chosen for that spin.
        /// The spin answer sends this same list object.
        /// </summary>
        protected List<int> reelIndices = new List<int>();

        /// <summary>
        /// Flat queue of test-deck values filled by OnRcvSetDeck. Each group holds one table index
        /// followed by one stop per reel, and each spin consumes one group.
        /// </summary>
        protected Queue<int> tanIndices = new Queue<int>();

        /// <summary>
        /// Counts spins within one FreeSpins test run. It drops back to 0 on any spin made outside
        /// free-spin states.
        /// </summary>
        protected int testCount;

        /// <summary>
        /// When set, a STRIKEOUT pick in the bonus game turns into a multiplier or a jackpot. Only
        /// the "cheat on" and "cheat off" test decks change it.
        /// </summary>
        protected bool cheatMode;

        protected override void Awake()
        {
            base.Awake();

            // With no server connection, the local balance starts from the player's known balance
            // instead of the serialized default.
            if (this.UseLocalServer) {
                this.PlayerMoney = MyInfo.Instance.Balance;
            }

            Log($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > Local Server: {this.UseLocalServer}");
        }

        public bool UseLocalServer {
            get {
                // Evaluated on every access, so the handlers switch between local answers and
                // forwarding as soon as the connector's status changes.
                return !KLPConnector.Instance.Connected;
            }
        }

        public float NetworkDelay {
            get {
                return this.networkDelay;
            }
        }

        protected SlotLogic Logic {
            get
            {
                return SlotLogic.Instance;
            }
        }

        protected SlotMachine Machine {
            get
            {
                // The slot machine is the singleton registered under GameMain. The cast yields
                // null if that instance is not a SlotMachine.
                return UIBaseLayout<GameMain>.Instance as SlotMachine;
            }
        }

        public SlotMachineG0.SlotMachineG0State StatePrev {
            get {
                return this.statePrev;
            }
        }

        public SlotMachineG0.SlotMachineG0State State {
            get {
                return this.state;
            }

            set {
                // Every assignment moves the old value into statePrev, even when the new state
                // equals the old one. So StatePrev is the value before the last assignment, not
                // the last distinct state.
                this.statePrev = this.state;
                this.state = value;

                Log($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > GRC STATE: {this.state.ToString()}");
            }
		}

        public long PlayerMoney {
            get {
                long result = 0;

                // long.TryParse leaves result at 0 when parsing fails. A non-numeric or empty
                // playerMoney therefore reads as a zero balance.
                long.TryParse(this.playerMoney, out result);

                return result;
            }

            set {
                this.playerMoney = value.ToString();

                Log($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > PlayerMoney: {this.playerMoney}");
            }
        }

        public int FreeSpinCount {
            get {
                return this.freeSpinCount;
            }

            set {
                this.freeSpinCount = value;
            }
        }

        public int FreeSpinMultiplier {
            get {
                return this.freeSpinMultiplier;
            }

            set {
                this.freeSpinMultiplier = value;
            }
        }

        public long FreeSpinAccLoot {
            get {
                return this.freeSpinAccLoot;
            }

            set {
                this.freeSpinAccLoot = value;
            }
        }

        public long FreeSpinReward {
            get {
                // Example: free spins that gathered 500 at a multiplier of 3 pay 1500 when they
                // end.
                return this.FreeSpinAccLoot * this.FreeSpinMultiplier;
            }
        }

        public int BonusGameGroup {
            get {
                return this.bonusGameGroup;
            }

            set {
                this.bonusGameGroup = value;
            }
        }

        public int BonusGameStage {
            get {
                return this.bonusGameStage;
            }

            set {
                this.bonusGameStage = value;
            }
        }

        public long BonusGameAccLoot {
            get {
                return this.bonusGameAccLoot;
            }

            set {
                this.bonusGameAccLoot = value;
            }
        }

        public int BonusGameAccMultiplier {
            get {
                return this.bonusGameAccMultiplier;
            }

            set {
                this.bonusGameAccMultiplier = value;
            }
        }

        public int BonusGameAccStrikes {
            get {
                return this.bonusGameAccStrikes;
            }

            set {
                this.bonusGameAccStrikes = value;
            }
        }

        public List<List<List<int>>> ReelTables {
            get {
                return this.reelTables;
            }

            set {
                this.reelTables = value;
            }
        }

        public List<List<int>> PayTable {
            get {
                return this.payTable;
            }

            set {
                this.payTable = value;
            }
        }

        public List<SlotMachineG0.SlotMachineG0_BonusItem> BonusGameTable {
            get {
                return this.bonusGameTable;
            }

            set {
                this.bonusGameTable = value;
            }
        }

        public List<SlotMachineG0.SlotMachineG0_WinLevelInfo> WinLevelTable {
            get {
                return this.winLevelTable;
            }

            set {
                this.winLevelTable = value;
            }
        }

        public List<int> ReelIndices {
            get {
                return this.reelIndices;
            }

            set {
                this.reelIndices = value;
            }
        }

        public int BetLineCount {
            get {
                return this.betLineCount;
            }

            set {
                this.betLineCount = value;
            }
        }

        public int BetMoneyPerLine {
            get {
                return this.betMoneyPerLine;
            }

            set {
                this.betMoneyPerLine = value;
            }
        }

        public int TotalBetMoney {
            get {
                // Computed in int. Example: 50 per line on 20 lines gives a total bet of 1000.
                // Before Reset has run, both values are 0, so a spin is refused for lack of money.
                return this.BetMoneyPerLine * this.BetLineCount;
            }
        }

        /// <summary>
        /// Starts a fresh session: maximum lines at the first bet step, cleared free-spin and bonus
        /// counters, a bonus multiplier of 1, and fresh copies of SlotLogic's tables. Group and
        /// stage are zeroed before ResetBonusGameTable because that method sizes the table from
        /// them.
        /// </summary>
        protected void Reset()
        {
            this.BetLineCount = Logic.MaxBetLineCount;
            this.BetMoneyPerLine = Logic.BetMoneyTable[0];

            this.FreeSpinCount = 0;
            this.FreeSpinMultiplier = 0;
            this.FreeSpinAccLoot = 0;

            this.BonusGameGroup = 0;
            this.BonusGameStage = 0;
            this.BonusGameAccLoot = 0;
            this.BonusGameAccMultiplier = 1;
            this.BonusGameAccStrikes = 0;

            this.ResetReelTables();
            this.ResetPayTable();
            this.ResetBonusGameTable();
            this.ResetWinLevelTable();
        }

        /// <summary>
        /// Deep-copies SlotLogic's reel tables into new nested lists. Each table keeps its reel
        /// order and each reel keeps its symbol order, so indices sent to the client match those
        /// SlotLogic uses.
        /// </summary>
        protected void ResetReelTables()
        {
            this.ReelTables = new List<List<List<int>>>();

            for (int m = 0; m < Logic.ReelTables.Length; m++)
            {
                List<List<int>> reel = new List<List<int>>();

                this.reelTables.Add(reel);

                for (int n = 0; n < Logic.ReelTables[m].reels.Length; n++)
                {
                    List<int> table = new List<int>();

                    reel.Add(table);

                    for (int i = 0; i < Logic.ReelTables[m].reels[n].kinds.Length; i++)
                    {
                        table.Add(Logic.ReelTables[m].reels[n].kinds[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Copies each pay-table row's reward array into its own list, keeping row and column
        /// order.
        /// </summary>
        protected void ResetPayTable()
        {
            this.PayTable = new List<List<int>>();

            for (int i = 0; i < Logic.PayTable.Length; i++)
            {
                List<int> table = new List<int>();

                this.PayTable.Add(table);

                for (int j = 0; j < Logic.PayTable[i].rewards.Length; j++)
                {
                    table.Add(Logic.PayTable[i].rewards[j]);
                }
            }
        }

        /// <summary>
        /// Rebuilds the win-level list as message objects, copying X and Money from each of
        /// SlotLogic's levels in order.
        /// </summary>
        protected void ResetWinLevelTable()
        {
            this.WinLevelTable = new List<SlotMachineG0.SlotMachineG0_WinLevelInfo>();

            foreach (SlotLogic.WinLevelInfo level in Logic.WinLevelTable)
            {
                SlotMachineG0.SlotMachineG0_WinLevelInfo info = new SlotMachineG0.SlotMachineG0_WinLevelInfo();

                info.X = level.X;
                info.Money = level.Money;

                this.WinLevelTable.Add(info);
            }
        }

        /// <summary>
        /// Builds a new list, not an in-place update, with one HIDDEN item for each slot of the
        /// current group and stage. Index runs from 0 to count minus 1. Reward and description are
        /// left unset until a pick reveals them.
        /// </summary>
        protected void ResetBonusGameTable()
        {
            int count = Logic.BonusGameItemCount(this.BonusGameGroup, this.BonusGameStage);

            this.BonusGameTable = new List<SlotMachineG0.SlotMachineG0_BonusItem>();

            for (int i = 0; i < count; i++)
            {
                SlotMachineG0.SlotMachineG0_BonusItem item = new SlotMachineG0.SlotMachineG0_BonusItem();

                item.Index = i;
                item.Type = (int)SlotLogic.BonusType.HIDDEN;

                this.BonusGameTable.Add(item);
            }
        }

        /// <summary>
        /// Reveals one picked slot with a fresh item from GenerateBonusItem for the current group
        /// and stage. It changes the existing list object in place, so a caller that already holds
        /// that item sees the new type and reward.
        /// </summary>
        protected void UpdateBonusGameTable(int index, string description)
        {
            SlotMachineG0.SlotMachineG0_BonusItem item = this.BonusGameTable[index];
            SlotLogic.BonusItem revealItem = Logic.GenerateBonusItem(this.BonusGameGroup, this.BonusGameStage);

            item.Index = index;
            item.Type = (int)revealItem.type;
            item.Reward = revealItem.reward;
            item.Description = description;
        }

        /// <summary>
        /// Reveals every slot still hidden when a bonus game ends, drawing each from
        /// GenerateRevealItem. If no jackpot was picked, one hidden slot chosen at random is shown
        /// as the jackpot.
        /// </summary>
        protected void UpdateBonusGameTable()
        {
            bool jackpot = false;

            Queue<SlotLogic.BonusItem> items = new Queue<SlotLogic.BonusItem>();

            for (int i = 0; i < this.BonusGameTable.Count; i++)
            {
                if (this.BonusGameTable[i].Type == (int)SlotLogic.BonusType.HIDDEN)
                {
                    items.Enqueue(Logic.GenerateRevealItem());
                }
                else if (this.BonusGameTable[i].Type == (int)SlotLogic.BonusType.JACKPOT)
                {
                    jackpot = true;
                }
            }

            // Range's upper bound is exclusive for ints. Example: 4 hidden slots give an index
            // from 0 to 3. An index of 2 makes the third hidden slot the jackpot. When a jackpot
            // was already revealed, -1 never reaches 0 during the countdown, so no extra jackpot
            // is placed.
            int index = jackpot ? -1 : UnityEngine.Random.Range(0, items.Count);
            
            for (int i = 0; i < this.BonusGameTable.Count; i++)
            {
                if (this.BonusGameTable[i].Type == (int)SlotLogic.BonusType.HIDDEN)
                {
                    // Dequeued for every hidden slot, including the jackpot slot, so queued items
                    // stay matched to their slots in order. The item drawn for the jackpot slot is
                    // discarded.
                    SlotLogic.BonusItem item = items.Dequeue();
                    
                    if (index-- == 0)
                    {
                        this.BonusGameTable[i].Type = (int)SlotLogic.BonusType.JACKPOT;
                        this.BonusGameTable[i].Reward = Logic.BonusJackpot;
                    }
                    else
                    {
                        this.BonusGameTable[i].Type = (int)item.type;
                        this.BonusGameTable[i].Reward = item.reward;
                    }
                }
            }
        }

        /// <summary>
        /// Picks this spin's stops and has SlotLogic evaluate them against the current line count.
        /// A queued test deck comes first, then the forced test modes, and otherwise a random draw.
        /// </summary>
        protected void UpdateResultTable()
        {
            this.ReelIndices.Clear();

            // The counter restarts outside free spins. In a FreeSpins test mode, every normal spin
            // is therefore test spin 1.
            if (!this.FreeSpinState())
            {
                this.testCount = 0;
            }

            if (tanIndices.Count > 0)
            {
                int tableIndex = this.tanIndices.Dequeue();

                // A table index outside SlotLogic's range falls back to table 0 instead of being
                // rejected.
                if (tableIndex < 0 || tableIndex >= Logic.ReelTableCount)
                {
                    tableIndex = 0;
                }

                this.ReelIndices.Clear();

                for (int j = 0; j < Logic.ReelCount; j++)
                {
                    // A group shorter than ReelCount stops early and leaves ReelIndices with fewer
                    // entries than there are reels.
                    if (tanIndices.Count <= 0)
                    {
                        break;
                    }

                    this.ReelIndices.Add(this.tanIndices.Dequeue());
                }

                Logic.UpdateResultTable(tableIndex, this.ReelIndices, this.BetLineCount);
            }
            else if (this.testMode == TestMode.FreeSpins || this.testMode == TestMode.FreeSpinsRetrigger)
            {
                this.testCount++;

                // Spin 1 of a FreeSpins test run uses fixed stops on table 0. In the retrigger
                // mode, spin 3 (the second free spin) uses them again. Every other spin is random.
                if (this.testCount == 1)
                {
                    this.ReelIndices.Add(7);
                    this.ReelIndices.Add(8);
                    this.ReelIndices.Add(0);
                    this.ReelIndices.Add(0);
                    this.ReelIndices.Add(0);
                    bool result = Logic.UpdateResultTable(0, this.ReelIndices, this.BetLineCount);
                }
                else if (this.testCount == 3 && this.testMode == TestMode.FreeSpinsRetrigger)
                {
                    this.ReelIndices.Add(7);
                    this.ReelIndices.Add(8);
                    this.ReelIndices.Add(0);
                    this.ReelIndices.Add(0);
                    this.ReelIndices.Add(0);
                    bool result = Logic.UpdateResultTable(0, this.ReelIndices, this.BetLineCount);
                }
                else
                {
                    this.OnUpdateResultTable();
                }
            }
            else if (this.testMode == TestMode.BigWin)
            {
                // Each win-size test mode uses its own fixed stops on table 0, on every spin while
                // that mode stays selected.
                this.ReelIndices.Add(5);
                this.ReelIndices.Add(10);
                this.ReelIndices.Add(10);
                this.ReelIndices.Add(5);
                this.ReelIndices.Add(10);
                Logic.UpdateResultTable(0, this.ReelIndices, this.BetLineCount);
            }
            else if (this.testMode == TestMode.SuperWin)
            {
                this.ReelIndices.Add(5);
                this.ReelIndices.Add(5);
                this.ReelIndices.Add(4);
                this.ReelIndices.Add(4);
                this.ReelIndices.Add(10);
                bool result = Logic.UpdateResultTable(0, this.ReelIndices, this.BetLineCount);
            }
            else if (this.testMode == TestMode.MegaWin)
            {
                this.ReelIndices.Add(5);
                this.ReelIndices.Add(5);
                this.ReelIndices.Add(5);
                this.ReelIndices.Add(5);
                this.ReelIndices.Add(5);
                bool result = Logic.UpdateResultTable(0, this.ReelIndices, this.BetLineCount);
            }
            else if (this.testMode == TestMode.Bonus)
            {
                // The Bonus test mode also uses fixed stops on table 0 on every spin.
                this.ReelIndices.Add(3);
                this.ReelIndices.Add(3);
                this.ReelIndices.Add(3);
                this.ReelIndices.Add(3);
                this.ReelIndices.Add(3);
                bool result = Logic.UpdateResultTable(0, this.ReelIndices, this.BetLineCount);
            }
            else
            {
                this.OnUpdateResultTable();
            }
        }

        public void OnUpdateResultTable()
        {
            this.ReelIndices.Clear();

            // Each reel's stop is drawn from the length of that reel in the chosen table. The table
            // itself is drawn uniformly from all reel tables.
            int tableIndex = UnityEngine.Random.Range(0, Logic.ReelTableCount);

            for (int i = 0; i < Logic.ReelCount; i++)
            {
                // Uses the symbol count of this reel in this table as the exclusive bound, so each
                // stop is a valid position in that reel.
                this.ReelIndices.Add(UnityEngine.Random.Range(0, Logic.ReelTables[tableIndex].reels[i].kinds.Length));
            }

            Logic.UpdateResultTable(tableIndex, this.ReelIndices, this.BetLineCount);
        }

        public bool FreeSpinState()
        {
            // Both the first free spin after a scatter (FreeSpinStart) and the later ones
            // (FreeSpin) count. In these states, bets are not charged and line wins go to
            // FreeSpinAccLoot.
            return this.State == SlotMachineG0.SlotMachineG0State.SMG0S_FreeSpin ||
                this.State == SlotMachineG0.SlotMachineG0State.SMG0S_FreeSpinStart;
        }

        /// <summary>
        /// Delivers a reply as if it came from the server. The message is serialized into memory
        /// and rewound to position 0 so the reader starts at its first byte. The stream is disposed
        /// once OnRcvMsg returns, so the handler must read it before then.
        /// </summary>
        public void SendToClient(GameAdlGroupID groupID, uint tagID, TBase msg)
        {
            using (MemoryStream stream = new MemoryStream()) {
                GameNetwork.Store(msg, stream);

                stream.Position = 0;

                this.Machine.OnRcvMsg(groupID, tagID, stream);
            }
        }

        /// <summary>
        /// Requests from the slot client are handled on a coroutine, so the reply arrives on a
        /// later frame, never during this call.
        /// </summary>
        public void SendToGRC(GameAdlGroupID groupID, uint tagID, params object[] value)
        {
            StartCoroutine(this.OnSendToGRC(groupID, tagID, value));
        }

        protected IEnumerator OnSendToGRC(GameAdlGroupID groupID, uint tagID, params object[] value)
        {
            if (this.UseLocalServer) {
                // The delay applies only to local answers, to imitate network latency. Forwarded
                // requests go out on the next coroutine step without waiting.
                yield return new WaitForSeconds(this.NetworkDelay);
            }

            // Any group or tag not listed here is ignored and gets no reply.
            if (groupID == GameAdlGroupID.GAGID_SlotMachineG0)
            {
                switch (tagID)
                {
                    case (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_ResetReq:
                        this.OnRcvResetReq(groupID, tagID, value);
                        break;

                    case (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_BetNtf:
                        this.OnRcvBettingNtf(groupID, tagID, value);
                        break;

                    case (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_SpinReq:
                        this.OnRcvSpinReq(groupID, tagID, value);
                        break;

                    case (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_BonusGameReq:
                        this.OnRcvBonusGameReq(groupID, tagID, value);
                        break;
                }
            }
            else if (groupID == GameAdlGroupID.GAGID_Test)
            {
                switch (tagID)
                {
                    case (uint)Test.Test.MsgTag.Set_Deck:
                        this.OnRcvSetDeck(groupID, tagID, value);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles test decks. In local mode, a keyword switches the test mode or cheat mode, and
        /// any other text is parsed as a queue of forced spins. With a connection, the message is
        /// forwarded to the server.
        /// </summary>
        protected void OnRcvSetDeck(GameAdlGroupID groupID, uint tagID, params object[] value)
        {
            Test.Msg_TestSetDeck msg = value[0] as Test.Msg_TestSetDeck;

            if (this.UseLocalServer)
            {
                if (msg.Deck == "spin")
                {
                    this.testMode = TestMode.None;
                }
                else if (msg.Deck == "freespins")
                {
                    this.testMode = TestMode.FreeSpins;
                }
                else if (msg.Deck == "refreespins")
                {
                    this.testMode = TestMode.FreeSpinsRetrigger;
                }
                else if (msg.Deck == "bonusgame")
                {
                    this.testMode = TestMode.Bonus;
                }
                else if (msg.Deck == "bigwin")
                {
                    this.testMode = TestMode.BigWin;
                }
                else if (msg.Deck == "superwin")
                {
                    this.testMode = TestMode.SuperWin;
                }
                else if (msg.Deck == "megawin")
                {
                    this.testMode = TestMode.MegaWin;
                }
                else if (msg.Deck == "cheat on")
                {
                    this.cheatMode = true;
                }
                else if (msg.Deck == "cheat off")
                {
                    this.cheatMode = false;
                }
                else
                {
                    // Expects groups of 1 + ReelCount characters. Example with 5 reels: "0A3000"
                    // queues table 0 with stops 10, 3, 0, 0 and 0, and twelve characters queue two
                    // spins.
                    int size = msg.Deck.Length;

                    int[] temp = new int[size];

                    int stride = 1 + Logic.ReelCount;

                    if (size == 0 || (size % stride) != 0)
                    {
                        Warning($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > Invalid TAN (size:{size})");
                        return;
                    }

                    for (int i = 0; i < size; i++)
                    {
                        if (msg.Deck[i] == '*')
                        {
                            temp[i] = -1;
                        }
                        else if (msg.Deck[i] >= 'a')
                        {
                            // Characters map to values as '0'..'9' to 0..9, 'A'.. to 10 upward and
                            // 'a'.. to 36 upward. Lowercase is tested first because its codes are
                            // higher than uppercase.
                            temp[i] = msg.Deck[i] - 'a' + 36;
                        }
                        else if (msg.Deck[i] >= 'A')
                        {
                            temp[i] = msg.Deck[i] - 'A' + 10;
                        }
                        else
                        {
                            temp[i] = msg.Deck[i] - '0';
                        }
                    }

                    int tableIndex = 0;
                    int i1 = 0;

                    // Checks every value. A group's first value must be a reel-table index. Each
                    // following value must be a stop within that table's matching reel. The loop
                    // breaks on the first bad value, so the index only reaches size when the whole
                    // deck is valid.
                    for (tableIndex = 0; tableIndex < size; tableIndex++)
                    {
                        int kindIndex = temp[tableIndex];

                        if ((tableIndex % stride) != 0)
                        {
                            if (0 <= kindIndex && kindIndex < Logic.ReelTables[i1].reels[(tableIndex % stride) - 1].kinds.Length)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // Remembered before the range check so the following stop values of
                            // this group are checked against this table. If it is out of range,
                            // the loop breaks first, so it is never used.
                            i1 = kindIndex;

                            if (0 <= kindIndex && kindIndex < Logic.ReelTables.Length)
                            {
                                continue;
                            }
                        }

                        break;
                    }

                    if (tableIndex == size)
                    {
                        // A valid deck replaces whatever test groups were still queued rather than
                        // adding to them. An invalid deck leaves the old queue untouched.
                        while (tanIndices.Count > 0)
                        {
                            tanIndices.Dequeue();
                        }

                        for (tableIndex = 0; tableIndex < size; tableIndex++)
                        {
                            tanIndices.Enqueue(temp[tableIndex]);
                        }

                        Log($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > TestSetDeck : Set({msg.Deck}), indicesTan({(string.Join(",", tanIndices.Select(x => x.ToString()).ToArray()))})");
                    }
                    else
                    {
                        Warning($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > Invalid TAN (size:{size})");
                    }
                }
            }
            else
            {
                GameNetwork.Send(groupID, tagID, msg);
            }
        }

        /// <summary>
        /// In local mode this resets the session, enters the Reset state and answers with the
        /// balance, bet settings and every table the client needs. Otherwise it forwards the
        /// request and also reports loading as complete to the server.
        /// </summary>
        protected void OnRcvResetReq(GameAdlGroupID groupID, uint tagID, params object[] value)
        {
			if (this.UseLocalServer)
			{
				this.Reset();

				this.State = SlotMachineG0.SlotMachineG0State.SMG0S_Reset;

				SlotMachineG0.SlotMachineG0_ResetAns msg = new SlotMachineG0.SlotMachineG0_ResetAns();

				msg.ErrorCode = 0;
				msg.State = (int)this.State;
				msg.Money = this.PlayerMoney;
				msg.BetMoneyPerLine = this.BetMoneyPerLine;
				msg.BetLineCount = this.BetLineCount;
				msg.MaxBetLineCount = Logic.MaxBetLineCount;
				msg.BetMoneyTable = Logic.BetMoneyTable;
				msg.WinLevelTable = this.WinLevelTable;
				msg.ReelTables = this.ReelTables;
				msg.PayTable = this.PayTable;
				msg.StrikeoutCount = Logic.BonusStrikeoutCount;

				this.SendToClient(groupID, (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_ResetAns, msg);
			}
			else
			{
				GameNetwork.Send(groupID, tagID);

				GameNetwork.Send(GameAdlGroupID.GAGID_Game, (uint)GameAdlGameTag.LoadingComplete, (long)0);
			}

        }

        /// <summary>
        /// Records a new bet in local mode. It is allowed only between spins, not during free spins
        /// or a bonus game, and nothing is sent back to the client.
        /// </summary>
        protected void OnRcvBettingNtf(GameAdlGroupID groupID, uint tagID, params object[] value)
        {
            int betMoney = (int)value[0];

			int betLines = (int)value[1];

			if (this.UseLocalServer)
			{
				if (this.State != SlotMachineG0.SlotMachineG0State.SMG0S_Reset &&
					this.State != SlotMachineG0.SlotMachineG0State.SMG0S_Spin &&
					this.State != SlotMachineG0.SlotMachineG0State.SMG0S_Betting &&
					this.State != SlotMachineG0.SlotMachineG0State.SMG0S_FreeSpinResult &&
					this.State != SlotMachineG0.SlotMachineG0State.SMG0S_BonusGameResult)
                {
					Warning($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > Invalid state");
					return;
				}

				// Example: 50 per line on 20 lines gives 1000. A total of zero or below, or one
				// above the balance, is refused with only a warning.
				long bettingMoney = (betLines * betMoney);

				if (bettingMoney <= 0 || bettingMoney > this.PlayerMoney)
				{
					Warning($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > NOT enough money");
					return;
				}

				this.BetMoneyPerLine = betMoney;
				this.BetLineCount = betLines;
                this.State = SlotMachineG0.SlotMachineG0State.SMG0S_Betting;
            }
            else
            {
                GameNetwork.Send(groupID, tagID, (long)betMoney, (long)betLines);
            }
        }

        /// <summary>
        /// Plays one spin in local mode. It checks the state and the money, charges the bet unless
        /// in free spins, draws the result, credits or banks the line win, and then chooses the
        /// next state. In that choice a scatter takes priority over ending free spins, and both
        /// take priority over starting a bonus game.
        /// </summary>
        protected void OnRcvSpinReq(GameAdlGroupID groupID, uint tagID, params object[] value)
        {
			if (this.UseLocalServer)
			{
				SlotMachineG0.SlotMachineG0_SpinAns msg = new SlotMachineG0.SlotMachineG0_SpinAns();

                if (this.State != SlotMachineG0.SlotMachineG0State.SMG0S_Reset &&
                    this.State != SlotMachineG0.SlotMachineG0State.SMG0S_Spin &&
                    this.State != SlotMachineG0.SlotMachineG0State.SMG0S_Betting &&
                    this.State != SlotMachineG0.SlotMachineG0State.SMG0S_FreeSpinStart &&
                    this.State != SlotMachineG0.SlotMachineG0State.SMG0S_FreeSpin &&
                    this.State != SlotMachineG0.SlotMachineG0State.SMG0S_FreeSpinResult &&
                    this.State != SlotMachineG0.SlotMachineG0State.SMG0S_BonusGameResult)
                {
                    Warning($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > Invalid state");

                    msg.ErrorCode = -1;
                    msg.State = (int)this.State;
                    this.SendToClient(groupID, (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_SpinAns, msg);
                    return;
                }

                if (!this.FreeSpinState())
                {
                    // The money check applies only outside free spins, since free spins charge
                    // nothing.
                    if (this.TotalBetMoney <= 0 || this.TotalBetMoney > this.PlayerMoney)
                    {
                        Warning($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > NOT enough money");

                        msg.ErrorCode = -2;
                        msg.State = (int)this.State;
                        this.SendToClient(groupID, (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_SpinAns, msg);
                        return;
                    }
                }

                // States from between games become Spin. FreeSpinStart, FreeSpin and Spin are left
                // as they are, so the free-spin checks below still see free-spin mode.
                if (this.State == SlotMachineG0.SlotMachineG0State.SMG0S_Reset ||
                    this.State == SlotMachineG0.SlotMachineG0State.SMG0S_Betting ||
                    this.State == SlotMachineG0.SlotMachineG0State.SMG0S_FreeSpinResult ||
                    this.State == SlotMachineG0.SlotMachineG0State.SMG0S_BonusGameResult)
                {
					this.State = SlotMachineG0.SlotMachineG0State.SMG0S_Spin;
                }

                if (!this.FreeSpinState())
                {
                    this.PlayerMoney -= this.TotalBetMoney;
                }

                this.UpdateResultTable();

                // The line win is priced from the per-line bet of the result just stored in
                // SlotLogic by UpdateResultTable.
                long reward = Logic.RewardLine(this.BetMoneyPerLine);

                // Taken after the bet is charged but before any win is credited. Example: 10000
                // with a bet of 1000 reports 9000 here.
                msg.MoneyBeforeSpin = this.PlayerMoney;

                SlotLogic.RankInfo rankInfo = null;

                SlotLogic.RankInfo rankInfoFs = null;

                if (this.FreeSpinState())
                {
                    // The count drops before the scatter check, so a retrigger adds to the
                    // remaining spins. Example: 5 left drops to 4, and a scatter worth 10 makes
                    // 14.
                    this.FreeSpinCount--;
                    this.FreeSpinAccLoot += reward;
                } else {
                    this.PlayerMoney += reward;
                }

                if (Logic.IsMadeScatter(ref rankInfoFs))
                {
                    // A scatter in a normal spin starts free spins from zero. One during free
                    // spins keeps the banked loot and adds to the count and multiplier.
                    if (!this.FreeSpinState())
                    {
                        this.FreeSpinCount = 0;
                        this.FreeSpinAccLoot = 0;
                        this.FreeSpinMultiplier = 0;
                    }

                    SlotLogic.FreeSpinItem scat = Logic.RewardScatter();
                    this.FreeSpinCount += scat.count;
                    this.FreeSpinMultiplier += scat.multiplier;

                    this.State = SlotMachineG0.SlotMachineG0State.SMG0S_FreeSpinStart;
                }
                else if (this.FreeSpinState())
                {
                    if (this.FreeSpinCount <= 0)
                    {
                        // The last free spin pays out the banked wins times the multiplier in one
                        // go.
                        this.PlayerMoney += this.FreeSpinReward;
			            this.State = SlotMachineG0.SlotMachineG0State.SMG0S_FreeSpinResult;
                    } else {
			            this.State = SlotMachineG0.SlotMachineG0State.SMG0S_FreeSpin;
                    }
                }
                else if (Logic.IsMadeBonus(ref rankInfo))
                {
                    // A bonus game starts at group 0, stage 0 with no strikes. The pot is seeded
                    // with the total bet and the multiplier comes from RewardBonus. The table is
                    // rebuilt after the zeroing because its size depends on group and stage.
                    this.BonusGameGroup = 0;
                    this.BonusGameStage = 0;
                    this.BonusGameAccStrikes = 0;
                    this.BonusGameAccLoot = this.TotalBetMoney;
                    this.BonusGameAccMultiplier = Logic.RewardBonus();
					this.ResetBonusGameTable();
					this.State = SlotMachineG0.SlotMachineG0State.SMG0S_BonusGameStart;
                }
                else
                {
					this.State = SlotMachineG0.SlotMachineG0State.SMG0S_Spin;
                }

				msg.ErrorCode = 0;
				msg.State = (int)this.State;
				// Read from SlotLogic, since a queued test deck or a random draw may have chosen a
				// table other than the one this method knows.
				msg.ReelTableIndex = Logic.ReelTableIndex;
				msg.ReelIndices = this.ReelIndices;
				msg.FreeSpinCount = this.FreeSpinCount;
				msg.FreeSpinMultiplier = this.FreeSpinMultiplier;
				msg.FreeSpinAccLoot = this.FreeSpinAccLoot;
				msg.BonusGameAccLoot = this.BonusGameAccLoot;
				msg.BonusGameAccMultiplier = this.BonusGameAccMultiplier;
				msg.MoneyAfterSpin = this.PlayerMoney;

				this.SendToClient(groupID, (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_SpinAns, msg);
			}
			else
			{
				GameNetwork.Send(groupID, tagID);
			}
        }

        /// <summary>
        /// Handles one pick in the bonus game in local mode. It validates the state, index and
        /// stage, reveals the picked slot, applies its effect, and then advances the stage or group
        /// or ends the game. With a connection, the pick is forwarded unchanged.
        /// </summary>
        protected void OnRcvBonusGameReq(GameAdlGroupID groupID, uint tagID, params object[] value)
        {
            SlotMachineG0.SlotMachineG0_BonusGameReq msg = value[0] as SlotMachineG0.SlotMachineG0_BonusGameReq;

			if (this.UseLocalServer)
			{
				SlotMachineG0.SlotMachineG0_BonusGameAns ans = new SlotMachineG0.SlotMachineG0_BonusGameAns();

				if (this.State != SlotMachineG0.SlotMachineG0State.SMG0S_BonusGameStart)
				{
					Warning($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > Invalid state");

					ans.ErrorCode = -1;
					ans.State = (int)this.State;
					this.SendToClient(groupID, (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_BonusGameAns, ans);
					return;
				}

				if (msg.Index < 0 || msg.Index >= this.BonusGameTable.Count)
				{
					Warning($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > Invalid message");

					ans.ErrorCode = -2;
					ans.State = (int)this.State;
					this.SendToClient(groupID, (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_BonusGameAns, ans);
					return;
				}

				// A stage past the last one for this group is rejected before any slot is
				// revealed.
				if (this.BonusGameStage >= Logic.BonusGameStageCount(BonusGameGroup))
				{
					Warning($"{System.Reflection.MethodBase.GetCurrentMethod().Name} > Invalid stage");

					ans.ErrorCode = -3;
					ans.State = (int)this.State;
					this.SendToClient(groupID, (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_BonusGameAns, ans);
					return;
				}

                bool gameOver = false;

                SlotMachineG0.SlotMachineG0_BonusItem item = this.BonusGameTable[msg.Index];

                if (msg.Bypass)
                {
                    // A bypass pick only marks the slot and keeps its description. It leaves the
                    // stage, totals and state as they were and sends no answer.
                    item.Type = (int)SlotLogic.BonusType.BYPASS;
                    item.Description = msg.Description;
                    return;
                }

                // Changes the very object held in item, so the switch below acts on the newly
                // revealed type and reward.
                this.UpdateBonusGameTable(msg.Index, msg.Description);

                switch (item.Type)
                {
                    case (int)SlotLogic.BonusType.MONEY:
                        // Money rewards scale with the total bet. Example: a reward of 5 on a 1000
                        // bet adds 5000 to the pot.
                        this.BonusGameAccLoot += (this.TotalBetMoney * item.Reward);
                        break;

                    case (int)SlotLogic.BonusType.MULTIPLIER:
                        this.BonusGameAccMultiplier += item.Reward;
                        break;

                    case (int)SlotLogic.BonusType.STRIKEOUT:
                        if (this.cheatMode)
                        {
                            // With cheat mode on, a strikeout on the final stage becomes a jackpot
                            // and on any earlier stage a +2 multiplier. Both count no strike.
                            if (this.BonusGameStage >= (Logic.BonusGameStageCount(BonusGameGroup) - 1))
                            {
                                item.Reward = Logic.BonusJackpot;
                                item.Type = (int)SlotLogic.BonusType.JACKPOT;
                                this.BonusGameAccLoot += (this.TotalBetMoney * item.Reward);
                            }
                            else
                            {
                                item.Reward = 2;
                                item.Type = (int)SlotLogic.BonusType.MULTIPLIER;
                                this.BonusGameAccMultiplier += item.Reward;
                            }
                        }
                        else
                        {
                            this.BonusGameAccStrikes++;

                            // The game ends once the strike count reaches SlotLogic's strikeout
                            // limit. Earlier strikes only add to the count.
                            if (this.BonusGameAccStrikes >= Logic.BonusStrikeoutCount)
                            {
                                gameOver = true;
                            }
                        }
                        break;

                    case (int)SlotLogic.BonusType.JACKPOT:
                        this.BonusGameAccLoot += (this.TotalBetMoney * item.Reward);
                        gameOver = true;
                        break;

                    default:
                        Assert(false);
                        break;
                }

                // Reaching the group's final stage ends the group whatever the pick revealed.
                if (this.BonusGameStage >= (Logic.BonusGameStageCount(BonusGameGroup) - 1))
                {
                    gameOver = true;
                }

                if (gameOver)
                {
                    // Only the last group pays out. Example: a pot of 6000 with a multiplier of 5
                    // credits 30000 and enters BonusGameResult. An earlier group moves on to the
                    // next group at stage 0, and the state stays BonusGameStart.
                    if (BonusGameGroup >= (Logic.BonusGameGroupCount - 1))
                    {
                        this.UpdateBonusGameTable();
                        this.PlayerMoney += (this.BonusGameAccLoot * this.BonusGameAccMultiplier);
			            this.State = SlotMachineG0.SlotMachineG0State.SMG0S_BonusGameResult;
                    }
                    else
                    {
                        this.BonusGameStage = 0;
                        this.BonusGameGroup++;
				        this.ResetBonusGameTable();
                    }
                }
                else
                {
                    this.BonusGameStage++;
                }

				ans.ErrorCode = 0;
				ans.State = (int)this.State;
				ans.ItemIndex = msg.Index;
				// When the game moved to a new group, this holds that group's new hidden table,
				// not the table the pick was made in. ItemIndex still names the picked slot.
				ans.ResultItems = this.BonusGameTable;
				ans.BonusGameGroup = this.BonusGameGroup;
				ans.BonusGameStage = this.BonusGameStage;
				ans.BonusGameAccLoot = this.BonusGameAccLoot;
				ans.BonusGameAccMultiplier = this.BonusGameAccMultiplier;
				ans.BonusGameAccStrikes = this.BonusGameAccStrikes;
				ans.PlayerMoney = this.PlayerMoney;

				this.SendToClient(groupID, (uint)SlotMachineG0.SlotMachineG0Tag.SMG0T_BonusGameAns, ans);
			}
			else
			{
				GameNetwork.Send(groupID, tagID, msg);
			}
        }
    }
}
