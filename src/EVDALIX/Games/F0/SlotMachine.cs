/*
 * Runs a reel slot game on Unity. It takes bet and spin input, turns spin answers into result
 * grids, win ranks and free-spin sequences, and keeps the shown balance in step. Requests go out
 * through SendToGRC, which either forwards them over GameNetwork or, when the connector is not
 * connected, builds the answer locally and loops it back through SendToClient into OnRcvMsg as if
 * it came from the server. A normal round runs OnClickSpin, SendSpinAns, OnRcvSpinAns and then
 * Spin. ReadyToSpin afterwards either reopens input or pops the next queued free-spin matrix into
 * StartFreeSpin. State gates which of these steps may run, and the SlotInfo singleton holds the
 * shared bet table, line rules, result grid, ranks and free-spin queue.
 */
using UnityEngine;
using Thrift.Protocol;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.Room;
using EVDALIX.DataPool;
using EVDALIX.Tools;
using EVDALIX.Popup;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.ELTATEC.SlotMachineF0;
using SlotMachineF0 = EVDALIX.ELTATEC.SlotMachineF0;
using GameAdlTagID = EVDALIX.ELTATEC.Game.TAGID;

namespace EVDALIX.Games.F0
{
    /// <summary>
    /// Slot game controller layered on GameMain. It overrides the room, key and message hooks and
    /// keeps per-spin state either on itself or on SlotInfo.
    /// </summary>
    public class SlotMachine : GameMain
    {
        /// <summary>
        /// Handed to PopupBaseSystem in Awake while playing.
        /// </summary>
        [SerializeField]
        private GameObject dontTouchUGUI; //버튼 중복클릭 방지!
        [SerializeField]
        private PayTable payTable;
        [SerializeField]
        private SlotBottomUI slotBottomUI;
        [SerializeField]
        private Transform slotRoot;
        [SerializeField]
        private Transform maxbetNoticeContainer;
        [SerializeField]
        private GameObject intro;

        /// <summary>
        /// Seconds that OnSendToGRC waits before handling a request on the local answer path; it
        /// has no effect while connected.
        /// </summary>
        [SerializeField]
        private float networkDelay = 0.1f;

        /// <summary>
        /// Balance kept as text and read and written only through PlayerMoney, which parses it, so
        /// a non-numeric value reads as 0.
        /// </summary>
        [SerializeField]
        private string playerMoney = "100000000";

        [SerializeField]
        private Vector3 maxbetNoticePosition = Vector3.zero;

        /// <summary>
        /// StopTime and SpinSpeed swap in the free-spin values below while FreeSpinState is Spin or
        /// Result; the other stop times and speeds are passed through unchanged.
        /// </summary>
        [Header("[Spin Value]")]
        [Range(0.05f, 10f)]
        [SerializeField]
        private float stopTime = 3;

        [Range(0f, 10f)]
        [SerializeField]
        private float scatterStopTime = 2;

        [Range(0f, 10f)]
        [SerializeField]
        private float bonusStopTime = 2;

        [Range(0f, 10f)]
        [SerializeField]
        private float eventStopTime = 2;

        [Range(0f, 10f)]
        [SerializeField]
        private float freeSpinStopTime = 1.5f;

        [Range(0.05f, 5f)]
        [SerializeField]
        private float spinSpeed = 1.5f;

        [Range(0f, 5f)]
        [SerializeField]
        private float scatterSpeed = 1;

        [Range(0f, 5f)]
        [SerializeField]
        private float bonusSpeed = 1;

        [Range(0f, 5f)]
        [SerializeField]
        private float eventSpeed = 1;

        [Range(0f, 5f)]
        [SerializeField]
        private float freeSpinSpeed = 2;

        [Space(5f)]
        [SerializeField]
        private SlotTest slotTest;

        [SerializeField]
        private ReelMain reelMain;

        [SerializeField]
        private LineMadeMain lineMade;

        /// <summary>
        /// Grid size. ResultSymbols is indexed [row, reel] and spin matrices [reel][row]. The local
        /// spin, line scoring and respin scan loop over both values.
        /// </summary>
        [SerializeField]
        private int rowCount = 4;

        [SerializeField]
        private int reelCount = 5;

        /// <summary>
        /// Free spins left as shown in the bottom UI. It is seeded from FreeSpinCount at Start,
        /// decremented by each free Spin and incremented again when a respin is pending.
        /// </summary>
        private int freeSpinCount;

        // Game State

        public SlotMachineF0State State { get; set; }

        /// <summary>
        /// Set by OnClickStop and cleared at the start of each normal or free spin.
        /// </summary>
        public bool FastStop { get; set; }

        // Event
        public EventType EventType { get; set; }

        /// <summary>
        /// InitEventInfo resets the event fields to None and -1 before each spin answer is read,
        /// and ResultGameID then fills them.
        /// </summary>
        public int EventReelIndex { get; set; }

        public int EventRowIndex { get; set; }

        public int EventSymbol { get; set; }

        /// <summary>
        /// Number of FreeSpin groups received with the trigger; it is copied into freeSpinCount
        /// when the sequence starts.
        /// </summary>
        public int FreeSpinCount { get; set; }

        /// <summary>
        /// Multiplier applied to every free-spin line win, both in ResultRank and in
        /// FreeSpinReward.
        /// </summary>
        public int FreeSpinMultiple { get; set; }

        /// <summary>
        /// Sum of TotalWin times FreeSpinMultiple over the free spins played. It is cleared when a
        /// new sequence is triggered and shown at Result.
        /// </summary>
        public long FreeSpinReward { get; set; }

        public FreeSpinState FreeSpinState { get; set; }

        /// <summary>
        /// Sum of the line wins, times the multiplier, added by ResultRank; it is cleared only at
        /// the start of OnRcvSpinAns.
        /// </summary>
        public long RewardMoney { get; set; }

        public ReelMain ReelMain
        {
            get
            {
                return reelMain;
            }
        }

        /// <summary>
        /// True when the last free-spin matrix put an 8 at a position not yet in ResultRespin.
        /// StartFreeSpin then keeps the recorded positions instead of clearing them.
        /// </summary>
        public bool NextFreeRespin { get; set; }

        public SlotBottomUI SlotBottomUI
        {
            get
            {
                return slotBottomUI;
            }
        }

        public bool AutoSpin
        {
            get
            {
                return SlotBottomUI.AutoSpin;
            }
        }

