/*
 * Runs one slot machine game in a room. It takes the player's bet and spin presses and exchanges
 * reset, betting and spin messages with the game server, or answers them itself when not
 * connected, then turns each spin answer into reel motion, win display, free-spin sequencing and
 * balance updates. Requests go through SendToGRC, which dispatches to OnRcvResetReq,
 * OnRcvBettingNtf or OnRcvSpinReq. Offline, these build the answer message and pass it through
 * SendToClient into OnRcvMsg, the same entry that server answers use. OnRcvSpinAns copies the
 * result into SlotInfo.ResultSymbols and ResultRank, records any free spins and starts the reels,
 * and ReadyToSpin then plays the next queued free spin or returns to SMH0S_Reset. State gates
 * which presses and requests are accepted, and FreeSpinState picks spin timing, win settlement and
 * stand-up permission.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using EVDALIX.Popup;
using EVDALIX.Tools;
using EventType = EVDALIX.Games.F0.EventType; // H0 is a fork of F0 and shares its event kinds

namespace EVDALIX.Games.H0
{
    /// <summary>
    /// Result data is shared through the SlotInfo singleton and the shown balance through
    /// MyInfo.Instance. PlayerMoney is a separate serialized copy that the local server debits and
    /// credits, and that connected answers overwrite with MoneyAfterSpin.
    /// </summary>
    public class SlotMachine : GameMain
    {
        /// <summary>
        /// Handed to PopupBaseSystem in Awake during play.
        /// </summary>
        [SerializeField]
        private GameObject dontTouchUGUI = null;

        [SerializeField]
        private PayTable payTable = null;
        [SerializeField]
        private SlotBottomUI slotBottomUI = null;
        [SerializeField]
        private Transform slotRoot = null;

        [SerializeField]
        private Transform maxbetNoticeContainer = null;
        [SerializeField]
        private GameObject intro = null;

        /// <summary>
        /// Receives SetTestEvent(0) after every spin answer that carries no error.
        /// </summary>
        [SerializeField, Space(5)]
        private SlotTest slotTest = null;
        
        [SerializeField]
        private ReelMain reelMain = null;
        [SerializeField]
        private LineMadeMain lineMade = null;

        /// <summary>
        /// Live free-spin counter shown in the bottom UI. It is seeded from FreeSpinCount when free
        /// spins start, lowered by one in Spin for each free spin, and raised by any
        /// AdditionalNumber a free spin awards.
        /// </summary>
        private int freeSpinCount;

        // Properties
        public SlotMachineH0State State { get; set; }

        public bool FastStop { get; set; }
        public EventType EventType { get; set; }
        /// <summary>
        /// Number of free spins announced at the trigger, not counting those that later free spins
        /// add; set in ResultGameID.
        /// </summary>
        public int FreeSpinCount { get; set; }
        /// <summary>
        /// Sum of positive line wins for the current answer. It is zeroed in OnRcvSpinAns and added
        /// to in CopyResultSymbol, so each free spin's win adds to the trigger spin's total.
        /// </summary>
        public long RewardMoney { get; set; }
        public ReelMain ReelMain { get { return reelMain; } }
        /// <summary>
        /// Running total of free-spin line wins, zeroed when a free-spin answer arrives and added
        /// to in StartFreeSpin.
        /// </summary>
        public long FreeSpinReward { get; set; }
        public FreeSpinState FreeSpinState { get; set; }
        public SlotBottomUI SlotBottomUI { get { return slotBottomUI; } }

        public bool AutoSpin { get { return SlotBottomUI.AutoSpin; } }

        public SlotInfo SlotInfo { get { return SlotInfo.Instance; } }

        public float StopTime
        {
            get 
            {
                // Free-spin timing applies only in the Spin and Result phases; the Start and None
                // phases use the normal stopTime.
                if (FreeSpinState == FreeSpinState.Spin || FreeSpinState == FreeSpinState.Result)
                    return freeSpinStopTime;

                return stopTime;
            }
        }

        public float ScatterStopTime { get { return scatterStopTime; } }


        public float SpinSpeed
        {
            get 
            {
                // Same phase rule as StopTime: freeSpinSpeed in Spin and Result, spinSpeed
                // otherwise.
                if (FreeSpinState == FreeSpinState.Spin || FreeSpinState == FreeSpinState.Result)
                    return freeSpinSpeed;

                return spinSpeed;
            }
        }

        public float ScatterSpeed { get { return scatterSpeed; } }

        public float DelayNextAutoSpin { get { return delayNextAutoSpin; } }
        public float DelayNextFreeSpin { get { return delayNextFreeSpin; } }
        public float DelayFreeSpinResult { get { return delayFreeSpinResult; } }

        /// <summary>
        /// The game acts as its own server whenever the connector reports no connection. This is
        /// checked on each use, so a dropped connection sends later requests down the local path.
        /// </summary>
        public bool UseLocalServer
        {
            get 
            {
                if (!KLPConnector.Instance.Connected)
                    return true;
                return false;
            }
        }

        public float NetworkDelay { get { return networkDelay; } }

        // Serialize Fields
        [SerializeField]
        private float networkDelay = 0.1f;
        /// <summary>
        /// Number of free spins the local server queues when three sevens land on the centre line.
        /// </summary>
        [SerializeField]
        private int localFreeSpinCount = 5;

        /// <summary>
        /// Serialized as a decimal string; PlayerMoney parses it on every read.
        /// </summary>
        [SerializeField]
        private string playerMoney = "100000000";

        [SerializeField]
        private Vector3 maxbetNoticePosition = Vector3.zero;

        [SerializeField, Header("[Spin Value]"), Range(0.05f, 10f)]
        private float stopTime = 3.0f;
        [SerializeField, Range(0f, 10f)]
        private float scatterStopTime = 2.0f;
        [SerializeField, Range(0f, 10f)]
        private float freeSpinStopTime = 1.5f;

        [SerializeField, Range(0.05f, 5f)]
        private float spinSpeed = 1.5f;
        [SerializeField, Range(0f, 5f)]
        private float scatterSpeed = 1f;
        [SerializeField, Range(0f, 5f)]
        private float freeSpinSpeed = 2f;

        [SerializeField, Range(0.05f, 10f)]
        private float delayNextAutoSpin = 0.5f;
        [SerializeField, Range(0.05f, 10f)]
        private float delayNextFreeSpin = 0.5f;
        [SerializeField, Range(0.05f, 10f)]
        private float delayFreeSpinResult = 0.5f;

        // Balance Value
        [SerializeField]
        private int rowCount = 4;
        /// <summary>
        /// The first of the reelCount columns shows the multiplier. Spin matrices therefore carry
        /// reelCount - 1 reel columns of rowCount entries each; with the defaults that is 4 columns
        /// of 4.
        /// </summary>
        [SerializeField]
        private int reelCount = 5;

        // DEFINE Properties
        public int RowCount { get { return rowCount; } }
        public int ReelCount { get { return reelCount; } }
        /// <summary>
        /// Reading parses playerMoney. If the text is not a valid long, TryParse leaves money at 0
        /// and the property reads 0. Writing stores the decimal text, so 1500 is stored as "1500".
        /// </summary>
        public long PlayerMoney { 
            get
            {
                long money = 0;
                bool parsed = long.TryParse(playerMoney, out money);
                return money; 
            } 
            set
            {
                playerMoney = value.ToString();
            } 
        }

        // UnityEvent

        protected override void Awake()
        {
            base.Awake();

            // Offline, the local server starts from the balance already held in MyInfo rather than
            // the serialized default.
            if (UseLocalServer)
                PlayerMoney = MyInfo.Instance.Balance;

            // The scene setup below runs only in play mode.
            if (Application.isPlaying)
            {
                GraphicSystem.Instance.SetupFrameRate(true);
                PopupBaseSystem.Instance.DontTouchUGUI = dontTouchUGUI;
                gameMenu.transform.SetParent(slotRoot);
                CommonTools.SetActive(intro, true);
            }
        }

        protected override void Start()
        {
            base.Start();

            if (Application.isPlaying)
            {
                // Offline there is no server to seat the player, so a PlayerInfo carrying only
                // this user's GSN is built and seated here. PlayerSitdown with isOnJoin false then
                // sets SMH0S_Wait and sends the reset request that the local server answers.
                if (UseLocalServer)
                {
                    ELTATEC.Room.PlayerInfo info = new ELTATEC.Room.PlayerInfo();

                    if (info.GameUserInfo == null)
                        info.GameUserInfo = new ELTATEC.Room.GameUserInfo();

                    info.GameUserInfo.GSN = MyInfo.Instance.GSN;

                    PlayerSitdown(info, false);
                }

                SetupUI();
                SetupPayTable();
            }
        }

        #region Virtual Functions
        private void SetupUI()
        {
            slotBottomUI.SetupUI(SlotInfo.BettingMoneyPerLine);

            
            CommonTools.SetActive(intro, true);
        }

        private void SetupPayTable()
        {
            payTable.SetupUI();

            // 라인정보를 페이테이블에 넘겨줘야한다.
            int[][] lineRule = new int[SlotInfo.LineRule.Length][];

            // Each row of the jagged array ends up referencing the same index array SlotInfo
            // holds, which the pay table receives together with the grid size.
            for (int i = 0; i < lineRule.Length; ++i)
            {
                lineRule[i] = new int[SlotInfo.LineRule[i].index.Length];
                lineRule[i] = SlotInfo.LineRule[i].index;
            }
            
            payTable.SetupLineRule(lineRule, RowCount, ReelCount);
        }
        #endregion


        /// <summary>
        /// Clears reel and line-highlight state; called for reset answers, local reset requests and
        /// room exit.
        /// </summary>
        private void Reset()
        {
            reelMain.Reset();
            lineMade.Reset();
        }

        /// <summary>
        /// Puts the controls in the idle layout: spin and bet buttons on, stop button off.
        /// </summary>
        private void Startup()
        {
            SetActiveButtons(true);

            SetActiveStopButton(false);
        }

        #region Keypad
        // 키보드 Escape키 등을 오버라이드
        public override bool OnKeyUpEscape()
        {
            // An open pay table takes Escape by closing itself, and only with no close action
            // registered does Escape leave the game. Both paths return true, so the key is always
            // reported as handled.
            if (payTable.ActionClosePopup != null)
            {
                payTable.ActionClosePopup();
                return true;
            }

            ExitGame(ELTATEC.Room.EXIT_TYPE.RESERVE_EXIT);
            return true;
        }
        #endregion
        /// <summary>
        /// On top of whatever the base class forbids, standing up is refused while free spins are
        /// starting or being played. It is allowed in the Result phase and when no free spins run.
        /// </summary>
        public override bool IsEnablePlayerStandUp(long GSN)
        {
            if (base.IsEnablePlayerStandUp(GSN) == false)
                return false;

            if (this.FreeSpinState == FreeSpinState.Start || this.FreeSpinState == FreeSpinState.Spin)
                return false;

            return true;
        }

        public override void ShowPayTable()
        {
            if (payTable != null)
                CommonTools.SetActive(payTable, true);
        }


        
        /// <summary>
        /// Maps a visible row to a symbol slot by offsetting it by rowCount, so with rowCount 4,
        /// row 0 is Symbols[4]. Returns null when the reel index or the offset slot is past the end
        /// of its array.
        /// </summary>
        private GameObject GetReelSymbol(int row, int reel)
        {
            if (reel >= reelMain.ReelChild.Length)
                return null;

            ReelChild child = reelMain.ReelChild[reel];
            int index = row + rowCount;

            if (index >= child.Symbols.Length)
                return null;

            return child.Symbols[index].gameObject;
        }

        public GameObject GetReel(int index)
        {
            return reelMain.ReelChild[index].gameObject;
        }

        /// <summary>
        /// Positions out of range are ignored because GetReelSymbol returns null for them.
        /// </summary>
        public void ActiveSymbol(bool active, int row, int reel)
        {
            GameObject obj = GetReelSymbol(row, reel);
            if (obj == null)
                return;

            CommonTools.SetActive(obj, active);
        }

        public void SetBettingMoney(int totalBetMoney)
        {
            slotBottomUI.SetBettingMoney(totalBetMoney, SlotInfo.BettingMoneyPerLine);
        }

        /// <summary>
        /// Pushes the live counter through the one-argument overload, where SetWinMoney passes
        /// false as a second argument.
        /// </summary>
        public void UpdateAddFreeSpinCount()
        {
            slotBottomUI.SetFreeSpinCount(freeSpinCount);
        }

        public void SetWinMoney(long winMoney)
        {
            slotBottomUI.SetWinMoney(winMoney);
        }

        public void SetWinMoney()
        {
            // What is shown depends on the free-spin phase. Start shows the trigger win and
            // credits it to the local balance. Spin shows each spin's line win and adds any extra
            // spins it awarded. Result and the default case show the win and, when connected, take
            // the balance from PlayerMoney; offline the default case adds the win to the balance.
            switch (FreeSpinState)
            {
                case FreeSpinState.Start:
                    {
                        // Seeds the live counter from the trigger count that ResultGameID
                        // computed.
                        freeSpinCount = FreeSpinCount;
                        slotBottomUI.SetFreeSpinCount(freeSpinCount, false);
                        slotBottomUI.SetWinMoney(RewardMoney);
                        // When connected, the Result case later replaces the balance with
                        // PlayerMoney, so this credit holds only until then.
                        MyInfo.Instance.Balance += RewardMoney;
                    }
                    break;
                case FreeSpinState.Spin:
                    {
                        slotBottomUI.SetFreeSpinCount(freeSpinCount, false);
                        slotBottomUI.SetWinMoney(SlotInfo.PaidSpin.MatrixLineWin.LineWin.Win);

                        // Spins awarded by this free spin are added after the counter is
                        // displayed. Example: a counter at 3 with AdditionalNumber 2 shows 3,
                        // plays the effect for 2, then holds 5.
                        int add = SlotInfo.CurrentFreeSpin.AdditionalNumber;
                        freeSpinCount += add;
                        slotBottomUI.SetFreeSpinCountEffect(add);
                    }
                    break;
                case FreeSpinState.Result:
                    {
                        slotBottomUI.SetWinMoney(SlotInfo.PaidSpin.MatrixLineWin.LineWin.Win);
                        if (KLPConnector.Instance.Connected) // 서버연결
                        {
                            MyInfo.Instance.Balance = PlayerMoney;
                        }
                    }
                    break;

                default:
                    {
                        slotBottomUI.SetWinMoney(RewardMoney);
                        if (KLPConnector.Instance.Connected)
                        {
                            MyInfo.Instance.Balance = PlayerMoney;
                        }
                        else
                        {
                            MyInfo.Instance.Balance += RewardMoney;
                        }
                    }
                    break;
            }

            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, PlayerMoney.ToString());
        }

        /// <summary>
        /// Does nothing while reels are still playing. In any free-spin phase it takes the next
        /// queued free spin and plays it. When the queue is empty, SetCurrentFreeSpin sets
        /// FreeSpinState to None, so the retry through DelayToSpin falls into the default branch
        /// and returns to SMH0S_Reset with controls on.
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
                        if (SetCurrentFreeSpin())
                        {
                            StartFreeSpin();
                            SetActiveStopButton(false);
                        }
                        else
                        {
                            State = SlotMachineH0State.SMH0S_Reset;
                            StartCoroutine(DelayToSpin(1f));
                        }
                    }
                    break;
                default:
                    {
                        State = SlotMachineH0State.SMH0S_Reset;
                        SetActiveButtons(true);
                        SetActiveStopButton(false);

                        // With auto spin on, the next paid spin is requested at once; OnClickSpin
                        // still checks money and state.
                        if (AutoSpin)
                        {
                            OnClickSpin();
                        }
                    }
                    break;
            }
            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }

        /// <summary>
        /// Re-enters ReadyToSpin after the delay; by then FreeSpinState is None, so the default
        /// branch runs.
        /// </summary>
        private IEnumerator DelayToSpin(float delay)
        {
            yield return new WaitForSeconds(delay);

            ReadyToSpin();
            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }

        // 서버 스핀시 Reel을 제어하는 함수
        public void Spin()
        {
            // During free spins, each spin started here takes one from the live counter before the
            // reels move; paid spins leave it alone. SetCurrentFreeSpin has already moved Start to
            // Spin or Result, so the first free spin is counted too.
            if (FreeSpinState == FreeSpinState.Spin || FreeSpinState == FreeSpinState.Result)
            {
                freeSpinCount -= 1;
                slotBottomUI.SetFreeSpinCount(freeSpinCount, false);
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

        // 프리 스핀일 경우 시작
        private void StartFreeSpin()
        {
            // Ranks from this free spin replace those left by the previous spin instead of adding
            // to them.
            SlotInfo.ResultRank.Clear();

            State = SlotMachineH0State.SMH0S_Spin;

            // 유료스핀의 매트릭스 라인 정보에 현재 프리스핀에 대한 라인정보를 덮어씌음
            SlotInfo.PaidSpin.MatrixLineWin = SlotInfo.CurrentFreeSpin.MatrixLineWin;

            // 결과를 보여주기 위해 결과 심볼 포맷에 맞춰 복사
            int[,] i = SlotInfo.ResultSymbols;
            // The multiplier column is rebuilt from PaidSpin.MultiplierIndex, which a free spin
            // does not change. RewardMoney is not zeroed here, so it keeps growing across free
            // spins.
            CopyResultSymbol(SlotInfo.PaidSpin, ref i);

            // 보상
            FreeSpinReward += SlotInfo.PaidSpin.MatrixLineWin.LineWin.Win;

            // Logs the free-spin matrix one row per line, each line listing that row's value in
            // every reel column.
            Log("-[FreeSpin Result]-----------------------------------------------------------");
            string str = string.Empty;
            for (int j = 0, jmax = SlotInfo.CurrentFreeSpin.MatrixLineWin.Matrix[0].Count; j < jmax; ++j)
            {
                str = string.Format("-[Spin Result] ");
                for (int k = 0; k < SlotInfo.CurrentFreeSpin.MatrixLineWin.Matrix.Count; ++k)
                {
                    str += string.Format("{0}, ", SlotInfo.CurrentFreeSpin.MatrixLineWin.Matrix[k][j]);
                }

                Log(str);
            }


            // Clears any fast stop left from the previous spin.
            FastStop = false;

            lineMade.Reset();

            Spin();
            
            SpinLog();

            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }

        /// <summary>
        /// Selects the last, highest-index entry of the betting table, shows the max-bet notice and
        /// clears the shown win.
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
                var notice = GameMaxbetNotice.Show(maxbetNoticePosition, maxbetNoticeContainer);
                slotBottomUI.SetWinMoney(0);
            }
            else
            {
                GameMaxbetNotice.Hide();
            }
        }

        // 배팅 감소 버튼
        public void OnClickDecreaseBetting()
        {
            // Lowering stops at index 0, so a press at the bottom changes nothing, not even the
            // shown win.
            if (SlotInfo.CurrentBettingIndex > 0)
            {
                SlotInfo.CurrentBettingIndex--;
                slotBottomUI.SetWinMoney(0);
            }
        }

        // 배팅 증가 버튼
        public void OnClickIncreaseBetting()
        {
            // Raising stops at the last index of BettingMoney.
            if (SlotInfo.CurrentBettingIndex < SlotInfo.BettingMoney.Length - 1)
            {
                SlotInfo.CurrentBettingIndex++;
                slotBottomUI.SetWinMoney(0);
            }
        }

        public void OnClickAutoSpin()
        {
            slotBottomUI.SetAutoSpin();
        }

        public void OnClickStopAuto()
        {
            // Hands the bottom UI OnClickStop as a callback, together with whether the reels are
            // moving.
            slotBottomUI.SetStopAuto(OnClickStop, ReelMain.IsPlay());
        }

        // Spin 버튼
        public void OnClickSpin()
        {
            // Money is checked before state, so a player who cannot afford TotalBettingMoney gets
            // the notice even while a spin is under way.
            if (NotEnoughMoney(SlotInfo.TotalBettingMoney))
            {
                //현재 플레이어의 소지금액이 베팅금보다 적을 때 
                LocalModeLogSystem.Instance.NotEnoughMoney(GameTools.RoomIDToMachine(GameDataInfo.Instance.GetRoomID()));
                return;
            }

            // Spins are accepted only when idle (SMH0S_Reset) or after a bet change
            // (SMH0S_Betting); SMH0S_Wait, SMH0S_SpinWait and SMH0S_Spin are refused.
            if (State != SlotMachineH0State.SMH0S_Reset && State != SlotMachineH0State.SMH0S_Betting)
            {
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Invalid state : " + State.ToString());
                return;
            }

            FastStop = false;
            // Controls are switched off before the request, so the spin cannot be repeated until
            // ReadyToSpin turns them back on.
            SetActiveButtons(false);
            SetActiveStopButton(false);
            lineMade.Reset();

            SpinLog();
            ShowMaxbetNotice(false);

            // Moves to SMH0S_SpinWait and sends the request. Offline, the answer comes back only
            // after NetworkDelay, so the debit below runs first.
            SendSpinAns();

            // The bet leaves the shown balance at once. OnRcvSpinAns returns it if the answer
            // carries an error, and SetWinMoney later credits or replaces the balance.
            MyInfo.Instance.Balance -= SlotInfo.TotalBettingMoney;

            LocalModeLogSystem.Instance.Spin(GameTools.RoomIDToMachine(GameDataInfo.Instance.GetRoomID()), SlotInfo.CurrentBettingIndex, SlotInfo.BettingMoney.Length);

            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }
        

        // Stop 버튼
        public void OnClickStop()
        {
            // Only SMH0S_Spin accepts a stop, so pressing while waiting for the answer is refused.
            if (State != SlotMachineH0State.SMH0S_Spin)
            {
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > CAN NOT stop the spin - Invalid state");
                return;
            }

            // FastStop stays true until the next OnClickSpin or StartFreeSpin clears it.
            FastStop = true;

            reelMain.FastStopSpin();
            SetActiveStopButton(false);

            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }
        
        /// <summary>
        /// Serializes a message and feeds it into OnRcvMsg as if it came from the network. The
        /// stream is rewound to 0 so loading starts at the first byte. It is disposed as soon as
        /// OnRcvMsg returns, so handlers must read it before returning.
        /// </summary>
        public void SendToClient(ELTATEC.GameAdlGroupID groupID, uint tagID, Thrift.Protocol.TBase msg)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                GameNetwork.Store(msg, ms);
                ms.Position = 0;

                OnRcvMsg(groupID, tagID, ms);
            }
        }

        /// <summary>
        /// Runs the request as a coroutine so the local path can wait NetworkDelay; the call
        /// returns before the request is handled.
        /// </summary>
        public void SendToGRC(ELTATEC.GameAdlGroupID groupID, ELTATEC.SlotMachineH0.TAGID tagID, params long[] value)
        {
            StartCoroutine(OnSendToGRC(groupID, tagID, value));
        }

        protected IEnumerator OnSendToGRC(ELTATEC.GameAdlGroupID groupID, ELTATEC.SlotMachineH0.TAGID tagID, params long[] value)
        {
            if (UseLocalServer)
            {
                yield return new WaitForSeconds(NetworkDelay);
            }

            // Only the three request tags of this game's group are dispatched; any other group or
            // tag is ignored.
            if(groupID == ELTATEC.GameAdlGroupID.GAGID_SlotMachineH0)
            {
                switch (tagID)
                {
                    case ELTATEC.SlotMachineH0.TAGID._ResetReq_Tag:
                        OnRcvResetReq(groupID, tagID, value);
                        break;
                    case ELTATEC.SlotMachineH0.TAGID._BettingNtf_Tag:
                        OnRcvBettingNtf(groupID, tagID, value);
                        break;
                    case ELTATEC.SlotMachineH0.TAGID._SpinReq_Tag:
                        OnRcvSpinReq(groupID, tagID, value);
                        break;
                }
            }            
        }

        // 게임 최초 진입시 전달 받는 정보
        protected void OnRcvResetReq(ELTATEC.GameAdlGroupID groupID, ELTATEC.SlotMachineH0.TAGID tagID, params long[] value)
        {
            // Offline, this resets the reels and answers with error code 0, the serialized
            // PlayerMoney and SlotInfo's betting layout, copying BettingMoney into the table that
            // OnRcvResetAns reads back.
            if (UseLocalServer)
            {
                Reset();

                var resetAns = new ELTATEC.SlotMachineH0.SlotMachineH0_ResetAns();
                resetAns.ErrorCode = 0;
                resetAns.Money = PlayerMoney;
                resetAns.BetMoneyPerLine = SlotInfo.BettingMoneyPerLine;
                resetAns.BetLineCount = SlotInfo.BettingLineCount;
                resetAns.MaxBetLineCount = SlotInfo.MaxBettingLineCount;
                resetAns.BetMoneyTable = new List<int>();

                for (int i = 0; i < SlotInfo.BettingMoney.Length; i++)
                {
                    resetAns.BetMoneyTable.Add(SlotInfo.BettingMoney[i]);
                }

                SendToClient(groupID, (uint)ELTATEC.SlotMachineH0.TAGID._ResetAns_Tag, resetAns);
            }
            else
            {
                // Online, it forwards the reset and also asks the game group for reconnect
                // information.
                GameNetwork.Send(groupID, (uint)tagID);
                GameNetwork.Send(ELTATEC.GameAdlGroupID.GAGID_Game, (uint)ELTATEC.Game.TAGID._ReconnectGameInfo_Tag, 0);
            }
        }

        // Betting 정보 변경에 대한 전달 받는 정보
        protected void OnRcvBettingNtf(ELTATEC.GameAdlGroupID groupID, ELTATEC.SlotMachineH0.TAGID tagID, params long[] value)
        {
            // Expects value[0] as money per line and value[1] as line count, the order in which
            // SendBettingNtf passes them.
            int lineMoney = (int)value[0];
            int lineCount = (int)value[1];

            if (UseLocalServer)
            {
                // Example: 100 per line over 20 lines is 2000, which must be above 0 and no more
                // than PlayerMoney.
                long betTotalMoney = lineMoney * lineCount;

                // A rejected bet leaves SlotInfo unchanged, while the state stays SMH0S_Betting as
                // SendBettingNtf set it.
                if (betTotalMoney <= 0 || PlayerMoney < betTotalMoney)
                {
                    Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > NOT enough money");
                    return;
                }

                SlotInfo.BettingMoneyPerLine = lineMoney;
                SlotInfo.BettingLineCount = lineCount;
            }
            else
            {
                GameNetwork.Send(groupID, (uint)tagID, lineMoney, lineCount);
            }
        }

        /// <summary>
        /// Pays the centre row (index 2) of the local matrix as one line across the ReelCount - 1
        /// reel columns. The first symbol that is not Wild sets the kind to match. Matching kinds
        /// and every Wild add to _winSymbol, mixed Bar kinds add when the first kind was a Bar, and
        /// each Cherry is counted on its own. The line pays with exactly three counted symbols or
        /// any Cherry, scaled by BettingMoneyPerLine and by multiIndex + 1, and the win is added to
        /// PlayerMoney.
        /// </summary>
        private ELTATEC.SlotMachineH0.SlotMachineH0_LineWin LocalResultLineWin(List<List<int>> matrix, int multiIndex)
        {
            var lineWin = new ELTATEC.SlotMachineH0.SlotMachineH0_LineWin();
            var rankInfo = new RankInfo();

            rankInfo.rank = Rank.Nothing;

            // 처음에 고른 심볼
            // 최초 0은 없고 Wild도 지정안해줌
            KindOfSymbol _startSymbol = KindOfSymbol.None;

            // 칸에서 체크한 같은 심볼 갯수
            int _winSymbol = 0;

            // 체크해야할 심볼이 체리가 아닐 때 한칸 밀리면 체리일 떄 처리를 바로 하면 영향을 끼쳐서 여기서 설정하여 밑에서 처리
            int _checkCherryWin = 0;

            bool bAnyBar = false;


            // RowCount는 4지만 0번째 칸은 변하지 않는 심볼만 나옴
            // ReelCount는 원릴
            for (int row = 0; row < ReelCount - 1; ++row)
            {
                // Reads the centre row of each reel column.
                KindOfSymbol kind = (KindOfSymbol)matrix[row][2];

                // initialize
                rankInfo.symbol[row] = 0;

                
                // 칸에 None이 아니라면
                if(kind != KindOfSymbol.None)
                {
                    // _startSymbol가 None이고 칸의 심볼이 Wild가 아니라면
                    if ((_startSymbol == KindOfSymbol.None) && (kind != KindOfSymbol.Wild))
                    {
                        // _startSymbol에 심볼 대입
                        _startSymbol = kind;
                    }


                    // A Cherry sets a Line rank wherever it lands and is counted apart from
                    // _winSymbol.
                    if (kind == KindOfSymbol.Cherry)
                    {
                        rankInfo.rank = Rank.Line;
                        rankInfo.symbol[row] = (int)matrix[row][2];

                        ++_checkCherryWin;
                    }
                    // 체크 심볼이 Wild라면 wilrdsymbol 체크 변수 증가
                    else if (kind == KindOfSymbol.Wild)
                    {
                        ++_winSymbol;
                    }
                    // 체크 한 심볼이 처음 본 종류 심볼( Bar, Seven, 특수 어쩌구 ...)
                    else if (_startSymbol == kind)
                    {
                        ++_winSymbol;

                        // Wild는 그 어떤 모양으로도 변하기 때문에
                        if (_startSymbol == KindOfSymbol.Wild)
                            ++_checkCherryWin;
                    }
                    // 체리가 나왔을 때 뒤에 체크하는 심볼은 Bar에 영향이 없기 때문에 처리
                    else if (_startSymbol == KindOfSymbol.Bar1 || _startSymbol == KindOfSymbol.Bar2 || _startSymbol == KindOfSymbol.Bar3)
                    {
                        // 체크 한 심볼이 Bar라면 모든 Bar에 영향이없음
                        if(kind == KindOfSymbol.Bar1 || kind == KindOfSymbol.Bar2 || kind == KindOfSymbol.Bar3)
                        {
                            // Example: Bar1, Bar2, Bar3 on the centre row makes Bar1 the start
                            // symbol and counts 1 by exact match, then 2 and 3 through this
                            // branch, setting bAnyBar so that the any-bar table pays.
                            ++_winSymbol;
                            bAnyBar = true;
                        }
                    }
                }
            }


            // 당첨 줄이 3줄 일 때
            if (_winSymbol == 3)
            {
                // 만약 3번이 7이면
                if(matrix[0][2] == (int)KindOfSymbol.Seven)
                {
                    // Three counted symbols with a Seven in the first column's centre rank as
                    // Scatter rather than Line; the pay step below handles both alike.
                    rankInfo.rank = Rank.Scatter;
                }
                else
                {
                    rankInfo.rank = Rank.Line;
                }

                // rank에 저장해 놓는다
                rankInfo.symbol[0] = matrix[0][2];
                // In this case only the first three columns are recorded as lit.
                rankInfo.symbol[1] = matrix[1][2];
                rankInfo.symbol[2] = matrix[2][2];
            }


            if (rankInfo.rank != Rank.Nothing)
            {
                // Pay tables are tried in order: any-bar, then cherries, then the start symbol's
                // own table. The reward index is the count minus one, so three Bars read
                // rewards[2] and two Cherries read rewards[1].
                if(bAnyBar)
                    lineWin.Win = SlotInfo.AnyBarPayInfo.rewards[_winSymbol - 1] * SlotInfo.BettingMoneyPerLine;

                else if (_checkCherryWin > 0)
                    lineWin.Win = SlotInfo.PayInfo[(int)KindOfSymbol.Cherry].rewards[_checkCherryWin - 1] * SlotInfo.BettingMoneyPerLine;

                else
                    lineWin.Win = SlotInfo.PayInfo[(int)(_startSymbol)].rewards[_winSymbol - 1] * SlotInfo.BettingMoneyPerLine;

                // Example: a base win of 500 with multiIndex 2 becomes 1500.
                lineWin.Win *= multiIndex + 1;

                lineWin.Lights = new List<bool>();

                // 현재 서버 돌리기를 릴의 마지막(패턴?)부터 체크를 하기 때문에 역순으로 체크
                for (int i = ReelCount - 2; i >= 0; --i)
                {
                    // Lights are added from the last reel column down to the first, so with
                    // ReelCount 5 the order is columns 3, 2, 1, 0; CopyResultSymbol reverses them
                    // back.
                    if (rankInfo.symbol[i] != 0)
                        lineWin.Lights.Add(true);
                    else
                        lineWin.Lights.Add(false);
                }

                // Credits the local balance; the bet was already taken in OnRcvSpinReq.
                PlayerMoney += lineWin.Win;
            }

            // With no rank, the returned LineWin has no Lights list, which the free-spin check in
            // OnRcvSpinReq tests for.
            return lineWin;
        }

        // 게임을 진행하면서 치는 Spin 버튼에 대한 전달 받는 정보
        protected void OnRcvSpinReq(ELTATEC.GameAdlGroupID groupID, ELTATEC.SlotMachineH0.TAGID tagID, params long[] value)
        {
            if (!UseLocalServer)
            {
                // Online, the request goes to the server unchanged and its answer arrives through
                // OnRcvMsg.
                GameNetwork.Send(groupID, (uint)tagID);
            }
            else
            {
                // Local spin (this branch was missing, so nothing answered a spin offline): the bet comes
                // off, the multiplier and the reels are drawn and the pay line is paid by the local helpers.
                PlayerMoney -= SlotInfo.TotalBettingMoney;
                var msg = new ELTATEC.SlotMachineH0.SlotMachineH0_SpinAns();
                msg.GameID = (int)ELTATEC.SlotMachineH0.SlotMachineH0_GameID.GID_PAID_SPIN;
                msg.PaidSpin = new ELTATEC.SlotMachineH0.SlotMachineH0_PaidSpin();
                // The drawn multiplier index feeds both the win scaling in LocalResultLineWin and
                // the first column's display in CopyResultSymbol.
                msg.PaidSpin.MultiplierIndex = SlotInfo.GetSymbolRandom(ReelType.Multiple);
                List<List<int>> matrix = new List<List<int>>();
                SetLocalMatirx(ref matrix);
                msg.PaidSpin.MatrixLineWin = new ELTATEC.SlotMachineH0.SlotMachineH0_MatrixLineWin();
                msg.PaidSpin.MatrixLineWin.Matrix = matrix;
                msg.PaidSpin.MatrixLineWin.LineWin = LocalResultLineWin(matrix, msg.PaidSpin.MultiplierIndex);
                // Three sevens on the line start localFreeSpinCount free spins on the free-spin strips; the local
                // server has no free-spin pay table, so they pay nothing.
                List<bool> lights = msg.PaidSpin.MatrixLineWin.LineWin.Lights;
                // Triggers only when the first column's centre is a Seven and every entry of
                // Lights is true, which needs a ranked line with a symbol recorded in every
                // column.
                if (matrix[0][2] == (int)KindOfSymbol.Seven && lights != null && !lights.Contains(false))
                {
                    msg.GameID = (int)ELTATEC.SlotMachineH0.SlotMachineH0_GameID.GID_FREE_SPIN;
                    msg.FreeSpins = new List<ELTATEC.SlotMachineH0.SlotMachineH0_FreeSpin>();
                    for (int i = 0; i < localFreeSpinCount; ++i)
                    {
                        List<List<int>> free = new List<List<int>>();
                        // Free-spin matrices are drawn with ReelType.FreeSpin, which also fixes
                        // the symbol rows in SetLocalMatirx.
                        SetLocalMatirx(ref free, ReelType.FreeSpin);
                        msg.FreeSpins.Add(new ELTATEC.SlotMachineH0.SlotMachineH0_FreeSpin { MatrixLineWin = new ELTATEC.SlotMachineH0.SlotMachineH0_MatrixLineWin { Matrix = free, LineWin = new ELTATEC.SlotMachineH0.SlotMachineH0_LineWin() } });
                    }
                }
                // Win level and MoneyAfterSpin are read after LocalResultLineWin has credited the
                // win, so MoneyAfterSpin reflects both the bet and the payout.
                msg.WinLevel = SlotInfo.CheckWinLevel(msg.PaidSpin.MatrixLineWin.LineWin.Win);
                msg.MoneyAfterSpin = PlayerMoney;
                // Passes through OnRcvMsg to OnRcvSpinAns before this method returns.
                SendToClient(groupID, (uint)ELTATEC.SlotMachineH0.TAGID._SpinAns_Tag, msg);
            }
        }

        // 로컬서버위해 매트릭스 정보 추출
        private void SetLocalMatirx(ref List<List<int>> matrix, ReelType type = ReelType.Normal)
        {
            // Builds one list per reel column, 1 to ReelCount - 1, because column 0 is the
            // multiplier; each list holds RowCount entries.
            for (int reel = 1; reel < ReelCount; ++reel)
            {
                // Random.Range with int bounds excludes the upper one, so r is 0 or 1. It picks
                // whether symbols go on even or odd rows, and the other rows are left 0.
                int r = UnityEngine.Random.Range(0, 2);

                // 프리스핀 일 경우
                if (type == ReelType.FreeSpin)
                    r = 0;

                List<int> reels = new List<int>();

                // 첫 번째 시작 릴 제외 2번째 부터 로컬서버 돌릴 이미지 저장
                for (int row = 0; row < RowCount; ++row)
                {
                    int symbol = 0;
                    // Column 2 draws with the second GetSymbolRandom argument set to true, and
                    // every other column draws with false.
                    if (reel == 2)
                    {
                        // Example with r = 1 and RowCount 4: rows 1 and 3 get symbols and rows 0
                        // and 2 stay 0, leaving the centre line empty in that column.
                        if ((row + r) % 2 == 0)
                            symbol = SlotInfo.GetSymbolRandom(type, true);
                    }
                    else
                    {
                        if ((row + r) % 2 == 0)
                            symbol = SlotInfo.GetSymbolRandom(type, false);
                    }

                    reels.Add(symbol);
                }


                matrix.Add(reels);
            }
        }
        

        /// <summary>
        /// Picks an index by walking cumulative probabilities. With c = {0.7, 0.3} and a draw of
        /// 0.8: 0.8 is not below 0.7, the remainder 0.1 is below 0.3, so index 1 is cast to the
        /// game id. A draw beyond the sum of c falls back to GID_PAID_SPIN.
        /// </summary>
        private ELTATEC.SlotMachineH0.SlotMachineH0_GameID SelectProb(float[] c)
        {
            float per = UnityEngine.Random.Range(0f, 1f);

            for (int i = 0; i < c.Length; ++i)
            {
                if (per < c[i])
                {
                    return (ELTATEC.SlotMachineH0.SlotMachineH0_GameID)i;
                }
                per -= c[i];
            }
            return ELTATEC.SlotMachineH0.SlotMachineH0_GameID.GID_PAID_SPIN;
        }

        /// <summary>
        /// Bets can change only when idle or betting, and never while auto spin is on.
        /// </summary>
        private bool IsEnableChangeBet
        {
            get
            {
                if(State != SlotMachineH0State.SMH0S_Reset && State != SlotMachineH0State.SMH0S_Betting)
                {
                    return false;
                }

                if (AutoSpin)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Counts Sevens on the centre row of ResultSymbols over the first reelCount columns;
        /// column 0 holds the multiplier value, not a reel symbol.
        /// </summary>
        public int ScatterCount(int reelCount)
        {
            int count = 0;

            for (int i = 0; i < reelCount; ++i)
            {
                if (SlotInfo.ResultSymbols[2, i] == (int)KindOfSymbol.Seven)
                    ++count;
            }
            return count;
        }

        /// <summary>
        /// Replaces SlotInfo.BettingMoney with a new array copied from the answer's list, so later
        /// changes to the list do not reach it.
        /// </summary>
        public void CopyBettingMoneyInfo(List<int> table)
        {
            int bettingTableCount = table.Count;

            int[] bettingTable = new int[bettingTableCount];

            for (int i = 0; i < bettingTableCount; ++i)
            {
                bettingTable[i] = table[i];
            }

            SlotInfo.BettingMoney = bettingTable;
        }

        // 서버시 RewardMoney에 돈 추가
        protected void CopyResultSymbol(ELTATEC.SlotMachineH0.SlotMachineH0_PaidSpin paidSpin, ref int[,] list)
        {
            // Column 0 is the multiplier reel. Its centre row shows MultiplierIndex + 1, the other
            // even rows stay 0 and the odd rows get a random normal symbol. For example,
            // MultiplierIndex 1 shows 2 in the centre.
            for (int i = 0; i < RowCount; ++i)
            {
                if (i == 2)
                {
                    list[i, 0] = paidSpin.MultiplierIndex + 1;
                }
                else
                {
                    if (i % 2 == 0)
                        list[i, 0] = 0;
                    else
                        list[i, 0] = SlotInfo.GetSymbolRandom(ReelType.Normal);
                }
            }
            
            List<List<int>> matrix = paidSpin.MatrixLineWin.Matrix;
            // The answer's matrix is indexed [reel][row]. It is written transposed into list[row,
            // reel + 1], shifting reels right by one past the multiplier column.
            for (int i = 0; i < matrix.Count; ++i)
            {
                for (int j = 0; j < matrix[i].Count; ++j)
                {
                    list[j, i + 1] = matrix[i][j];
                }
            }

            ELTATEC.SlotMachineH0.SlotMachineH0_LineWin lw = paidSpin.MatrixLineWin.LineWin;

            if (null != lw)
            {
                // Only a positive win adds to RewardMoney and produces a Line rank; a null LineWin
                // or a zero win adds nothing.
                if (lw.Win > 0)
                {
                    RewardMoney += lw.Win;

                    RankInfo ri = new RankInfo();
                    ri.lineRule = 0;
                    ri.rank = Rank.Line;
                    for (int i = 0; i < lw.Lights.Count; ++i)
                    {
                        // Lights are stored last column first, so index Count - i - 1 holds the
                        // light for column i. Lit positions take their symbol from the centre row
                        // of list.
                        if (lw.Lights[lw.Lights.Count - i - 1] == true)
                            ri.symbol[i] = list[2, i + 1];
                        else
                            ri.symbol[i] = 0;
                    }
                    SlotInfo.ResultRank.Add(ri);
                }
            }
        }

        /// <summary>
        /// Moves the next free spin from SlotInfo.FreeSpins into CurrentFreeSpin and sets
        /// FreeSpinState: Spin while more remain, Result for the last one, and None with false once
        /// the queue is empty. With 3 queued, the calls leave 2 (Spin), 1 (Spin) and 0 (Result),
        /// and a fourth call returns false.
        /// </summary>
        public bool SetCurrentFreeSpin()
        {
            ELTATEC.SlotMachineH0.SlotMachineH0_FreeSpin fs = null;
            for (int i = 0; i < SlotInfo.FreeSpins.Count; ++i)
            {
                fs = SlotInfo.FreeSpins[i];
                SlotInfo.FreeSpins.Remove(fs);
                if (fs != null)
                {
                    break;
                }
            }

            SlotInfo.CurrentFreeSpin = fs;
            if (fs == null)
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

        /// <summary>
        /// Only GID_FREE_SPIN changes anything; a paid-spin answer keeps the None state that
        /// OnRcvSpinAns set.
        /// </summary>
        public void ResultGameID(ELTATEC.SlotMachineH0.SlotMachineH0_SpinAns msg)
        {
            int id = msg.GameID;
            switch ((ELTATEC.SlotMachineH0.SlotMachineH0_GameID)id)
            {
                case ELTATEC.SlotMachineH0.SlotMachineH0_GameID.GID_PAID_SPIN:
                    break;

                case ELTATEC.SlotMachineH0.SlotMachineH0_GameID.GID_FREE_SPIN:
                    {
                        SlotInfo.FreeSpins = msg.FreeSpins;

                        FreeSpinReward = 0;
                        // The starting count leaves out spins that later free spins add. Example:
                        // 7 queued spins, one with AdditionalNumber 2, gives FreeSpinCount 5, and
                        // the Spin case of SetWinMoney adds the 2 when that spin is shown.
                        FreeSpinCount = SlotInfo.FreeSpins.Count;
                        for (int i = 0; i < SlotInfo.FreeSpins.Count; ++i)
                        {
                            if (SlotInfo.FreeSpins[i].AdditionalNumber > 0)
                                FreeSpinCount -= SlotInfo.FreeSpins[i].AdditionalNumber;
                        }
                        FreeSpinState = FreeSpinState.Start;

                        // A Scatter rank with Seven in every reel column marks the trigger.
                        RankInfo ri = new RankInfo();
                        ri.rank = Rank.Scatter;
                        ri.lineRule = 0;
                        for (int i = 0; i < ReelCount-1; ++i)
                        {
                            ri.symbol[i] = (int)KindOfSymbol.Seven;
                        }
                        SlotInfo.ResultRank.Add(ri);
                    }
                    break;
            }
        }

        public override bool IsEnableLocalMode()
        {
            return localGameMode;
        }

        // 플레이어가 들어왔을 시에 처리해야할 이벤트 추가
        // (예시로 들자면, 플레이어가 초대되었을때 보이게 되는 싯다운, 재접했을때 보이게되는 싯다운 등...)
        public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited)
        {
            // The invited flag is always passed to the base class as false.
            base.OnJoinRoom(emptySeat, isReconnect, false);

            if (isReconnect)
            {
                // A reconnecting player stays in SMH0S_Wait, where spins and bet changes are
                // refused.
                State = SlotMachineH0State.SMH0S_Wait;
            }
        }

        public override void PlayerSitdown(ELTATEC.Room.PlayerInfo playerInfo, bool isOnJoin)
        {
            base.PlayerSitdown(playerInfo, isOnJoin);

            // Only a sit-down outside the join flow starts the reset handshake; Start uses this
            // path offline.
            if (isOnJoin == false)
            {
                State = SlotMachineH0State.SMH0S_Wait;
                SendToGRC(ELTATEC.GameAdlGroupID.GAGID_SlotMachineH0, ELTATEC.SlotMachineH0.TAGID._ResetReq_Tag);
            }
        }

        // 게임 종료시 설정할 이벤트
        public override void OnExitRoom(long GSN)
        {
            // Reels and line effects are cleared before the base class handles the exit.
            Reset();

            base.OnExitRoom(GSN);
        }

        // 각 게임에서 정의된 String값을 분석하고 게임에 맞게 변환 한 후 마무리
        public override void OnRcvMsg(ELTATEC.GameAdlGroupID groupID, uint tagID, MemoryStream stream)
        {
            // This game's group is decoded here, and only reset and spin answers act; other tags
            // are logged and dropped, and other groups go to the base class.
            if (groupID == ELTATEC.GameAdlGroupID.GAGID_SlotMachineH0)
            {
                Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > SlotMachineH0ADL.TAGID." + ((ELTATEC.SlotMachineH0.TAGID)tagID).ToString());

                switch ((ELTATEC.SlotMachineH0.TAGID)tagID)
                {
                    case ELTATEC.SlotMachineH0.TAGID._ResetAns_Tag:
                        OnRcvResetAns(stream);
                        break;
                    case ELTATEC.SlotMachineH0.TAGID._SpinAns_Tag:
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
        /// Returns the machine to idle and turns on the controls without touching balance or bets.
        /// </summary>
        protected void OnRcvReconnectGameInfo(MemoryStream stream)
        {
            State = SlotMachineH0State.SMH0S_Reset;

            Startup();
        }

        // 리셋에 대한 응답
        protected void OnRcvResetAns(MemoryStream stream)
        {
            var msg = new ELTATEC.SlotMachineH0.SlotMachineH0_ResetAns();
            bool b = GameNetwork.Load(msg, stream);

            // On an error the state is left as it was, normally SMH0S_Wait, so spins stay refused.
            if (msg.ErrorCode != (int)ELTATEC.SlotMachineH0.ErrorCode.EC_OK)
            {
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + msg.ErrorCode);
                return;
            }

            // 결과를 받은 시점
            State = SlotMachineH0State.SMH0S_Reset;

            // reset 결과에 대해 알맞게 화면을 그림
            MyInfo.Instance.Balance = msg.Money;

            // The betting layout from the answer replaces SlotInfo's values before the reels are
            // reset and the controls turned on.
            SlotInfo.BettingMoneyPerLine = msg.BetMoneyPerLine;
            SlotInfo.BettingLineCount = msg.BetLineCount;
            SlotInfo.MaxBettingLineCount = msg.MaxBetLineCount;

            CopyBettingMoneyInfo(msg.BetMoneyTable);
            Reset();
            Startup();
        }

        /// <summary>
        /// Refused outside idle or betting states and during auto spin. Otherwise it moves to
        /// SMH0S_Betting and sends the per-line money and line count as value[0] and value[1].
        /// </summary>
        public void SendBettingNtf()
        {
            if (IsEnableChangeBet == false)
            {
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }
            
            State = SlotMachineH0State.SMH0S_Betting;
            SendToGRC(ELTATEC.GameAdlGroupID.GAGID_SlotMachineH0, ELTATEC.SlotMachineH0.TAGID._BettingNtf_Tag, SlotInfo.BettingMoneyPerLine, SlotInfo.BettingLineCount);
        }

        /// <summary>
        /// Sends the spin request and moves to SMH0S_SpinWait, where OnClickSpin and OnClickStop
        /// refuse input until the answer arrives.
        /// </summary>
        public void SendSpinAns()
        {
            State = SlotMachineH0State.SMH0S_SpinWait;
            SendToGRC(ELTATEC.GameAdlGroupID.GAGID_SlotMachineH0, ELTATEC.SlotMachineH0.TAGID._SpinReq_Tag);
        }

        // Spin에 대한 서버의 응답
        protected void OnRcvSpinAns(MemoryStream stream)
        {
            // RewardMoney and ResultRank are cleared before decoding, so CopyResultSymbol and
            // ResultGameID build them fresh for this answer.
            RewardMoney = 0;
            SlotInfo.ResultRank.Clear();

            var msg = new ELTATEC.SlotMachineH0.SlotMachineH0_SpinAns();
            bool b = GameNetwork.Load(msg, stream);
            State = SlotMachineH0State.SMH0S_Spin;
            // Free-spin state starts at None, and only ResultGameID can move it to Start.
            FreeSpinState = FreeSpinState.None;

            // On an error the state returns to SMH0S_Reset and the bet taken in OnClickSpin is returned.
            if (msg.ErrorCode != (int)ELTATEC.SlotMachineH0.ErrorCode.EC_OK)
            {
                State = SlotMachineH0State.SMH0S_Reset;
                MyInfo.Instance.Balance += SlotInfo.TotalBettingMoney;
                SetActiveButtons(true);
                SetActiveStopButton(false);

                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + msg.ErrorCode);
                return;
            }

            // slot info
            SlotInfo.PaidSpin = msg.PaidSpin;

            // player money
            PlayerMoney = msg.MoneyAfterSpin;

            // result symbol
            int[,] list = SlotInfo.ResultSymbols;
            // Fills ResultSymbols, and for a positive win also RewardMoney and a Line rank, before
            // ResultGameID may add a Scatter rank.
            CopyResultSymbol(SlotInfo.PaidSpin, ref list);

            ResultGameID(msg);

            SlotInfo.WinLevel = msg.WinLevel;
            // PlayerMoney already holds MoneyAfterSpin here; SetWinMoney later copies it to the
            // shown balance when connected.
            Spin();
            slotTest.SetTestEvent(0);


            Log("-[Spin Result]-----------------------------------------------------------");
            string str = string.Empty;
            // Logs each row across all reel columns, then the total line win; Matrix[0] must exist
            // for the row count.
            for (int i = 0, imax = msg.PaidSpin.MatrixLineWin.Matrix[0].Count; i < imax; ++i)
            {
                str = string.Format("-[Spin Result] ");
                for (int j = 0; j < msg.PaidSpin.MatrixLineWin.Matrix.Count; ++j)
                {
                    str += string.Format("{0}, ", msg.PaidSpin.MatrixLineWin.Matrix[j][i]);
                }

                Log(str);
            }
            str = string.Format("-[Spin Result] PayLines({0}) : ", msg.PaidSpin.MatrixLineWin.LineWin.Win);
            Log(str);
        }
    }
}
