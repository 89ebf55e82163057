/*
 * Runs one slot machine scene as a Unity component, from session token and login through game
 * init, spins, reel stops, win presentations, auto spins and free spin rounds. Control passes
 * through client events (SessionTokenValid, login, init, spinCompleted), the reel set's
 * SpinComplete and the win cycle's CycleComplete callbacks, coroutines and Invoke timers, and each
 * handler unsubscribes itself before the next step. M_State decides which button presses are
 * accepted, and its setter refreshes missions and balance. lastSpinResult, freeSpinBonus,
 * reelStopPositions and the free spin counters are filled by the result handlers and then read by
 * the stop and presentation steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;
using Genesis.Presentation.Reels.Behaviours;
using Genesis.M4.Web.Client;
using Genesis.M4.Events;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.Presentation;
using Genesis.Demo.NGUI;
using Genesis.Presentation.Wincycle.BigWin;
using Genesis.Presentation.Wincycle;

using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Tools;
using EVDALIX.UI;

using Reel = Genesis.M4.BusinessLogic.Reel;


namespace EVDALIX.Games.I0
{
    /// <summary>
    /// The attribute only places the component under this path in the editor's Add Component menu.
    /// The base class declares the Awake, Start, OnDestroy, ShowPayTable, OnExitRoom and stand-up
    /// members that are overridden below.
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/I0/I000/SlotMachine")]
    public class SlotMachine : GameMain
    {

        #region Configurable inspector members

        /// <summary>
        /// Position passed to GameMaxbetNotice.Show, together with maxbetNoticeContainer, each time
        /// the max bet button succeeds.
        /// </summary>
        [SerializeField] protected Vector3 maxbetNoticePosition = Vector3.zero;

        /// <summary>
        /// Scatter target for base spins. GetAnticipation starts marking reels once the scatters on
        /// the reels to the left reach one less than this value. With 3, scatters on the first two
        /// reels mark every reel after them.
        /// </summary>
        [SerializeField] protected int iBaseAnticipationMinCounter = 3;
        /// <summary>
        /// Same scatter target, used in place of the base value while M_bIsFreeSpin is set.
        /// </summary>
        [SerializeField] protected int iBonusAnticipationMinCounter = 3;
        /// <summary>
        /// Seconds added to a reel's stop delay for each multiplier step in
        /// ApplyBaseAnticipationHelper. With 1.5, a multiplier of 2 adds 3 seconds.
        /// </summary>
        [SerializeField] protected float AnticipationTimePerReel = 1.5f;
        /// <summary>
        /// Factor applied to a reel's normal spin speed while it anticipates. 1.5 makes the reel
        /// scroll half again as fast.
        /// </summary>
        [SerializeField] protected float AnticipationSpeed = 1.5f;

        
        /// <summary>
        /// Wait before the next auto spin when the previous server result had line or scatter wins.
        /// Without wins, PlayAutoSpin waits mc_fFreeSpinDelay instead.
        /// </summary>
        [SerializeField] protected float AutoSpinDefaultDelay = 2f;

        #endregion

        #region Constants
        /// <summary>
        /// Default delay in seconds before starting the free spins.
        /// </summary>
        [SerializeField] protected float mc_fFreeSpinDelay = .3f;

        /// <summary>
        /// Longest delay in seconds before the stop button is shown during a free spin.
        /// </summary>
        private const float FreeSpinDelayTime = 0.5f;
        #endregion

        #region Components
        /// <summary>
        /// Used to display the loading progress bar screen
        /// and loads the Scatter and UI game objects.
        /// </summary>
        [SerializeField]
        protected SlotLoadingPage loadingPage;

        /// <summary>
        /// Used to display the slot machine UI.
        /// </summary>
        [SerializeField]
        private SlotUI uiSlotMachine;

        /// <summary>
        /// Handles spinning the reels.
        /// </summary>
        [SerializeField]
        protected SlotReelPlayer reelPlayer;

        /// <summary>
        /// Used to show the pay table popup.
        /// </summary>
        [SerializeField]
        protected SlotPayTable payTablePopup;
        /// <summary>
        /// Used to show the intro.
        /// </summary>
        [SerializeField]
        protected SlotIntro intro;
        /// <summary>
        /// Used to show the pay lines
        /// </summary>
        [SerializeField]
        protected SlotWinLine winLine;

        /// <summary>
        /// Used to show big win presentation.
        /// </summary>
        [SerializeField]
        protected BigWinController bigWin;

        /// <summary>
        /// Used to request game gaffs.  Only use for demoing.
        /// </summary>
        [SerializeField]
        protected NGUIDemoController demoController;

        /// <summary>
        /// Maxbet notice container object.
        /// </summary>
        [SerializeField]
        protected Transform maxbetNoticeContainer;

        /// <summary>
        /// Used ot show the anticipation prefab.
        /// </summary>
        [SerializeField]
        protected GameObject AnticipationPrefab;

        /// <summary>
        /// Ticker that plays a named win clip with an amount. Bet changes and each new spin reset
        /// it to zero through PlayResultWinTicker.
        /// </summary>
        [SerializeField]
        protected SlotResultWin resultWinTicker;

        /// <summary>
        /// Used to produce messages on screen.
        /// </summary>
        [SerializeField]
        protected UILabel debugMsg;


        /// <summary>
        /// Used to show G* title at top with base game colors.
        /// </summary>
        [SerializeField]
        protected ObjectToggle baseGameBackgroundToggle;
        /// <summary>
        /// Used to show G* title at top with free spin colors.
        /// </summary>
        [SerializeField]
        protected ObjectToggle freeSpinBackgroundToggle;

        /// <summary>
        /// Shows the free spin start, retrigger and summary dialogs. Its button and scene
        /// transition events carry the flow into and out of the bonus, so StartFreeSpins and
        /// StopFreeSpins do nothing when it is unassigned.
        /// </summary>
        [SerializeField]
        protected SlotDialogMessage dialogMessage;
		#endregion

        #region Member Variables
        /// <summary>
        /// Number of paid lines. Only line games use it, in TotalBetMoney and in the spin request.
        /// </summary>
        protected int betLineCount;
        /// <summary>
        /// Bet per line for line games, or the whole bet for all-pays games. It is set from the
        /// init config and then moved through the Logic step methods.
        /// </summary>
        protected int betMoneyPerLine;
        protected long bonusShotReward;
        protected long freeSpinAccMoney;
        protected int autoSpinCount;

        /// <summary>
        /// Free spins still to play. It is set from the bonus on the triggering spin, raised by
        /// retriggers and lowered by one as each free spin starts.
        /// </summary>
        private long freeSpinCount;
        /// <summary>
        /// Number of free spins started in the current round, which is also the index of the next
        /// entry in freeSpinBonus.SpinSummaries. Once a spin has started, the summary being shown
        /// sits at freeSpinsPlayed - 1.
        /// </summary>
        private int freeSpinsPlayed;

        /// <summary>
        /// If this is true, the user clicked the spin button before the result is available.  Stop as soon as the result is ready.
        /// </summary>
        protected bool bIsWaitResultTimeout;
        

        /// <summary>
        /// The next gaff to play if defined
        /// </summary>
        protected List<List<string>> debugGaff;
        
        /// <summary>
        /// Indicates whether loading page is complete.
        /// </summary>
        protected bool bIsLoadingComplte;

        /// <summary>
        /// The result from the last spin.  Could also represent a free spin or bonus completion result.
        /// This is used for win presentation and stopping the reels.
        /// </summary>
        protected SpinResponse lastSpinResult;
        /// <summary>
        /// The free spins from the last spin.  Used to track properties of free spins in a multiple free spin game.
        /// </summary>
        protected FreeSpinProperties freeSpinBonus;

		/// <summary>
		/// Set by DoFreeSpinLogic and cleared by SpinRequest or MakeBaseGameReady. While set,
		/// stopping, anticipation, win presentation and balance updates read the free spin
		/// summaries instead of lastSpinResult.
		/// </summary>
		private bool isFreeSpin;

        /// <summary>
        /// Backing field of M_State. Assign through the property so that its mission and balance
        /// side effects run.
        /// </summary>
        private EState state;

        /// <summary>
        /// The active SlotMachine. The first instance to wake sets it, and any later instance
        /// removes its own component.
        /// </summary>
        public static SlotMachine ms_oInstance;

        /// <summary>
        /// The stop position of each reel for the current spin.
        /// </summary>
        protected long[] reelStopPositions = new long[5];
		#endregion

        #region Properties
        /// <summary>
        /// Game name sent with InitGame after login. This class sends an empty string, and the
        /// property is virtual so a subclass can supply another.
        /// </summary>
        protected virtual string GameInitName
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region Unity Events
        protected override void Awake()
        {
            // The lock makes the null check and the assignment of ms_oInstance a single step. Only
            // the first instance runs base.Awake; any later one calls Destroy on this component.
            lock (typeof(SlotMachine))
            {
                if (null == ms_oInstance)
                {
                    ms_oInstance = this;
                    base.Awake();
                }
                else
                {
                    Destroy(this);
                }
            }

            // Skipped in edit mode, so frame rate setup, prefab loading and the loading page only
            // happen at play time.
            if (Application.isPlaying)
            {
                SingletonNetwork<GraphicSystem>.Instance.SetupFrameRate(true);
                LoadPrefabs();

                // 로딩창을 띄운다.
                loadingPage.Open(null, true);
            }
        }

        /// <summary>
        /// Raises the Start event.
        /// </summary>
        protected override void Start()
        {
            // base.Start runs in edit mode as well; everything after the check is play-time only.
            base.Start();

            if (!Application.isPlaying) return;
            // The boot state. OnLoadingCompleted compares M_State with eLoginResponse to learn
            // whether login has already finished.
            M_State = EState.eLoginRequest;
            
            // The handler is attached before the token is requested, so it is in place however
            // soon the token becomes valid. It then leads to login, init and finally eBet.
            EvsaVoClient.Instance.SessionTokenValid += OnSessionToken;
            EvsaVoClient.Instance.GetSessionToken();
            
            // Setting the property also pushes the zero counter to the UI, if one is assigned.
            AutoSpinCount = 0;
			// Clears the pay table, intro and reels before anything is shown.
			Reset();
			
            // 로딩률을 지속적으로 수신한다.
            loadingPage.OnComplete += OnLoadingCompleted;
        }

        /// <summary>
        /// Last boot step, reached from OnLogin, OnLoadingCompleted or the intro closing. It starts
        /// base game music, sets up the UI and makes the reels visible again after OnLogin hid
        /// them.
        /// </summary>
        protected virtual void Startup()
        {
            // kickoff base game BGM
            SetBaseGameAudio();

            // if we have a UI, setup the start up settings for the component
            if (null != UISlotMachine)
            {
                // OnInit sets this label again, because OnLogin calls Startup right after
                // requesting InitGame, which can be before the init response has filled Logic.
                UISlotMachine.SetMaxBetLabel(CommonTools.MoneyFormat(Logic.MaxBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false, true, true));
                UISlotMachine.Show(true);
                // The same call is made wherever the machine returns to eBet.
                UISlotMachine.SetPlayerCanSpin(false);
            }

            // show the reels again
            CommonTools.SetActive(reelPlayer, true);
        }

        /// <summary>
        /// We need a valid sessionToken before the Login routine can execute
        /// </summary>
        private void OnSessionToken(object sender, EventArgs e)
        {
            // One-shot handler: removing it first keeps a later token event from starting a second
            // login.
            EvsaVoClient.Instance.SessionTokenValid -= OnSessionToken;

            StartMachineInternal();
        }

        /// <summary>
        /// Login result arrives in OnLogin, which removes this subscription again.
        /// </summary>
        private void StartMachineInternal()
        {           
            EvsaVoClient.Instance.login += OnLogin;
            EvsaVoClient.Instance.Login();
        }
        #endregion

        #region Login Machine
        /// <summary>
        /// Gets called after the login process has completed.
        /// </summary>
        /// <param name='sender'>The origin of this call</param>
        /// <param name='e'>The arguments pertaining to this request</param>
        protected void OnLogin(object sender, EventArgs e)
        {
            // Setting eLoginResponse here lets OnLoadingCompleted start the game view if loading
            // ends after login.
            M_State = EState.eLoginResponse;
            EvsaVoClient.Instance.login -= OnLogin;

            // now that we logged in, we can init the game
            EvsaVoClient.Instance.init += OnInit;
            // The response arrives in OnInit, which sets the game type, bets and reels and moves
            // the machine to eBet.
            EvsaVoClient.Instance.InitGame(GameInitName);

            // Login always starts on the base game background.
            SetBaseGameBackground();

            // hide the reels
            CommonTools.SetActive(reelPlayer, false);

            // The game view starts only after both login and loading are done, and whichever of
            // OnLogin and OnLoadingCompleted runs second starts it. If loading finished first,
            // bIsLoadingComplte is already true and this branch runs; if login finishes first,
            // OnLoadingCompleted starts the view later.
            if (bIsLoadingComplte)
            {
                if (null != Intro)
                {
                    // StartGameView is subscribed before Show so it can run when the intro closes.
                    // It then removes itself and calls Startup.
                    Intro.OnClosed += StartGameView;
                    Intro.Show(true);
                }
                else
                {
                    // start up the slot machine with base game background, backing track, and UI
                    Startup();
                }
            }
        }

        /// <summary>
        /// Gets called when loading progress is complete
        /// </summary>
        private void OnLoadingCompleted()
        {
            // Loading completes once, so the handler removes itself before doing anything else.
            loadingPage.OnComplete -= OnLoadingCompleted;
            bIsLoadingComplte = true;
            // Depends on enum order: any state from eLoginResponse onward means OnLogin has
            // already run.
            if (M_State >= EState.eLoginResponse)
            {
                if (null != Intro)
                {
                    Intro.OnClosed += StartGameView;
                    Intro.Show(true);
                }
                else
                {
                    // start up the slot machine with base game background, backing track, and UI
                    Startup();
                }
            }
        }

        /// <summary>
        /// Gets called with the intro is completed.
        /// </summary>
        private void StartGameView()
        {
            // Removing the handler keeps a second intro close from running Startup again.
            Intro.OnClosed -= StartGameView;

            // start up the slot machine with base game background, backing track, and UI
            Startup();
        }

        // Gets called after initializing the machine
        protected virtual void OnInit(object sender, InitEvent e)
        {
            // Removed first, so this handler runs once per InitGame request, even when the
            // response is null.
            EvsaVoClient.Instance.init -= OnInit;

            // Without a response the machine stays in eLoginResponse, and PlaySpin's state check
            // then refuses every spin.
            if (null == e.response)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > Could not init game");
                return;
            }

            // The server balance replaces the local one before any bet is placed.
            Singleton<MyInfo>.Instance.Balance = e.response.Balance;

            SimpleGameArtifact ga = e.response.Game;
            // Only the two known type strings set CurrentGameType and the bet steps. Any other
            // string skips both, but the reels are still initialized below.
            switch (ga.GameType)
            {
                case "LINED_GAME":
                    Logic.CurrentGameType = E_GameType.eLine;
                    InitLineGame(ga);
                    break;
                case "ALL_PAYS":
                    Logic.CurrentGameType = E_GameType.eAllPays;
                    InitAllPaysGame(ga);
                    break;
            }

            // Intialize the reels now
            reelPlayer.InitReels(ga);

            // The max bet label is set again here because Logic.MaxBetMoney is only final after
            // the init above.
            if (null != UISlotMachine)
            {
                UISlotMachine.SetMaxBetLabel(CommonTools.MoneyFormat(Logic.MaxBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false, true, true));
                UISlotMachine.SetPlayerCanSpin(false);
            }

            // Bet changes and spins only pass their state checks from eBet onward.
            M_State = EState.eBet;
        }

        /// <summary>
        /// Line games take their bet steps from the multiplier values. Example: values {5, 1, 10}
        /// with a default bet of 3 give ValidBets [1, 5, 10], and because 3 is not in that list the
        /// bet per line becomes 1.
        /// </summary>
        private void InitLineGame(SimpleGameArtifact ga)
        {
            // The int casts cut off fractions, so a default of 2.5 becomes 2. All configured lines
            // are paid by default, and Logic.LineCount is given the same count.
            BetMoneyPerLine = (int)ga.Config.DefaultBet;
            BetLineCount = (int)ga.Lines.NumberOfLines;
            Logic.LineCount = (int)ga.Lines.NumberOfLines;

            List<int> list = new List<int>();
            foreach (KeyValuePair<double, double> kvp in ga.Config.BetMultipliers)
            {
                list.Add((int)kvp.Value);
                list.Sort();
            }
            Logic.ValidBets = list;

            // by default, set BetMoneyPerLine to lowest possible default_bet
            if (!list.Contains(BetMoneyPerLine))
            {
                // With an empty multiplier list, the config default stays as the bet.
                if (list.Count > 0)
                    BetMoneyPerLine = list[0];
            }
        }

        /// <summary>
        /// All-pays games take the multiplier keys, not the values, as bet steps and always start
        /// on the smallest. Example: keys {20, 10} give ValidBets [10, 20] and a bet of 10.
        /// BetLineCount is not changed here.
        /// </summary>
        private void InitAllPaysGame(SimpleGameArtifact ga)
        {
            List<int> list = new List<int>();
            foreach (KeyValuePair<double, double> kvp in ga.Config.BetMultipliers)
            {
                list.Add((int)kvp.Key);
            }

            list.Sort();

            Logic.ValidBets = list;
            // by default, set BetMoneyPerLine to lowest possible default_bet
            BetMoneyPerLine = list[0];
        }

        /// <summary>
        /// 슬롯머신의 상태
        /// </summary>
        public enum EState
        {
            /// <summary>
            /// 로그인 요청
            /// </summary>
            eLoginRequest = 0,
            /// <summary>
            /// 로그인 응답
            /// </summary>
            eLoginResponse = 1,

            /// <summary>
            /// 베팅 등록대기 상태
            /// </summary>
            eBet = 2,

            /// <summary>
            /// 스핀 요청
            /// </summary>
            eSpinRequest = 3,
            /// <summary>
            /// 스핀 중
            /// </summary>
            eSpin = 4,
            /// <summary>
            /// 즉시 슬램스톱 중 (이 상태가 되면 PlaySpin메소드가 동작하지 않는다.)
            /// </summary>
            eSlam = 5,
            /// <summary>
            /// 베팅 결과출력 중
            /// </summary>
            eWinPresentation = 6,
            /// <summary>
            /// 무료스핀 진입에 대한 애니메이션 진행 상태
            /// </summary>
            eFreeSpinIntro = 7,

            /********* 자유게임중 *********/

            /// <summary>
            /// 무료스핀 대기 상태
            /// </summary>
            eFreeSpinIdle = 8,
            /// <summary>
            /// 무료스핀 결과 애니메이션
            /// </summary>
            eFreeSpinWinPresentation = 9,
            /// <summary>
            /// 무료스핀 회전중 상태
            /// </summary>
            eFreeSpin = 10,
            /// <summary>
            /// 무료스핀 회전 중 강제스톱(멈추지 않는 인터페이스 구조)
            /// </summary>
            eFreeSpinSlam = 11
        }

        /// <summary>
        /// Every assignment runs the switch, even one that repeats the current state. Spin request,
        /// spin and slam states do nothing more. eFreeSpinIntro first calls
        /// SetExceptionUpdate(false), then, like every other state, refreshes the game mission and
        /// checks the external balance.
        /// </summary>
        protected EState M_State
        {
            get
            {
                return state;
            }

            set
            {
                state = value;

                switch (state)
                {
                    case EState.eSpinRequest:
                    case EState.eSpin:
                    case EState.eSlam:
                        break;
                    case EState.eFreeSpinIntro:
                        Singleton<QuestInfo>.Instance.SetExceptionUpdate(false);
                        Singleton<QuestInfo>.Instance.UpdateGameMission();
                        SingletonNetwork<GameModule>.Instance.CheckExtBalance();
                        break;
                    default:
                        Singleton<QuestInfo>.Instance.UpdateGameMission();
                        SingletonNetwork<GameModule>.Instance.CheckExtBalance();
                        break;
                }
            }
        }

        /// <summary>
        /// Resets whichever of the pay table, intro and reel player are assigned. Called at Start
        /// and when leaving the room.
        /// </summary>
        protected void Reset()
        {
            if (null != payTablePopup) payTablePopup.Reset();
            if (null != intro) intro.Reset();
            if (null != reelPlayer) reelPlayer.Reset();
        }

        public SlotPayTable PayTablePopup
        {
            get
            {
                return payTablePopup;
            }
        }

        public SlotIntro Intro
        {
            get
            {
                return intro;
            }
        }

        public SlotWinLine WinLine
        {
            get
            {
                return winLine;
            }
        }

        public SlotUI UISlotMachine
        {
            get
            {
                return uiSlotMachine;
            }
        }

        protected long M_lFreeSpinCount
        {
            get { return freeSpinCount; }
            set { freeSpinCount = value; }
        }

        protected int M_iFreeSpinsPlayed
        {
            get { return freeSpinsPlayed; }
            set { freeSpinsPlayed = value; }
        }

        protected bool M_bIsFreeSpin
        {
            get { return isFreeSpin; }
            set { isFreeSpin = value; }
        }

        /// <summary>
        /// Shared SlotLogic instance holding the game type, bet steps, line counts and win tiers.
        /// It is fetched again on every access.
        /// </summary>
        protected SlotLogic Logic
        {
            get
            {
                return UIBaseLayout<SlotLogic>.Instance;
            }
        }


        public SlotReelPlayer ReelPlayer
        {
            get
            {
                return reelPlayer;
            }
        }

        public SlotResultWin ResultWinTicker
        {
            get { return resultWinTicker; }
        }

        /// <summary>
        /// Each assignment sends the UI the recomputed total together with both bet parts.
        /// </summary>
        public int BetLineCount
        {
            get
            {
                return betLineCount;
            }
            set
            {
                betLineCount = value;

                if (null != UISlotMachine)
                {
                    UISlotMachine.OnTotalBetChange(TotalBetMoney, betLineCount, BetMoneyPerLine);
                }
            }
        }

        /// <summary>
        /// InitLineGame sets this before BetLineCount, so the first UI notice carries the old line
        /// count and only the second one has the final total.
        /// </summary>
        public int BetMoneyPerLine
        {
            get
            {
                return betMoneyPerLine;
            }
            set
            {
                betMoneyPerLine = value;

                if (null != UISlotMachine)
                {
                    UISlotMachine.OnTotalBetChange(TotalBetMoney, BetLineCount, betMoneyPerLine);
                }
            }
        }

        /// <summary>
        /// Example: 10 per line on 20 lines is 200 for a line game, while an all-pays game bets
        /// just the 10. An unknown game type gives 0, and OnSpin then debits nothing.
        /// </summary>
        public int TotalBetMoney
        {
            get
            {
                switch (Logic.CurrentGameType)
                {
                    case E_GameType.eLine:
                        return (BetMoneyPerLine * BetLineCount);
                    case E_GameType.eAllPays:
                        return (BetMoneyPerLine);
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Apply the complete anticipation patterns to the scrolling reel
        /// </summary>
        /// <param name="lnAnticipation">The read positions where anticipation is applied.</param>
        protected virtual void ApplyAnticipationBehaviours(List<int> lnAnticipation)
        {
            // Anticipated reel indices are zero-based, so 2, 3 and 4 are the third to fifth reels;
            // any other index is ignored. Combinations are checked from widest to narrowest and
            // only the first match is applied. Example: {2, 4} has no 3, so only AddAnticipation3
            // runs; {3, 4} runs AddAnticipation45.
            bool bReel3 = false;
            bool bReel4 = false;
            bool bReel5 = false;
            foreach (int nIndex in lnAnticipation)
            {
                if (nIndex == 2)
                {
                    bReel3 = true;
                }
                if (nIndex == 3)
                {
                    bReel4 = true;
                }
                if (nIndex == 4)
                {
                    bReel5 = true;
                }
            }

            // ### 345 ###
            if (bReel3 && bReel4 && bReel5)
            {
                AddAnticipation345();
            }
            // ### 34 ###
            else if (bReel3 && bReel4)
            {
                AddAnticipation34();
            }
            // ### 3 ###
            else if (bReel3)
            {
                AddAnticipation3();
            }
            // ### 45 ###
            else if (bReel4 && bReel5)
            {
                AddAnticipation45();
            }
            // ### 4 ###
            else if (bReel4)
            {
                AddAnticipation4();
            }
            // ### 5 ###
            else if (bReel5)
            {
                AddAnticipation5();
            }
        }

        /// <summary>
        /// Passes reels 2, 3 and 4 to the particle helper with multipliers 1, 2 and 3. When there
        /// is no reel set it returns without the warning the other patterns log.
        /// </summary>
        private void AddAnticipation345() //357
        {
            ScrollingReelSet reels = ReelPlayer.Reels;
            if (null == reels)
            {
                return;
            }
            //append Anticipation to 3 reels
            string strSound = null;
            ApplyParticleAnticipationHelper(reels, 2, 1, strSound);
            ApplyParticleAnticipationHelper(reels, 3, 2, strSound);
            ApplyParticleAnticipationHelper(reels, 4, 3, strSound);
        }

        /// <summary>
        /// Walks the reels from left to right. For each reel it first decides from the scatters
        /// counted on earlier reels, then adds that reel's own scatters. A reel is marked when the
        /// count is at least the target minus one and the reels from it to the end are at least as
        /// many as the scatters still missing. Example with a target of 3 on five reels: scatters
        /// on reels 0 and 1 give a count of 2 at reel 2, so reels 2, 3 and 4 are returned.
        /// </summary>
        protected virtual List<int> GetAnticipation(Reel[] reels)
        {
            // A null reel array gives null rather than an empty list.
            if (null == reels)
            {
                return null;
            }
            
            List<int> lnIndexAnticipation = new List<int>();
            //...predict free spins evenly spanning 2+ consecutive reels
            int nNumScatter = 0;
            for (int ii = 0; ii < reels.Length; ++ii)
            {
                List<string> strSymbols = null;
                Reel rr = reels[ii];
                bool bAntiAvailable = false;
                // The threshold follows the spin type: the bonus target during free spins, the
                // base target otherwise.
                if (M_bIsFreeSpin)
                {
                    bAntiAvailable = nNumScatter >= iBonusAnticipationMinCounter - 1 &&
                    !(iBonusAnticipationMinCounter - nNumScatter > reels.Length - ii);
                }
                else
                {
                    bAntiAvailable = nNumScatter >= iBaseAnticipationMinCounter - 1 &&
                    !(iBaseAnticipationMinCounter - nNumScatter > reels.Length - ii);
                }
                if (bAntiAvailable)
                {
                    if (null == strSymbols)
                    {
                        strSymbols = new List<string>();
                    }
                    lnIndexAnticipation.Add(ii);
                }
                // Every visible symbol named SCATTER counts, so two on one reel add two.
                foreach (ReelSymbol rs in rr.Symbols)
                {
                    switch (rs.Symbol)
                    {
                        case "SCATTER":
                            ++nNumScatter;
                            break;
                        default:
                            break;
                    }
                }
            }
            return lnIndexAnticipation;
        }

        /// <summary>
        /// Particle anticipation on reels 2 and 3 with multipliers 1 and 2, plus a base stop delay
        /// on reel 4 lengthened by two steps.
        /// </summary>
        private void AddAnticipation34()  //34 - 357
        {
            ScrollingReelSet reels = ReelPlayer.Reels;
            if (null == reels)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > scrolling reels are null");
                return;
            }

            //append Anticipation to 3 reels
            string strSound = null;
            ApplyParticleAnticipationHelper(reels, 2, 1, strSound);
            ApplyParticleAnticipationHelper(reels, 3, 2, strSound);
            ApplyBaseAnticipationHelper(reels, 4, 2);
        }

        /// <summary>
        /// Particle anticipation on reel 2 only. Reels 3 and 4 each get one step of extra stop
        /// delay and the faster scroll.
        /// </summary>
        private void AddAnticipation3()  //3 - normal
        {
            ScrollingReelSet reels = ReelPlayer.Reels;
            if (null == reels)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > scrolling reels are null");
                return;
            }
            //append Anticipation to 1 reels
            string strSound = null;
            ApplyParticleAnticipationHelper(reels, 2, 1, strSound);
            ApplyBaseAnticipationHelper(reels, 3, 1);
            ApplyBaseAnticipationHelper(reels, 4, 1);
        }

        /// <summary>
        /// Reel 2 is left alone; reels 3 and 4 get particle anticipation with multipliers 1 and 2.
        /// </summary>
        private void AddAnticipation45()  //45 - 7
        {
            ScrollingReelSet reels = ReelPlayer.Reels;
            if (null == reels)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > scrolling reels are null");
                return;
            }
            //append Anticipation to 2 reels
            string strSound = null;
            ApplyParticleAnticipationHelper(reels, 3, 1, strSound);
            ApplyParticleAnticipationHelper(reels, 4, 2, strSound);
        }

        /// <summary>
        /// Particle anticipation on reel 3, plus one step of extra stop delay on reel 4.
        /// </summary>
        private void AddAnticipation4()  //4 - normal
        {
            ScrollingReelSet reels = ReelPlayer.Reels;
            if (null == reels)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > scrolling reels are null");
                return;
            }
            //append Anticipation to 1 reels
            string strSound = null;
            ApplyParticleAnticipationHelper(reels, 3, 1, strSound);
            ApplyBaseAnticipationHelper(reels, 4, 1);
        }

        /// <summary>
        /// Only the last reel, index 4, is anticipated.
        /// </summary>
        private void AddAnticipation5()  //5 - normal
        {
            ScrollingReelSet reels = ReelPlayer.Reels;
            if (null == reels)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > scrolling reels are null");
                return;
            }
            //append Anticipation to 1 reels
            string strSound = null;
            ApplyParticleAnticipationHelper(reels, 4, 1, strSound);
        }

        /// <summary>
        /// In this class the method only checks that nReelIndex lies inside the reel set and logs a
        /// warning when it does not. It is virtual, so a subclass can add the effect.
        /// </summary>
        protected virtual void ApplyParticleAnticipationHelper(ScrollingReelSet reels, int nReelIndex, int nMultiplier, string sAnticipateSound)
        {
             if (null == reels || null == reels.Reels || reels.Reels.Count <= nReelIndex)
             {
                  Warning(MethodBase.GetCurrentMethod().Name + " > INVALID Anticipation");
                 return;
             }
        }

        /// <summary>
        /// Makes one reel scroll faster and stop later through an AnticipationBehaviour. Example:
        /// StopDelays[4] of 0.8 s with multiplier 2 and AnticipationTimePerReel 1.5 gives a stop
        /// delay of 3.8 s, and a spin speed of 10 becomes 15.
        /// </summary>
        protected virtual void ApplyBaseAnticipationHelper(ScrollingReelSet reels, int nReelIndex, int nMultiplier)
        {
            // The index must be below the reel count; an index out of range only logs a warning.
            if (null == reels || null == reels.Reels || reels.Reels.Count <= nReelIndex)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > reels are null");
                return;
            }

            Genesis.Presentation.Reels.Reel reel = reels.Reels[nReelIndex];
            float stopDelay = reels.StopDelays[nReelIndex] +
                              (nMultiplier * AnticipationTimePerReel);

            AnticipationBehaviour behaviour = reel.AddBehaviour<AnticipationBehaviour>();
            behaviour.NewScrollSpeed = AnticipationSpeed * reels.SpinSpeeds[nReelIndex];
            behaviour.NewStopDelay = stopDelay;
        }
        #endregion

        #region BET & BETLINE Area
        /// <summary>
        /// Gets or sets auto spin count.
        /// </summary>
        /// <value>The auto spin count.</value>
        public int AutoSpinCount
        {
            get
            {
                return autoSpinCount;
            }

            // The setter pushes the counter to the UI. A count of zero is what makes IsEnableSpin
            // true and lets IsEnableChangeBet pass its auto spin check.
            set
            {
                autoSpinCount = value;

                if (UISlotMachine != null)
                {
                    UISlotMachine.OnAutoSpinCounterChange(autoSpinCount);
                }
            }
        }

        /// <summary>
        /// A bet change cancels any remaining auto spins and resets the win ticker to zero before
        /// the bet per line moves one step up through Logic.
        /// </summary>
        public virtual void OnClickBetMoneyPlus()
        {
            // Refused outside eBet and eWinPresentation, and while auto spins remain.
            if (!IsEnableChangeBet)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            AutoSpinCount = 0;
            ResultWinTicker.ResetRewardSpriteText();
            PlayResultWinTicker("RESULT.Win.Ticker", 0, true);
            BetMoneyPerLine = Logic.NextBetMoneyPerLine(BetMoneyPerLine);
        }

        /// <summary>
        /// Mirror of OnClickBetMoneyPlus; the bet per line moves one step down through Logic.
        /// </summary>
        public virtual void OnClickBetMoneyMinus()
        {
            if (!IsEnableChangeBet)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            AutoSpinCount = 0;
            ResultWinTicker.ResetRewardSpriteText();
            PlayResultWinTicker("RESULT.Win.Ticker", 0, true);
            BetMoneyPerLine = Logic.PrevBetMoneyPerLine(BetMoneyPerLine);
        }

        /// <summary>
        /// A line change keeps the ticker as it is and shows the paylines so the new count is
        /// visible.
        /// </summary>
        public virtual void OnClickBetLinePlus()
        {
            if (!IsEnableChangeBet)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            AutoSpinCount = 0;
            BetLineCount = Logic.NextBetLineCount(BetLineCount);
            ShowPayLine(true);
        }

        /// <summary>
        /// Mirror of OnClickBetLinePlus, stepping the line count down.
        /// </summary>
        public virtual void OnClickBetLineMinus()
        {
            if (!IsEnableChangeBet)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            AutoSpinCount = 0;
            BetLineCount = Logic.PrevBetLineCount(BetLineCount);
            ShowPayLine(true);
        }

        /// <summary>
        /// Does nothing when no reel player is assigned.
        /// </summary>
        private void ShowPayLine(bool show)
        {
            if (null != ReelPlayer)
            { ReelPlayer.ShowPayLine(show); }
        }

        /// <summary>
        /// Sets both bet parts to their Logic maximum, so the UI gets two total bet notices, the
        /// second with the full maximum, and then shows the max bet notice.
        /// </summary>
        public void OnClickMaxBet()
        {
            if (!IsEnableChangeBet)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            AutoSpinCount = 0;
            ResultWinTicker.ResetRewardSpriteText();
            PlayResultWinTicker("RESULT.Win.Ticker", 0, true);
            BetMoneyPerLine = Logic.MaxBetMoneyPerLine;
            BetLineCount = Logic.MaxBetLineCount;
            ShowMaxbetNotice(true);
        }

        /// <summary>
        /// true shows the notice at maxbetNoticePosition with maxbetNoticeContainer, false hides
        /// it.
        /// </summary>
        protected void ShowMaxbetNotice(bool show)
        {
            if (show)
            {
                GameMaxbetNotice noti = GameMaxbetNotice.Show(maxbetNoticePosition, maxbetNoticeContainer);
            }
            else
            {
                GameMaxbetNotice.Hide();
            }
        }
        #endregion

        #region AUTO SPIN Area
        /// <summary>
        /// Opening the auto spin popup stops a running series by zeroing the counter. A pending
        /// AutoDelay then finds zero and returns.
        /// </summary>
        public void OnShowAutoSpinPopup()
        {
            if (AutoSpinCount > 0)
            {
                AutoSpinCount = 0;
            }
        }

        /// <summary>
        /// Public entry for the spin button; the logic is in OnSpin, which is virtual.
        /// </summary>
        public virtual void OnClickSpin()
        {
            OnSpin();
        }

        /// <summary>
        /// One button both spins and stops. In eSpin or eFreeSpin it slams the reels to
        /// reelStopPositions, or to the active gaff; in any other state it tries to start a spin.
        /// </summary>
        protected virtual void OnSpin()
        {            
            // CancelInvoke drops any pending AutoDelay, StartLineWin or the 60 second
            // PlayerFreeSpinBegin before the press is handled.
            CancelInvoke();
            switch (M_State)
            {
                case EState.eFreeSpin:
                    M_State = EState.eFreeSpinSlam;
                    // The machine only reaches eFreeSpin in DoFreeSpinLogic and eSpin in
                    // OnSpinComplete, and each fills reelStopPositions there, so the positions
                    // belong to the current spin.
                    reelPlayer.Reels.Slam(reelStopPositions);
                    break;
                case EState.eSpin:
                    M_State = EState.eSlam;
                    bool bUsedDevSlam = false;
                    // A gaff is used for a single stop and then cleared, so the next spin uses the
                    // server result.
                    if (null != demoController && null != debugGaff)
                    {
                        bUsedDevSlam = true;
                        reelPlayer.Reels.DevSlam(debugGaff);
                        debugGaff = null;
                    }
                    if (!bUsedDevSlam)
                    {
                        reelPlayer.Reels.Slam(reelStopPositions);
                    }
                    break;
                default:
                    // this is the star spin
                    if (M_bIsFreeSpin || M_State == EState.eFreeSpinIdle)
                    {
                        if (PlaySpin())
                        {
                            if (!M_bIsFreeSpin)
                            {
                                // The balance is lowered locally at once, and OnReelSpinFinished
                                // later replaces it with the server balance.
                                Singleton<MyInfo>.Instance.Balance -= TotalBetMoney;

                                SpinLog();
                            }
                        }
                    }
                    else
                    {
                        // The check uses the full TotalBetMoney. If it fails, auto spins stop.
                        if (!NotEnoughMoney(TotalBetMoney))
                        {
                            if (PlaySpin())
                            {
                                if (!M_bIsFreeSpin)
                                {
                                    Singleton<MyInfo>.Instance.Balance -= TotalBetMoney;

                                    SpinLog();
                                }
                            }
                        }
                        else
                        {
                            AutoSpinCount = 0;
                            UISlotMachine.SetPlayerCanSpin(false);
                        }
                    }
                    break;
            }
        }
        #endregion

        #region Cache Load Area
        /// <summary>
        /// Called from Awake while playing. It is empty here and virtual, so a subclass can load
        /// its own prefabs.
        /// </summary>
        protected virtual void LoadPrefabs()
        {
        }
    #endregion

        #region Spin Area
        /// <summary>
        /// Bets can only change while idle or presenting a win, and never during an auto spin
        /// series.
        /// </summary>
        public bool IsEnableChangeBet
        {
            get
            {
                if (M_State != EState.eBet && M_State != EState.eWinPresentation)
                {
                    return false;
                }
                if (AutoSpinCount > 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Skips the running win presentation and moves the slot machine back to EState.eBet
        /// when no bonus was hit.
        /// </summary>
        protected virtual void SkipWinCycle()
        {
            // A new spin cuts short only the presentation of a plain win. When there is a bonus,
            // the presentation keeps running and the state stays eWinPresentation, so PlaySpin
            // then refuses and OnCycleComplete can still enter free spins. OnCycleComplete is
            // unsubscribed first so the stopped cycle starts no follow-up.
            if (M_State == EState.eWinPresentation)
            {
                if (lastSpinResult.SpinResult.Bonus == null)
                {
                    reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;

                    StopWinCycle();

                    M_State = EState.eBet;

                    if (null != UISlotMachine)
                    {
                        UISlotMachine.SetPlayerCanSpin(false);
                    }
                }
                return;
            }
        }

        /// <summary>
        /// 프리 스핀 플레이
        /// </summary>
        /// <param name="bPause">If set to <c>true</c> b pause.</param>
        public bool PlayFreeSpin(bool bPause)
        {
            // The spin button is disabled first, even when a check below fails.
            if (uiSlotMachine != null) uiSlotMachine.SetIsBtnSpinEnable(false);
            // The checks run in order: pending spins, then an idle or win presentation free spin
            // state, then reels at rest. Any failure returns false without changing state.
            if (M_lFreeSpinCount <= 0)
            {
                Log(MethodBase.GetCurrentMethod().Name + " > No pending free spins");
                return false;
            }

            if (
                !((M_State == EState.eFreeSpinIdle) || (M_State == EState.eFreeSpinWinPresentation))
                )
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT Free Spin - Invalid state: " + M_State.ToString());
                return false;
            }
            if (reelPlayer.IsPlayReels())
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT Free Spin - Reels are already playing");
                return false;
            }
            reelPlayer.WinCycle.StopWinCycle();
            PlayResultWinTicker("RESULT.Win.Ticker", 0, true);

            // With bPause the spin starts after mc_fFreeSpinDelay seconds; otherwise it starts at
            // once.
            if (bPause)
            {
                Coroutine co = StartCoroutine(RunFreeSpinInSeconds(mc_fFreeSpinDelay));
            }
            else
            {
                DoFreeSpinLogic();
            }
            return true;
        }

        /// <summary>
        /// Delayed start used by PlayFreeSpin; StopAllCoroutines cancels it if a stop or another
        /// free spin comes first.
        /// </summary>
        private IEnumerator RunFreeSpinInSeconds(float fDelay)
        {
            yield return new WaitForSeconds(fDelay);
            DoFreeSpinLogic();
        }

        /// <summary>
        /// Handles starting the logic for the free spins.
        /// </summary>
        protected virtual void DoFreeSpinLogic()
        {
            // Free spins send no server request; each one plays the next summary in freeSpinBonus.
            // StopAllCoroutines cancels any pending delayed start, stop timer or ticker coroutine
            // from the previous spin.
            if (null != uiSlotMachine) { uiSlotMachine.SetIsBtnSpinEnable(false); }
            StopAllCoroutines();
            StopWinCycle();

            // eFreeSpin is the state in which the spin button slams the reels.
            M_State = EState.eFreeSpin;

            M_bIsFreeSpin = true;
            SpinReels();

            // update our spin stop positions
            for (int ii = 0; ii < lastSpinResult.SpinResult.Reels.Length; ++ii)
            {
                // Stop positions come from the summary at freeSpinsPlayed, one below each reel's
                // first visible ReelPosition, so position 12 stops at 11. The number of reels is
                // taken from lastSpinResult.
                Reel reel = freeSpinBonus.SpinSummaries[freeSpinsPlayed].Reels[ii];
                reelStopPositions[ii] = reel.Symbols[0].ReelPosition - 1;
            }

            // A retrigger is added before this spin is counted. Example: 3 left with a retrigger
            // of 5 gives 8, then 7 after the decrement, while freeSpinsPlayed rises by one.
            long retriggerCount = freeSpinBonus.SpinSummaries[freeSpinsPlayed].RetriggerAmount;
            if (retriggerCount > 0)
            {
                M_lFreeSpinCount += retriggerCount;
            }

            ++freeSpinsPlayed;
            --M_lFreeSpinCount;
            // OnReelSpinFinished then reads the summary at freeSpinsPlayed - 1, because the
            // counter has already moved on.
            SetReelSpinCompleteEvent();
            // Both timers are started by name. FreeSpinStopDelay fires first, after at most 0.5 s,
            // and its StopAllReels stops every coroutine, including the 1 second ReelStopDelay.
            StartCoroutine("FreeSpinStopDelay");

            StartCoroutine("ReelStopDelay");
        }

        protected virtual void SpinReels()
        {
            // The reels start through the reel player when one is assigned.
            if (null != ReelPlayer) ReelPlayer.PlaySpin();
        }
        
        protected virtual IEnumerator FreeSpinStopDelay()
        {
            // Waits half the spin time when that is shorter than FreeSpinDelayTime, else
            // FreeSpinDelayTime: a spin time of 0.4 s waits 0.2 s, a spin time of 2 s waits 0.5 s.
            yield return new WaitForSeconds(reelPlayer.SpinTime < FreeSpinDelayTime ? reelPlayer.SpinTime / 2 : FreeSpinDelayTime);

            if (null != UISlotMachine) UISlotMachine.SetPlayerStop();

            // When a stop is already waiting for a result, OnSpinComplete does the stopping
            // instead.
            if (!bIsWaitResultTimeout) StopAllReels();
        }

        /// <summary>
        /// <para>
        /// Handles starting the spin logic.
        /// 베팅의 유효성 체크를 시작으로, 베팅 요청, 완료에 대한 후처리 등의 동작을 수행한다.</para>
        /// </summary>
        /// <returns><c>true</c>, if spin was played, <c>false</c> otherwise.</returns>
        public bool PlaySpin()
        {
            // Ends a plain win presentation so the new spin can start.
            SkipWinCycle();

            // In free spin idle, the spin button starts the first free spin, and
            // PlayerFreeSpinBegin cancels its 60 second automatic start.
            if (M_State == EState.eFreeSpinIdle)
            {
                PlayerFreeSpinBegin();
                return true;
            }

            // Server spins are allowed only from eBet or a finished presentation, and free spins
            // only from their win presentation.
            if (M_State != EState.eBet && M_State != EState.eWinPresentation && M_State != EState.eFreeSpinWinPresentation)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Invalid state (" + M_State + ")");
                return false;
            }

            if (reelPlayer.IsPlayReels())
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Reels are already playing");
                return false;
            }

            reelPlayer.WinCycle.StopWinCycle();
            PlayResultWinTicker("RESULT.Win.Ticker", 0, true);

            // might happen if we stop the last free spin
            if (EState.eFreeSpinWinPresentation == M_State)
            {
                // The next free spin is played from the summaries; nothing is sent to the server.
                DoFreeSpinLogic();
                return true;
            }
            
            return SpinRequest();
        }

        /// <summary>
        /// Clearing lastSpinResult means a stop that arrives before the response only sets
        /// bIsWaitResultTimeout. The reels start spinning before the request is sent.
        /// </summary>
        protected virtual bool SpinRequest()
        {
            lastSpinResult = null;
            freeSpinBonus = null;

            M_State = EState.eSpinRequest;
            // Every server spin is a base game spin; free spins only come from DoFreeSpinLogic.
            M_bIsFreeSpin = false;
            SpinReels();
            return DoSpinRequest();
        }

        /// <summary>
        /// 스핀 요청.
        /// 베팅정보를 게임서버로 보내는 request 액션을 수행한다.
        /// </summary>
        /// <returns></returns>
        protected virtual bool DoSpinRequest()
        {          
            // 응답 완료에 대한 이벤트를 구독한다.
            EvsaVoClient.Instance.spinCompleted += OnSpinComplete;

            // 이 코드가 없으면 결과 값이 지연 없이 도착할 경우
            // 릴 정지 지연에 대한 표현을 하지 못한다.
            Coroutine co = StartCoroutine("ReelStopDelay");

            // Cleared for this spin. StopAllReels sets it if a stop arrives before the response,
            // and OnSpinComplete then stops the reels itself.
            bIsWaitResultTimeout = false;

            // request for a local result
            SpinResponse response = null;

            // Takes the demo's active gaff for this spin, if there is one. It stays in debugGaff
            // until a stop, slam or quick stop uses it.
            if (null != demoController)
            {
                debugGaff = demoController.RemoveActiveGaff();
            }

            if (null != response)
            {
                OnSpinComplete(this, new SpinResponseEvent(response));
            }
            else
            {
                // standard response
                SpinRequest req = CreateSpinRequest();
                if (null != debugGaff)
                {
                    // A gaff goes with the spin to the development service, which plays the reels it names.
                    EvsaVoClient.Instance.InjectedSpin(CreateDevelopmentSpinRequest(req));
                }
                else
                {
                    // The result arrives through spinCompleted in OnSpinComplete.
                    EvsaVoClient.Instance.Spin(req);
                }
            }
            return true;
        }

        /// <summary>The spin request with the gaff's reels, one symbol list a reel, for the development service.</summary>
        protected Genesis.M4.Web.Data.DevelopmentSpinRequest CreateDevelopmentSpinRequest(SpinRequest req)
        {
            // Example: a gaff of two lists, one with three symbols and one with two, gives reels
            // at positions 0 and 1 whose symbols are indexed 0 to 2 and 0 to 1 in list order.
            Genesis.M4.Web.Data.DevelopmentSpinRequest devReq = new Genesis.M4.Web.Data.DevelopmentSpinRequest();
            devReq.request = req;
            devReq.matrix = new Reel[debugGaff.Count];
            for (int ii = 0; ii < debugGaff.Count; ++ii)
            {
                devReq.matrix[ii] = new Reel { Position = ii, Symbols = new ReelSymbol[debugGaff[ii].Count] };
                for (int jj = 0; jj < debugGaff[ii].Count; ++jj)
                    devReq.matrix[ii].Symbols[jj] = new ReelSymbol { Symbol = debugGaff[ii][jj], Index = jj };
            }
            return devReq;
        }

        protected virtual SpinRequest CreateSpinRequest()
        {
            // Currency and channel are fixed strings. Line games send the bet per line, the paid
            // lines and an induced multiplier of "0"; all-pays games send the bet on one line with
            // a multiplier of "1". Any other type sends only currency and channel.
            SpinRequest req = new SpinRequest();
            req.Currency = "evsavo";
            req.Channel = "mobile";
            switch (Logic.CurrentGameType)
            {
                case E_GameType.eLine:
                    req.Bet = BetMoneyPerLine;
                    req.Lines = BetLineCount;
                    req.InducedMultiplier = "0";
                    break;
                case E_GameType.eAllPays:
                    req.Bet = BetMoneyPerLine;
                    req.Lines = 1;
                    req.Multiplier = "1";
                    break;
                default:
                    break;
            }
            return req;
        }

        /// <summary>
        /// Called after we receive the spin result back.
        /// </summary>
        /// <param name='sender'>The origin of this call</param>
        /// <param name='e'>The spin result</param>
        protected virtual void OnSpinComplete(object sender, SpinResponseEvent e)
        {
            // Runs only for server results; free spins never come through here.
            if (null != UISlotMachine) UISlotMachine.SetPlayerStop();

            // 응답 완료에 대한 이벤트 구독 해제
            EvsaVoClient.Instance.spinCompleted -= OnSpinComplete;

            // 응답의 처리 
            lastSpinResult = null;
            lastSpinResult = e.response;

            // update our spin stop positions
            for (int ii = 0; ii < lastSpinResult.SpinResult.Reels.Length; ++ii)
            {
                // Each stop position is one below the reel's first visible ReelPosition; for
                // example, 12 gives 11.
                Reel reel = lastSpinResult.SpinResult.Reels[ii];
                reelStopPositions[ii] = reel.Symbols[0].ReelPosition - 1;
            }

            // is this a Free Spin?
            if (lastSpinResult.SpinResult.Bonus != null &&
                lastSpinResult.SpinResult.Bonus.BonusData != null &&
                lastSpinResult.SpinResult.Bonus.BonusData.Length > 0)
            {
                // A non-empty BonusData starts a free spin round: its first entry's properties
                // become freeSpinBonus, the remaining count is its FreeSpins and the index starts
                // again at 0.
                SetFreeSpinBonusData();
                M_lFreeSpinCount = freeSpinBonus.FreeSpins;
                freeSpinsPlayed = 0;
            }

            // can stop now?
            M_State = M_bIsFreeSpin ? EState.eFreeSpin : EState.eSpin;

            // Subscribed only now, once stop positions exist, so OnReelSpinFinished always has a
            // result to read.
            SetReelSpinCompleteEvent();

            // A stop was requested before the result arrived, so the reels are stopped now.
            if (bIsWaitResultTimeout)
            {
                StopAllReels();
            }
        }

        protected virtual void SetFreeSpinBonusData()
        {
            // Reads only the first BonusData entry.
            freeSpinBonus = lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<FreeSpinProperties>();
        }

        protected virtual void SetDemoFreeSpinBonusData()
        {
        }

        public void OnStopBtnClicked()
        {
            // Ignored until a result is in, because there are no stop positions yet.
            if (null == lastSpinResult)
            {
                return;
            }

            // Cancels the pending stop timers so only the quick stop acts on the reels.
            StopAllCoroutines();

            OnQuickStop();

        }

        protected virtual void OnQuickStop()
        {
            // Uses the demo gaff once when one is active, otherwise the stop positions from the
            // result.
            if (null != demoController && null != debugGaff)
            {
                reelPlayer.Reels.DevQuickStop(debugGaff);
                debugGaff = null;
            }
            else
            {
                reelPlayer.Reels.QuickStop(reelStopPositions);
            }
        }
        #endregion

        #region Stop Area

        /// <summary>
        /// Handles stopping the reels.
        /// </summary>
        /// <returns>The stop delay.</returns>
        private IEnumerator ReelStopDelay()
        {
            // this will help with the demo's auto-stop function
            // so we get all reels to play the anticipations 
            // and stop the same time to wait for results
            yield return new WaitForSeconds(1f);

            // Reached only when nothing cancelled the timer. Without a result, StopAllReels just
            // records the request.
            StopAllReels();
        }


        /// <summary>
        /// Common stop path for the timers, OnSpinComplete and FreeSpinStopDelay. Without a result
        /// it only records the request. With one it cancels every coroutine, applies anticipation
        /// for the symbols about to land and then stops the reels.
        /// </summary>
        protected void StopAllReels()
        {
            //do not stop reels until we have result
            if (null == lastSpinResult)
            {
                bIsWaitResultTimeout = true;
                return;
            }
            bIsWaitResultTimeout = false;

            //no need to process 'ReelStopDelay' any more
            StopAllCoroutines();

            if (M_bIsFreeSpin)
            {
                // freeSpinsPlayed was raised when the free spin started, so the current summary is
                // at freeSpinsPlayed - 1.
                List<int> activeAnticipation = GetAnticipation(freeSpinBonus.SpinSummaries[freeSpinsPlayed - 1].Reels);
                ApplyAnticipationBehaviours(activeAnticipation);
            }
            else
            {
                List<int> activeAnticipation = GetAnticipation(lastSpinResult.SpinResult.Reels);
                ApplyAnticipationBehaviours(activeAnticipation);
            }

            OnStop();
        }

        protected virtual void OnStop()
        {
            // Uses the demo gaff once when one is active, otherwise the stop positions from the
            // result.
            if (null != demoController && null != debugGaff)
            {
                reelPlayer.Reels.DevStop(debugGaff);
                debugGaff = null;
            }
            else
            {
                reelPlayer.Reels.Stop(reelStopPositions);
            }
        }

        /// <summary>
        /// Runs once per spin, after all reels have stopped. It works out the reward, then either
        /// starts a win presentation, which continues in OnCycleComplete, or, with nothing to show,
        /// moves straight to the next free spin, the free spin summary, an auto spin or eBet.
        /// </summary>
        protected virtual void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
        {
            // unregister call back to be ready to invoke for next spin
            CancelReelSpinCompleteEvent();

            // result money of this spin
            long reward = 0;
            // Set when a free spin retriggered, or when a base spin hit a bonus. Either case
            // forces a presentation even with no reward.
            bool isUsedRetrigger = false;

            if (M_bIsFreeSpin)
            {
                M_State = EState.eFreeSpinWinPresentation;
                reward = (long)(freeSpinBonus.SpinSummaries[freeSpinsPlayed - 1].TotalWonThisRound);
                isUsedRetrigger = (freeSpinBonus.SpinSummaries[freeSpinsPlayed - 1].RetriggerAmount > 0);

                // Shows the remaining spins against the round total; 7 left after 3 played reads
                // "7/10".
                if (null != UISlotMachine)
                {
                    // display remaining free spin counts
                    UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount + @"/" + (M_lFreeSpinCount + freeSpinsPlayed), true);
                }
            }
            else
            {
                M_State = EState.eWinPresentation;

                // A base spin shows only its line and scatter part. Example: a TotalWin of 500
                // with 400 from the bonus shows 100, and the 400 is revealed through the free
                // spins.
                reward = lastSpinResult.SpinResult.TotalWin;
                if (lastSpinResult.SpinResult.Bonus != null)
                {
                    reward -= lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound;
                    isUsedRetrigger = true;
                    if (null != UISlotMachine) UISlotMachine.SetIsBtnSpinEnable(false);
                }
                else
                {
                    if (null != UISlotMachine) UISlotMachine.SetPlayerCanSpin(false);
                }
            }

            // Win Cycle, reward money presentation and free spin cycle happen if there is result or retriggers
            if (reward > 0 || isUsedRetrigger)
            {
                // OnCycleComplete carries the flow on when the presentation ends, and StopWinCycle
                // removes it again.
                reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
                StartWinCycle(reward, TotalBetMoney);
                // Zero delay, so the ticker jumps straight to the reward on its tier's clip.
                StartCoroutine(OnResultWin(0, reward, false));

                // free spin ended, update balance with bonus result
                if (M_bIsFreeSpin)
                {
                    // hit retrigger, add local text for reminding amount of retrigger times
                    if (isUsedRetrigger)
                    {
                        if (null != dialogMessage)
                        {
                            dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify,
                                freeSpinBonus.SpinSummaries[freeSpinsPlayed - 1].RetriggerAmount.ToString());
                        }
                    }

                    // The balance grows as free spins reveal their wins. Example: a server balance
                    // of 1000 with 300 in bonus wins, after free spins that won 50 and 0, gives
                    // 1000 - 300 + 50 = 750.
                    long newBalance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;

                    long freeSpinTotalReward = 0;
                    for (int i = 0; i < freeSpinsPlayed; ++i)
                    {
                        freeSpinTotalReward += (long)(freeSpinBonus.SpinSummaries[i].TotalWonThisRound);
                    }
                    newBalance += freeSpinTotalReward;

                    Singleton<MyInfo>.Instance.Balance = newBalance;
                    if (null != UISlotMachine)
                    {
                        // display accumulated free spin reward.
                        UISlotMachine.SetBounsCurrentWin(freeSpinTotalReward.ToString(), true);

                        // remaining free spins still exist, can spin or stop
                        if (M_lFreeSpinCount > 0)
                        {
                            UISlotMachine.SetPlayerCanSpin(true);
                        }
                        // no pending free spins, can stop
                        else
                        {
                            UISlotMachine.SetIsBtnSpinEnable(false);
                        }
                    }
                }
                // base game
                else
                {
                    // The bonus wins are held back from the displayed balance until the free spins
                    // reveal them.
                    Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                }
            }
            else
            {
                // With no win, the next free spin starts after mc_fFreeSpinDelay. In the base game
                // this fails on the state check and the code falls through.
                if (PlayFreeSpin(true))
                {
                    if (null != UISlotMachine)
                    {
                        // remaining free spins still exist, can spin or stop
                        if (M_lFreeSpinCount > 0)
                        {
                            UISlotMachine.SetPlayerCanSpin(true);
                        }
                        // no pending free spins, can stop
                        else
                        {
                            UISlotMachine.SetIsBtnSpinEnable(false);
                        }
                    }

                    return;
                }

                // With no presentation pending, the full server balance is taken.
                Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;
                if (M_bIsFreeSpin)
                {
                    if (null != UISlotMachine) UISlotMachine.SetIsBtnSpinEnable(false);
                    // The last free spin ended without a win, so the summary dialog follows.
                    StopFreeSpins();
                }
                else if (!PlayAutoSpin())
                {
                    // Continues an auto spin series if one is running; otherwise returns to eBet.
                    M_State = EState.eBet;
                    if (null != UISlotMachine) UISlotMachine.SetPlayerCanSpin(false);
                }
            }
        }

        protected virtual void SetReelSpinCompleteEvent()
        {
            // Paired with CancelReelSpinCompleteEvent, which OnReelSpinFinished calls first, so
            // each spin gets exactly one callback.
            reelPlayer.Reels.SpinComplete += OnReelSpinFinished;
        }

        protected virtual void CancelReelSpinCompleteEvent()
        {
            reelPlayer.Reels.SpinComplete -= OnReelSpinFinished;
        }

        /// <summary>
        /// True as soon as any payline is five of a kind; a null array gives false.
        /// </summary>
        protected virtual bool CheckIfShowFiveOfKind(PaylineData[] lineWin)
        {
            if (null == lineWin)
            {
                return false;
            }

            for (int ii = 0; ii < lineWin.Length; ii++)
            {
                if (lineWin[ii].OfKind == 5)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tikcer표시 기능의 제어
        /// </summary>
        /// <returns>The win.</returns>
        /// <param name="delay">time between animations</param>
        /// <param name="reward">Reward.</param>
        /// <param name="isPlaying">If set to <c>true</c> is playing.</param>
        protected IEnumerator OnResultWin(float delay, long reward, bool isPlaying = false)
        {
            // Tiers are checked from highest to lowest using Logic's thresholds, so only the top
            // matching clip plays. For the three big tiers the ticker first resets to 0, waits
            // delay seconds and then shows the reward; a plain win shows the reward before
            // waiting.
            if (Logic.IsMegaWin(TotalBetMoney, reward))
            {
                PlayResultWinTicker("RESULT.Win.Mega.Ticker", 0, isPlaying);
                yield return new WaitForSeconds(delay);
                PlayResultWinTicker("RESULT.Win.Mega.Ticker", reward, isPlaying);
            }
            else if (Logic.IsSuperWin(TotalBetMoney, reward))
            {
                PlayResultWinTicker("RESULT.Win.Super.Ticker", 0, isPlaying);
                yield return new WaitForSeconds(delay);
                PlayResultWinTicker("RESULT.Win.Super.Ticker", reward, isPlaying);
            }
            else if (Logic.IsBigWin(TotalBetMoney, reward))
            {
                PlayResultWinTicker("RESULT.Win.Big.Ticker", 0, isPlaying);
                yield return new WaitForSeconds(delay);
                PlayResultWinTicker("RESULT.Win.Big.Ticker", reward, isPlaying);
            }
            else
            {
                PlayResultWinTicker("RESULT.Win.Ticker", reward, isPlaying);
                yield return new WaitForSeconds(delay);
            }
        }

        protected void PlayResultWinTicker(string clipName, long rewardMoney, bool isPlaying)
        {
            ResultWinTicker.PlayTicker(clipName, rewardMoney);
        }

        #region Free Spin Start Area

        /// <summary>
        /// Start the free spins
        /// </summary>
        protected virtual void StartFreeSpins()
        {
            // Both dialog events are subscribed before the dialog opens. The scene transition
            // calls MakeFreeSpinReady to switch the UI and background, and the button calls
            // StartingFreeSpins to enter the bonus; each handler removes itself.
            if (null != dialogMessage)
            {
                dialogMessage.OnBtnClecked += StartingFreeSpins;
                dialogMessage.OnSencetransitionCallback += MakeFreeSpinReady;
                dialogMessage.ShowDialogMessage(E_DialogStatus.GetFreeSpinNotify, freeSpinBonus.FreeSpins.ToString());
            }
        }

        /// <summary>
        /// Prepare UI and jackpots for being in free spin.
        /// </summary>
        protected virtual void MakeFreeSpinReady()
        {
            if (null != dialogMessage)
            {
                dialogMessage.OnSencetransitionCallback -= MakeFreeSpinReady;
            }
            if (null != UISlotMachine)
            {
                UISlotMachine.SetFreeSpinUI();
                // At the start of a round nothing has been played, so 10 free spins read "10/10".
                UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount + @"/" + (M_lFreeSpinCount + freeSpinsPlayed), true);
                UISlotMachine.SetBounsCurrentWin("0", true);
            }

            reelPlayer.WinCycle.StopWinCycle();
            PlayResultWinTicker("RESULT.Win.Ticker", 0, true);
            SetFreeGameBackground();
        }

        /// <summary>
        /// Gets called when user clicks on the free spins
        /// </summary>
        /// <param name='objName'>The object name of the free spins text</param>
        /// <param name='eventData'>The event data used if any</param>
        protected void StartingFreeSpins(string objName, object eventData)
        {
            if (null != dialogMessage)
            {
                dialogMessage.OnBtnClecked -= StartingFreeSpins;
            }
            // The button press leads through OnTransitionToBonus to eFreeSpinIdle.
            StringFreeSpinReel();
        }

        /// <summary>
        /// Start routine for the free spin visual reels
        /// </summary>
        protected virtual void StringFreeSpinReel()
        {
            // Virtual, so a subclass can run its own reel change before the bonus starts.
            OnTransitionToBonus(this, new EventArgs());
        }
        #endregion

        #region Free Spin End Area
        /// <summary>
        /// Stop the free spins and show the summary
        /// </summary>
        protected virtual void StopFreeSpins()
        {
            if (null != dialogMessage)
            {
                dialogMessage.OnBtnClecked += StopingFreeSpins;
                dialogMessage.OnSencetransitionCallback += MakeBaseGameReady;
                // The summary shows every bonus win of the round, taken from the triggering server
                // result.
                string totleRewardMoney = CommonTools.MoneyFormat(lastSpinResult.SpinResult.TotalBonusWins, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
                dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinResultNotify, totleRewardMoney);
            }
        }

        /// <summary>
        /// Prepare UI and jackpots for being in base game.
        /// </summary>
        protected virtual void MakeBaseGameReady()
        {
            if (null != dialogMessage)
            {
                dialogMessage.OnSencetransitionCallback -= MakeBaseGameReady;
            }
            // Clearing the flag returns stopping, presentation and balance handling to
            // lastSpinResult.
            M_bIsFreeSpin = false;
            if (null != UISlotMachine)
            {
                UISlotMachine.SetBaseSpinUI();
                UISlotMachine.SetFreeSpinCounter(string.Empty, false);
                UISlotMachine.SetBounsCurrentWin(string.Empty, false);
            }
            StopWinCycle();
            // The ticker ends on the round's total bonus wins.
            PlayResultWinTicker("RESULT.Win.Ticker", lastSpinResult.SpinResult.TotalBonusWins, true);
            SetBaseGameBackground();
        }
        /// <summary>
        /// Gets called when user clicks on the free spins stop
        /// </summary>
        /// <param name='objName'>The object name of the free spins text</param>
        /// <param name='eventData'>The event data used if any</param>
        protected void StopingFreeSpins(string objName, object eventData)
        {
            if (null != dialogMessage)
            {
                dialogMessage.OnBtnClecked -= StopingFreeSpins;
            }
            // The button press leads through OnTransitionFromBonus back to eBet.
            StopingFreeReelPlayer();
        }

        /// <summary>
        /// Each toggle is switched only if assigned; the free spin toggle is the opposite of the
        /// base one.
        /// </summary>
        protected virtual void SetBaseGameBackground()
        {
            if (null != baseGameBackgroundToggle)
            {
                baseGameBackgroundToggle.ToggleEnabled(true);
            }
            if (null != freeSpinBackgroundToggle)
            {
                freeSpinBackgroundToggle.ToggleEnabled(false);
            }
        }

        protected virtual void SetFreeGameBackground()
        {
            if (null != baseGameBackgroundToggle)
            {
                baseGameBackgroundToggle.ToggleEnabled(false);
            }
            if (null != freeSpinBackgroundToggle)
            {
                freeSpinBackgroundToggle.ToggleEnabled(true);
            }
        }
        /// <summary>
        /// ReelPlayer for stop free game and change reel symbols
        /// </summary>
        protected virtual void StopingFreeReelPlayer()
        {
            // Virtual, so a subclass can swap the reels before returning to the base game.
            OnTransitionFromBonus(this, new EventArgs());
        }
        #endregion
        #region Free Spin Area

        protected virtual void OnCycleComplete(object sender, EventArgs e)
        {
            // Removed first, so each presentation moves the flow on only once.
            reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;

            if (M_bIsFreeSpin)
            {
                if (M_lFreeSpinCount > 0)
                {
                    if (!PlayFreeSpin(false))
                    {
                        // In this step, OnSpinComplete method was already handled, therefore, PlayFreeSpin fails when
                        // remaining free spin counts is more than 0.
                        if (M_State == EState.eFreeSpin)
                        {
                            return;
                        }

                        Warning(MethodBase.GetCurrentMethod().Name + " > Can't start free spin");
                        // Falls back to eBet so the machine is not left stuck in a free spin
                        // state.
                        M_State = EState.eBet;

                        if (null != UISlotMachine)
                            UISlotMachine.SetPlayerCanSpin(true);
                    }
                }
                else
                {
                    // No spins left, so the round summary opens.
                    StopFreeSpins();
                }
            }
            else
            {
                // A base spin with a bonus goes to the free spin intro. Without one, an auto spin
                // series continues if running, otherwise the machine returns to eBet.
                bool enteredFreeSpins = (null != lastSpinResult.SpinResult.Bonus);

                // go into free spin mode
                if (enteredFreeSpins)
                {
                    //start animation reel
                    M_State = EState.eFreeSpinIntro;
                    if (null != UISlotMachine) UISlotMachine.SetIsBtnSpinEnable(false);
                    StartFreeSpins();
                }
                else
                {
                    if (!PlayAutoSpin())
                    {
                        M_State = EState.eBet;
                        if (null != UISlotMachine) UISlotMachine.SetPlayerCanSpin(false);
                    }
                }
            }
        }

        protected void OnTransitionToBonus(object sender, EventArgs e)
        {
            // The virtual hook runs before the bonus data is checked.
            OnReelPlayerTransitionToBonus();

            // Without bonus data the machine drops back to eBet instead of entering free spins.
            if (null == freeSpinBonus)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > Invalid bonus properties");

                M_State = EState.eBet;
                if (null != UISlotMachine) UISlotMachine.SetPlayerCanSpin(false);
                return;
            }

            M_State = EState.eFreeSpinIdle;
            SetBonusGameAudio();

            if (null != UISlotMachine) UISlotMachine.SetPlayerCanSpin(true);
            // If the player does not press spin within 60 seconds, the first free spin starts by
            // itself. OnSpin and PlayerFreeSpinBegin cancel this timer through CancelInvoke.
            Invoke("PlayerFreeSpinBegin", 60f);
        }

        protected virtual void OnReelPlayerTransitionToBonus() { }

        protected virtual void PlayerFreeSpinBegin()
        {
            // Cancels the 60 second automatic start so the round cannot begin twice.
            CancelInvoke();
            if (!PlayFreeSpin(false))
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > Can't start free spin");

                M_State = EState.eBet;
                return;
            }
        }

        protected void OnTransitionFromBonus(object sender, EventArgs e)
        {
            OnReelPlayerTransitionFromBonus();

            // Setting eBet first lets PlayAutoSpin below pass its state check.
            M_State = EState.eBet;

            if (null != UISlotMachine) UISlotMachine.SetPlayerCanSpin(false);

            SetBaseGameAudio();

            // An auto spin series interrupted by the bonus continues after it.
            if (AutoSpinCount > 0)
            {
                PlayAutoSpin();
            }
        }

        protected virtual void OnReelPlayerTransitionFromBonus() { }
        #endregion

        #endregion

        #region Sound Area
        protected virtual void SetBaseGameAudio()
        {
            // Music plays only when an audio manager exists.
            Genesis.Audio.AudioManager audioManager = Genesis.Audio.AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.PlayBaseBGM();
            }
        }

        protected virtual void SetBonusGameAudio()
        {
            Genesis.Audio.AudioManager audioManager = Genesis.Audio.AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.PlayBonusBGM();
            }
        }
        #endregion

        #region Animation
        /// <summary>
        /// Stop and start win presentation
        /// </summary>
        /// <param name="nWin">N win.</param>
        /// <param name="nBetAmount">N bet amount.</param>
        protected virtual void StartWinCycle(long nWin, long nBetAmount)
        {
            // When a big win presentation starts, the line wins wait GetBigWinDelay seconds
            // through Invoke; a spin press cancels that wait through CancelInvoke.
            if (bigWin.StartBigWin(nWin, nBetAmount))
            {
                Invoke("StartLineWin", bigWin.GetBigWinDelay());
            }
            else
            {
                StartLineWin();
            }
        }

        protected virtual void StartLineWin()
        {
            // Free spins show the current summary's line and scatter wins; base spins show those
            // of the server result.
            if (M_bIsFreeSpin)
            {
                StandardSpinSummary result = freeSpinBonus.SpinSummaries[freeSpinsPlayed - 1];
                reelPlayer.WinCycle.SetWins(result.LineWins, result.ScatterWins);
            }
            else
            {
                reelPlayer.WinCycle.SetWins(lastSpinResult.SpinResult.ReelWins, lastSpinResult.SpinResult.ScatterWins);
            }

            reelPlayer.WinCycle.StartWincycle();
        }


        protected virtual void StopWinCycle()
        {
            // Setting CycleComplete to null drops every subscriber, OnCycleComplete included, so a
            // stopped cycle moves the flow on no further.
            if (null != reelPlayer.WinCycle.CycleComplete)
            {
                reelPlayer.WinCycle.CycleComplete = null;
            }
            reelPlayer.WinCycle.StopWinCycle();
            bigWin.StopBigWin();
        }
        #endregion

        #region Auto Spin Area
        /// <summary>
        /// Spinning by hand is blocked while an auto spin series runs.
        /// </summary>
        public bool IsEnableSpin
        {
            get
            {
                return (0 < AutoSpinCount) ? false : true;
            }
        }

        public void OnSelectAutoSpin(GameObject button)
        {
            // The button's name is the count, parsed with int.Parse, which throws FormatException
            // for a non-numeric name.
            AutoSpinCount = int.Parse(button.name);
            // In eBet or eWinPresentation the stored count is one less than the chosen number; a
            // button named "10" stores 9.
            if (M_State == EState.eBet || M_State == EState.eWinPresentation)
            {
                --AutoSpinCount;
            }
        }

        /// <summary>
        /// Schedules the next auto spin through AutoDelay rather than spinning now. Returns false
        /// in any other state, or when the count is spent, so the caller can return to eBet.
        /// </summary>
        public bool PlayAutoSpin()
        {
            if (M_State != EState.eBet && M_State != EState.eWinPresentation)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > Can't start autospin in state: " + M_State);
                return false;
            }

            if (AutoSpinCount <= 0)
            {
                return false;
            }

            M_State = EState.eBet;
            if (null != UISlotMachine) UISlotMachine.SetPlayerCanSpin(false);

            // Waits AutoSpinDefaultDelay, 2 s by default, after a spin with line or scatter wins,
            // and mc_fFreeSpinDelay, 0.3 s by default, otherwise.
            Invoke("AutoDelay", HasAnyLineWinOrScatterWin() ? AutoSpinDefaultDelay : mc_fFreeSpinDelay);
            return true;
        }

        /// <summary>
        /// Looks only at the last server result, not at free spin summaries.
        /// </summary>
        private bool HasAnyLineWinOrScatterWin()
        {
            bool bLineWin = (null != lastSpinResult.SpinResult.ReelWins && lastSpinResult.SpinResult.ReelWins.Length > 0);
            bool bScatterWin = (null != lastSpinResult.SpinResult.ScatterWins && lastSpinResult.SpinResult.ScatterWins.Length > 0);
            return bLineWin || bScatterWin;
        }

        private void AutoDelay()
        {
            // The count is checked again because it may have been zeroed during the wait, for
            // example by OnShowAutoSpinPopup.
            if (AutoSpinCount <= 0)
            {
                return;
            }

            // Lowered before the click, so the UI shows the spins that remain after this one.
            --AutoSpinCount;

            if (null != UISlotMachine)
            {
                UISlotMachine.OnSpinClicked();
            }
        }
        #endregion

       /// <summary>
       /// Opens the pay table only when one is assigned.
       /// </summary>
       public override void ShowPayTable()
       {
           if (null != PayTablePopup)
           {
               PayTablePopup.Show(true);
           }
       }

        /// <summary>
        /// The reels and popups are cleared before the base class handles leaving the room.
        /// </summary>
        public override void OnExitRoom(long GSN)
        {
            // clear the reels
            Reset();

            base.OnExitRoom(GSN);
        }

        /// <summary>
        /// The player cannot stand up during a free spin round, including the idle wait before its
        /// first spin.
        /// </summary>
        public override bool IsEnablePlayerStandUp(long GSN)
        {
            if (!base.IsEnablePlayerStandUp(GSN))
            {
                return false;
            }

            if (M_bIsFreeSpin || M_State == EState.eFreeSpinIdle)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stops every sound, and removes the init handler so a late init response no longer
        /// reaches this component.
        /// </summary>
        protected override void OnDestroy()
        {
            if (Application.isPlaying)
            {
                SingletonNetwork<SoundSystem>.Instance.StopSoundAll();
                EvsaVoClient.Instance.init -= OnInit;
            }
            base.OnDestroy();
        }
    }
}