        /// <summary>
        /// All bet, rule and result data used below lives on this singleton rather than on the
        /// machine itself.
        /// </summary>
        public SlotInfo SlotInfo
        {
            get
            {
                return SingletonMonoBehaviour<SlotInfo>.Instance;
            }
        }

        /// <summary>
        /// With the default values this is 1.5 during a free Spin or Result and 3 otherwise; Start
        /// and None use the normal value.
        /// </summary>
        public float StopTime
        {
            get
            {
                switch (FreeSpinState)
                {
                    case FreeSpinState.Spin:
                    case FreeSpinState.Result:
                        return freeSpinStopTime;
                }
                return stopTime;
            }
        }

        public float ScatterStopTime
        {
            get
            {
                return scatterStopTime;
            }
        }

        public float BonusStopTime
        {
            get
            {
                return bonusStopTime;
            }
        }

        public float EventStopTime
        {
            get
            {
                return eventStopTime;
            }
        }

        /// <summary>
        /// Same switch as StopTime: with defaults it is 2 during a free Spin or Result and 1.5
        /// otherwise.
        /// </summary>
        public float SpinSpeed
        {
            get
            {
                switch (FreeSpinState)
                {
                    case FreeSpinState.Spin:
                    case FreeSpinState.Result:
                        return freeSpinSpeed;
                }
                return spinSpeed;
            }
        }

        public float ScatterSpeed
        {
            get
            {
                return scatterSpeed;
            }
        }

        public float BonusSpeed
        {
            get
            {
                return bonusSpeed;
            }
        }

        public float EventSpeed
        {
            get
            {
                return eventSpeed;
            }
        }

        /// <summary>
        /// The local answer path is chosen whenever the KLPConnector is not connected, and this is
        /// checked at each use, so a dropped connection moves later requests onto local answers.
        /// </summary>
        public bool UseLocalServer
        {
            get
            {
                if (!Singleton<KLPConnector>.Instance.Connected)
                    return true;
                return false;
            }
        }

        public float NetworkDelay
        {
            get
            {
                return networkDelay;
            }
        }

        public int RowCount
        {
            get
            {
                return rowCount;
            }
        }

        public int ReelCount
        {
            get
            {
                return reelCount;
            }
        }

        /// <summary>
        /// Parses the stored text on every read, and TryParse leaves 0 when the text is not a valid
        /// long. On the local path it is the balance debited and credited by local spins; when
        /// connected it is set from the server's MoneyAfterSpin.
        /// </summary>
        public long PlayerMoney
        {
            get
            {
                long num = 0L;
                long.TryParse(playerMoney, out num);
                return num;
            }
            set
            {
                playerMoney = value.ToString();
            }
        }

#region Unity Messages

        protected override void Awake()
        {
            base.Awake();

            // On the local path the local balance starts from the account balance, so later local
            // spins debit and credit that amount.
            if (UseLocalServer)
            {
                PlayerMoney = Singleton<MyInfo>.Instance.Balance;
            }

            // Runtime-only setup, skipped when the component wakes in the editor outside play
            // mode.
            if (Application.isPlaying)
            {
                SingletonNetwork<GraphicSystem>.Instance.SetupFrameRate(true);
                SingletonNetwork<PopupBaseSystem>.Instance.DontTouchUGUI = dontTouchUGUI;

                // Reparents the inherited game menu under the slot root.
                gameMenu.transform.SetParent(slotRoot);

                CommonTools.SetActive(intro, true);
            }
        }

        protected override void Start()
        {
            base.Start();

            if (Application.isPlaying)
            {
                // Local path only. Sitting down a player with this user's GSN runs PlayerSitdown,
                // which sends the reset request whose answer fills SlotInfo's bet values.
                if (UseLocalServer)
                {
                    PlayerInfo pInfo = new PlayerInfo();

                    if (pInfo.GameUserInfo == null)
                    {
                        pInfo.GameUserInfo = new GameUserInfo();
                    }

                    pInfo.GameUserInfo.GSN = Singleton<MyInfo>.Instance.GSN;                  
                    PlayerSitdown(pInfo, false);
                }

                SetupUI();
                SetupPayTable();
            }
        }

#endregion

#region Setup

        private void SetupUI()
        {
            slotBottomUI.SetupUI(SlotInfo.BettingMoneyPerLine);
            CommonTools.SetActive(intro, true);
        }

        /// <summary>
        /// Gives the pay table one row of cell indices per line rule. Each row ends up as the
        /// rule's own index array, so the pay table reads the same arrays SlotInfo holds.
        /// </summary>
        private void SetupPayTable()
        {
            payTable.SetupUI();

            int[][] lineToIndex = new int[SlotInfo.LineRule.Length][];
            for (int i = 0; i < lineToIndex.Length; ++i)
            {
                lineToIndex[i] = new int[SlotInfo.LineRule[i].index.Length];
                lineToIndex[i] = SlotInfo.LineRule[i].index;
            }

            payTable.SetupLineRule(lineToIndex, RowCount, ReelCount);
        }

#endregion

#region Logic

        /// <summary>
        /// Clears the reels and line drawings; it is called on reset answers, on local reset
        /// requests and on room exit.
        /// </summary>
        private void Reset()
        {
            reelMain.Reset();
            lineMade.Reset();
        }

        /// <summary>
        /// Turns the bet and spin buttons on and hides stop, leaving the machine open for input
        /// after a reset or reconnect.
        /// </summary>
        private void Startup()
        {
            SetActiveButtons(true);
            SetActiveStopButton(false);
        }

        /// <summary>
        /// Escape first closes an open pay-table popup, and only with no popup does it request
        /// exit. Returning true in both cases marks the key as handled.
        /// </summary>
        public override bool OnKeyUpEscape()
        {
            if (payTable.ActionClosePopup != null)
            {
                payTable.ActionClosePopup();
                return true;
            }

            // 게임 종료
            ExitGame(EXIT_TYPE.RESERVE_EXIT);

            return true;
        }

        /// <summary>
        /// On top of the base checks, standing up is refused while a free-spin sequence is starting
        /// or running; Result and None allow it.
        /// </summary>
        public override bool IsEnablePlayerStandUp(long GSN)
        {
            if (!base.IsEnablePlayerStandUp(GSN))
                return false;

            if (FreeSpinState == FreeSpinState.Start || FreeSpinState == FreeSpinState.Spin)
                return false;

            return true;
        }

        /// <summary>
        /// -1 marks no event reel, row or symbol.
        /// </summary>
        private void InitEventInfo()
        {
            EventType = EventType.None;
            EventReelIndex = -1;
            EventRowIndex = -1;
            EventSymbol = -1;
        }

