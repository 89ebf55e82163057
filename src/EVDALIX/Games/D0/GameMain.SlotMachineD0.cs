/*
 * Runs the client side of a slot machine. It turns button clicks and key presses into bet, spin
 * and stop requests sent through SlotGRC, and it reacts to the server's reset, spin, bonus-shot
 * and reconnect answers by loading SlotLogic tables, balance and bets into this component. The
 * State property is the hub: its setter re-enables buttons through OnUpdateState, and OnResult
 * uses State plus two one-shot flags set by the answers to pick a result coroutine. The bet is
 * taken from the local balance when a spin starts, while the server's resulting balance is held in
 * DelayResultWin and applied only once the win has been presented. Reset stops the result
 * coroutines by their string names, so OnResult must keep starting them by name.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineD0;
using SlotMachineD0 = EVDALIX.ELTATEC.SlotMachineD0;
using EVDALIX.Tools;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using System.Linq;


namespace EVDALIX.Games.D0 {

    /// <summary>
    /// 슬롯머신 D0_D000
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/D0/D000/SlotMachine")]
    public class SlotMachine : GameMain {
        /// <summary>
        /// Opened by ShowPayTable and reset in SetupUI; SetupUI dereferences it without a null
        /// check.
        /// </summary>
        [SerializeField]
        protected SlotPayTable payTablePopup = null;

        /// <summary>
        /// Drives reels, pay lines and the characters; nearly every result coroutine and both spin
        /// methods go through it, so it must be assigned.
        /// </summary>
        [SerializeField]
        protected SlotReelPlayer reelPlayer = null;

        /// <summary>
        /// Reset with every other result display and, on reconnect, restored from the server's
        /// selected items and count.
        /// </summary>
        [SerializeField]
        protected SlotBonusShot bonusShot = null;


        /// <summary>
        /// Normal-play panel; the free-spin coroutines hide it while uiFreeSpin is shown and swap
        /// the two back when the round ends.
        /// </summary>
        [SerializeField]
        protected SlotUI uiSpin = null;

        /// <summary>
        /// Its activeSelf flag is read in OnResultBonusShotResult to tell whether a bonus ended a
        /// free-spin round.
        /// </summary>
        [SerializeField]
        protected SlotUI uiFreeSpin = null;


        /// <summary>
        /// Plays the full big, super or mega win presentation that OnResultWin waits on.
        /// </summary>
        [SerializeField]
        protected SlotResultWin resultWin = null;

        /// <summary>
        /// Main win ticker; reset and cleared whenever the bet money changes.
        /// </summary>
        [SerializeField]
        protected SlotResultWin resultWinTicker = null;

        /// <summary>
        /// Adds up line wins during free spins instead of the main ticker.
        /// </summary>
        [SerializeField]
        protected SlotResultWin resultScatterWinTicker = null;

        /// <summary>
        /// Plays the scatter result for the number of free spins won.
        /// </summary>
        [SerializeField]
        protected SlotResultScatter resultScatter = null;

        /// <summary>
        /// Shows the free-spin count; its LastCount is read back when free spins are retriggered.
        /// </summary>
        [SerializeField]
        protected SlotResultScatter resultScatterTicker = null;

        /// <summary>
        /// Plays the bonus result started at the end of OnResultBonusShotStart.
        /// </summary>
        [SerializeField]
        protected SlotResultBonus resultBonus = null;


        /// <summary>
        /// May be null; ShowFeverLogo then does nothing.
        /// </summary>
        [SerializeField]
        protected SlotLogoController logoController = null;


        /// <summary>
        /// Enabled only in the Reset and Betting states through OnUpdateState; the right-arrow and
        /// "+" keys act on it only while it is active and enabled.
        /// </summary>
        [SerializeField]
        protected GameObject betMoneyPlusButton = null;

        [SerializeField]
        protected GameObject betMoneyMinusButton = null;

        /// <summary>
        /// Set by the BetMoneyPerLine setter.
        /// </summary>
        [SerializeField]
        protected UILabel betMoneyLabel = null;

        [SerializeField]
        protected GameObject betLinePlusButton = null;

        [SerializeField]
        protected GameObject betLineMinusButton = null;

        /// <summary>
        /// Set by the BetLineCount setter.
        /// </summary>
        [SerializeField]
        protected UILabel betLineLabel = null;

        /// <summary>
        /// Rewritten by both bet setters, since TotalBetMoney depends on both values.
        /// </summary>
        [SerializeField]
        protected UILabel totalBetMoneyLabel = null;

        [SerializeField]
        protected GameObject maxBetButton = null;

        /// <summary>
        /// Filled in Startup from Logic.MaxBetMoney.
        /// </summary>
        [SerializeField]
        protected UILabel maxBetMoneyLabel = null;


        [SerializeField]
        protected GameObject autoSpinButton = null;

        /// <summary>
        /// Closed by every assignment to AutoSpinCount and opened by OnShowAutoSpinPopup only while
        /// no auto spins are left.
        /// </summary>
        [SerializeField]
        protected GameObject autoSpinPopup = null;

        /// <summary>
        /// Shown only while AutoSpinCount is above zero.
        /// </summary>
        [SerializeField]
        protected GameObject autoSpinCounter = null;

        [SerializeField]
        protected UILabel autoSpinCounterLabel = null;

        /// <summary>
        /// autoSpinStart and autoSpinStop are swapped by the AutoSpinCount setter: start shows at
        /// zero, stop shows while spins remain.
        /// </summary>
        [SerializeField]
        protected GameObject autoSpinStart = null;

        [SerializeField]
        protected GameObject autoSpinStop = null;

        /// <summary>
        /// The Space key triggers this only while it is active and enabled and IsEnableSpin holds.
        /// </summary>
        [SerializeField]
        protected GameObject spinButton = null;

        /// <summary>
        /// Shown or hidden by SetActiveStopButton, possibly after a delay, and disabled at once by
        /// OnClickStop.
        /// </summary>
        [SerializeField]
        protected GameObject stopButton = null;


        [SerializeField]
        protected GameObject ambientSoundObject = null;

        /// <summary>
        /// Parent and local position handed to GameMaxbetNotice.Show when the max bet is chosen.
        /// </summary>
        [SerializeField]
        protected Transform maxbetNoticeContainer = null;

        [SerializeField]
        protected Vector3 maxbetNoticePosition = Vector3.zero;

        /// <summary>
        /// Text shown for three seconds by ShowDebugMsg.
        /// </summary>
        [SerializeField]
        protected UILabel debugMsg = null;

        /// <summary>
        /// SetupUI hides it without a null check, so it must be assigned.
        /// </summary>
        [SerializeField]
        protected GameObject debugContainer = null;


        [SerializeField]
        protected AudioClip introSound = null;

        [SerializeField]
        protected AudioClip reelPlayBGM = null;

        [SerializeField]
        protected AudioClip freeSpinPlayBGM = null;

        [SerializeField]
        protected AudioClip bonusShotIntroSound = null;

        [SerializeField]
        protected AudioClip bonusShotPlayBGM = null;


        [SerializeField]
        protected AudioClip[] feverMadeSound = null;

        [SerializeField]
        protected AudioClip spinStopSound = null;

        [SerializeField]
        protected AudioClip[] feverWheelSound = null;

        [SerializeField]
        protected AudioClip scatterMadeSound = null;

        [SerializeField]
        protected AudioClip scatterFreeSpinIntroSound = null;

        [SerializeField]
        protected AudioClip scatterFreeSpinIntroEndSound = null;

        [SerializeField]
        protected AudioClip bonusMadeSound = null;

        [SerializeField]
        protected AudioClip spinSound = null;

        [SerializeField]
        protected AudioClip lineMadeSound = null;

        [SerializeField]
        protected AudioClip bigWinSound = null;

        [SerializeField]
        protected AudioClip superWinSound = null;

        [SerializeField]
        protected AudioClip megaWinSound = null;

        [SerializeField]
        protected AudioClip itemShowSound = null;

        [SerializeField]
        protected AudioClip itemShowAllSound = null;

        [SerializeField]
        protected AudioClip timerShowSound = null;

        [SerializeField]
        protected AudioClip timerHideSound = null;

        [SerializeField]
        protected AudioClip timerTickSound = null;


        /// <summary>
        /// Exposed through IntroDelay; nothing else in this class reads it.
        /// </summary>
        [SerializeField]
        protected float introDelay = 0.0f;


        /// <summary>
        /// Seconds from the last spin request until the stop button appears; SetActiveStopButton
        /// subtracts the time already passed.
        /// </summary>
        [SerializeField]
        protected float stopDelay = 0.4f;

        /// <summary>
        /// 스핀시 회전시킬 릴의 갯수
        /// </summary>
        [SerializeField]
        protected int spinCount = 2;

        /// <summary>
        /// 일반 스핀의 속도
        /// </summary>
        [SerializeField]
        protected float spinSpeed = 1.1f;

        /// <summary>
        /// 프리 스핀의 속도
        /// </summary>
        [SerializeField]
        protected float freeSpinSpeed = 1.4f;

        /// <summary>
        /// Exposed through SpinDelay.
        /// </summary>
        [SerializeField]
        protected float spinDelay = 0.2f;


        /// <summary>
        /// Exposed through IntroCardDelay.
        /// </summary>
        [SerializeField]
        protected float introCardDelay = 0.03f;


        /// <summary>
        /// One display delay per SlotLogic.WinTableIndex, read by casting the index to int, so the
        /// list must hold an entry for each index that WinDelayForDisplay is called with.
        /// </summary>
        [SerializeField]
        protected List<int> winDelayForDisplay = new List<int> { 80, 140, 180 };


        public GameObject AmbientSoundObject { get { return ambientSoundObject; } }


        public AudioClip IntroSound { get { return introSound; } set { introSound = value; } }

        public AudioClip ReelPlayBGM { get { return reelPlayBGM; } set { reelPlayBGM = value; } }

        public AudioClip FreeSpinPlayBGM { get { return freeSpinPlayBGM; } set { freeSpinPlayBGM = value; } }

        public AudioClip BonusShotIntroSound { get { return bonusShotIntroSound; } set { bonusShotIntroSound = value; } }

        public AudioClip BonusShotPlayBGM { get { return bonusShotPlayBGM; } set { bonusShotPlayBGM = value; } }


        public AudioClip[] FeverMadeSound { get { return feverMadeSound; } set { feverMadeSound = value; } }

        public AudioClip SpinStopSound { get { return spinStopSound; } set { spinStopSound = value; } }

        public AudioClip[] FeverWheelSound { get { return feverWheelSound; } }

        public AudioClip ScatterMadeSound { get { return scatterMadeSound; } set { scatterMadeSound = value; } }

        public AudioClip ScatterFreeSpinIntroSound { get { return scatterFreeSpinIntroSound; } set { scatterFreeSpinIntroSound = value; } }

        public AudioClip ScatterFreeSpinIntroEndSound { get { return scatterFreeSpinIntroEndSound; } set { scatterFreeSpinIntroEndSound = value; } }

        public AudioClip BonusMadeSound { get { return bonusMadeSound; } set { bonusMadeSound = value; } }

        public AudioClip SpinSound { get { return spinSound; } set { spinSound = value; } }

        public AudioClip LineMadeSound { get { return lineMadeSound; } set { lineMadeSound = value; } }

        public AudioClip BigWinSound { get { return bigWinSound; } set { bigWinSound = value; } }

        public AudioClip SuperWinSound { get { return superWinSound; } set { superWinSound = value; } }

        public AudioClip MegaWinSound { get { return megaWinSound; } set { megaWinSound = value; } }

        public AudioClip ItemShowSound { get { return itemShowSound; } set { itemShowSound = value; } }

        public AudioClip ItemShowAllSound { get { return itemShowAllSound; } set { itemShowAllSound = value; } }

        public AudioClip TimerShowSound { get { return timerShowSound; } set { timerShowSound = value; } }

        public AudioClip TimerHideSound { get { return timerHideSound; } set { timerHideSound = value; } }

        public AudioClip TimerTickSound { get { return timerTickSound; } set { timerTickSound = value; } }



        /// <summary>
        /// Both Logic and Server forward to shared singletons, so every slot machine reads and
        /// writes the same tables and connection.
        /// </summary>
        protected SlotLogic Logic { get { return SlotLogic.Instance; } }

        /// <summary>
        /// 슬롯 서버를 가져옴
        /// </summary>
        protected SlotGRC Server { get { return SlotGRC.Instance; } }


        public SlotReelPlayer ReelPlayer { get { return reelPlayer; } }

        public SlotBonusShot BonusShot { get { return bonusShot; } }


        public SlotResultScatter ResultScatter { get { return resultScatter; } }

        public SlotResultScatter ResultScatterTicker { get { return resultScatterTicker; } }

        public SlotResultBonus ResultBonus { get { return resultBonus; } }

        public SlotResultWin ResultWin { get { return resultWin; } }

        public SlotResultWin ResultWinTicker { get { return resultWinTicker; } }

        public SlotResultWin ResultScatterWinTicker { get { return resultScatterWinTicker; } }


        public SlotUI UISpin { get { return uiSpin; } }

        public SlotUI UIFreeSpin { get { return uiFreeSpin; } }

        public SlotPayTable PayTablePopup { get { return payTablePopup; } }

        public SlotLogoController LogoController { get { return logoController; } }


        /// <summary>
        /// 일반 스핀의 속도
        /// </summary>
        public float SpinSpeed { get { return spinSpeed; } set { spinSpeed = value; } }

        /// <summary>
        /// 프리 스핀의 속도
        /// </summary>
        public float FreeSpinSpeed { get { return freeSpinSpeed; } set { freeSpinSpeed = value; } }


        /// <summary>
        /// Picks freeSpinSpeed only while State is FreeSpin; every other state, Wait included, uses
        /// spinSpeed.
        /// </summary>
        public float CurrentSpinSpeed { get { return FreeSpinState(State) ? FreeSpinSpeed : SpinSpeed; } }


        public int SpinCount { get { return spinCount; } set { spinCount = value; } }

        /// <summary>
        /// 스핀시 각 릴의 동작 사간 차이, (초)
        /// </summary>
        public float SpinDelay { get { return spinDelay; } set { spinDelay = value; } }


        public float IntroDelay { get { return introDelay; } set { introDelay = value; } }

        public float IntroCardDelay { get { return introCardDelay; } set { introCardDelay = value; } }


        /// <summary>
        /// Casts the enum to a list position; an index past the end of winDelayForDisplay throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int WinDelayForDisplay(SlotLogic.WinTableIndex index) { return winDelayForDisplay[(int)index]; }


        /// <summary>
        /// Last free-spin count received from the server; OnRcvSpinAns compares it with the next
        /// answer before overwriting it.
        /// </summary>
        public int FreeSpinCount { get { return freeSpinCount; } set { freeSpinCount = value; } }

        /// <summary>
        /// During free spins this holds the server's running total, which OnResultFreeSpinResult
        /// presents as a single win.
        /// </summary>
        public long SpinAccMoney { get { return spinAccMoney; } set { spinAccMoney = value; } }

        public long BonusShotReward { get { return bonusShotReward; } set { bonusShotReward = value; } }


        /// <summary>
        /// Holds the balance a spin or bonus-shot answer reported, and the change from the earlier
        /// balance, until OnDelayResultWin copies playerMoney into the player's balance.
        /// </summary>
        public class ResultWinForDelay {
            public long playerMoney; public long changeMoney;
        }

        public ResultWinForDelay DelayResultWin { get { return delayResultWin; } set { delayResultWin = value; } }


        /// <summary>
        /// Besides storing the count, the setter keeps the auto-spin widgets in step; it runs on
        /// every decrement in PlayAutoSpin and OnSelectAutoSpin, not only on user choices.
        /// </summary>
        public int AutoSpinCount {
            get { return autoSpinCount; }
            set {
                autoSpinCount = value;

                // IsEnableSpin and IsEnableChangeBet are false while spins remain, and the State
                // setter only refreshes buttons when the state changes, so this re-runs the button
                // pass for the current state to re-enable spin and bet buttons once the count
                // drops to zero or below.
                if (0 >= autoSpinCount) OnUpdateState(State);

                if (autoSpinCounter != null) autoSpinCounter.SetActive(0 < autoSpinCount);
                if (autoSpinCounterLabel != null) autoSpinCounterLabel.text = autoSpinCount.ToString();


                // Any assignment closes the popup, including the one made after a count is picked
                // from it.
                if (autoSpinPopup != null) autoSpinPopup.SetActive(false);
                
                if (0 < autoSpinCount) {
                    if (autoSpinStart != null) autoSpinStart.SetActive(false);
                    if (autoSpinStop != null) autoSpinStop.SetActive(true);
                } else {
                    if (autoSpinStart != null) autoSpinStart.SetActive(true);
                    if (autoSpinStop != null) autoSpinStop.SetActive(false);
                }
            }
        }


        /// <summary>
        /// Both bet setters refresh the total label because TotalBetMoney is computed from the two
        /// values; for example 100 per line on 20 lines shows 2000.
        /// </summary>
        public int BetLineCount {
            get { return betLineCount; }
            set {
                betLineCount = value;

                if (betLineLabel != null) betLineLabel.text = betLineCount.ToString();

                if (totalBetMoneyLabel != null) totalBetMoneyLabel.text = CommonTools.MoneyFormat(TotalBetMoney);
            }
        }

        public int BetMoneyPerLine {
            get { return betMoneyPerLine; }
            set {
                betMoneyPerLine = value;

                if (betMoneyLabel != null) betMoneyLabel.text = CommonTools.MoneyFormat(betMoneyPerLine);

                if (totalBetMoneyLabel != null) totalBetMoneyLabel.text = CommonTools.MoneyFormat(TotalBetMoney);
            }
        }

        /// <summary>
        /// Not stored, so it always reflects the latest per-line bet and line count; it is both the
        /// amount deducted in OnClickSpin and the base for the win-tier checks in OnResultWin.
        /// </summary>
        public int TotalBetMoney { get { return BetMoneyPerLine * BetLineCount; } }


        /// <summary>
        /// True only in Reset or Betting with no auto spins pending; IsEnableChangeBet below uses
        /// the same rule.
        /// </summary>
        public bool IsEnableSpin {
            get { if (State != SlotMachineD0State.SMD0S_Reset && State != SlotMachineD0State.SMD0S_Betting) return false; if (0 < AutoSpinCount) return false; return true; }
        }

        /// <summary>
        /// Wait is not listed, so after PlaySpin moves to Wait the stop button stays off until the
        /// spin answer sets Spin, FreeSpin or BonusShot, and then only while the reels are still
        /// turning.
        /// </summary>
        public bool IsEnableStop {
            get { if (State != SlotMachineD0State.SMD0S_Spin && State != SlotMachineD0State.SMD0S_FreeSpin && State != SlotMachineD0State.SMD0S_BonusShot) return false; return ReelPlayer.IsPlayReels(); }
        }

        public bool IsEnableChangeBet {
            get { if (State != SlotMachineD0State.SMD0S_Reset && State != SlotMachineD0State.SMD0S_Betting) return false; if (0 < AutoSpinCount) return false; return true; }
        }



        /// <summary>
        /// The isPlaying checks in Awake, Start and OnDestroy skip this work in edit mode; passing
        /// Reset to PlayBGM stops all three background tracks.
        /// </summary>
        protected override void Awake() {
            base.Awake();

            if (UnityEngine.Application.isPlaying) {
                GraphicSystem.Instance.SetupFrameRate(true);

                PlayBGM(SlotMachineD0State.SMD0S_Reset);
            }
        }

        /// <summary>
        /// With a local server no seat comes from the room, so a PlayerInfo is built from the
        /// player's own GSN; sitting down with isOnJoin false sets Wait and sends the reset request
        /// whose answer later calls Startup.
        /// </summary>
        protected override void Start() {
            base.Start();

            if (UnityEngine.Application.isPlaying) {
                if (Server.UseLocalServer) {
                    EVDALIX.ELTATEC.Room.PlayerInfo player = new EVDALIX.ELTATEC.Room.PlayerInfo();

                    player.GameUserInfo = new EVDALIX.ELTATEC.Room.GameUserInfo();
                    player.GameUserInfo.GSN = DataPool.MyInfo.Instance.GSN;

                    PlayerSitdown(player, false);
                }

                SetupUI();
            }
        }

        /// <summary>
        /// The loading overlay shown here is hidden only by Startup, which runs after a reset
        /// answer or reconnect info arrives.
        /// </summary>
        protected void SetupUI() {
            ShowLoading(true);

            // Setting zero also runs the button pass for the current state and puts the auto-spin
            // widgets in their idle layout.
            AutoSpinCount = 0;

            PayTablePopup.Reset();

            UISpin.Reset();

            UIFreeSpin.Reset();

            Reset();

            debugContainer.SetActive(false);
        }

        protected override void OnDestroy() {
            if (UnityEngine.Application.isPlaying) {
                PlayBGM(SlotMachineD0State.SMD0S_Reset);
            }

            base.OnDestroy();
        }


        /// <summary>
        /// The base method always gets false for isInvited, whatever the caller passed.
        /// </summary>
        public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited) {
            base.OnJoinRoom(emptySeat, isReconnect, false);

            // On reconnect the machine waits in Wait until OnRcvReconnectGameInfo restores the
            // real state.
            if (isReconnect) {
                State = SlotMachineD0State.SMD0S_Wait;
            }
        }


        public override void PlayerSitdown(EVDALIX.ELTATEC.Room.PlayerInfo playerInfo, bool isOnJoin) {
            base.PlayerSitdown(playerInfo, isOnJoin);

            // A sit-down outside room joining starts a fresh session: buttons lock in Wait and the
            // server is asked for a reset, answered by OnRcvResetAns.
            if (!isOnJoin) {
                State = SlotMachineD0State.SMD0S_Wait;

                Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineD0, SlotMachineD0.TAGID._ResetReq_Tag);
            }
        }


        /// <summary>
        /// The player cannot stand up during a free-spin round or a bonus shot, on top of the base
        /// checks.
        /// </summary>
        public override bool IsEnablePlayerStandUp(long GSN) {
            if (!base.IsEnablePlayerStandUp(GSN)) return false;

            if (FreeSpinState(State)) return false;

            if (State == SlotMachineD0State.SMD0S_BonusShot) return false;

            return true;
        }

        /// <summary>
        /// Clears result displays, reels and result coroutines before the base class handles the
        /// exit.
        /// </summary>
        public override void OnExitRoom(long GSN) {
            Reset();

            base.OnExitRoom(GSN);
        }


        /// <summary>
        /// Key shortcuts act only when the matching on-screen button is both active and enabled, so
        /// keys follow the same rules as clicks; Space spins when possible and otherwise stops.
        /// </summary>
        protected override void Update() {
            #region Test Keys

            if (Input.GetKeyDown(KeyCode.Space)) {
                if (IsEnableSpin && CommonTools.GetActive(spinButton) && CommonTools.GetButtonEnable(spinButton)) {
                    OnClickSpin();
                } else if (IsEnableStop) {
                    if (CommonTools.GetActive(stopButton) && CommonTools.GetButtonEnable(stopButton)) {
                        OnClickStop();
                    }
                }
            } else if (Input.GetKeyDown(KeyCode.RightArrow) || CommonTools.UnityKeyDownBugfix("+")) {
                if (IsEnableChangeBet && CommonTools.GetActive(betMoneyPlusButton) && CommonTools.GetButtonEnable(betMoneyPlusButton)) {
                    OnClickBetMoneyPlus();
                }
            } else if (Input.GetKeyDown(KeyCode.LeftArrow) || CommonTools.UnityKeyDownBugfix("-")) {
                if (IsEnableChangeBet && CommonTools.GetActive(betMoneyMinusButton) && CommonTools.GetButtonEnable(betMoneyMinusButton)) {
                    OnClickBetMoneyMinus();
                }
            }

            #endregion


            base.Update();
        }


        /// <summary>
        /// Returns the inherited localGameMode flag unchanged.
        /// </summary>
        public override bool IsEnableLocalMode() { return this.localGameMode; }


        /// <summary>
        /// Sets State after the given number of seconds; run it with StartCoroutine.
        /// </summary>
        public IEnumerator NextState(SlotMachineD0State state, float time) {
            yield return new WaitForSeconds(time);

            State = state;
        }

        /// <summary>
        /// Yields one frame at a time until State equals any of the given states; with an empty
        /// argument list it never ends.
        /// </summary>
        public IEnumerator WaitState(params SlotMachineD0State[] state) {
            int i;
            for (;;) {
                for (i = 0; i < state.Length; ++i) {
                    if (State == state[i]) yield break;
                }
                yield return null;
            }
        }


        public SlotMachineD0State StatePrev { get { return statePrev; } }

        /// <summary>
        /// statePrev ignores Wait as an old state, so the Wait that PlaySpin sets between spins is
        /// skipped: FreeSpin, then Wait, then FreeSpin again leaves StatePrev as FreeSpin, which
        /// the free-spin start uses to tell a retrigger from a first entry.
        /// </summary>
        public SlotMachineD0State State {
            get { return state; }
            set {
                bool isUpdate = state != value;

                if (state != SlotMachineD0State.SMD0S_Wait) statePrev = state;

                state = value;


                // Buttons are refreshed only when the value actually changes; statePrev is updated
                // either way.
                if (isUpdate) OnUpdateState(value);
            }
        }

        /// <summary>
        /// Sets every button's enabled flag for the given state. Spinning and waiting states lock
        /// the bet and spin buttons but keep auto spin clickable so a running series can be
        /// cancelled; Reset and Betting unlock them by the IsEnable rules.
        /// </summary>
        protected void OnUpdateState(SlotMachineD0State state) {
            switch (state) {
            
            case SlotMachineD0State.SMD0S_Undefined:
                CommonTools.SetButtonEnable(betMoneyPlusButton, false);
                CommonTools.SetButtonEnable(betMoneyMinusButton, false);
                CommonTools.SetButtonEnable(betLinePlusButton, false);
                CommonTools.SetButtonEnable(betLineMinusButton, false);
                CommonTools.SetButtonEnable(maxBetButton, false);

                CommonTools.SetButtonEnable(spinButton, false);
                CommonTools.SetButtonEnable(autoSpinButton, false);


                CommonTools.SetButtonEnable(stopButton, IsEnableStop);
                SetActiveStopButton(IsEnableStop, 0.0f);
                break;

            case SlotMachineD0State.SMD0S_Wait:
            case SlotMachineD0State.SMD0S_Spin:
            case SlotMachineD0State.SMD0S_FreeSpin:
            case SlotMachineD0State.SMD0S_BonusShot:
                CommonTools.SetButtonEnable(betMoneyPlusButton, false);
                CommonTools.SetButtonEnable(betMoneyMinusButton, false);
                CommonTools.SetButtonEnable(betLinePlusButton, false);
                CommonTools.SetButtonEnable(betLineMinusButton, false);
                CommonTools.SetButtonEnable(maxBetButton, false);

                CommonTools.SetButtonEnable(spinButton, false);
                CommonTools.SetButtonEnable(autoSpinButton, true);


                CommonTools.SetButtonEnable(stopButton, IsEnableStop);
                // While spinning, the stop button appears only after stopDelay has passed since
                // the spin request.
                SetActiveStopButton(IsEnableStop, stopDelay);
                break;

            case SlotMachineD0State.SMD0S_Reset:
            case SlotMachineD0State.SMD0S_Betting:
                CommonTools.SetButtonEnable(betMoneyPlusButton, IsEnableChangeBet);
                CommonTools.SetButtonEnable(betMoneyMinusButton, IsEnableChangeBet);
                CommonTools.SetButtonEnable(betLinePlusButton, IsEnableChangeBet);
                CommonTools.SetButtonEnable(betLineMinusButton, IsEnableChangeBet);
                CommonTools.SetButtonEnable(maxBetButton, IsEnableChangeBet);

                CommonTools.SetButtonEnable(spinButton, IsEnableSpin);
                CommonTools.SetButtonEnable(autoSpinButton, true);


                CommonTools.SetButtonEnable(stopButton, IsEnableStop);
                SetActiveStopButton(IsEnableStop, 0.0f);
                break;

            }
        }

        /// <summary>
        /// Subtracts the time since the last spin request from the delay. With stopDelay 0.4 and an
        /// answer 0.1 seconds after the spin, the button appears 0.3 seconds later; after more than
        /// 0.4 seconds the delay is negative and it appears at once. Each call starts its own
        /// coroutine.
        /// </summary>
        private void SetActiveStopButton(bool enableStop, float delay) {
            float elapsTimeAfterSpin = Time.time - lastSpinTime;
            
            Coroutine cor = StartCoroutine(OnSetActiveStopButton(enableStop, delay - elapsTimeAfterSpin));
        }

        private IEnumerator OnSetActiveStopButton(bool enableStop, float delay) {
            if (0.0f < delay) yield return new WaitForSeconds(delay);

            CommonTools.SetActive(stopButton, enableStop);
        }


        /// <summary>
        /// Only FreeSpin counts; Wait between free spins does not.
        /// </summary>
        public bool FreeSpinState(SlotMachineD0State state) {
            return state == SlotMachineD0State.SMD0S_FreeSpin;
        }


        /// <summary>
        /// Clears all result displays, the reels and the bonus shot, then stops the result
        /// coroutines. StopCoroutine with a string only stops coroutines started with the same
        /// string, which OnResult does, so a new spin or bet change cuts off any presentation still
        /// running, including the endless line loop in OnResultSpin.
        /// </summary>
        protected void Reset() {
            ResultBonus.Reset();
            ResultScatter.Reset();

            ResultWin.Reset();

            ReelPlayer.Reset();
            
            BonusShot.Reset();

            StopCoroutine("OnResultSpin");

            StopCoroutine("OnResultFreeSpinStart");
            StopCoroutine("OnResultFreeSpin");
            StopCoroutine("OnResultFreeSpinResult");

            StopCoroutine("OnResultBonusShotStart");
            StopCoroutine("OnResultBonusShotResult");
        }

        /// <summary>
        /// Called once the server tables are loaded. If a result table exists, as after a
        /// reconnect, the reels show that result; otherwise they show a random intro. It then shows
        /// the normal panel, starts the reel music and hides the loading overlay.
        /// </summary>
        protected void Startup() {
            if (maxBetMoneyLabel != null) maxBetMoneyLabel.text = CommonTools.MoneyFormat(Logic.MaxBetMoney);

            if (Logic.ResultTable != null) {
                ReelPlayer.UpdateRandom();
                ReelPlayer.UpdateResult();
                ReelPlayer.Show();
            } else {
              ReelPlayer.UpdateRandom();
              StartCoroutine(ReelPlayer.ShowIntro());
            }
            
            UISpin.Show(true);
            
            PlayBGM(SlotMachineD0State.SMD0S_Spin);
            ShowLoading(false);
        }


        /// <summary>
        /// The AudioSource is kept so play starts the track only once and stop releases that same
        /// source; all three BGM helpers follow this pattern.
        /// </summary>
        public void PlayReelBGM(bool play) {
            if (!play) {
                if (reelBGMPlayer != null) {
                    SoundSystem.Instance.StopSoundBGM(reelBGMPlayer);
                    reelBGMPlayer = null;
                }
            }

            if (play) {
                if (reelBGMPlayer == null) {
                    reelBGMPlayer = SoundSystem.Instance.PlaySoundBGM(ReelPlayBGM, 0.0f);
                }
            }
        }

        public void PlayFreeSpinBGM(bool play) {
            if (!play) {
                if (freeSpinBGMPlayer != null) {
                    SoundSystem.Instance.StopSoundBGM(freeSpinBGMPlayer);
                    freeSpinBGMPlayer = null;
                }
            }

            if (play) {
                if (freeSpinBGMPlayer == null) {
                    freeSpinBGMPlayer = SoundSystem.Instance.PlaySoundBGM(FreeSpinPlayBGM, 0.0f);
                    freeSpinBGMPlayer.pitch = 1.0f;
                }
            }
        }

        public void PlayBonusShotBGM(bool play) {
            if (!play) {
                if (bonusShotBGMPlayer != null) {
                    SoundSystem.Instance.StopSoundBGM(bonusShotBGMPlayer);
                    bonusShotBGMPlayer = null;
                }
            }

            if (play) {
                if (bonusShotBGMPlayer == null) {
                    bonusShotBGMPlayer = SoundSystem.Instance.PlaySoundBGM(BonusShotPlayBGM, 0.0f);
                }
            }
        }

        public void PlayDefaultBGM() {
            PlayBGM(SlotMachineD0State.SMD0S_Spin);
        }

        /// <summary>
        /// Reset stops all three tracks; Spin, FreeSpin and BonusShot each play their own track and
        /// stop the other two; any other state leaves the music as it is.
        /// </summary>
        public void PlayBGM(SlotMachineD0State state) {
            switch (state) {
            case SlotMachineD0State.SMD0S_Reset:
                PlayReelBGM(false);
                PlayFreeSpinBGM(false);
                PlayBonusShotBGM(false);
                break;
            case SlotMachineD0State.SMD0S_Spin:
                PlayReelBGM(true);
                PlayFreeSpinBGM(false);
                PlayBonusShotBGM(false);
                break;
            case SlotMachineD0State.SMD0S_FreeSpin:
                PlayReelBGM(false);
                PlayFreeSpinBGM(true);
                PlayBonusShotBGM(false);
                break;
            case SlotMachineD0State.SMD0S_BonusShot:
                PlayReelBGM(false);
                PlayFreeSpinBGM(false);
                PlayBonusShotBGM(true);
                break;
            }
        }


        /// <summary>
        /// Starts a spin without charging for it: OnClickSpin deducts the bet, while free spins
        /// call this directly. It is allowed from Reset, Betting or FreeSpin, online only in the
        /// GS_SPIN or GS_FREESPIN game state, and never while reels still turn. The reels start
        /// before the request is sent; OnRcvSpinAns later supplies the result.
        /// </summary>
        public bool PlaySpin() {
            if (State != SlotMachineD0State.SMD0S_Reset && State != SlotMachineD0State.SMD0S_Betting && State != SlotMachineD0State.SMD0S_FreeSpin) {
                Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Invalid state");
                return false;
            }

            if (!Server.UseLocalServer && gameState != GameState.GS_SPIN && gameState != GameState.GS_FREESPIN) {
              Log(MethodBase.GetCurrentMethod().Name + " > Invalid GameState");
              return false;
            }

            if (ReelPlayer.IsPlayReels()) {
                Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Reels are already playing");
                return false;
            }

            Reset();

            ReelPlayer.PlaySpin();

            // Wait locks all bet and spin buttons until the spin answer arrives.
            State = SlotMachineD0State.SMD0S_Wait;


            Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineD0, SlotMachineD0.TAGID._SpinReq_Tag);

            // Timestamp used by SetActiveStopButton to delay the stop button.
            lastSpinTime = Time.time;

            return true;
        }

        /// <summary>
        /// Spends one auto spin. A failed spin cancels the rest, and the phone vibrates when the
        /// last spin is used. Picking 10 in the popup spins once and leaves 9; each later call
        /// spins and decrements, so the tenth spin leaves 0.
        /// </summary>
        public bool PlayAutoSpin() {
            if (AutoSpinCount <= 0) return false;

            if (!OnClickSpin()) {
                AutoSpinCount = 0;
                return false;
            } else {
                if (--AutoSpinCount == 0) {
                  Vibration.Instance.Vibrate(900, 9);
                }
                return true;
            }
        }


        /// <summary>
        /// Time.time of the last spin request sent by PlaySpin.
        /// </summary>
        protected float lastSpinTime = 0.0f;

        protected int freeSpinCount = 0;

        protected int betLineCount = 0;
        protected int betMoneyPerLine = 0;
        protected long bonusShotReward = 0;
        protected long spinAccMoney = 0;
        protected int autoSpinCount = 0;
        protected ResultWinForDelay delayResultWin = null;


        protected AudioSource reelBGMPlayer = null;
        protected AudioSource freeSpinBGMPlayer = null;
        protected AudioSource bonusShotBGMPlayer = null;


        /// <summary>
        /// One-shot flags set by the spin and bonus-shot answers and cleared by OnResult when read,
        /// so each special result is presented only once.
        /// </summary>
        protected bool freeSpinStartResult = false;
        protected bool bonusShotResult = false;

        /// <summary>
        /// Backing fields for State and StatePrev; change them only through the State setter, so
        /// buttons stay in sync.
        /// </summary>
        protected SlotMachineD0State state;
        protected SlotMachineD0State statePrev;


        /// <summary>
        /// OnResultBonusShotStart plays the bonus animation only for Playing; reconnect passes
        /// Restore.
        /// </summary>
        public enum PlayMode {
            Nothing = 0, Playing, Restore,
        }

        /// <summary>
        /// Picks the presentation for the answer just handled. In Spin, the free-spin flag means a
        /// free-spin round has just ended and the bonus flag means a bonus shot paid out; in
        /// FreeSpin, the flag means free spins were won or retriggered. Wait, Reset, Betting and
        /// Undefined start nothing, but quest missions are updated in every case.
        /// </summary>
        public void OnResult(PlayMode playMode) {
            switch (State) {
            case SlotMachineD0State.SMD0S_Spin:
                if (freeSpinStartResult) {
                    freeSpinStartResult = false;

                    StartCoroutine("OnResultFreeSpinResult", playMode);
                } else if (bonusShotResult) {
                    bonusShotResult = false;

                    StartCoroutine("OnResultBonusShotResult", playMode);
                } else StartCoroutine("OnResultSpin", playMode);
                break;
            case SlotMachineD0State.SMD0S_FreeSpin:
                if (freeSpinStartResult) {
                    freeSpinStartResult = false;

                    StartCoroutine("OnResultFreeSpinStart", playMode);
                } else StartCoroutine("OnResultFreeSpin", playMode);
                break;
            case SlotMachineD0State.SMD0S_BonusShot:
                StartCoroutine("OnResultBonusShotStart", playMode);
                break;
            }

            DataPool.QuestInfo.Instance.UpdateGameMission();
        }

        /// <summary>
        /// Copies the held server balance into the player's balance, so the balance changes after
        /// the win display and not when the answer arrives. The parameter is not read.
        /// </summary>
        protected void OnDelayResultWin(bool updateUserLevelInfo = true) {
            if (DelayResultWin != null) {
                DataPool.MyInfo.Instance.Balance = DelayResultWin.playerMoney;
                DelayResultWin = null;
            }

            GameModule.Instance.CheckExtBalance();
        }

        /// <summary>
        /// Checks the tiers from highest to lowest against the total bet. For a tier win it shows
        /// the ticker caption, waits the pay-line delay, plays the sound and the full presentation,
        /// then sets Reset and applies the balance. Reset must come before the callers'
        /// PlayAutoSpin, since PlaySpin refuses other states.
        /// </summary>
        protected IEnumerator OnResultWin(float delay, long reward, PlayMode playMode) {
            if (Logic.IsMegaWin(TotalBetMoney, reward)) {
                ResultWinTicker.PlayTicker("RESULT.Win.Mega.Ticker");

                yield return new WaitForSeconds(delay);

                SoundSystem.Instance.PlaySoundEFX(MegaWinSound);

                yield return StartCoroutine(ResultWin.PlayResult("RESULT.Win.Mega", reward, WinDelayForDisplay(SlotLogic.WinTableIndex.MegaWin)));

                ResultWinTicker.PlayTicker("RESULT.Win.Mega.Ticker", reward);


                State = SlotMachineD0State.SMD0S_Reset;

                OnDelayResultWin();
            } else if (Logic.IsSuperWin(TotalBetMoney, reward)) {
                ResultWinTicker.PlayTicker("RESULT.Win.Super.Ticker");

                yield return new WaitForSeconds(delay);
                
                AudioSource superWinSndPlayer = SoundSystem.Instance.PlaySoundEFX(SuperWinSound);
                
                yield return StartCoroutine(ResultWin.PlayResult("RESULT.Win.Super", reward, WinDelayForDisplay(SlotLogic.WinTableIndex.SuperWin)));

                ResultWinTicker.PlayTicker("RESULT.Win.Super.Ticker", reward);


                State = SlotMachineD0State.SMD0S_Reset;

                OnDelayResultWin();
            } else if (Logic.IsBigWin(TotalBetMoney, reward)) {
                ResultWinTicker.PlayTicker("RESULT.Win.Big.Ticker");

                yield return new WaitForSeconds(delay);

                AudioSource bigWinSndPlayer = SoundSystem.Instance.PlaySoundEFX(BigWinSound);

                yield return StartCoroutine(ResultWin.PlayResult("RESULT.Win.Big", reward, WinDelayForDisplay(SlotLogic.WinTableIndex.BigWin)));

                ResultWinTicker.PlayTicker("RESULT.Win.Big.Ticker", reward);


                State = SlotMachineD0State.SMD0S_Reset;

                OnDelayResultWin();
            } else {
                OnDelayResultWin();


                State = SlotMachineD0State.SMD0S_Reset;

                ResultWinTicker.PlayTicker("RESULT.Win.Ticker", reward);


                yield return new WaitForSeconds(delay);
            }
        }

        /// <summary>
        /// Presents a normal spin. During auto spin, when lines pay and no bonus or scatter was
        /// made, only the best line is played and awaited before the win; otherwise the pay lines
        /// are only activated and their delay is passed on.
        /// </summary>
        protected IEnumerator OnResultSpin(PlayMode playMode) {
            if (Logic.IsMadeLine()) SoundSystem.Instance.PlaySoundEFX(LineMadeSound);

            SlotCard[,] resultCards;
            float delay = 0.0f;

            int lineMadeCount = Logic.LineMadeCount();
            resultCards = ReelPlayer.FindVisibleCards();

            if (AutoSpinCount > 0 && 0 < lineMadeCount && !Logic.IsMadeBonus() && !Logic.IsMadeScatter()) {
                ReelPlayer.ActivatePayLine(resultCards);
                yield return StartCoroutine(ShowCardAnimationAfterLineMade(resultCards));
            } else {
                delay = ReelPlayer.ActivatePayLine(resultCards);
            }

            yield return StartCoroutine(OnResultWin(delay, Logic.RewardLine(BetMoneyPerLine), playMode));

            // When an auto spin starts here, the line loop below is skipped, because that spin's
            // Reset would stop this coroutine anyway.
            if (PlayAutoSpin()) {
                Log(MethodBase.GetCurrentMethod().Name + " > Line animation is skipped by AutoSpin");
                yield break;
            }

            // lineMadeCount never changes, so this cycles through the paying lines until Reset
            // stops the coroutine by name on the next spin or bet change. With no paying line the
            // loop is skipped.
            while (0 < lineMadeCount) {
                for (int i = 0; i < Logic.ResultRank.Count; ++i) {
                    SlotLogic.RankInfo rankInfo = Logic.ResultRank[i];

                    if (rankInfo.rank == SlotLogic.Rank.Line) {
                        for (int j = 0; j < rankInfo.count; ++j) {
                            // LineRule maps a line and reel to a row, and resultCards is indexed
                            // by row then reel, so this selects the line's card on each of its
                            // first rankInfo.count reels.
                            ReelPlayer.Lines[rankInfo.line].SelectCard(resultCards[Logic.LineRule[rankInfo.line, j], j]);
                        }

                        yield return null;

                        for (int j = 0; j < rankInfo.count; ++j) {
                            resultCards[Logic.LineRule[rankInfo.line, j], j].gameObject.SetActive(false);
                        }

                        delay = ReelPlayer.Lines[rankInfo.line].Show(false);
                        // A single paying line gets an extra half second so it does not replay
                        // back to back.
                        yield return new WaitForSeconds(delay + (lineMadeCount == 1 ? 0.5f : 0.0f));

                        ReelPlayer.Lines[rankInfo.line].ResetAnimation();
                        ReelPlayer.Lines[rankInfo.line].ResetReelCards();

                        yield return null;

                        ReelPlayer.Lines[rankInfo.line].ResetLineCards();
                        ReelPlayer.Lines[rankInfo.line].ResetLine();
                    }
                }
            }
        }


        /// <summary>
        /// Plays one pass of the best-paying line. The index returned by MostRewardLine is used as
        /// a ResultRank position, and nothing is shown when that entry is not a Line rank.
        /// </summary>
        protected IEnumerator ShowCardAnimationAfterLineMade(SlotCard[,] resultCards)
        {
            float delay = 0.0f;

            int lineMadeCount = Logic.LineMadeCount();
            int mostRewardLine = Logic.MostRewardLine(BetMoneyPerLine);

            if (lineMadeCount >= 1) {
                SlotLogic.RankInfo rankInfo = Logic.ResultRank[mostRewardLine];

                if (rankInfo.rank == SlotLogic.Rank.Line)
                {
                    for (int j = 0; j < rankInfo.count; ++j) {
                        ReelPlayer.Lines[rankInfo.line].SelectCard(resultCards[Logic.LineRule[rankInfo.line, j], j]);
                    }

                    yield return null;

                    for (int j = 0; j < rankInfo.count; ++j)
                    {
                        resultCards[Logic.LineRule[rankInfo.line, j], j].gameObject.SetActive(false);
                    }

                    delay = ReelPlayer.Lines[rankInfo.line].Show(false);
                    yield return new WaitForSeconds(delay);

                    ReelPlayer.Lines[rankInfo.line].ResetAnimation();
                    ReelPlayer.Lines[rankInfo.line].ResetReelCards();

                    yield return null;

                    ReelPlayer.Lines[rankInfo.line].ResetLineCards();
                    ReelPlayer.Lines[rankInfo.line].ResetLine();
                }
            }
        }


        /// <summary>
        /// Starts or retriggers free spins. A retrigger, seen from StatePrev being FreeSpin, adds
        /// the line reward to the free-spin ticker; a first entry shows it on the main ticker and
        /// applies the held balance. After the scatter result it shows the count and starts the
        /// first free spin, which PlaySpin does without a bet.
        /// </summary>
        protected IEnumerator OnResultFreeSpinStart(PlayMode playMode) {
            Vibration.Instance.Vibrate(400, 1);
            ShowFeverLogo(true);
            PlayBGM(SlotMachineD0State.SMD0S_FreeSpin);

            
            long freespinReward = Logic.RewardLine(BetMoneyPerLine);
            if (FreeSpinState(StatePrev)) ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", freespinReward);
            else {
                ResultWinTicker.PlayTicker("RESULT.Win.Ticker", freespinReward);

                OnDelayResultWin(updateUserLevelInfo: false);
            }

            float delay = 0.0f;
            SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();

            float delayPayLine = ReelPlayer.ActivatePayLine(resultCards);

            
            // delay keeps the value returned by the last scatter card in reel-by-reel order, and
            // the coroutine waits that long.
            for (int j = 0; j < Logic.ReelCount; ++j)
            {
                for (int i = 0; i < Logic.RowCount; ++i)
                {
                    if (resultCards[i, j].Kind == SlotLogic.Rank.Scatter)
                        delay = resultCards[i, j].MadeScatter();
                }
            }


            AudioSource sndPlayer = SoundSystem.Instance.PlaySoundEFX(ScatterMadeSound);

            yield return new WaitForSeconds(delay);

            

            if (!FreeSpinState(StatePrev)) {
                ReelPlayer.PlayCharacter("Open.FreeSpin");
            }

            UISpin.Show(false);
            UIFreeSpin.Show(true);


            // A retrigger resumes the count ticker from one below its last value; a first entry
            // starts the count and the running win at zero.
            if (FreeSpinState(StatePrev)) ResultScatterTicker.PlayTicker(ResultScatterTicker.LastCount - 1);
            else {
                ResultScatterTicker.PlayTicker(0);
                ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", 0);
            }
            
            yield return StartCoroutine(ResultScatter.PlayResult((int)Logic.RewardScatter()));

            ResultScatterTicker.PlayTicker(FreeSpinCount);

            bool res = PlaySpin();
        }

        /// <summary>
        /// Presents each free spin: refreshes the count and this spin's line reward, plays the best
        /// line, then chains the next free spin. No balance is applied here; each answer replaces
        /// the held balance and OnResultWin applies it when the round ends.
        /// </summary>
        protected IEnumerator OnResultFreeSpin(PlayMode playMode) {
            UISpin.Show(false);
            UIFreeSpin.Show(true);

            PlayBGM(SlotMachineD0State.SMD0S_FreeSpin);

            if (Logic.IsMadeLine()) SoundSystem.Instance.PlaySoundEFX(LineMadeSound);

            ResultScatterTicker.PlayTicker(FreeSpinCount);
            ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.RewardLine(BetMoneyPerLine));

            SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();
            float delay = ReelPlayer.ActivatePayLine(resultCards);

            yield return StartCoroutine(ShowCardAnimationAfterLineMade(resultCards));

            PlaySpin();
        }

        /// <summary>
        /// Runs when the answer back in Spin lowered the free-spin count, meaning the round is
        /// over. It shows the last line, restores the normal panel and logo, presents SpinAccMoney
        /// as one win, closes the character and continues auto spin.
        /// </summary>
        protected IEnumerator OnResultFreeSpinResult(PlayMode playMode) {
            if (Logic.IsMadeLine()) SoundSystem.Instance.PlaySoundEFX(LineMadeSound);

            ResultScatterTicker.PlayTicker(FreeSpinCount);
            ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.RewardLine(BetMoneyPerLine));

            SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();
            float delay = ReelPlayer.ActivatePayLine(resultCards);

            yield return StartCoroutine(ShowCardAnimationAfterLineMade(resultCards));

            UISpin.Show(true);
            UIFreeSpin.Show(false);
            ShowFeverLogo(false);

            PlayBGM(SlotMachineD0State.SMD0S_Reset);

            yield return StartCoroutine(OnResultWin(0.0f, SpinAccMoney, playMode));

            ReelPlayer.PlayCharacter("Close.FreeSpin");

            PlayBGM(SlotMachineD0State.SMD0S_Spin);

            bool res = PlayAutoSpin();
        }

        /// <summary>
        /// Entered in BonusShot. The line reward and held balance are applied at once; bonus cards
        /// play their effect and delay keeps the last card's value. Only Playing mode plays the
        /// sound, waits and starts the bonus result, which is not awaited.
        /// </summary>
        protected IEnumerator OnResultBonusShotStart(PlayMode playMode) {
            Vibration.Instance.Vibrate(400, 1);
            

            long bonusReward = Logic.RewardLine(BetMoneyPerLine);

            ResultWinTicker.PlayTicker("RESULT.Win.Ticker", bonusReward);

            OnDelayResultWin(updateUserLevelInfo: false);

            float delay = 0.0f;
            SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();


            float delayPayLine = ReelPlayer.ActivatePayLine(resultCards);
            
            for (int j = 0; j < Logic.ReelCount; ++j)
            {
                for (int i = 0; i < Logic.RowCount; ++i)
                {
                    if (resultCards[i, j].Kind == SlotLogic.Rank.Bonus)
                        delay = resultCards[i, j].MadeBonus();
                }
            }

            if (playMode == PlayMode.Playing) {
                AudioSource sndPlayer = SoundSystem.Instance.PlaySoundEFX(BonusMadeSound);
                yield return new WaitForSeconds(delay);

                Coroutine coroutine = StartCoroutine(ResultBonus.PlayResult());
            }
        }

        protected IEnumerator OnResultBonusShotResult(PlayMode playMode) {
            // A bonus won on the last free spin ends the free-spin round, as OnResultFreeSpinResult does.
            bool freeSpinEnd = UIFreeSpin.gameObject.activeSelf;
            if (freeSpinEnd) {
                ResultScatterTicker.PlayTicker(FreeSpinCount);
                UISpin.Show(true);
                UIFreeSpin.Show(false);
                ShowFeverLogo(false);
            }

            PlayBGM(SlotMachineD0State.SMD0S_Reset);

            // The bonus reward from the last bonus-shot answer is presented through the same tiers
            // as a normal win.
            yield return StartCoroutine(OnResultWin(0.0f, BonusShotReward, playMode));

            if (freeSpinEnd) ReelPlayer.PlayCharacter("Close.FreeSpin");

            PlayBGM(SlotMachineD0State.SMD0S_Spin);

            bool res = PlayAutoSpin();
        }

        public void ShowFeverLogo(bool show) {
            if (LogoController != null) {
                if (show) LogoController.PlayFever();
                else LogoController.PlayDefault();
            }
        }


        /// <summary>
        /// Outside Betting this clears results and stops result coroutines first; while already
        /// betting, repeated line changes skip the reset.
        /// </summary>
        protected void ShowPayLine(bool show) {
            if (State != SlotMachineD0State.SMD0S_Betting) Reset();

            ReelPlayer.ShowPayLine(show);
        }

        /// <summary>
        /// Moves to Betting, which keeps the bet buttons unlocked, and sends the per-line bet and
        /// line count to the server.
        /// </summary>
        protected void SendBettingNtf() {
            if (!IsEnableChangeBet) {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }


            State = SlotMachineD0State.SMD0S_Betting;


            Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineD0, SlotMachineD0.TAGID._BettingNtf_Tag, BetMoneyPerLine, BetLineCount);
        }


        /// <summary>
        /// Changing the bet money clears the last result, cancels auto spin and blanks the win
        /// ticker before stepping to the next value from Logic; the minus and max-bet handlers do
        /// the same.
        /// </summary>
        protected void OnClickBetMoneyPlus() {
            if (!IsEnableChangeBet) {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }


            Reset();

            AutoSpinCount = 0;

            ResultWinTicker.ResetRewardSpriteText();
            ResultWinTicker.PlayTicker("RESULT.Win.Ticker");

            BetMoneyPerLine = Logic.NextBetMoneyPerLine(BetMoneyPerLine);


            SendBettingNtf();
        }

        protected void OnClickBetMoneyMinus() {
            if (!IsEnableChangeBet) {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }


            Reset();

            AutoSpinCount = 0;

            ResultWinTicker.ResetRewardSpriteText();
            ResultWinTicker.PlayTicker("RESULT.Win.Ticker");

            BetMoneyPerLine = Logic.PrevBetMoneyPerLine(BetMoneyPerLine);


            SendBettingNtf();
        }

        /// <summary>
        /// Line changes cancel auto spin and redraw the pay lines; any reset happens inside
        /// ShowPayLine.
        /// </summary>
        protected void OnClickBetLinePlus() {
            if (!IsEnableChangeBet) {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }


            AutoSpinCount = 0;

            BetLineCount = Logic.NextBetLineCount(BetLineCount);


            ShowPayLine(true);


            SendBettingNtf();
        }

        protected void OnClickBetLineMinus() {
            if (!IsEnableChangeBet) {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }


            AutoSpinCount = 0;

            BetLineCount = Logic.PrevBetLineCount(BetLineCount);


            ShowPayLine(true);


            SendBettingNtf();
        }

        /// <summary>
        /// Jumps to Logic's maximum per-line bet and line count, then shows the max-bet notice,
        /// which the next successful spin hides.
        /// </summary>
        protected void OnClickMaxBet() {
            if (!IsEnableChangeBet) {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }


            Reset();

            AutoSpinCount = 0;

            ResultWinTicker.ResetRewardSpriteText();
            ResultWinTicker.PlayTicker("RESULT.Win.Ticker");


            BetMoneyPerLine = Logic.MaxBetMoneyPerLine;
            BetLineCount = Logic.MaxBetLineCount;


            ShowMaxbetNotice(true);


            SendBettingNtf();
        }


        /// <summary>
        /// The count comes from the clicked button's GameObject name, so names must be plain
        /// integers or int.Parse throws. When idle, the first spin starts now and counts against
        /// the total; otherwise the running result coroutine picks the series up through
        /// PlayAutoSpin.
        /// </summary>
        protected void OnSelectAutoSpin(GameObject button) {
            CommonTools.SetActive(autoSpinPopup, false);

            AutoSpinCount = int.Parse(button.name);

            if (State == SlotMachineD0State.SMD0S_Reset || State == SlotMachineD0State.SMD0S_Betting) {
                if (OnClickSpin()) AutoSpinCount--;
                else AutoSpinCount = 0;
            }
        }

        /// <summary>
        /// Works as a toggle: with no spins left it opens the popup, otherwise it cancels the
        /// running series.
        /// </summary>
        protected void OnShowAutoSpinPopup() {
            if (AutoSpinCount <= 0) {
                if (autoSpinPopup != null) autoSpinPopup.SetActive(true);
            } else {
                AutoSpinCount = 0;
            }
        }


        /// <summary>
        /// A paid spin: checks funds, starts the spin, and only then deducts the total bet from the
        /// local balance, so a rejected spin costs nothing. The server later reports
        /// MoneyBeforeSpin, which OnRcvSpinAns compares with this reduced balance.
        /// </summary>
        protected bool OnClickSpin() {
            if (NotEnoughMoney(TotalBetMoney)) {
                SingletonNetwork<LocalModeLogSystem>.Instance.NotEnoughMoney(GameTools.RoomIDToMachine(GameDataInfo.Instance.GetRoomID(false)));
                return false;
            }

            if (!PlaySpin()) return false;  

            DataPool.MyInfo.Instance.Balance -= TotalBetMoney;

            ShowMaxbetNotice(false);

            SpinLog();
            SingletonNetwork<LocalModeLogSystem>.Instance.Spin(GameTools.RoomIDToMachine(GameDataInfo.Instance.GetRoomID(false)), Logic.BetMoneyIndex(BetMoneyPerLine), Logic.BetMoneyTable.Count);

            return true;
        }

        /// <summary>
        /// The stop button is disabled first so a second press cannot stop the reels twice.
        /// </summary>
        protected bool OnClickStop() {
            if (!IsEnableStop) {
                Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT stop the spin - Invalid state");
                return false;
            }

            CommonTools.SetButtonEnable(stopButton, false);

            ReelPlayer.StopSpin();

            return true;
        }


        protected void ShowMaxbetNotice(bool show) {
            if (show) {
                GameMaxbetNotice.Show(maxbetNoticePosition, maxbetNoticeContainer);
            } else {
                GameMaxbetNotice.Hide();
            }
        }


        public override void ShowPayTable() {
            if(payTablePopup!=null) payTablePopup.Open(null, true);
        }


        protected void OnClickTest() {
        }


        /// <summary>
        /// Clears the message after three seconds; with no label assigned it ends at once.
        /// </summary>
        protected IEnumerator ShowDebugMsg(string message) {
            if (debugMsg != null) {
                debugMsg.text = message;
                
                yield return new WaitForSeconds(3.0f);

                debugMsg.text = string.Empty;
            }
        }


        /// <summary>
        /// Replaces any balance still held from an earlier answer.
        /// </summary>
        protected void UpdateDelayResultWin(long playerMoney, long changeMoney) {
            DelayResultWin = new ResultWinForDelay {
                playerMoney = playerMoney, changeMoney = changeMoney 
            };
        }


        /// <summary>
        /// Tags in this machine's group go to their handlers, and tags without a case are ignored;
        /// every other group goes to the base class.
        /// </summary>
        public override void OnRcvMsg(GameAdlGroupID groupID, uint tagID, MemoryStream stream) {
            if (groupID == GameAdlGroupID.GAGID_SlotMachineD0) {
                Log(MethodBase.GetCurrentMethod().Name + " > SlotMachineD0ADL.TAGID." + ((SlotMachineD0.TAGID)tagID).ToString());
                
                switch ((SlotMachineD0.TAGID)tagID) {
                case SlotMachineD0.TAGID._ReconnectGameInfo_Tag: OnRcvReconnectGameInfo(stream); break;

                case SlotMachineD0.TAGID._ResetAns_Tag: OnRcvResetAns(stream); break;
                case SlotMachineD0.TAGID._SpinAns_Tag: OnRcvSpinAns(stream); break;
                case SlotMachineD0.TAGID._BonusShotAns_Tag: OnRcvBonusShotAns(stream); break;
                }
            } else base.OnRcvMsg(groupID, tagID, stream);
        }


        /// <summary>
        /// Rebuilds the session after a reconnect: state, balance, bets, free-spin count and all
        /// Logic tables, then the last result. Startup draws that result on the reels, a bonus shot
        /// restores its picks, and OnResult replays the presentation in Restore mode.
        /// </summary>
        protected void OnRcvReconnectGameInfo(MemoryStream stream) {
            SlotMachineD0_ReconnectGameInfo ntf = new SlotMachineD0_ReconnectGameInfo();
            GameNetwork.Load(ntf, stream);


            // State is set before the tables load, so buttons refresh with the server's state
            // right away.
            State = (SlotMachineD0State)ntf.State;

            DataPool.MyInfo.Instance.Balance = ntf.PlayerMoney;


            BetMoneyPerLine = ntf.BetMoneyPerLine;
            BetLineCount = ntf.BetLineCount;

            FreeSpinCount = ntf.FreeSpinCount;


            Logic.MaxBetLineCount = ntf.MaxBetLineCount;
            Logic.BetMoneyTable = ntf.BetMoneyTable;

            Logic.UpdateWinLevelTable(ntf.WinLevelTable);
            Logic.UpdateReelTables(ntf.ReelTables);
            Logic.UpdateReelTablesFreespin(ntf.ReelTablesFreespin);
            Logic.UpdatePayTable(ntf.PayTable);


            // The last argument says whether the server's previous state was FreeSpin.
            bool freeSpinState = Logic.UpdateResultTable(ntf.ReelTableIndex, ntf.ReelIndices, BetLineCount, ntf.StatePrev == (byte)SlotMachineD0State.SMD0S_FreeSpin);

            // Back in Spin, the amount to present is the free-spin total plus the bonus reward;
            // otherwise it is this result's line reward.
            if (State == SlotMachineD0State.SMD0S_Spin) SpinAccMoney = ntf.FreeSpinAccMoney + ntf.BonusShotReward;
            else SpinAccMoney = Logic.RewardLine(BetMoneyPerLine);


            Startup();


            if (State == SlotMachineD0State.SMD0S_BonusShot) {
                BonusShot.OnRestore(ntf.BonusShotSelectedItems, ntf.BonusShotCount);
            }


            OnResult(PlayMode.Restore);
        }

        /// <summary>
        /// Loads the server's state, balance, bets and tables. An error code is only logged, and
        /// the method returns without calling Startup.
        /// </summary>
        protected void OnRcvResetAns(MemoryStream stream) {
            SlotMachineD0_ResetAns ans = new SlotMachineD0_ResetAns();
            bool res = GameNetwork.Load(ans, stream);

            if (ans.ErrorCode != 0) {
                Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + ans.ErrorCode);
                return;
            }

            
            State = (SlotMachineD0State)ans.State;

            DataPool.MyInfo.Instance.Balance = ans.Money;


            BetMoneyPerLine = ans.BetMoneyPerLine;
            BetLineCount = ans.BetLineCount;


            Logic.MaxBetLineCount = ans.MaxBetLineCount;
            Logic.BetMoneyTable = ans.BetMoneyTable;

            Logic.UpdateWinLevelTable(ans.WinLevelTable);
            Logic.UpdateReelTables(ans.ReelTables);
            Logic.UpdateReelTablesFreespin(ans.ReelTablesFreespin);
            Logic.UpdatePayTable(ans.PayTable);
            

            // Old result displays are cleared before Startup draws the reels from the new tables.
            Reset();

            Startup();
        }

        protected void OnRcvSpinAns(MemoryStream stream) {
            SlotMachineD0_SpinAns ans = new SlotMachineD0_SpinAns();
            bool res = GameNetwork.Load(ans, stream);

            // On an error code the machine asks for a reset, which stops the reels and brings the
            // state and balance back from the server.
            if (ans.ErrorCode != 0) {
                Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + ans.ErrorCode);
                AutoSpinCount = 0;
                Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineD0, SlotMachineD0.TAGID._ResetReq_Tag);
                return;
            }

            // The flag is set when, for example, the stored count is 0 and the answer is FreeSpin
            // with 10, or the stored count is 1 and the answer is back in Spin with 0; OnResult
            // reads the state to tell these two cases apart.
            if ((ans.State == (byte)SlotMachineD0State.SMD0S_FreeSpin && FreeSpinCount < ans.FreeSpinCount)
                || (ans.State == (byte)SlotMachineD0State.SMD0S_Spin && FreeSpinCount > ans.FreeSpinCount))
            { // 스캐터가 나온 경우!!
                freeSpinStartResult = true;
            } else {
                // Otherwise the server's balance before the spin is compared with the local
                // balance already reduced by the bet; a mismatch in Spin is only logged.
                if (ans.MoneyBeforeSpin != DataPool.MyInfo.Instance.Balance)
                {
                    if (ans.State == (byte)SlotMachineD0State.SMD0S_Spin)
                    { // 어뷰징 방지
                        Warning(MethodBase.GetCurrentMethod().Name + " > ABUSING PLAYER DETECTED");
                    }
                }
            }


            State = (SlotMachineD0State)ans.State;

            FreeSpinCount = ans.FreeSpinCount;

            SpinAccMoney = ans.SpinAccMoney;


            // The result table must be updated before the reels are told to play the spin at the
            // end of this method.
            bool freeSpinState = Logic.UpdateResultTable(ans.ReelTableIndex, ans.ReelIndices, BetLineCount, ans.IsFreespinReelTable);


            // The new balance is held until the win presentation, with the change computed from
            // the server's before and after values.
            UpdateDelayResultWin(ans.MoneyAfterSpin, ans.MoneyAfterSpin-ans.MoneyBeforeSpin);


            // Runs last, once the state, counts and result table reflect this answer.
            ReelPlayer.OnPlaySpin();
        }

        /// <summary>
        /// Loads the bonus-shot outcome. A positive reward sets the flag that sends the next
        /// OnResult in Spin to the bonus result, and the held balance change is computed against
        /// the current local balance. The bonus animation starts without being awaited.
        /// </summary>
        protected void OnRcvBonusShotAns(MemoryStream stream) {
            SlotMachineD0_BonusShotAns ans = new SlotMachineD0_BonusShotAns();
            bool res = GameNetwork.Load(ans, stream);

            if (ans.ErrorCode != 0) {
                Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + ans.ErrorCode);
                return;
            }


            State = (SlotMachineD0State)ans.State;

            BonusShotReward = ans.BonusShotReward;

            if(BonusShotReward > 0) bonusShotResult = true;


            UpdateDelayResultWin(ans.PlayerMoney, ans.PlayerMoney-DataPool.MyInfo.Instance.Balance);


            Coroutine coroutine = StartCoroutine(BonusShot.OnResult(ans.SelectedItem, ans.ResultItems, ans.BonusShotCount));
        }
    }
}