        public override void ShowPayTable()
        {
            if (payTable != null)
            {
                CommonTools.SetActive(payTable, true);
            }
        }

        /// <summary>
        /// x is the row and y the reel. The reel's Symbols array is read at row plus RowCount, so
        /// with 4 rows, row 1 maps to Symbols[5]. The method returns null when the reel or slot is
        /// out of range, which ActiveSymbol treats as a no-op.
        /// </summary>
        private GameObject GetReelSymbol(int x, int y)
        {
            if (y >= reelMain.ReelChild.Length)
                return null;

            ReelChild reel = reelMain.ReelChild[y];

            int slotX = x + RowCount;

            if (slotX >= reel.Symbols.Length)
                return null;

            return reel.Symbols[slotX].gameObject;
        }

        public GameObject GetReel(int index)
        {
            return reelMain.ReelChild[index].gameObject;
        }

        public void ActiveSymbol(bool active, int x, int y)
        {
            GameObject go = GetReelSymbol(x, y);
            if (go == null)
                return;

            CommonTools.SetActive(go, active);
        }

        public void SetBettingMoney(int totalBetMoney)
        {
            slotBottomUI.SetBettingMoney(totalBetMoney, SlotInfo.BettingMoneyPerLine);
        }

        /// <summary>
        /// Shows the win for the current phase and adjusts MyInfo.Balance. When connected, the
        /// balance is taken from PlayerMoney, which holds MoneyAfterSpin. On the local path the
        /// reward is added instead, because OnClickSpin already took the bet.
        /// </summary>
        public void SetWinMoney()
        {
            switch (FreeSpinState)
            {
                // Trigger spin: starts the shown free-spin counter and credits this spin's own win
                // to the balance in both connection modes.
                case FreeSpinState.Start:
                    {
                        freeSpinCount = FreeSpinCount;
                        slotBottomUI.SetFreeSpinCount(freeSpinCount);
                        slotBottomUI.SetFreeSpinMultiple(FreeSpinMultiple.ToString());
                        slotBottomUI.SetWinMoney(RewardMoney, true);
                        Singleton<MyInfo>.Instance.Balance += RewardMoney;
                    }
                    break;

                // A pending respin gives back the spin that Spin() just took off the counter. The
                // win shown is this matrix's TotalWin times the multiplier, and the balance is
                // left alone until Result.
                case FreeSpinState.Spin:
                    {
                        if (IsNextFreeRespin())
                            ++freeSpinCount;
                        slotBottomUI.SetFreeSpinMultiple(FreeSpinMultiple.ToString());
                        slotBottomUI.SetWinMoney(SlotInfo.NormSpin.TotalWin * FreeSpinMultiple, true);
                    }
                    break;

                // Last free spin: shows the accumulated FreeSpinReward. The balance changes only
                // when connected, where PlayerMoney already holds the server's figure.
                case FreeSpinState.Result:
                    {
                        slotBottomUI.SetFreeSpinMultiple(FreeSpinMultiple.ToString());
                        slotBottomUI.SetWinMoney(FreeSpinReward, false);
                        if (Singleton<KLPConnector>.Instance.Connected)
                        {
                            Singleton<MyInfo>.Instance.Balance = PlayerMoney;
                        }
                    }
                    break;

                // Normal spin. For example, a RewardMoney of 500 on the local path raises the
                // balance by 500 after OnClickSpin deducted the bet.
                default:
                    {
                        slotBottomUI.SetWinMoney(RewardMoney, true);
                        if (Singleton<KLPConnector>.Instance.Connected)
                        {
                            Singleton<MyInfo>.Instance.Balance = PlayerMoney;
                        }
                        else
                        {
                            Singleton<MyInfo>.Instance.Balance += RewardMoney;
                        }
                    }
                    break;
            }

            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, PlayerMoney.ToString());
        }

        /// <summary>
        /// Runs after a round's reels finish and does nothing while reels are still moving.
        /// Free-spin phases pull the next queued matrix. When the queue is empty the method waits a
        /// second and calls itself again, now with FreeSpinState None, so the call lands in the
        /// normal branch.
        /// </summary>
        public void ReadyToSpin()
        {
            if (reelMain.IsPlay())
                return;

            switch (FreeSpinState)
            {
                case FreeSpinState.Start:
                case FreeSpinState.Spin:
                case FreeSpinState.Result:
                    {
                        if (SetCurrentFreeSpinMatrix())
                        {
                            StartFreeSpin();

                            SetActiveStopButton(false);
                        }
                        else
                        {
                            // Queue exhausted. SetCurrentFreeSpinMatrix has already set
                            // FreeSpinState to None, so the delayed call below takes the default
                            // branch and reopens input.
                            State = SlotMachineF0State.SMF0S_Reset;

                            lineMade.ResetFreeSpinWild();
                            reelMain.SetResultSymbols();

                            StartCoroutine(DelayToSpin(1f));
                        }
                    }
                    break;

                default:
                    {
                        // Back to Reset so that OnClickSpin accepts the next spin; auto-spin
                        // chains straight into it.
                        State = SlotMachineF0State.SMF0S_Reset;

                        SetActiveButtons(true);
                        SetActiveStopButton(false);

                        if (AutoSpin)
                            OnClickSpin();
                    }
                    break;
            }

            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }

        private IEnumerator DelayToSpin(float delay)
        {
            yield return new WaitForSeconds(delay);
            ReadyToSpin();
            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }

        /// <summary>
        /// Free spins count down here before the reels start. The trigger spin (Start) and normal
        /// spins leave the counter alone.
        /// </summary>
        public void Spin()
        {
            switch (FreeSpinState)
            {
                case FreeSpinState.Spin:
                case FreeSpinState.Result:
                    {
                        --freeSpinCount;
                        slotBottomUI.SetFreeSpinCount(freeSpinCount);
                    }
                    break;
            }

            reelMain.StartSpin();

            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }

        public void SetActiveButtons(bool active)
        {
            slotBottomUI.ActiveButtons(active);
        }

        public void SetActiveStopButton(bool active)
        {
            slotBottomUI.ActiveStopButton(active);
        }

        /// <summary>
        /// Plays one queued free-spin matrix with no server round trip. The matrix becomes
        /// NormSpin, is copied into ResultSymbols, is ranked with the multiplier, is scanned for 8s
        /// and is added to FreeSpinReward, all before the reels start.
        /// </summary>
        private void StartFreeSpin()
        {
            // Respin positions and wild overlays carry over only while a respin is pending;
            // otherwise this matrix starts from a clean set.
            if (!NextFreeRespin)
            {
                SlotInfo.ResultRespin.Clear();
                lineMade.ResetFreeSpinWild();
            }

            SlotInfo.ResultRank.Clear();

            State = SlotMachineF0State.SMF0S_Spin;

            SlotInfo.NormSpin = SlotInfo.CurrentFreeSpinMatrix;
            int[,] result = SlotInfo.ResultSymbols;

            CopyResultSymbol(SlotInfo.NormSpin.Matrix, ref result);
            ResultRank(SlotInfo.NormSpin.LineWins, FreeSpinMultiple);
            // Must follow CopyResultSymbol because it scans ResultSymbols; it decides
            // NextFreeRespin for the next call.
            ResultFreeRespin(result);

            // With a TotalWin of 300 and a multiplier of 2, FreeSpinReward grows by 600.
            FreeSpinReward += SlotInfo.NormSpin.TotalWin * FreeSpinMultiple;

            FastStop = false;
            lineMade.Reset();

            Spin();

            SpinLog();

            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }

#endregion

#region OnClick

        /// <summary>
        /// Jumps to the highest bet in the table and shows the max-bet notice, which also clears
        /// the shown win.
        /// </summary>
        public void OnClickMaxBetting()
        {
            SlotInfo.CurrentBettingIndex = SlotInfo.BettingMoney.Length - 1;
            ShowMaxbetNotice(true);
        }

        private void ShowMaxbetNotice(bool show)
        {
            if (show)
            {
                var o = GameMaxbetNotice.Show(this.maxbetNoticePosition, this.maxbetNoticeContainer);

                slotBottomUI.SetWinMoney(0);
            }
            else
            {
                GameMaxbetNotice.Hide();
            }
        }

        /// <summary>
        /// Steps the bet index down, never below 0, and clears the shown win on each actual change;
        /// at index 0 the click does nothing.
        /// </summary>
        public void OnClickDecreaseBetting()
        {
            if (SlotInfo.CurrentBettingIndex > 0)
            {
                --SlotInfo.CurrentBettingIndex;
                slotBottomUI.SetWinMoney(0);
            }
        }

        /// <summary>
        /// Steps the index up, never past the last table entry; with four bet values, for example,
        /// index 3 is the ceiling.
        /// </summary>
        public void OnClickIncreaseBetting()
        {
            if (SlotInfo.CurrentBettingIndex < SlotInfo.BettingMoney.Length - 1)
            {
                ++SlotInfo.CurrentBettingIndex;
                slotBottomUI.SetWinMoney(0);
            }
        }

        public void OnClickAutoSpin()
        {
            slotBottomUI.SetAutoSpin();
        }

        /// <summary>
        /// Passes the stop handler and whether reels are still moving, so the UI can also stop a
        /// spin that is in progress.
        /// </summary>
        public void OnClickStopAuto()
        {
            slotBottomUI.SetStopAuto(OnClickStop, ReelMain.IsPlay());
        }

        /// <summary>
        /// Entry point of a normal spin. It checks funds and requires Reset or Betting, then locks
        /// the buttons, sends the spin request and deducts the total bet from the shown balance.
        /// </summary>
        public void OnClickSpin()
        {
            if (NotEnoughMoney(SlotInfo.TotalBettingMoney))
            {
                SingletonNetwork<LocalModeLogSystem>.Instance.NotEnoughMoney(GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.GetRoomID()));
                return;
            }

            // SendSpinAns below moves State to SpinWait, so repeated clicks are rejected here
            // until the answer resets or advances the state.
            if (State != SlotMachineF0State.SMF0S_Reset && State != SlotMachineF0State.SMF0S_Betting)
            {
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Invalid state : " + State);
                return;
            }

            FastStop = false;
            SetActiveButtons(false);
            SetActiveStopButton(false);

            lineMade.Reset();
            slotBottomUI.SetLineInfo(SlotInfo.BettingMoneyPerLine);

            SpinLog();
            ShowMaxbetNotice(false);
            SendSpinAns();

            // The bet is taken here rather than when the answer arrives; OnRcvSpinAns gives it
            // back when the answer carries an error code.
            Singleton<MyInfo>.Instance.Balance -= SlotInfo.TotalBettingMoney;

            SingletonNetwork<LocalModeLogSystem>.Instance.Spin(GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.GetRoomID()), SlotInfo.CurrentBettingIndex, SlotInfo.BettingMoney.Length);

            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }

        /// <summary>
        /// Fast stop is allowed only while State is Spin, that is, after the spin answer has been
        /// applied.
        /// </summary>
        public void OnClickStop()
        {
            if (State != SlotMachineF0State.SMF0S_Spin)
            {
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > CAN NOT stop the spin - Invalid state");
                return;
            }

            FastStop = true;

            reelMain.FastStopSpin();
            SetActiveStopButton(false);

            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }

#endregion

#region Network

        /// <summary>
        /// Serializes a message into memory, rewinds the stream and feeds it to OnRcvMsg, so local
        /// answers take the same parse path as network ones. Without the rewind, Load would start
        /// reading at the end of the stream.
        /// </summary>
        public void SendToClient(GameAdlGroupID groupID, uint tagID, TBase msg)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                GameNetwork.Store(msg, stream);
                stream.Position = 0;
                OnRcvMsg(groupID, tagID, stream);
            }
        }

        /// <summary>
        /// Runs the request as a coroutine so that the local path can be delayed by NetworkDelay.
        /// </summary>
        public void SendToGRC(GameAdlGroupID groupID, SlotMachineF0.TAGID tagID, params long[] value)
        {
            StartCoroutine(OnSendToGRC(groupID, tagID, value));
        }

        /// <summary>
        /// When connected there is no yield before the dispatch, so StartCoroutine runs the send at
        /// once; on the local path the handler runs after NetworkDelay seconds. Tags other than
        /// reset, betting and spin are ignored, and so are other groups.
        /// </summary>
        protected IEnumerator OnSendToGRC(GameAdlGroupID groupID, SlotMachineF0.TAGID tagID, params long[] value)
        {
            if (UseLocalServer)
            {
                yield return new WaitForSeconds(NetworkDelay);
            }

            if (groupID == GameAdlGroupID.GAGID_SlotMachineF0)
            {
                switch (tagID)
                {
                    case SlotMachineF0.TAGID._ResetReq_Tag:
                        OnRcvResetReq(groupID, tagID, value);
                        break;

                    case SlotMachineF0.TAGID._BettingNtf_Tag:
                        OnRcvBettingNtf(groupID, tagID, value);
                        break;

                    case SlotMachineF0.TAGID._SpinReq_Tag:
                        OnRcvSpinReq(groupID, tagID, value);
                        break;
                }
            }
        }

        /// <summary>
        /// The local path builds a ResetAns with error code 0 from the local balance and SlotInfo's
        /// bet settings, then loops it back. The network path sends the reset request plus a
        /// ReadyToStart to the game group.
        /// </summary>
        protected void OnRcvResetReq(GameAdlGroupID groupID, SlotMachineF0.TAGID tagID, params long[] value)
        {
            if (UseLocalServer)
            {
                Reset();

                SlotMachineF0_ResetAns msg = new SlotMachineF0_ResetAns();
                msg.ErrorCode = 0;
                msg.Money = PlayerMoney;
                msg.BetMoneyPerLine = SlotInfo.BettingMoneyPerLine;
                msg.BetLineCount = SlotInfo.BettingLineCount;
                msg.MaxBetLineCount = SlotInfo.MaxBettingLineCount;
                msg.BetMoneyTable = new List<int>();

                for (int i = 0; i < SlotInfo.BettingMoney.Length; ++i)
                {
                    msg.BetMoneyTable.Add(SlotInfo.BettingMoney[i]);
                }

                SendToClient(groupID, (uint)SlotMachineF0.TAGID._ResetAns_Tag, msg);
            }
            else
            {
                bool a = GameNetwork.Send(groupID, (uint)tagID);
                bool b = GameNetwork.Send(GameAdlGroupID.GAGID_Game, (uint)GameAdlTagID._ReadyToStart_Tag, 0);
            }
        }

        protected void OnRcvBettingNtf(GameAdlGroupID groupID, SlotMachineF0.TAGID tagID, params long[] value)
        {
            // value carries the per-line bet and then the line count; SendBettingNtf passes
            // exactly these two.
            int betmoney = (int)value[0];
            int betline = (int)value[1];

            if (UseLocalServer)
            {
                // Local check: 100 per line on 20 lines is 2000, which is rejected when 0 or
                // below, or above the local balance. A rejected bet leaves SlotInfo's previous bet
                // in place.
                long TotBetMoney = betmoney * betline;
                if (TotBetMoney <= 0 || PlayerMoney < TotBetMoney)
                {
                    Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > NOT enough money");
                    return;
                }

                SlotInfo.BettingMoneyPerLine = betmoney;
                SlotInfo.BettingLineCount = betline;
            }
            else
            {
                bool a = GameNetwork.Send(groupID, (uint)tagID, betmoney, betline);
            }
        }

        /// <summary>
        /// Scores each line rule against a reel-major matrix and credits PlayerMoney with every
        /// win. A run starts at reel 0 and extends while the next symbol equals the run symbol or
        /// is 8. A leading 8 adopts the next symbol, and a run symbol of 9 or 10 zeroes the run.
        /// The payout is the PayTable entry for the run length times the line bet.
        /// </summary>
        private List<SlotMachineF0_LineWin> LocalResultLineWin(List<List<int>> matrix)
        {
            List<SlotMachineF0_LineWin> lineWins = new List<SlotMachineF0_LineWin>();

            for (int line = 0; line < SlotInfo.LineRule.Length; ++line)
            {
                int[] index = SlotInfo.LineRule[line].index;

                int symbol = matrix[0][index[0]];

                int i;
                for (i = 1; i < ReelCount; ++i)
                {
                    int nextSymbol = matrix[i][index[i]];

                    if (symbol == 8)
                        symbol = nextSymbol;

                    if (symbol == 9)
                    {
                        i = 0;
                        break;
                    }

                    if (symbol == 10)
                    {
                        i = 0;
                        break;
                    }

                    if (symbol == nextSymbol || nextSymbol == 8)
                        continue;

                    break;
                }

                // i is the run length. For example, symbols 3, 3, 8, 5, 3 along a line break at i
                // = 3, so the line pays PayTable[3].index[2] times the line bet. Runs shorter than
                // 3 pay nothing, and a full run leaves i equal to ReelCount.
                if (i >= 3)
                {
                    SlotMachineF0_LineWin info = new SlotMachineF0_LineWin();
                    info.LineWin = SlotInfo.PayTable[symbol].index[i - 1] * SlotInfo.BettingMoneyPerLine;
                    info.PayLine = line;

                    PlayerMoney += info.LineWin;
                    lineWins.Add(info);
                }
            }

            return lineWins;
        }

        /// <summary>
        /// The local path stands in for the server spin. It charges the bet to the local balance
        /// and fills a reel-major matrix with random symbols. It may then overlay one of two
        /// events, decided by slotTest percentages, and scores the lines, which credits the
        /// balance. The answer returns the resulting MoneyAfterSpin.
        /// </summary>
        protected void OnRcvSpinReq(GameAdlGroupID groupID, SlotMachineF0.TAGID tagID, params long[] value)
        {
            if (UseLocalServer)
            {
                SlotMachineF0_SpinAns msg = new SlotMachineF0_SpinAns();

                this.PlayerMoney -= SlotInfo.TotalBettingMoney;
                msg.GameID = 0;
                msg.NormSpin = new SlotMachineF0_MatrixLineWins();
                msg.GirlTouchAt = -1;
                msg.BonusLongWildAt = new List<int>();
                msg.BonusBigSymbol = -1;
                msg.BonusBigSymbolAt = new List<int>();

                List<List<int>> matrix = new List<List<int>>();
                msg.NormSpin.Matrix = matrix;

                // Matrix is reel-major, matrix[reel][row], the shape CopyResultSymbol expects.
                for (int reel = 0; reel < ReelCount; ++reel)
                {
                    List<int> rowList = new List<int>();
                    for (int row = 0; row < RowCount; ++row)
                        rowList.Add(SlotInfo.GetSymbolRandom(8));
                    matrix.Add(rowList);
                }

                // Two rolls: EventPercent decides whether an event is tried and
                // EventSuccessPercent whether it happens. Values of 20 and 50 give roughly one
                // event in ten spins.
                float percent = Random.Range(0f, 100f);
                if (percent <= slotTest.EventPercent)
                {
                    percent = Random.Range(0f, 100f);
                    if (percent <= slotTest.EventSuccessPercent)
                    {
                        // Random.Range with ints excludes the upper bound, so GameID is 1 or 2.
                        msg.GameID = 1 + Random.Range(0, 2);

                        // ID 1 turns one random reel entirely into 8 and records that reel.
                        if (msg.GameID == 1)
                        {
                            msg.GirlTouchAt = Random.Range(0, ReelCount);
                            msg.BonusLongWildAt.Add(msg.GirlTouchAt);
                            for (int row = 0; row < RowCount; ++row)
                                matrix[msg.GirlTouchAt][row] = 8;
                        }
                        else if (msg.GameID == 2)
                        {
                            // ID 2 uses GirlTouchAt 2 or 3 and fills reels 2 to 4 with one symbol
                            // from 0 to 3, recording those reels.
                            msg.GirlTouchAt = 2 + Random.Range(0, 2);

                            for (int i = 2; i < 5; ++i)
                            {
                                msg.BonusBigSymbolAt.Add(i);
                            }

                            msg.BonusBigSymbol = Random.Range(0, 4);

                            for (int i = 2; i < 5; ++i)
                            {
                                for (int row = 0; row < RowCount; ++row)
                                    matrix[i][row] = msg.BonusBigSymbol;
                            }
                        }
                    }
                }

                // Scored after the event overlay, so the event symbols count toward the wins and
                // MoneyAfterSpin includes them.
                msg.NormSpin.LineWins = LocalResultLineWin(matrix);
                msg.MoneyAfterSpin = PlayerMoney;

                SendToClient(groupID, (uint)SlotMachineF0.TAGID._SpinAns_Tag, msg);
            }
            else
            {
                bool a = GameNetwork.Send(groupID, (uint)tagID);
            }
        }

        /// <summary>
        /// Picks an index from a list of probabilities by subtracting each entry from one roll.
        /// With c = {0.5, 0.3}, a roll of 0.6 passes 0.5, leaves 0.1 and returns 1. A roll beyond
        /// the sum falls back to GID_NORM_SPIN.
        /// </summary>
        private SlotMachineF0_GameID SelectProb(float[] c)
        {
            float p = Random.Range(0f, 1f);
            for (int i = 0; i < c.Length; ++i)
            {
                if (p < c[i])
                    return (SlotMachineF0_GameID)i;

                p -= c[i];
            }

            return SlotMachineF0_GameID.GID_NORM_SPIN;
        }

        /// <summary>
        /// Bets may change only in Reset or Betting, and never while auto-spin is on.
        /// </summary>
        private bool IsEnableChangeBet
        {
            get
            {
                if (State != SlotMachineF0State.SMF0S_Reset && State != SlotMachineF0State.SMF0S_Betting)
                    return false;

                if (AutoSpin)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Finds the first scatter-ranked entry among this spin's ranks; rankInfo is set to that
        /// entry, or to null when there is none.
        /// </summary>
        public bool IsMadeScatter(ref RankInfo rankInfo)
        {
            List<RankInfo> result = SlotInfo.ResultRank;
            rankInfo = result.Find(info => info.rank == Rank.Scatter);
            return rankInfo != null;
        }

        /// <summary>
        /// Counts how many of the first reelCount reels hold at least one 9. The break stops a reel
        /// from counting twice, so a reel with two 9s adds 1.
        /// </summary>
        public int ScatterCount(int reelCount)
        {
            int result = 0;
            for (int reel = 0; reel < reelCount; ++reel)
            {
                for (int row = 0; row < RowCount; ++row)
                {
                    if (SlotInfo.ResultSymbols[row, reel] == 9)
                    {
                        ++result;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same per-reel count as ScatterCount, for symbol 10.
        /// </summary>
        public int BonusCount(int reelCount)
        {
            int result = 0;
            for (int reel = 0; reel < reelCount; ++reel)
            {
                for (int row = 0; row < RowCount; ++row)
                {
                    if (SlotInfo.ResultSymbols[row, reel] == 10)
                    {
                        ++result;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Copies the server's bet table and points CurrentBettingIndex at the entry equal to the
        /// current line bet; table {100, 200, 500} with 200 gives index 1. With no match the index
        /// keeps its previous value, and with duplicates the last match wins.
        /// </summary>
        public void CopyBettingMoneyInfo(List<int> table, int betMoneyPerLine)
        {
            int count = table.Count;
            int[] arr = new int[count];
            for (int i = 0; i < count; ++i)
            {
                arr[i] = table[i];

                if (betMoneyPerLine == table[i])
                    SlotInfo.CurrentBettingIndex = i;
            }
            SlotInfo.BettingMoney = arr;
        }

        /// <summary>
        /// Turns event cell numbers into positions. For BigWild only table[1] is used, as Y with X
        /// = -1, so the local list {2, 3, 4} yields Y = 3. Other events split each number into i /
        /// reelCount and i % reelCount, so 7 with 5 reels gives X = 1, Y = 2.
        /// </summary>
        public void CopyExtraSymbolList(List<int> table, ref List<SymbolPosition> list)
        {
            list.Clear();
            if (EventType == EventType.BigWild)
            {
                if (table.Count > 1)
                {
                    SymbolPosition p = new SymbolPosition();
                    p.X = -1;
                    p.Y = table[1];
                    list.Add(p);
                }
            }
            else
            {
                foreach (int i in table)
                {
                    SymbolPosition p = new SymbolPosition();
                    p.X = i / reelCount;
                    p.Y = i % reelCount;
                    list.Add(p);
                }
            }
        }

        /// <summary>
        /// Transposes the reel-major matrix into the [row, reel] array in place, so matrix[2][1]
        /// lands in list[1, 2]. The target must already be at least that large.
        /// </summary>
        protected void CopyResultSymbol(List<List<int>> matrix, ref int[,] list)
        {
            for (int reel = 0; reel < matrix.Count; ++reel)
            {
                for (int row = 0; row < matrix[reel].Count; ++row)
                    list[row, reel] = matrix[reel][row];
            }
        }

        /// <summary>
        /// Adds each line win times the multiplier to RewardMoney and records a RankInfo holding
        /// the line, its win and the run along that line.
        /// </summary>
        protected void ResultRank(List<SlotMachineF0_LineWin> lineWins, int freeSpinMultiple = 1)
        {
            for (int i = 0; i < lineWins.Count; ++i)
            {
                RewardMoney += lineWins[i].LineWin * freeSpinMultiple;

                // 당첨 정보
                RankInfo info = new RankInfo();

                info.line = lineWins[i].PayLine;
                info.lineWin = lineWins[i].LineWin;
                LineRule lineRule = SlotInfo.LineRule[info.line];
                info.count = 0;

                if (info.symbol == 9)
                {
                    // SCATTER
                    info.rank = Rank.Scatter;
                    info.symbol = 9;

                    for (int reel = 0; reel < reelCount; ++reel)
                    {
                        if (lineRule.index[reel] == 9)
                            ++info.count;
                    }
                }
                else
                {
                    // NORMAL
                    info.rank = Rank.Line;
                    // The run symbol starts as 8, so the first reel sets it. A line reading 8, 4,
                    // 4, 2 takes symbol 4 at reel 1 and stops at reel 3 with a count of 3.
                    info.symbol = 8;

                    for (int reel = 0; reel < reelCount; ++reel)
                    {
                        int index = lineRule.index[reel];

                        int symbol = SlotInfo.NormSpin.Matrix[reel][index];

                        if (info.symbol == 8)
                        {
                            info.symbol = symbol;
                            ++info.count;
                        }
                        else if (info.symbol == symbol || symbol == 8)
                        {
                            ++info.count;
                        }
                        else
                            break;
                    }
                }

                SlotInfo.ResultRank.Add(info);
            }
        }

        /// <summary>
        /// Pops the first matrix of the first FreeSpin group that still has one into
        /// CurrentFreeSpinMatrix, and drops a group once its matrices are used up. When no matrix
        /// is found, the sequence is over: FreeSpinState becomes None and the method returns false.
        /// Otherwise the state becomes Result when no groups remain and Spin when more do.
        /// </summary>
        public bool SetCurrentFreeSpinMatrix()
        {
            SlotMachineF0_MatrixLineWins result = null;
            for (int i = 0; i < SlotInfo.FreeSpins.Count; ++i)
            {
                SlotMachineF0_FreeSpin info = SlotInfo.FreeSpins[i];
                for (int j = 0; j < info.MatrixLineWins.Count; ++j)
                {
                    result = info.MatrixLineWins[j];
                    info.MatrixLineWins.Remove(result);
                    break;
                }

                if (info.MatrixLineWins.Count == 0)
                    SlotInfo.FreeSpins.Remove(info);

                if (result != null)
                    break;
            }

            SlotInfo.CurrentFreeSpinMatrix = result;

            if (result == null)
            {
                FreeSpinState = FreeSpinState.None;
                return false;
            }
            
            if (SlotInfo.FreeSpins.Count == 0)
                FreeSpinState = FreeSpinState.Result;
            else
                FreeSpinState = FreeSpinState.Spin;

            return true;
        }

        public bool IsNextFreeRespin()
        {
            return NextFreeRespin;
        }

        /// <summary>
        /// Marks every 8 in the copied result as a respin position; NextFreeRespin ends up true
        /// only if at least one of those positions was new.
        /// </summary>
        protected void ResultFreeRespin(int[,] result)
        {
            NextFreeRespin = false;
            for (int reel = 0; reel < ReelCount; ++reel)
            {
                for (int row = 0; row < RowCount; ++row)
                {
                    if (result[row, reel] != 8)
                        continue;

                    SetFreeRespin(row, reel);
                }
            }
        }

        /// <summary>
        /// Positions already in ResultRespin are skipped, so an 8 that stays in place does not
        /// trigger another respin.
        /// </summary>
        protected void SetFreeRespin(int row, int reel)
        {
            SymbolPosition p = new SymbolPosition();
            p.X = row;
            p.Y = reel;

            if (SlotInfo.FindRespin(p))
                return;

            SlotInfo.ResultRespin.Add(p);
            NextFreeRespin = true;
        }

        /// <summary>
        /// Turns the spin answer's GameID into event fields or a free-spin setup; IDs not listed
        /// leave only the reset values.
        /// </summary>
        public void ResultGameID(SlotMachineF0_SpinAns msg)
        {
            InitEventInfo();

            int gameID = msg.GameID;
            switch ((SlotMachineF0_GameID)gameID)
            {
                // Normal spins still record GirlTouchAt as the event reel.
                case SlotMachineF0_GameID.GID_NORM_SPIN:
                    EventReelIndex = msg.GirlTouchAt;
                    break;

                case SlotMachineF0_GameID.GID_BONUS_LONG_WILDS:
                    // EventType is set before CopyExtraSymbolList because that method picks its
                    // layout from it.
                    EventType = EventType.LongWild;
                    EventReelIndex = msg.GirlTouchAt;
                    EventRowIndex = Random.Range(0, RowCount);
                    List<SymbolPosition> resultBonus1 = SlotInfo.ResultBonus;
                    CopyExtraSymbolList(msg.BonusLongWildAt, ref resultBonus1);
                    break;

                case SlotMachineF0_GameID.GID_BONUS_BIG_SYMBOL:
                    EventType = EventType.BigWild;
                    EventReelIndex = msg.GirlTouchAt;
                    EventRowIndex = Random.Range(0, RowCount);
                    EventSymbol = msg.BonusBigSymbol;
                    List<SymbolPosition> resultBonus2 = SlotInfo.ResultBonus;
                    CopyExtraSymbolList(msg.BonusBigSymbolAt, ref resultBonus2);
                    break;

                // Free-spin trigger: stores the queued groups and the multiplier, clears old
                // respins and the reward, and sets Start so ReadyToSpin begins pulling matrices
                // once this spin's reels stop.
                case SlotMachineF0_GameID.GID_FREE_SPIN_3:
                case SlotMachineF0_GameID.GID_FREE_SPIN_4:
                case SlotMachineF0_GameID.GID_FREE_SPIN_5:
                    {
                        SlotInfo.ResultRespin.Clear();
                        SlotInfo.FreeSpins = msg.FreeSpins;
                        FreeSpinMultiple = msg.FreeSpinMultiplier;
                        FreeSpinCount = SlotInfo.FreeSpins.Count;
                        FreeSpinReward = 0L;
                        FreeSpinState = FreeSpinState.Start;
                    }
                    break;
            }
        }

        public override bool IsEnableLocalMode()
        {
            return localGameMode;
        }

        public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited)
        {
            base.OnJoinRoom(emptySeat, isReconnect, false);

            // A reconnect waits in Wait until reconnect info or a reset answer moves it to Reset.
            if (isReconnect)
            {
                State = SlotMachineF0State.SMF0S_Wait;
            }
        }

        public override void PlayerSitdown(PlayerInfo playerInfo, bool isOnJoin)
        {
            base.PlayerSitdown(playerInfo, isOnJoin);

            // A sit-down outside room join enters Wait and requests a reset, whose answer loads
            // the bet settings and opens input.
            if (!isOnJoin)
            {
                State = SlotMachineF0State.SMF0S_Wait;
                SendToGRC(GameAdlGroupID.GAGID_SlotMachineF0, SlotMachineF0.TAGID._ResetReq_Tag);
            }
        }

        // 게임 퇴장
        public override void OnExitRoom(long GSN)
        {
            // Reels are cleared before the base class handles the exit.
            Reset();
            base.OnExitRoom(GSN);
        }

        public override void OnRcvMsg(GameAdlGroupID groupID, uint tagID, System.IO.MemoryStream stream)
        {
            // Only ResetAns and SpinAns are handled for this game's group; other tags in the group
            // are logged and dropped, and other groups go to the base class.
            if (groupID == GameAdlGroupID.GAGID_SlotMachineF0)
            {
                Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > SlotMachineF0ADL.TAGID." + (SlotMachineF0.TAGID)tagID);
                switch (tagID)
                {
                    case (uint)SlotMachineF0.TAGID._ResetAns_Tag:
                        OnRcvResetAns(stream);
                        break;
                    case (uint)SlotMachineF0.TAGID._SpinAns_Tag:
                        OnRcvSpinAns(stream);
                        break;
                }
            }
            else
            {
                base.OnRcvMsg(groupID, tagID, stream);
            }
        }

        /// <summary>
        /// Reconnect info is not parsed; the machine returns to Reset with input open.
        /// </summary>
        protected void OnRcvReconnectGameInfo(System.IO.MemoryStream stream)
        {
            State = SlotMachineF0State.SMF0S_Reset;
            Startup();
        }

        //NW[Reset]
        protected void OnRcvResetAns(System.IO.MemoryStream stream)
        {
            // A nonzero error code leaves State at Wait and SlotInfo unchanged. Otherwise the
            // server's money, line bet, line counts and bet table replace the local values and
            // input reopens.
            SlotMachineF0_ResetAns msg = new SlotMachineF0_ResetAns();
            bool success = GameNetwork.Load(msg, stream);

            if (msg.ErrorCode != 0)
            {
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + msg.ErrorCode);
                return;
            }

            State = SlotMachineF0State.SMF0S_Reset;
            Singleton<MyInfo>.Instance.Balance = msg.Money;
            SlotInfo.BettingMoneyPerLine = msg.BetMoneyPerLine;
            SlotInfo.BettingLineCount = msg.BetLineCount;
            SlotInfo.MaxBettingLineCount = msg.MaxBetLineCount;

            CopyBettingMoneyInfo(msg.BetMoneyTable, msg.BetMoneyPerLine);
            Reset();
            Startup();
        }

        /// <summary>
        /// Enters Betting before sending, so OnClickSpin still accepts a spin; on the local path
        /// the bet is checked and stored after NetworkDelay.
        /// </summary>
        public void SendBettingNtf()
        {
            if (!IsEnableChangeBet)
            {
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            State = SlotMachineF0State.SMF0S_Betting;

            SendToGRC(GameAdlGroupID.GAGID_SlotMachineF0, SlotMachineF0.TAGID._BettingNtf_Tag,
                SlotInfo.BettingMoneyPerLine,
                SlotInfo.BettingLineCount);

        }

        public void SendSpinAns()
        {
            // SpinWait blocks both new spins and bet changes until the answer arrives.
            State = SlotMachineF0State.SMF0S_SpinWait;
            SendToGRC(GameAdlGroupID.GAGID_SlotMachineF0, SlotMachineF0.TAGID._SpinReq_Tag);
        }

        //NW[Spin]
        protected void OnRcvSpinAns(System.IO.MemoryStream stream)
        {
            // Per-spin results are cleared before the answer is parsed. State moves to Spin so
            // that OnClickStop is allowed, and FreeSpinState returns to None until ResultGameID
            // sees a trigger.
            RewardMoney = 0L;
            SlotInfo.ResultRank.Clear();
            SlotMachineF0_SpinAns msg = new SlotMachineF0_SpinAns();
            bool success = GameNetwork.Load(msg, stream);

            State = SlotMachineF0State.SMF0S_Spin;
            FreeSpinState = FreeSpinState.None;

            // Error: back to Reset, refund the bet OnClickSpin deducted and reopen the buttons.
            if (msg.ErrorCode != 0)
            {
                State = SlotMachineF0State.SMF0S_Reset;
                Singleton<MyInfo>.Instance.Balance += SlotInfo.TotalBettingMoney;
                SetActiveButtons(true);
                SetActiveStopButton(false);
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + msg.ErrorCode);
                return;
            }

            // NormSpin must be set before ResultRank, which reads its matrix along each pay line.
            SlotInfo.NormSpin = msg.NormSpin;
            PlayerMoney = msg.MoneyAfterSpin;
            int[,] result = SlotInfo.ResultSymbols;

            CopyResultSymbol(SlotInfo.NormSpin.Matrix, ref result);
            ResultRank(msg.NormSpin.LineWins);
            ResultGameID(msg);
            SlotInfo.WinLevel = msg.WinLevel;

            // FreeSpinState is None or Start here, so Spin does not touch the free-spin counter.
            Spin();

            slotTest.SetTestEvent(0);

            Log("-[Spin Result]-----------------------------------------------------------");

            string str = string.Empty;
            // Logs the matrix one row per line, taking the row count from reel 0.
            for (int row = 0, last = msg.NormSpin.Matrix[0].Count; row < last; ++row)
            {
                str = string.Format("-[Spin Result] ");
                for (int reel = 0; reel < msg.NormSpin.Matrix.Count; ++reel)
                {
                    str += string.Format("{0}, ", msg.NormSpin.Matrix[reel][row]);
                }
                Log(str);
            }

            str = string.Format("-[Spin Result] PayLines({0}) : ", msg.NormSpin.LineWins.Count);
            for (int i = 0; i < msg.NormSpin.LineWins.Count; ++i)
            {
                str += string.Format("{0}, ", msg.NormSpin.LineWins[i].PayLine);
            }
            Log(str);

            str = string.Format("-[Spin Result] LineWins({0}) : ", msg.NormSpin.LineWins.Count);
            for (int i = 0; i < msg.NormSpin.LineWins.Count; ++i)
            {
                str += string.Format("{0}, ", msg.NormSpin.LineWins[i].LineWin);
            }
            Log(str);
        }
#endregion

    }
}
