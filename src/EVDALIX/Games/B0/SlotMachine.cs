/*
 * Runs one slot machine screen in Unity. It keeps the client-side game state and enables or
 * disables the bet, spin, stop and auto-spin controls to match it. It also plays the results of
 * normal spins, free spins, the bonus shot and the bonus or special game. A spin starts in
 * PlaySpin, which enters Wait and sends a spin request; OnRcvSpinAns stores the server's state,
 * counters, reel result and a held-back balance, and OnResult later starts the coroutine for the
 * current state. Those coroutines show lines and win tiers, apply the held-back balance, and then
 * start the next free spin or auto spin or return to Reset. Reset and reconnect answers arrive
 * through OnRcvMsg, reload the shared SlotLogic tables and then call Startup; every State change
 * goes through its setter, which refreshes the buttons.
 */
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.Room;
using EVDALIX.ELTATEC.SlotMachineB0;
using EVDALIX.Tools;
using EVDALIX.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


namespace EVDALIX.Games.B0
{
    /// <summary>
    /// Unity component that runs the slot machine on top of GameMain and overrides its room, seat,
    /// stand-up and message handling below.
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/Machine")]
    public class SlotMachine : GameMain
    {
        /// <summary>
        /// Scene references set in the Inspector. The reel player, result displays, bonus parts,
        /// pay table and both spin UIs are used directly and must be assigned; the labels,
        /// auto-spin objects, logo controller and random sound are null-checked where they are
        /// used.
        /// </summary>
        [SerializeField]
        protected SlotPayTable payTablePopup = null;
        [SerializeField]
        protected SlotReelPlayer reelPlayer = null;
        [SerializeField]
        protected SlotBonusShot bonusShot = null;
        [SerializeField]
        protected SlotBonusGame bonusGame = null;
        [SerializeField]
        protected SlotSpecialGame specialGame = null;
        [SerializeField]
        protected SlotUI uiSpin = null;
        [SerializeField]
        protected SlotUI uiFreeSpin = null;
        [SerializeField]
        protected SlotResultWin resultWin = null;
        [SerializeField]
        protected SlotResultWin resultWinTicker = null;
        [SerializeField]
        protected SlotResultWin resultScatterWinTicker = null;
        [SerializeField]
        protected SlotResultScatter resultScatter = null;
        [SerializeField]
        protected SlotResultScatter resultScatterTicker = null;
        [SerializeField]
        protected SlotResultBonus resultBonus = null;
        [SerializeField]
        protected SlotLogoController logoController = null;
        [SerializeField]
        protected SlotBonusGameCollection bonusGameCollection = null;
        [SerializeField]
        protected SlotRandomPlaySound randomPlaySound = null;
        [SerializeField]
        protected GameObject betMoneyPlusButton = null;
        [SerializeField]
        protected GameObject betMoneyMinusButton = null;
        [SerializeField]
        protected UILabel betMoneyLabel = null;
        [SerializeField]
        protected GameObject betLinePlusButton = null;
        [SerializeField]
        protected GameObject betLineMinusButton = null;
        [SerializeField]
        protected UILabel betLineLabel = null;
        [SerializeField]
        protected UILabel totalBetMoneyLabel = null;
        [SerializeField]
        protected GameObject maxBetButton = null;
        [SerializeField]
        protected UILabel maxBetMoneyLabel = null;
        [SerializeField]
        protected GameObject autoSpinButton = null;
        [SerializeField]
        protected GameObject autoSpinPopup = null;
        [SerializeField]
        protected GameObject autoSpinCounter = null;
        [SerializeField]
        protected UILabel autoSpinCounterLabel = null;
        [SerializeField]
        protected GameObject autoSpinStart = null;
        [SerializeField]
        protected GameObject autoSpinStop = null;
        [SerializeField]
        protected GameObject spinButton = null;
        [SerializeField]
        protected GameObject stopButton = null;
        [SerializeField]
        protected Transform maxbetNoticeContainer = null;
        [SerializeField]
        protected Vector3 maxbetNoticePosition = Vector3.zero;
        [SerializeField]
        protected UILabel debugMsg = null;
        [SerializeField]
        protected GameObject debugContainer = null;
        /// <summary>
        /// Clips exposed through the matching public properties below, so other slot components can
        /// read or replace them; comboSound, specialGameChangeSound and
        /// specialGameFinishResultSound hold several clips each.
        /// </summary>
        [SerializeField]
        protected AudioClip introSound = null;
        [SerializeField]
        protected AudioClip reelPlayBGM = null;
        [SerializeField]
        protected AudioClip freeSpinPlayBGM = null;
        [SerializeField]
        protected AudioClip bonusShotPlayBGM = null;
        [SerializeField]
        protected AudioClip bonusGamePlayBGM = null;
        [SerializeField]
        protected AudioClip specialGamePlayBGM = null;
        [SerializeField]
        protected AudioClip feverMadeSound = null;
        [SerializeField]
        protected AudioClip spinStopSound = null;
        [SerializeField]
        protected AudioClip feverWheelSound = null;
        [SerializeField]
        protected AudioClip scatterMadeSound = null;
        [SerializeField]
        protected AudioClip scatterFreeSpinIntroSound = null;
        [SerializeField]
        protected AudioClip bonusMadeSound = null;
        [SerializeField]
        protected AudioClip bonusGameIntroSound = null;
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
        protected AudioClip bonusGameWinSound = null;
        [SerializeField]
        protected AudioClip bonusGameLoseSound = null;
        [SerializeField]
        protected AudioClip betterItemSound = null;
        [SerializeField]
        protected AudioClip worseItemSound = null;
        [SerializeField]
        protected AudioClip cuttingSound = null;
        [SerializeField]
        protected AudioClip fireSound = null;
        [SerializeField]
        protected AudioClip objCuttingSound = null;
        [SerializeField]
        protected AudioClip trapCuttingSound = null;
        [SerializeField]
        protected AudioClip[] comboSound = null;
        [SerializeField]
        protected AudioClip[] specialGameChangeSound = null;
        [SerializeField]
        protected AudioClip specialGameFeverSound = null;
        [SerializeField]
        protected AudioClip specialGameBarMoveSound = null;
        [SerializeField]
        protected AudioClip specialGameCuttingSound = null;
        [SerializeField]
        protected AudioClip[] specialGameFinishResultSound = null;
        [SerializeField]
        protected AudioClip bonusGameWaveSound = null;
        [SerializeField]
        protected AudioClip specialGameStartSound = null;
        [SerializeField]
        protected AudioClip specialGameTimeSound = null;
        [SerializeField]
        protected AudioClip specialGameIntroSound = null;

        /// <summary>
        /// Seconds after a spin before the stop button appears in the playing states;
        /// SetActiveStopButton subtracts the time already spent since lastSpinTime.
        /// </summary>
        [SerializeField]
        protected float stopDelay = 0.4f;
        /// <summary>
        /// Timing values exposed through public properties; inside this class only spinSpeed and
        /// freeSpinSpeed are read, through CurrentSpinSpeed.
        /// </summary>
        [SerializeField]
        protected int spinCount = 2;
        [SerializeField]
        protected float spinSpeed = 1.1f;
        [SerializeField]
        protected float freeSpinSpeed = 1.4f;
        [SerializeField]
        protected float spinDelay = 0.2f;
        [SerializeField]
        protected float introDelay = 0.0f;
        [SerializeField]
        protected float introCardDelay = 0.55f;

        /// <summary>
        /// Display times passed to resultWin.PlayResult for the big, super and mega win tiers, read
        /// by WinDelayForDisplay with the WinTableIndex value as the list index.
        /// </summary>
        [SerializeField]
        protected List<int> winDelayForDisplay = new List<int>() { 80, 140, 180 };

        /// <summary>
        /// Time.time of the last successful PlaySpin; it shortens the stop-button delay by the time
        /// already spent spinning.
        /// </summary>
        protected float lastSpinTime = 0;

        // FREE SPIN을 위한 정보
        protected int freeSpinCount = 0;
        /// <summary>
        /// Backing fields for BetLineCount and BetMoneyPerLine; assign through the properties so
        /// the labels and the total label stay in step.
        /// </summary>
        protected int betLineCount = 0;
        protected int betMoneyPerLine = 0;
        /// <summary>
        /// Set by the bonus shot answer and shown on the free-spin win ticker when a free spin
        /// result follows FreeSpinBonusShotStart.
        /// </summary>
        protected long bonusShotReward = 0;
        /// <summary>
        /// Free-spin winnings so far as reported by the server; shown as the total win when the
        /// last free spin ends.
        /// </summary>
        protected long freeSpinAccMoney = 0;

        /// <summary>
        /// Remaining automatic spins; write through AutoSpinCount so the counter, toggles and
        /// buttons refresh.
        /// </summary>
        protected int autoSpinCount = 0;
        /// <summary>
        /// Bonus games collected so far, from the server; drives bonusGameCollection.Setup and the
        /// activation at exactly three.
        /// </summary>
        protected int numberOfBonusGames = 0;
        /// <summary>
        /// True while the bonus round is the special game instead of the normal bonus game. It
        /// selects the BGM clip, the reward read and the reconnect path, and it is cleared after
        /// the special game result.
        /// </summary>
        public bool IsRunSpecialGame { get; set; }
        public int NumberOfBonusSymbols { get; set; }
        public int NumberOfBonusGames { get { return numberOfBonusGames; } set { numberOfBonusGames = value; } }
        /// <summary>
        /// Balance from the latest server answer, held back until the result presentation reaches
        /// OnDelayResultWin, so the shown balance changes only then; null when nothing is pending.
        /// </summary>
        protected ResultWinForDelay delayResultWin = null;
        
        /// <summary>
        /// Server balance after a result together with the change it implies, stored by
        /// UpdateDelayResultWin.
        /// </summary>
        public class ResultWinForDelay
        {
            public long playerMoney;
            public long changeMoney;
        }

        // BGM
        protected AudioSource reelBGMPlayer = null;
        /// <summary>
        /// AudioSource handles returned by SoundSystem for each looping track. A non-null handle
        /// means that track is playing, and the PlayXBGM methods use this to avoid starting a
        /// second copy.
        /// </summary>
        protected AudioSource freeSpinBGMPlayer = null;
        protected AudioSource bonusShotBGMPlayer = null;
        protected AudioSource bonusGameBGMPlayer = null;

        /// <summary>
        /// Pass-through accessors for the clip fields, so the reel, bonus and special game
        /// components can read or swap sounds.
        /// </summary>
        public AudioClip IntroSound { get { return introSound; } set { introSound = value; } }
        public AudioClip ReelPlayBGM { get { return reelPlayBGM; } set { reelPlayBGM = value; } }
        public AudioClip FreeSpinPlayBGM { get { return freeSpinPlayBGM; } set { freeSpinPlayBGM = value; } }
        public AudioClip BonusShotPlayBGM { get { return bonusShotPlayBGM; } set { bonusShotPlayBGM = value; } }
        public AudioClip BonusGamePlayBGM { get { return bonusGamePlayBGM; } set { bonusGamePlayBGM = value; } }
        public AudioClip SpecialGamePlayBGM { get { return specialGamePlayBGM; } set { specialGamePlayBGM = value; } }
        public AudioClip FeverMadeSound { get { return feverMadeSound; } set { feverMadeSound = value; } }
        public AudioClip SpinStopSound { get { return spinStopSound; } set { spinStopSound = value; } }
        public AudioClip FeverWheelSound { get { return feverWheelSound; } set { feverWheelSound = value; } }
        public AudioClip ScatterMadeSound { get { return scatterMadeSound; } set { scatterMadeSound = value; } }
        public AudioClip ScatterFreeSpinIntroSound { get { return scatterFreeSpinIntroSound; } set { scatterFreeSpinIntroSound = value; } }
        public AudioClip BonusMadeSound { get { return bonusMadeSound; } set { bonusMadeSound = value; } }
        public AudioClip BonusGameIntroSound { get { return bonusGameIntroSound; } set { bonusGameIntroSound = value; } }
        public AudioClip SpinSound { get { return spinSound; } set { spinSound = value; } }
        public AudioClip LineMadeSound { get { return lineMadeSound; } set { lineMadeSound = value; } }
        public AudioClip BigWinSound { get { return bigWinSound; } set { bigWinSound = value; } }
        public AudioClip SuperWinSound { get { return superWinSound; } set { superWinSound = value; } }
        public AudioClip MegaWinSound { get { return megaWinSound; } set { megaWinSound = value; } }
        public AudioClip BonusGameWinSound { get { return bonusGameWinSound; } set { bonusGameWinSound = value; } }
        public AudioClip BonusGameLoseSound { get { return bonusGameLoseSound; } set { bonusGameLoseSound = value; } }
        public AudioClip BetterItemSound { get { return betterItemSound; } set { betterItemSound = value; } }
        public AudioClip WorseItemSound { get { return worseItemSound; } set { worseItemSound = value; } }
        public AudioClip CuttingSound { get { return cuttingSound; } set { cuttingSound = value; } }
        public AudioClip FireSound { get { return fireSound; } set { fireSound = value; } }
        public AudioClip ObjCuttingSound { get { return objCuttingSound; } set { objCuttingSound = value; } }
        public AudioClip TrapCuttingSound { get { return trapCuttingSound; } set { trapCuttingSound = value; } }
        public AudioClip[] ComboSound { get { return comboSound; } set { comboSound = value; } }
        public AudioClip[] SpecialGameChangeSound { get { return specialGameChangeSound; } set { specialGameChangeSound = value; } }
        public AudioClip SpecialGameFeverSound { get { return specialGameFeverSound; } set { specialGameFeverSound = value; } }
        public AudioClip SpecialGameBarMoveSound { get { return specialGameBarMoveSound; } set { specialGameBarMoveSound = value; } }
        public AudioClip SpecialGameCuttingSound { get { return specialGameCuttingSound; } set { specialGameCuttingSound = value; } }
        public AudioClip[] SpecialGameFinishResultSound { get { return specialGameFinishResultSound; } set { specialGameFinishResultSound = value; } }
        public AudioClip BonusGameWaveSound { get { return bonusGameWaveSound; } set { bonusGameWaveSound = value; } }
        public AudioClip SpecialGameStartSound { get { return specialGameStartSound; } set { specialGameStartSound = value; } }
        public AudioClip SpecialGameTimeSound { get { return specialGameTimeSound; } set { specialGameTimeSound = value; } }
        public AudioClip SpecialGameIntroSound { get { return specialGameIntroSound; } set { specialGameIntroSound = value; } }

        /// <summary>
        /// The slot logic and the server connection are both looked up through
        /// UIBaseLayout&lt;T&gt;.Instance on each access, not stored in fields.
        /// </summary>
        protected SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }
        protected SlotGRC Server { get { return UIBaseLayout<SlotGRC>.Instance; } }
        public SlotReelPlayer ReelPlayer { get { return reelPlayer; } }
        public SlotBonusShot BonusShot { get { return bonusShot; } }
        public SlotBonusGame BonusGame { get { return bonusGame; } }
        public SlotSpecialGame SpecialGame { get { return specialGame; } }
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
        public SlotBonusGameCollection BonusGameCollection { get { return bonusGameCollection; } }
        /// <summary>
        /// Free-spin values written by server answers and reconnect info, and read by the tickers
        /// and result coroutines.
        /// </summary>
        public int FreeSpinCount { get { return freeSpinCount; } set { freeSpinCount = value; } }
        public long FreeSpinAccMoney { get { return freeSpinAccMoney; } set { freeSpinAccMoney = value; } }
        public long BonusShotReward { get { return bonusShotReward; } set { bonusShotReward = value; } }
        public ResultWinForDelay DelayResultWin { get { return delayResultWin; } set { delayResultWin = value; } }

        /// <summary>
        /// Setting the count updates the counter, hides the selection popup and swaps the start and
        /// stop toggles. At zero or below it also reruns OnUpdateState, because IsEnableSpin and
        /// IsEnableChangeBet block spin and bets while a count is pending and the buttons must
        /// reopen.
        /// </summary>
        public int AutoSpinCount
        {
            get { return autoSpinCount; }
            set
            {
                autoSpinCount = value;

                if (autoSpinCount <= 0)
                {
                    // The new count is already stored, so the button refresh sees the auto spin as
                    // finished.
                    OnUpdateState(this.State);
                }
                if (autoSpinCounter != null)
                {
                    autoSpinCounter.SetActive(autoSpinCount > 0);
                }
                if (autoSpinCounterLabel != null)
                {
                    autoSpinCounterLabel.text = autoSpinCount.ToString();
                }
                // Every assignment closes the popup, including the one OnSelectAutoSpin makes
                // after a choice.
                if (autoSpinPopup != null)
                {
                    autoSpinPopup.SetActive(false);
                }

                // A positive count shows the stop toggle and hides the start toggle; zero or less
                // does the reverse.
                if (autoSpinCount > 0)
                {
                    if (autoSpinStart != null)
                    {
                        autoSpinStart.SetActive(false);
                    }
                    if (autoSpinStop != null)
                    {
                        autoSpinStop.SetActive(true);
                    }
                }
                else
                {
                    if (autoSpinStart != null)
                    {
                        autoSpinStart.SetActive(true);
                    }
                    if (autoSpinStop != null)
                    {
                        autoSpinStop.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Each bet part also rewrites the total label, which reads TotalBetMoney and so needs the
        /// field assigned first.
        /// </summary>
        public int BetLineCount
        {
            get { return betLineCount; }
            set
            {
                betLineCount = value;
                if (betLineLabel != null)
                {
                    betLineLabel.text = betLineCount.ToString();
                }
                if (totalBetMoneyLabel != null)
                {
                    totalBetMoneyLabel.text = CommonTools.MoneyFormat(this.TotalBetMoney);
                }
            }
        }

        public int BetMoneyPerLine
        {
            get { return betMoneyPerLine; }
            set
            {
                betMoneyPerLine = value;
                if (betMoneyLabel != null)
                {
                    betMoneyLabel.text = CommonTools.MoneyFormat(betMoneyPerLine);
                }
                if (totalBetMoneyLabel != null)
                {
                    totalBetMoneyLabel.text = CommonTools.MoneyFormat(this.TotalBetMoney);
                }
            }
        }

        /// <summary>
        /// Per-line bet times line count, computed as int on each read; for example, 100 per line
        /// on 20 lines gives 2000. It is the amount taken on each paid spin and the base for the
        /// big, super and mega win checks.
        /// </summary>
        public int TotalBetMoney
        {
            get { return this.BetMoneyPerLine * this.BetLineCount; }
        }

        /// <summary>
        /// Spin is allowed only in Reset or Betting and only while no auto spin is pending;
        /// OnUpdateState uses it for the spin button and Update uses it for the Space key.
        /// </summary>
        public bool IsEnableSpin
        {
            get
            {
                if (this.State != SlotMachineB0State.SMB0S_Reset)
                {
                    if (this.State != SlotMachineB0State.SMB0S_Betting)
                    {
                        return false;
                    }
                }

                // AUTO SPIN 결과를 보고 있을 때는 SPIN 불가
                if (0 < this.AutoSpinCount)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Stop is offered in Spin, the free-spin states, FreeSpinBonusShotStart and
        /// BonusGameStart, and only while the reel player reports reels in motion.
        /// </summary>
        public bool IsEnableStop
        {
            get
            {
                // 릴을 돌리는 중에만 STOP 가능
                if (this.State != SlotMachineB0State.SMB0S_Spin)
                {
                    // FREESPIN 시작 화면과 결과를 보고 있을 때에도 STOP 가능
                    if (this.State != SlotMachineB0State.SMB0S_FreeSpinStart && this.State != SlotMachineB0State.SMB0S_FreeSpin)
                    {
                        if (this.State != SlotMachineB0State.SMB0S_FreeSpinResult)
                        {
                            if (this.State != SlotMachineB0State.SMB0S_FreeSpinBonusShotStart && this.State != SlotMachineB0State.SMB0S_BonusGameStart)
                            {
                                return false;
                            }
                        }
                    }
                }

                // Even in an allowed state the result follows the reels, so it turns false as soon
                // as they stop.
                return ReelPlayer.IsPlayReels();
            }
        }

        /// <summary>
        /// Same conditions as IsEnableSpin: Reset or Betting, with no auto spin pending. Every bet
        /// handler checks this first and refuses with a warning.
        /// </summary>
        public bool IsEnableChangeBet
        {
            get
            {
                if (this.State != SlotMachineB0State.SMB0S_Reset)
                {
                    if (this.State != SlotMachineB0State.SMB0S_Betting)
                    {
                        return false;
                    }
                }

                // AUTO SPIN 결과를 보고 있을 때는 SPIN 불가
                if (0 < this.AutoSpinCount)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The enum value is used directly as a list index, so winDelayForDisplay needs an entry
        /// for every index passed; a shorter list throws ArgumentOutOfRangeException.
        /// </summary>
        public int WinDelayForDisplay(
            SlotLogic.WinTableIndex index
        )
        {
            return winDelayForDisplay[(int)index];
        }

        public float SpinSpeed { get { return spinSpeed; } set { spinSpeed = value; } }
        public float FreeSpinSpeed { get { return freeSpinSpeed; } set { freeSpinSpeed = value; } }
        public int SpinCount { get { return spinCount; } set { spinCount = value; } }
        public float SpinDelay { get { return spinDelay; } set { spinDelay = value; } }
        public float IntroDelay { get { return introDelay; } set { introDelay = value; } }
        public float IntroCardDelay { get { return introCardDelay; } set { introCardDelay = value; } }
        /// <summary>
        /// Free-spin speed applies in FreeSpinStart, FreeSpin and FreeSpinBonusShotStart;
        /// FreeSpinResult and every other state use the normal speed.
        /// </summary>
        public float CurrentSpinSpeed
        {
            get
            {
                if (FreeSpinState(State))
                {
                    return FreeSpinSpeed;
                }
                return SpinSpeed;
            }
        }

        /// <summary>
        /// Only in play mode, it sets the frame rate and calls PlayBGM with Reset, which stops all
        /// four tracks and the random sound before anything starts.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (Application.isPlaying)
            {
                SingletonNetwork<GraphicSystem>.Instance.SetupFrameRate(true);

                PlayBGM(SlotMachineB0State.SMB0S_Reset);
            }
        }

        /// <summary>
        /// With a local server there is no room join, so a player holding only the local GSN is
        /// seated directly. PlayerSitdown with isOnJoin false then enters Wait and sends the reset
        /// request whose answer calls Startup.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            if (Application.isPlaying)
            {
                if (this.Server.UseLocalServer == true)
                {
                    PlayerInfo player = new PlayerInfo();
                    player.GameUserInfo = new GameUserInfo();
                    player.GameUserInfo.GSN = Singleton<MyInfo>.Instance.GSN;

                    PlayerSitdown(player, false);
                }

                // Shows the loading screen and resets the UI; Startup hides the loading screen
                // once server data is in.
                SetupUI();
            }
        }

        /// <summary>
        /// Clears auto spin and returns the pay table, bonus collection and both spin UIs to their
        /// start state; Reset then clears results and reels and stops any result coroutine.
        /// </summary>
        protected void SetupUI()
        {
            ShowLoading(true);

            // IN PAY TABLE POPUP
            this.AutoSpinCount = 0;
            this.PayTablePopup.Reset();

            // IN SLOT UI
            this.BonusGameCollection.Reset();
            this.UISpin.Reset();
            this.UIFreeSpin.Reset();

            // IN SLOT MACHINE
            Reset();

            this.debugContainer.SetActive(false);
        }

        /// <summary>
        /// PlayBGM with Reset stops all four tracks and the random sound before the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            if (Application.isPlaying)
            {
                PlayBGM(SlotMachineB0State.SMB0S_Reset);
            }

            base.OnDestroy();
        }

        /// <summary>
        /// isInvited is always passed on as false. On a reconnect the state goes to Wait, which
        /// locks bets and spin until OnRcvReconnectGameInfo sets the real state.
        /// </summary>
        public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited)
        {
            base.OnJoinRoom(emptySeat, isReconnect, false);
            if (isReconnect == true)
            {
                this.State = SlotMachineB0State.SMB0S_Wait;
            }
        }

        /// <summary>
        /// Only a sit-down outside a join enters Wait and asks the server for a reset;
        /// OnRcvResetAns then loads the tables and calls Startup.
        /// </summary>
        public override void PlayerSitdown(PlayerInfo playerInfo, bool isOnJoin)
        {
            base.PlayerSitdown(playerInfo, isOnJoin);
            if (isOnJoin == false)
            {
                this.State = SlotMachineB0State.SMB0S_Wait;

                this.Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineB0, global::EVDALIX.ELTATEC.SlotMachineB0.TAGID._ResetReq_Tag);
            }
        }

        /// <summary>
        /// Besides the base checks, standing up is refused in the free-spin states and in
        /// BonusGameStart; FreeSpinResult is not blocked here.
        /// </summary>
        public override bool IsEnablePlayerStandUp(long GSN)
        {
            if (base.IsEnablePlayerStandUp(GSN) == false)
            {
                return false;
            }
            if (FreeSpinState(this.State))
            {
                return false;
            }
            if (this.State == SlotMachineB0State.SMB0S_BonusGameStart)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears results and stops the result coroutines before the base class handles the exit.
        /// </summary>
        public override void OnExitRoom(long GSN)
        {
            Reset();
            base.OnExitRoom(GSN);
        }

        /// <summary>
        /// Keyboard shortcuts mirror the on-screen buttons: an action fires only when the state
        /// allows it and its button is both active and enabled.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            // Space tries spin first and returns if it spun, otherwise it tries stop. IsEnableSpin
            // and IsEnableStop need disjoint states, so at most one applies per press.
            if (Input.GetKeyDown(KeyCode.Space) == true)
            {
                if (this.IsEnableSpin == true)
                {
                    if (CommonTools.GetActive(spinButton) == true)
                    {
                        if (CommonTools.GetButtonEnable(spinButton) == true)
                        {
                            OnClickSpin();

                            return;
                        }
                    }
                }

                if (this.IsEnableStop == true)
                {
                    if (CommonTools.GetActive(stopButton) == true)
                    {
                        if (CommonTools.GetButtonEnable(stopButton) == true)
                        {
                            OnClickStop();

                            return;
                        }
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow) || CommonTools.UnityKeyDownBugfix("+"))
            {
                if (this.IsEnableChangeBet == true)
                {
                    if (CommonTools.GetActive(betMoneyPlusButton) == true && CommonTools.GetButtonEnable(betMoneyPlusButton) == true)
                    {
                        OnClickBetMoneyPlus();
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow) || CommonTools.UnityKeyDownBugfix("-"))
            {
                if (this.IsEnableChangeBet == true)
                {
                    if (CommonTools.GetActive(betMoneyMinusButton) == true)
                    {
                        if (CommonTools.GetButtonEnable(betMoneyMinusButton) == true)
                        {
                            OnClickBetMoneyMinus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the localGameMode flag unchanged.
        /// </summary>
        public override bool IsEnableLocalMode()
        {
            return this.localGameMode;
        }

        /// <summary>
        /// Coroutine that assigns the state after a delay; the change goes through the State
        /// setter, so the buttons refresh at that moment.
        /// </summary>
        public IEnumerator NextState(SlotMachineB0State state, float time)
        {
            yield return new WaitForSeconds(time);
            this.State = state;
        }

        /// <summary>
        /// Coroutine that checks once per frame until State equals any listed value; called with no
        /// values, it never finishes.
        /// </summary>
        public IEnumerator WaitState(params SlotMachineB0State[] state)
        {
            while (true)
            {
                for (int i = 0; i < state.Length; ++i)
                {
                    if (this.State == state[i])
                    {
                        yield break;
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// Last state before the current one, skipping Wait. For example, FreeSpin, then Wait, then
        /// FreeSpinStart leaves StatePrev at FreeSpin; the free-spin coroutines use this to tell a
        /// retrigger or bonus-shot return from a first entry.
        /// </summary>
        protected SlotMachineB0State statePrev = SlotMachineB0State.SMB0S_Undefined;
        public SlotMachineB0State StatePrev { get { return this.statePrev; } }
        protected SlotMachineB0State state = SlotMachineB0State.SMB0S_Undefined;
        public SlotMachineB0State State
        {
            get { return this.state; }
            // The previous value is recorded even when the state is unchanged, but OnUpdateState
            // runs only on a real change.
            set
            {
                bool isChanged = (this.state != value);
                // Wait sits between a request and its answer, so leaving statePrev alone here
                // keeps the state that led to the request.
                if (this.state != SlotMachineB0State.SMB0S_Wait)
                {
                    this.statePrev = this.state;
                }
                this.state = value;

                if (isChanged == true)
                {
                    OnUpdateState(value);
                }
            }
        }
        /// <summary>
        /// Sets each control's enabled flag for the given state and schedules the stop button's
        /// visibility; states not listed leave the controls as they are.
        /// </summary>
        public void OnUpdateState(SlotMachineB0State state)
        {
            switch (state)
            {
                // Undefined disables every bet, spin and auto-spin control; stop follows
                // IsEnableStop with no delay.
                case SlotMachineB0State.SMB0S_Undefined:
                    CommonTools.SetButtonEnable(betMoneyPlusButton, false);
                    CommonTools.SetButtonEnable(betMoneyMinusButton, false);
                    CommonTools.SetButtonEnable(betLinePlusButton, false);
                    CommonTools.SetButtonEnable(betLineMinusButton, false);
                    CommonTools.SetButtonEnable(maxBetButton, false);
                    CommonTools.SetButtonEnable(spinButton, false);
                    CommonTools.SetButtonEnable(autoSpinButton, false);
                    CommonTools.SetButtonEnable(stopButton, this.IsEnableStop);
                    SetActiveStopButton(this.IsEnableStop, 0.0f);
                    break;
                // While waiting for the server or playing any round, bets and spin are locked but
                // the auto-spin button stays enabled. The stop button appears after stopDelay,
                // minus the time since the last spin.
                case SlotMachineB0State.SMB0S_Wait:
                case SlotMachineB0State.SMB0S_Spin:
                case SlotMachineB0State.SMB0S_FreeSpinStart:
                case SlotMachineB0State.SMB0S_FreeSpin:
                case SlotMachineB0State.SMB0S_FreeSpinResult:
                case SlotMachineB0State.SMB0S_FreeSpinBonusShotStart:
                case SlotMachineB0State.SMB0S_BonusGameStart:
                case SlotMachineB0State.SMB0S_BonusGameResult:
                    CommonTools.SetButtonEnable(betMoneyPlusButton, false);
                    CommonTools.SetButtonEnable(betMoneyMinusButton, false);
                    CommonTools.SetButtonEnable(betLinePlusButton, false);
                    CommonTools.SetButtonEnable(betLineMinusButton, false);
                    CommonTools.SetButtonEnable(maxBetButton, false);
                    CommonTools.SetButtonEnable(spinButton, false);
                    CommonTools.SetButtonEnable(autoSpinButton, true);
                    CommonTools.SetButtonEnable(stopButton, this.IsEnableStop);
                    SetActiveStopButton(this.IsEnableStop, stopDelay);
                    break;
                // In Reset or Betting the bet buttons and spin follow IsEnableChangeBet and
                // IsEnableSpin, so they stay disabled while an auto spin is still pending.
                case SlotMachineB0State.SMB0S_Reset:
                case SlotMachineB0State.SMB0S_Betting:
                    CommonTools.SetButtonEnable(betMoneyPlusButton, this.IsEnableChangeBet);
                    CommonTools.SetButtonEnable(betMoneyMinusButton, this.IsEnableChangeBet);
                    CommonTools.SetButtonEnable(betLinePlusButton, this.IsEnableChangeBet);
                    CommonTools.SetButtonEnable(betLineMinusButton, this.IsEnableChangeBet);
                    CommonTools.SetButtonEnable(maxBetButton, this.IsEnableChangeBet);
                    CommonTools.SetButtonEnable(spinButton, this.IsEnableSpin);
                    CommonTools.SetButtonEnable(autoSpinButton, true);
                    CommonTools.SetButtonEnable(stopButton, this.IsEnableStop);
                    SetActiveStopButton(this.IsEnableStop, 0.0f);
                    break;
            }
        }

        /// <summary>
        /// Subtracts the time since lastSpinTime from the wanted delay. With stopDelay 0.4 and a
        /// spin 0.1 s ago the button changes after 0.3 s; once 0.4 s or more have passed it changes
        /// at once. Each call starts its own coroutine.
        /// </summary>
        private void SetActiveStopButton(bool enableStop, float delay)
        {
            float elapsedTime = Time.time - lastSpinTime;            
            StartCoroutine(OnSetActiveStopButton(enableStop, delay - elapsedTime));
        }

        /// <summary>
        /// A zero or negative delay skips the wait, so the button is set in the same frame.
        /// </summary>
        private IEnumerator OnSetActiveStopButton(bool enableStop, float delay)
        {
            if (0 < delay)
            {
                yield return new WaitForSeconds(delay);
            }

            CommonTools.SetActive(stopButton, enableStop);
        }

        /// <summary>
        /// States that count as inside free spins for spin speed, stand-up refusal and the
        /// retrigger check on StatePrev; FreeSpinResult is not included.
        /// </summary>
        public bool FreeSpinState(SlotMachineB0State state)
        {
            return state == SlotMachineB0State.SMB0S_FreeSpinStart ||
                   state == SlotMachineB0State.SMB0S_FreeSpin ||
                   state == SlotMachineB0State.SMB0S_FreeSpinBonusShotStart;
        }

        /// <summary>
        /// Returns the visual parts to idle and stops every result coroutine. StopCoroutine by name
        /// only affects coroutines started by name, which is why OnResult starts them with strings;
        /// this also ends the repeating line loop in OnResultSpin.
        /// </summary>
        public void Reset()
        {
            resultBonus.Reset();
            resultScatter.Reset();
            resultWin.Reset();

            ReelPlayer.Reset();            
            bonusShot.Reset();
            bonusGame.Reset();

            this.specialGame.Reset();

            StopCoroutine("OnResultSpin");
            StopCoroutine("OnResultFreeSpinStart");
            StopCoroutine("OnResultFreeSpin");
            StopCoroutine("OnResultFreeSpinResult");
            StopCoroutine("OnResultFreeSpinBonusShotStart");
            StopCoroutine("OnResultBonusGameStart");
            StopCoroutine("OnResultBonusGameResult");
        }

        /// <summary>
        /// Finishes loading after the server tables are in SlotLogic. It fills the max-bet label,
        /// starts the intro, shows the normal spin UI and hides the loading screen; callers load
        /// the tables first because the label and the intro read them.
        /// </summary>
        protected void Startup()
        {
            if (maxBetMoneyLabel != null)
            {
                maxBetMoneyLabel.text = CommonTools.MoneyFormat(Logic.MaxBetMoney);
            }

            // SHOW INTRO
            Coroutine coShowIntro = StartCoroutine(ShowIntro());

            this.UISpin.Show(true);

            ShowLoading(false);
        }

        /// <summary>
        /// When SlotLogic already holds a result table, the reels are updated from it and shown at
        /// once; otherwise the intro animation plays and is awaited. Reel BGM starts in both cases.
        /// </summary>
        protected IEnumerator ShowIntro()
        {
            if (Logic.ResultTable != null)
            {
                // RESTORE
                this.ReelPlayer.UpdateRandom();
                this.ReelPlayer.UpdateResult();
                this.ReelPlayer.Show();
                PlayBGM(SlotMachineB0State.SMB0S_Spin);
            }
            else
            {
                // PLAY INTRO
                this.ReelPlayer.UpdateRandom();
                yield return StartCoroutine(this.ReelPlayer.ShowIntro());
                PlayBGM(SlotMachineB0State.SMB0S_Spin);
            }
        }

        /// <summary>
        /// Switches the reel track: stopping clears the handle, and starting happens only when no
        /// handle is held, so repeated calls with the same flag do nothing.
        /// </summary>
        public void PlayReelBGM(bool play)
        {
            if (play == false && this.reelBGMPlayer != null)
            {
                SoundSystem.Instance.StopSoundBGM(this.reelBGMPlayer);
                this.reelBGMPlayer = null;
            }

            if (play == true && this.reelBGMPlayer == null)
            {
                this.reelBGMPlayer = SoundSystem.Instance.PlaySoundBGM(this.ReelPlayBGM);
            }
        }

        /// <summary>
        /// Same on and off rule for the free-spin track.
        /// </summary>
        public void PlayFreeSpinBGM(bool play)
        {
            if (play == false && this.freeSpinBGMPlayer != null)
            {
                SoundSystem.Instance.StopSoundBGM(this.freeSpinBGMPlayer);
                this.freeSpinBGMPlayer = null;
            }

            if (play == true && this.freeSpinBGMPlayer == null)
            {
                this.freeSpinBGMPlayer = SoundSystem.Instance.PlaySoundBGM(this.FreeSpinPlayBGM);
            }
        }

        /// <summary>
        /// Same on and off rule for the bonus shot track.
        /// </summary>
        public void PlayBonusShotBGM(bool play)
        {
            if (play == false && this.bonusShotBGMPlayer != null)
            {
                SoundSystem.Instance.StopSoundBGM(this.bonusShotBGMPlayer);
                this.bonusShotBGMPlayer = null;
            }

            if (play == true && this.bonusShotBGMPlayer == null)
            {
                this.bonusShotBGMPlayer = SoundSystem.Instance.PlaySoundBGM(this.BonusShotPlayBGM);
            }
        }
        
        /// <summary>
        /// The clip is chosen when playback starts: the special game clip if IsRunSpecialGame is
        /// set, otherwise the bonus game clip. A track already playing is not swapped if the flag
        /// changes later.
        /// </summary>
        public void PlayBonusGameBGM(bool play)
        {
            if (play == false)
            {
                if (this.bonusGameBGMPlayer != null)
                {
                    SoundSystem.Instance.StopSoundBGM(this.bonusGameBGMPlayer);
                    this.bonusGameBGMPlayer = null;
                }
            }

            if (play == true)
            {
                if (this.bonusGameBGMPlayer == null)
                {
                    this.bonusGameBGMPlayer = SoundSystem.Instance.PlaySoundBGM(this.IsRunSpecialGame ? this.SpecialGamePlayBGM : this.BonusGamePlayBGM);
                }
            }
        }
        /// <summary>
        /// Returns to the normal reel track through the Spin case of PlayBGM.
        /// </summary>
        public void PlayDefaultBGM()
        {
            PlayBGM(SlotMachineB0State.SMB0S_Spin);
        }

        /// <summary>
        /// Leaves at most one of the four tracks playing for the given state, and Reset turns all
        /// of them off. Other states leave the tracks unchanged but still reach the random sound
        /// block.
        /// </summary>
        public void PlayBGM(SlotMachineB0State state)
        {
            // SIMPLY ON AND OFF
            switch (state)
            {
                case SlotMachineB0State.SMB0S_Reset:
                    PlayReelBGM(false);
                    PlayFreeSpinBGM(false);
                    PlayBonusShotBGM(false);
                    PlayBonusGameBGM(false);
                    break;
                case SlotMachineB0State.SMB0S_Spin:
                    PlayReelBGM(true);
                    PlayFreeSpinBGM(false);
                    PlayBonusShotBGM(false);
                    PlayBonusGameBGM(false);
                    break;
                case SlotMachineB0State.SMB0S_FreeSpinStart:
                case SlotMachineB0State.SMB0S_FreeSpin:
                    PlayReelBGM(false);
                    PlayFreeSpinBGM(true);
                    PlayBonusShotBGM(false);
                    PlayBonusGameBGM(false);
                    break;
                case SlotMachineB0State.SMB0S_FreeSpinBonusShotStart:
                    PlayReelBGM(false);
                    PlayFreeSpinBGM(false);
                    PlayBonusShotBGM(true);
                    PlayBonusGameBGM(false);
                    break;
                case SlotMachineB0State.SMB0S_BonusGameStart:
                    PlayReelBGM(false);
                    PlayFreeSpinBGM(false);
                    PlayBonusShotBGM(false);
                    PlayBonusGameBGM(true);
                    break;
            }

            // The random sound plays in every state except BonusGameStart and Reset, where it is
            // stopped, including states the switch above ignores.
            if (this.randomPlaySound != null)
            {
                if (state != SlotMachineB0State.SMB0S_BonusGameStart && state != SlotMachineB0State.SMB0S_Reset)
                {
                    this.randomPlaySound.Play();
                }
                else
                {
                    this.randomPlaySound.Stop();
                }
            }
        }

        /// <summary>
        /// Starts a spin and asks the server for its result. It is allowed only from Reset,
        /// Betting, FreeSpinStart or FreeSpin and only with idle reels. It takes no money, so free
        /// spins call it directly while paid spins go through OnClickSpin.
        /// </summary>
        public bool PlaySpin()
        {
            // CHECK CURRENT STATE
            if (this.State != SlotMachineB0State.SMB0S_Reset &&
                this.State != SlotMachineB0State.SMB0S_Betting && 
                this.State != SlotMachineB0State.SMB0S_FreeSpinStart && 
                this.State != SlotMachineB0State.SMB0S_FreeSpin)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Invalid state");
                return false;
            }

            // CHECK REEL STATE
            if (ReelPlayer.IsPlayReels() == true)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Reels are already playing");
                return false;
            }

            // Clears the previous result and stops the result coroutines before the reels start,
            // so an older line loop cannot run over the new spin.
            Reset();
            ReelPlayer.PlaySpin();

            // SHOULD BE SET TO WAIT STATE
            this.State = SlotMachineB0State.SMB0S_Wait;
            // The answer arrives in OnRcvSpinAns, which replaces Wait with the state the server
            // chose.
            this.Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineB0, global::EVDALIX.ELTATEC.SlotMachineB0.TAGID._SpinReq_Tag);

            lastSpinTime = Time.time;

            return true;
        }

        /// <summary>
        /// Runs one automatic spin if the count is positive. A failed spin, such as one with too
        /// little money, ends auto spin by setting the count to 0; a successful one decrements it.
        /// Reaching 0 vibrates, and the setter reopens the buttons; for example, a count of 1
        /// becomes 0 after a successful spin.
        /// </summary>
        public bool PlayAutoSpin()
        {
            if (this.AutoSpinCount <= 0)
            {
                return false;
            }

            if (OnClickSpin() == false)
            {
                this.AutoSpinCount = 0;
                return false;
            }

            if (--this.AutoSpinCount == 0)
            {
                SingletonNetwork<Vibration>.Instance.Vibrate(900, 9);
            }
            return true;
        }

        /// <summary>
        /// How a result is shown: Playing for a live spin, Restore after a reconnect, where local
        /// balance credits and some sounds and waits are skipped.
        /// </summary>
        public enum PlayMode
        {
            Nothing,
            Playing,
            Restore,
        }
        /// <summary>
        /// Starts the result coroutine for the current state; states without a case start nothing.
        /// They are started by name so Reset can stop them. Quest missions are refreshed right
        /// away, not when the coroutine ends.
        /// </summary>
        public void OnResult(PlayMode playMode)
        {
            switch (this.State)
            {
                case SlotMachineB0State.SMB0S_Spin:
                    StartCoroutine("OnResultSpin", playMode);
                    break;
                case SlotMachineB0State.SMB0S_FreeSpinStart:
                    Coroutine coOnResultFreeSpinStart = StartCoroutine("OnResultFreeSpinStart", playMode);
                    break;
                case SlotMachineB0State.SMB0S_FreeSpin:
                    Coroutine coOnResultFreeSpin = StartCoroutine("OnResultFreeSpin", playMode);
                    break;
                case SlotMachineB0State.SMB0S_FreeSpinResult:
                    Coroutine coOnResultFreeSpinResult = StartCoroutine("OnResultFreeSpinResult", playMode);
                    break;
                case SlotMachineB0State.SMB0S_FreeSpinBonusShotStart:
                    Coroutine coOnResultFreeSpinBonusShotStart = StartCoroutine("OnResultFreeSpinBonusShotStart", playMode);
                    break;
                case SlotMachineB0State.SMB0S_BonusGameStart:
                    StartCoroutine("OnResultBonusGameStart", playMode);
                    break;
                case SlotMachineB0State.SMB0S_BonusGameResult:
                    Coroutine coOnResultBonusGameResult = StartCoroutine("OnResultBonusGameResult", playMode);
                    break;
            }

            Singleton<QuestInfo>.Instance.UpdateGameMission();
        }

        /// <summary>
        /// Applies the held-back server balance, if any, and clears it so it is applied only once;
        /// the external balance check runs even when nothing was pending.
        /// </summary>
        protected void OnDelayResultWin()
        {
            if (this.DelayResultWin != null)
            {
                MyInfo.Instance.Balance = this.DelayResultWin.playerMoney;
                this.DelayResultWin = null;
            }
            SingletonNetwork<GameModule>.Instance.CheckExtBalance();            
        }
        /// <summary>
        /// Shows reward as a win measured against TotalBetMoney. SlotLogic's mega, super and big
        /// checks are tried in that order, otherwise it is an ordinary win; every branch sets State
        /// to Reset and applies the held-back balance.
        /// </summary>
        protected IEnumerator OnResultWin(float delay, long reward, PlayMode playMode)
        {
            // A tier win sets the ticker to 0, waits delay, plays the tier sound and animation
            // with its display time, then shows the final amount. Only after that does the state
            // return to Reset and the balance update.
            if (Logic.IsMegaWin(TotalBetMoney, reward))
            {
                resultWinTicker.PlayTicker("RESULT.Win.Mega.Ticker", 0);
                yield return new WaitForSeconds(delay);

                AudioSource auidoSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(megaWinSound);

                yield return StartCoroutine(resultWin.PlayResult("RESULT.Win.Mega", reward, WinDelayForDisplay(SlotLogic.WinTableIndex.MegaWin)));

                resultWinTicker.PlayTicker("RESULT.Win.Mega.Ticker", reward);
                this.State = SlotMachineB0State.SMB0S_Reset;
                this.OnDelayResultWin();
            }
            else if (Logic.IsSuperWin(TotalBetMoney, reward))
            {
                resultWinTicker.PlayTicker("RESULT.Win.Super.Ticker", 0);
                yield return new WaitForSeconds(delay);

                AudioSource auidoSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(superWinSound);

                yield return StartCoroutine(resultWin.PlayResult("RESULT.Win.Super", reward, WinDelayForDisplay(SlotLogic.WinTableIndex.SuperWin)));

                resultWinTicker.PlayTicker("RESULT.Win.Super.Ticker", reward);
                this.State = SlotMachineB0State.SMB0S_Reset;
                this.OnDelayResultWin();
            }
            else if (Logic.IsBigWin(TotalBetMoney, reward))
            {
                resultWinTicker.PlayTicker("RESULT.Win.Big.Ticker", 0);
                yield return new WaitForSeconds(delay);

                AudioSource auidoSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(bigWinSound);

                yield return StartCoroutine(resultWin.PlayResult("RESULT.Win.Big", reward, WinDelayForDisplay(SlotLogic.WinTableIndex.BigWin)));

                resultWinTicker.PlayTicker("RESULT.Win.Big.Ticker", reward);
                this.State = SlotMachineB0State.SMB0S_Reset;
                this.OnDelayResultWin();
            }
            else
            {
                // Ordinary win: the balance and the state update first and the wait comes last, so
                // controls are enabled again while the ticker shows the amount.
                this.OnDelayResultWin();
                this.State = SlotMachineB0State.SMB0S_Reset;
                resultWinTicker.PlayTicker("RESULT.Win.Ticker", reward);
                yield return new WaitForSeconds(delay);
            }
        }

        /// <summary>
        /// Shows a normal spin result, then either continues auto spin or keeps cycling the winning
        /// lines.
        /// </summary>
        protected IEnumerator OnResultSpin(PlayMode playMode)
        {
            if (Logic.IsMadeLine() == true)
            {
                AudioSource auidoSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(lineMadeSound);
            }

            float delay = 0;
            bool lineAnimationShown = false;
            int lineMadeCount = Logic.LineMadeCount();
            SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();
            // During auto spin with at least one line and no bonus or scatter, the best line is
            // animated once before the win shows, because the line loop below is skipped when the
            // next auto spin starts.
            if (0 < this.AutoSpinCount)
            {
                if (1 <= lineMadeCount)
                {
                    if (Logic.IsMadeBonus() == false && Logic.IsMadeScatter() == false)
                    {
                        ReelPlayer.ActivatePayLine(resultCards);
                        yield return StartCoroutine(ShowCardAnimationAfterLineMade(resultCards));
                        lineAnimationShown = true;
                    }
                }
            }

            // CALC THE MONEY
            if (lineAnimationShown == false)
            {
                // Otherwise the pay lines are activated, and the duration they return becomes the
                // delay OnResultWin waits.
                delay = ReelPlayer.ActivatePayLine(resultCards);
            }
            // SlotLogic computes the reward from the per-line bet; the tier is judged against
            // TotalBetMoney.
            yield return StartCoroutine(OnResultWin(delay, Logic.RewardLine(this.BetMoneyPerLine), playMode));

            // A started auto spin ends this coroutine here; otherwise the line loop below runs
            // until the next Reset.
            if (PlayAutoSpin() == true)
            {
                Log(MethodBase.GetCurrentMethod().Name + " > Line animation is skipped by AutoSpin");
                yield break;
            }

            // lineMadeCount never changes inside the loop, so with any winning line the animations
            // repeat until Reset stops this coroutine by name, as PlaySpin and the bet-money
            // buttons do.
            while (0 < lineMadeCount)
            {
                for (int i = 0; i < Logic.ResultRank.Count; ++i)
                {
                    SlotLogic.RankInfo rankInfo = Logic.ResultRank[i];
                    // Only Line ranks are animated; other entries in ResultRank are passed over.
                    if (rankInfo.rank == SlotLogic.Rank.Line)
                    {
                        for (int j = 0; j < rankInfo.count; ++j)
                        {
                            // Cards are indexed [row, reel]: LineRule[line, j] gives the row the
                            // line crosses on reel j, and reels 0 to count - 1 are selected. For
                            // example, count 3 on a line with rows 1, 0, 2 selects [1,0], [0,1]
                            // and [2,2].
                            ReelPlayer.Lines[rankInfo.line].SelectCard(resultCards[Logic.LineRule[rankInfo.line, j], j]);
                        }
                        // One frame passes between selecting the line's cards and hiding those
                        // reel cards.
                        yield return null;

                        for (int j = 0; j < rankInfo.count; ++j)
                        {
                            resultCards[Logic.LineRule[rankInfo.line, j], j].gameObject.SetActive(false);
                        }

                        delay = ReelPlayer.Lines[rankInfo.line].Show(false);
                        // Waits for the line animation, plus 0.5 s more when exactly one line won.
                        yield return new WaitForSeconds(delay + ((lineMadeCount == 1) ? 0.5f : 0f));

                        // The line is reset in two steps with a frame between them: animation and
                        // reel cards first, then line cards and the line itself.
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
        /// Plays the animation once for the line SlotLogic rates highest for the current per-line
        /// bet, using the same select, hide, show and reset steps as the loop in OnResultSpin.
        /// Nothing plays without a winning line or when that entry is not a Line rank.
        /// </summary>
        protected IEnumerator ShowCardAnimationAfterLineMade(SlotCard[,] resultCards)
        {
            float delay = 0;
            int lineMadeCount = Logic.LineMadeCount();

            int mostReward = Logic.MostRewardLine(this.BetMoneyPerLine);
            if (1 <= lineMadeCount)
            {
                // The result of MostRewardLine is used as an index into ResultRank.
                SlotLogic.RankInfo rankInfo = Logic.ResultRank[mostReward];
                if (rankInfo.rank == SlotLogic.Rank.Line)
                {
                    for (int j = 0; j < rankInfo.count; ++j)
                    {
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
        /// Enters free spins, or handles a scatter retrigger during them, and then starts the next
        /// spin without a bet.
        /// </summary>
        protected IEnumerator OnResultFreeSpinStart(PlayMode playMode)
        {
            // IN FREE SPIN START, THE STATE OF UI SHOULD BE CHANGED
            SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);
            ShowFeverLogo(true);
            PlayBGM(SlotMachineB0State.SMB0S_FreeSpinStart);

            long reward = Logic.RewardLine(this.BetMoneyPerLine);

            // If the previous state was a free-spin state, this is a retrigger and the line reward
            // goes to the free-spin win ticker. On a first entry it goes to the normal ticker, and
            // in Playing mode it is added to the local balance here; this coroutine does not apply
            // the held-back balance.
            if (FreeSpinState(this.StatePrev))
            {
                resultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", reward);
            }
            else
            {
                if (playMode == PlayMode.Playing)
                {
                    MyInfo.Instance.Balance += reward;
                }
                resultWinTicker.PlayTicker("RESULT.Win.Ticker", reward);
                ReelPlayer.PlayCharacter("Open.FreeSpin");
                AudioSource auidoSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(scatterMadeSound);
            }


            // SHOW FX
            float delay = 0;
            SlotCard[,] playerCards = ReelPlayer.FindVisibleCards();

            float lineDelay = ReelPlayer.ActivatePayLine(playerCards);

            // show code
            for (int i = 0; i < Logic.ReelCount; ++i)
            {
                for (int j = 0; j < Logic.RowCount; ++j)
                {
                    // Each scatter card plays its scatter effect; delay keeps the value from the
                    // last one found, scanning reel by reel and row by row.
                    if (playerCards[j, i].Kind == (int)SlotReelPlayer.Symbol.Scatter)
                    {
                        delay = playerCards[j, i].MadeScatter();
                    }
                }
            }
            // Waits for that last effect before the screen switches to the free-spin UI.
            yield return new WaitForSeconds(delay);


            // BINGO!!! SCATTER SLOT IS SHOWED AND...
            UISpin.Show(false);
            UIFreeSpin.Show(true);

            // On a retrigger the scatter counter restarts from LastCount - 1; on a first entry the
            // counter and the free-spin win ticker both start at 0.
            if (this.FreeSpinState(this.StatePrev))
            {
                this.resultScatterTicker.PlayTicker(this.resultScatterTicker.LastCount - 1);
            }
            else
            {
                this.resultScatterTicker.PlayTicker(0);
                this.resultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", 0);
            }
            // Plays the scatter result with SlotLogic's scatter reward cast to int and waits for
            // it to finish.
            yield return StartCoroutine(resultScatter.PlayResult((int)Logic.RewardScatter()));

            // YOU ARE IN FREE SPIN!!!
            this.resultScatterTicker.PlayTicker(this.FreeSpinCount);
            // PlaySpin rather than OnClickSpin, so no bet is taken; the state is still
            // FreeSpinStart here, which PlaySpin accepts.
            bool playedAutoSpin = PlaySpin();
        }

        /// <summary>
        /// Shows one free spin's result and starts the next free spin without a bet. The win ticker
        /// shows BonusShotReward when the previous state was FreeSpinBonusShotStart, otherwise this
        /// spin's line reward.
        /// </summary>
        protected IEnumerator OnResultFreeSpin(PlayMode playMode)
        {
            // The free-spin UI and track are set on every call, which also covers a session
            // restored straight into FreeSpin.
            UISpin.Show(false);
            UIFreeSpin.Show(true);

            PlayBGM(SlotMachineB0State.SMB0S_FreeSpin);

            if (Logic.IsMadeLine() == true)
            {
                AudioSource auidoSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(lineMadeSound);
            }

            resultScatterTicker.PlayTicker(FreeSpinCount);
            if (StatePrev == SlotMachineB0State.SMB0S_FreeSpinBonusShotStart)
            {
                resultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", BonusShotReward);
            }
            else
            {
                resultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.RewardLine(BetMoneyPerLine));
            }

            SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();
            float delay = ReelPlayer.ActivatePayLine(resultCards);

            yield return StartCoroutine(ShowCardAnimationAfterLineMade(resultCards));

            PlaySpin();
        }

        /// <summary>
        /// Last free spin: shows its lines as OnResultFreeSpin does, then switches back to the
        /// normal UI. It presents FreeSpinAccMoney through OnResultWin with no pause and then
        /// continues auto spin if any is left.
        /// </summary>
        protected IEnumerator OnResultFreeSpinResult(PlayMode playMode)
        {
            if (Logic.IsMadeLine() == true)
            {
                AudioSource auidoSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(lineMadeSound);
            }

            resultScatterTicker.PlayTicker(FreeSpinCount);
            if (StatePrev == SlotMachineB0State.SMB0S_FreeSpinBonusShotStart)
            {
                resultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", BonusShotReward);
            }
            else
            {
                resultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.RewardLine(BetMoneyPerLine));
            }

            SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();
            float delay = ReelPlayer.ActivatePayLine(resultCards);

            yield return StartCoroutine(ShowCardAnimationAfterLineMade(resultCards));


            // TOTAL WIN
            UISpin.Show(true);
            UIFreeSpin.Show(false);

            ShowFeverLogo(false);
            // All tracks stop during the total-win presentation; the reel track resumes after the
            // closing character animation.
            PlayBGM(SlotMachineB0State.SMB0S_Reset);

            yield return StartCoroutine(OnResultWin(0, FreeSpinAccMoney, playMode));

            ReelPlayer.PlayCharacter("Close.FreeSpin");
            PlayBGM(SlotMachineB0State.SMB0S_Spin);

            bool playedAutoSpin = PlayAutoSpin();
        }

        // IN SCATTER, BONUS SYMBOL
        protected IEnumerator OnResultFreeSpinBonusShotStart(PlayMode playMode)
        {
            // Marks bonus symbols landed during free spins, updates both tickers and starts the
            // bonus shot; its answer is handled by OnRcvBonusShotAns.
            SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);
            UISpin.Show(false);
            UIFreeSpin.Show(true);

            float delay = 0;
            SlotCard[,] playerCards = ReelPlayer.FindVisibleCards();
            float lineDelay = ReelPlayer.ActivatePayLine(playerCards);

            // show code
            for (int i = 0; i < Logic.ReelCount; ++i)
            {
                for (int j = 0; j < Logic.RowCount; ++j)
                {
                    // As with scatters, delay keeps the value from the last bonus card found.
                    if (playerCards[j, i].Kind == (int)SlotReelPlayer.Symbol.Bonus)
                    {
                        delay = playerCards[j, i].MadeBonus();
                    }
                }
            }


            resultScatterTicker.PlayTicker(FreeSpinCount);
            resultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.RewardLine(BetMoneyPerLine));


            // In Restore mode the bonus sound and the wait for the symbol effect are skipped, and
            // the bonus shot starts at once.
            if (playMode == PlayMode.Playing)
            {
                AudioSource auidoSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(this.BonusMadeSound);
                yield return new WaitForSeconds(delay);
            }

            bonusShot.PlayGame();
        }

        /// <summary>
        /// Starts the bonus round after bonus symbols land on a normal spin.
        /// </summary>
        protected IEnumerator OnResultBonusGameStart(PlayMode playMode)
        {
            SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);
            ShowFeverLogo(true);
            // PlayBGM with Reset stops every track here; this coroutine does not start the bonus
            // track itself.
            PlayBGM(SlotMachineB0State.SMB0S_Reset);
            ReelPlayer.PlayCharacter("Open.BonusGame");

            float delay = 0;
            SlotCard[,] playerCards = ReelPlayer.FindVisibleCards();
            float lineDelay = ReelPlayer.ActivatePayLine(playerCards);

            // show code
            for (int i = 0; i < Logic.ReelCount; ++i)
            {
                for (int j = 0; j < Logic.RowCount; ++j)
                {
                    if (playerCards[j, i].Kind == (int)SlotReelPlayer.Symbol.Bonus)
                    {
                        delay = playerCards[j, i].MadeBonus();
                    }
                }
            }


            // BINGO!!! BONUS SLOT IS SHOWED AND...
            yield return new WaitForSeconds(bonusGameCollection.Setup(this.NumberOfBonusGames));

            // In Playing mode the line reward is credited locally, the bonus sound plays, the last
            // symbol effect is awaited and the bonus intro starts without being awaited. In
            // Restore mode all of that is skipped and the round the server reported is resumed.
            if (playMode == PlayMode.Playing)
            {
                long reward = Logic.RewardLine(this.BetMoneyPerLine);
                MyInfo.Instance.Balance += reward;
                resultWinTicker.PlayTicker("RESULT.Win.Ticker", reward);

                AudioSource auidoSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(bonusMadeSound);
                yield return new WaitForSeconds(delay);

                StartCoroutine(ResultBonus.PlayResult(true));
            }
            else
            {
                if (this.IsRunSpecialGame == true)
                {
                    this.SpecialGame.ReconnectGame();
                }
                else
                {
                    this.BonusGame.ReconnectGame();
                }
            }
        }

        /// <summary>
        /// Ends the bonus round. It closes the bonus result and shows the special or normal reward
        /// as a win. The collection is then reset and the flag cleared after a special game, or
        /// activated after a normal game when exactly three are collected.
        /// </summary>
        protected IEnumerator OnResultBonusGameResult(PlayMode playMode)
        {
            // TRIGGER THE END OF BONUS GAME
            PlayBGM(SlotMachineB0State.SMB0S_Reset);
            yield return StartCoroutine(resultBonus.PlayResult(false));

            yield return StartCoroutine(OnResultWin(0, this.IsRunSpecialGame ? this.SpecialGame.RewardSpecialGame : this.BonusGame.RewardBonusGame, playMode));


            // RESET STARTUP DATA TABLE
            if (this.IsRunSpecialGame == true)
            {
                this.BonusGameCollection.Reset();
                this.IsRunSpecialGame = false;
            }
            else if (this.NumberOfBonusGames == 3)
            {
                this.BonusGameCollection.Activate = true;
            }

            ShowFeverLogo(false);

            ReelPlayer.PlayCharacter("Close.BonusGame");
            PlayBGM(SlotMachineB0State.SMB0S_Spin);

            // Continues auto spin if a count remains; otherwise the state is already Reset from
            // OnResultWin.
            bool playedAutoSpin = PlayAutoSpin();
        }

        /// <summary>
        /// Switches the logo between fever and default; with no logo controller it does nothing.
        /// </summary>
        public void ShowFeverLogo(bool show)
        {
            if (this.LogoController != null)
            {
                if (show)
                {
                    this.LogoController.PlayFever();
                }
                else
                {
                    this.LogoController.PlayDefault();
                }
            }
        }

        /// <summary>
        /// Outside Betting the machine is reset first, clearing the last result before pay lines
        /// are shown. The first line change from Reset does this, and later ones do not, because
        /// SendBettingNtf sets Betting right after.
        /// </summary>
        protected void ShowPayLine(bool show)
        {
            if (this.State != SlotMachineB0State.SMB0S_Betting)
            {
                Reset();
            }
            ReelPlayer.ShowPayLine(show);
        }

        /// <summary>
        /// Enters Betting and sends the per-line bet and the line count to the server as a
        /// two-element long array, in that order; it refuses with a warning when bets cannot
        /// change.
        /// </summary>
        protected void SendBettingNtf()
        {
            if (this.IsEnableChangeBet == false)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            this.State = SlotMachineB0State.SMB0S_Betting;
            this.Server.SendToGRC(
                GameAdlGroupID.GAGID_SlotMachineB0,
                global::EVDALIX.ELTATEC.SlotMachineB0.TAGID._BettingNtf_Tag,
                new long[2]
                {
                    BetMoneyPerLine,
                    BetLineCount
                }
            );
        }

        /// <summary>
        /// A bet-money change clears results and auto spin, sets the win ticker to 0 and steps the
        /// bet through SlotLogic's table before notifying the server; the property setter refreshes
        /// the labels.
        /// </summary>
        protected void OnClickBetMoneyPlus()
        {
            if (this.IsEnableChangeBet == false)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            Reset();

            this.AutoSpinCount = 0;

            this.resultWinTicker.ResetRewardSpriteText();
            this.resultWinTicker.PlayTicker("RESULT.Win.Ticker", 0);
            BetMoneyPerLine = Logic.NextBetMoneyPerLine(BetMoneyPerLine);
            SendBettingNtf();
        }

        /// <summary>
        /// Same steps as OnClickBetMoneyPlus, moving to the previous table value.
        /// </summary>
        protected void OnClickBetMoneyMinus()
        {
            if (this.IsEnableChangeBet == false)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            Reset();

            this.AutoSpinCount = 0;

            this.resultWinTicker.ResetRewardSpriteText();
            this.resultWinTicker.PlayTicker("RESULT.Win.Ticker", 0);
            BetMoneyPerLine = Logic.PrevBetMoneyPerLine(BetMoneyPerLine);
            SendBettingNtf();
        }

        /// <summary>
        /// A line change also cancels auto spin, but it resets the machine only through ShowPayLine
        /// and leaves the win ticker as it is.
        /// </summary>
        protected void OnClickBetLinePlus()
        {
            if (this.IsEnableChangeBet == false)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            this.AutoSpinCount = 0;

            BetLineCount = Logic.NextBetLineCount(BetLineCount);
            ShowPayLine(true);
            SendBettingNtf();
        }

        /// <summary>
        /// Same steps as OnClickBetLinePlus, using the previous line count.
        /// </summary>
        protected void OnClickBetLineMinus()
        {
            if (this.IsEnableChangeBet == false)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            this.AutoSpinCount = 0;

            BetLineCount = Logic.PrevBetLineCount(BetLineCount);
            ShowPayLine(true);
            SendBettingNtf();
        }

        /// <summary>
        /// Sets both bet parts to SlotLogic's maximum and shows the max-bet notice, which
        /// OnClickSpin hides at the next paid spin.
        /// </summary>
        protected void OnClickMaxBet()
        {
            if (this.IsEnableChangeBet == false)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
                return;
            }

            Reset();

            this.AutoSpinCount = 0;

            this.resultWinTicker.ResetRewardSpriteText();
            this.resultWinTicker.PlayTicker("RESULT.Win.Ticker", 0);
            BetMoneyPerLine = Logic.MaxBetMoneyPerLine;
            BetLineCount = Logic.MaxBetLineCount;
            ShowMaxbetNotice(true);
            SendBettingNtf();
        }

        /// <summary>
        /// The count comes from the chosen button's name parsed as an integer; a name that is not a
        /// number throws FormatException. In Reset or Betting the first spin starts at once and
        /// counts against the total, so a button named 10 leaves 9. In other states the count waits
        /// for a result coroutine's PlayAutoSpin.
        /// </summary>
        protected void OnSelectAutoSpin(GameObject button)
        {
            if (this.autoSpinPopup != null)
            {
                this.autoSpinPopup.SetActive(false);
            }

            this.AutoSpinCount = int.Parse(button.name);
            if (this.State == SlotMachineB0State.SMB0S_Reset ||
                this.State == SlotMachineB0State.SMB0S_Betting)
            {
                if (OnClickSpin() == true)
                {
                    --this.AutoSpinCount;
                }
                else
                {
                    this.AutoSpinCount = 0;
                }
            }
        }

        /// <summary>
        /// Works as a toggle: with auto spin running it cancels it, otherwise it opens the count
        /// popup.
        /// </summary>
        protected void OnShowAutoSpinPopup()
        {
            if (0 < autoSpinCount)
            {
                this.AutoSpinCount = 0;
            }
            else
            {
                if (this.autoSpinPopup != null)
                {
                    this.autoSpinPopup.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Paid spin: it checks the balance against TotalBetMoney, starts the spin, then takes the
        /// bet from the local balance and logs. Money is taken only after PlaySpin succeeds, so a
        /// refused spin costs nothing.
        /// </summary>
        protected bool OnClickSpin()
        {
            if (NotEnoughMoney(this.TotalBetMoney))
            {
                SingletonNetwork<LocalModeLogSystem>.Instance.NotEnoughMoney(GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.GetRoomID()));
                return false;
            }
            if (PlaySpin() == false)
            {
                return false;
            }

            // OnRcvSpinAns later compares the server's MoneyBeforeSpin with this reduced balance.
            MyInfo.Instance.Balance -= this.TotalBetMoney;
            ShowMaxbetNotice(false);

            SpinLog();

            SingletonNetwork<LocalModeLogSystem>.Instance.Spin(GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.GetRoomID()), Logic.BetMoneyIndex(BetMoneyPerLine), Logic.BetMoneyTable.Count);

            return true;
        }

        /// <summary>
        /// The stop button is disabled at once so a second press in the same spin does nothing, and
        /// then the reel player stops the reels.
        /// </summary>
        protected bool OnClickStop()
        {
            if (this.IsEnableStop == false)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT stop the spin - Invalid state");
                return false;
            }

            CommonTools.SetButtonEnable(stopButton, false);
            ReelPlayer.StopSpin();

            return true;
        }

        /// <summary>
        /// Shows the max-bet notice at the configured position inside its container, or hides it.
        /// </summary>
        protected void ShowMaxbetNotice(bool show)
        {
            if (show)
            {
                GameMaxbetNotice.Show(this.maxbetNoticePosition, this.maxbetNoticeContainer);
            }
            else
            {
                GameMaxbetNotice.Hide();
            }
        }

        public override void ShowPayTable()
        {
            if (this.PayTablePopup != null)
            {
                this.PayTablePopup.Open();
            }
        }

        protected void OnClickTest()
        {
        }

        /// <summary>
        /// Shows a message on the debug label for three seconds and then clears it; without the
        /// label it ends at once.
        /// </summary>
        protected IEnumerator ShowDebugMsg(string message)
        {
            if (this.debugMsg != null)
            {
                this.debugMsg.text = message;
                yield return new WaitForSeconds(3.0f);
                this.debugMsg.text = string.Empty;
            }
        }

        /// <summary>
        /// Stores the server's balance for OnDelayResultWin; a newer answer replaces any value
        /// still pending.
        /// </summary>
        protected void UpdateDelayResultWin(long playerMoney, long changeMoney)
        {
            this.DelayResultWin = new ResultWinForDelay()
            {
                playerMoney = playerMoney,
                changeMoney = changeMoney
            };
        }

        /// <summary>
        /// Routes this machine's messages by tag after logging the tag name. Tags without a case
        /// are logged and dropped, and other groups go to the base class.
        /// </summary>
        public override void OnRcvMsg(GameAdlGroupID groupID, uint tagID, System.IO.MemoryStream stream)
        {
            if (groupID == GameAdlGroupID.GAGID_SlotMachineB0)
            {
                Log(MethodBase.GetCurrentMethod().Name + " > SlotMachineB0ADL.TAGID." + ((global::EVDALIX.ELTATEC.SlotMachineB0.TAGID)tagID).ToString());

                switch ((global::EVDALIX.ELTATEC.SlotMachineB0.TAGID)tagID)
                {
                    case global::EVDALIX.ELTATEC.SlotMachineB0.TAGID._ReconnectGameInfo_Tag:
                        OnRcvReconnectGameInfo(stream);
                        break;
                    case global::EVDALIX.ELTATEC.SlotMachineB0.TAGID._ResetAns_Tag:
                        OnRcvResetAns(stream);
                        break;
                    case global::EVDALIX.ELTATEC.SlotMachineB0.TAGID._SpinAns_Tag:
                        OnRcvSpinAns(stream);
                        break;
                    case global::EVDALIX.ELTATEC.SlotMachineB0.TAGID._BonusShotAns_Tag:
                        OnRcvBonusShotAns(stream);
                        break;
                    case global::EVDALIX.ELTATEC.SlotMachineB0.TAGID._BonusGameAnswer_Tag:
                        OnRcvBonusGameAnswer(stream);
                        break;
                    case global::EVDALIX.ELTATEC.SlotMachineB0.TAGID._SpecialGameCuttingAnswer_Tag:
                        OnRcvSpecialGameCuttingAnswer(stream);
                        break;
                    case global::EVDALIX.ELTATEC.SlotMachineB0.TAGID._SpecialGameFinishAnswer_Tag:
                        OnRcvSpecialGameFinishAnswer(stream);
                        break;
                }
            }
            else
            {
                base.OnRcvMsg(groupID, tagID, stream);
            }
        }

        /// <summary>
        /// Rebuilds the session after a reconnect in this order: state, balance, bets and round
        /// counters, all SlotLogic tables, Startup, sub-game restore by state, the bonus
        /// collection, and finally OnResult in Restore mode to replay the current state's
        /// presentation.
        /// </summary>
        protected void OnRcvReconnectGameInfo(System.IO.MemoryStream stream)
        {
            global::EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_ReconnectGameInfo rcv = new global::EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_ReconnectGameInfo();
            GameNetwork.Load(rcv, stream);

            // Assigning State first refreshes the buttons for the restored state before the rest
            // loads.
            this.State = (SlotMachineB0State)rcv.State;
            MyInfo.Instance.Balance = rcv.PlayerMoney;
            BetMoneyPerLine = rcv.BetMoneyPerLine;
            BetLineCount = rcv.BetLineCount;
            
            FreeSpinCount = rcv.FreeSpinCount;
            FreeSpinAccMoney = rcv.FreeSpinAccMoney;
            NumberOfBonusGames = rcv.NumberOfBonusGames;
            IsRunSpecialGame = rcv.IsSpecialGame;

            Logic.MaxBetLineCount = rcv.MaxBetLineCount;
            Logic.BetMoneyTable = rcv.BetMoneyTable;
            Logic.UpdateWinLevelTable(rcv.WinLevelTable);
            Logic.UpdateReelTables(rcv.ReelTables);
            Logic.UpdatePayTable(rcv.PayTable);
            // The bet line count is set above because the result table is built with it.
            bool setResultRet = Logic.UpdateResultTable(rcv.ReelTableIndex, rcv.ReelIndices, BetLineCount);

            Logic.UpdateBonusGameSettings(rcv.BonusGameSettings);
            Logic.UpdateSpecialGameSettings(rcv.SpecialGameSettings);
            Logic.UpdateBonusGameMoneyTable(rcv.BonusMoneyTable);
            Logic.UpdateBonusGameMultipleTable(rcv.BonusMultipleTable);
            
            // Startup runs after every table is loaded because it reads MaxBetMoney and
            // ResultTable.
            Startup();

            // Only rounds still in progress receive restore data; for a finished bonus round the
            // reward goes to whichever game ran.
            switch (this.State)
            {
                case SlotMachineB0State.SMB0S_FreeSpinBonusShotStart:
                    BonusShot.OnRestore(rcv.BonusShotSelectedItems, rcv.BonusShotCount);
                    break;
                case SlotMachineB0State.SMB0S_BonusGameStart:
                    if (this.IsRunSpecialGame == false)
                    {
                        BonusGame.OnRestore(rcv.BonusGameWave, rcv.AccBonusGameMoney, rcv.AccBonusGameMultiple);
                    }
                    break;
                case SlotMachineB0State.SMB0S_BonusGameResult:
                    if (this.IsRunSpecialGame == true)
                    {
                        this.SpecialGame.RewardSpecialGame = rcv.RewardBonusGame;
                    }
                    else
                    {
                        BonusGame.RewardBonusGame = rcv.RewardBonusGame;
                    }
                    break;
            }

            // With four or more bonus games the collection is set up only when the bonus round is
            // starting. With fewer it is always set up, and outside BonusGameStart it is activated
            // at exactly three, as OnResultBonusGameResult does. The duration Setup returns is not
            // awaited here.
            if (rcv.NumberOfBonusGames >= 4)
            {
                if (this.State == SlotMachineB0State.SMB0S_BonusGameStart)
                {
                    float dummy = bonusGameCollection.Setup(rcv.NumberOfBonusGames);
                }
            }
            else
            {
                float dummy = bonusGameCollection.Setup(rcv.NumberOfBonusGames);
                if (this.State != SlotMachineB0State.SMB0S_BonusGameStart)
                {
                    if (rcv.NumberOfBonusGames == 3)
                    {
                        bonusGameCollection.Activate = true;
                    }
                }
            }

            // Restore mode makes the result coroutines skip local balance credits, since the
            // balance was just taken from the server.
            OnResult(PlayMode.Restore);
        }

        /// <summary>
        /// Applies the server's reset answer: state, balance, bets and SlotLogic tables, then Reset
        /// and Startup. A non-zero error code only logs and leaves everything as it was.
        /// </summary>
        protected void OnRcvResetAns(System.IO.MemoryStream stream)
        {
            global::EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_ResetAns rcv = new global::EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_ResetAns();
            bool loadSuccess = GameNetwork.Load(rcv, stream);
            if (rcv.ErrorCode != 0)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + rcv.ErrorCode);
                return;
            }

            this.State = (SlotMachineB0State)rcv.State;
            MyInfo.Instance.Balance = rcv.Money;
            BetMoneyPerLine = rcv.BetMoneyPerLine;
            BetLineCount = rcv.BetLineCount;

            Logic.MaxBetLineCount = rcv.MaxBetLineCount;
            Logic.BetMoneyTable = rcv.BetMoneyTable;
            Logic.UpdateWinLevelTable(rcv.WinLevelTable);
            Logic.UpdateReelTables(rcv.ReelTables);
            Logic.UpdatePayTable(rcv.PayTable);
            Logic.UpdateBonusGameSettings(rcv.BonusGameSettings);
            Logic.UpdateBonusGameMoneyTable(rcv.BonusMoneyTable);
            Logic.UpdateBonusGameMultipleTable(rcv.BonusMultipleTable);
            Logic.UpdateSpecialGameSettings(rcv.SpecialGameSettings);

            Reset();
            Startup();
        }

        /// <summary>
        /// Receives the spin result. On an error it stops auto spin and sends a reset request,
        /// whose answer reloads state through OnRcvResetAns.
        /// </summary>
        protected void OnRcvSpinAns(System.IO.MemoryStream stream)
        {
            global::EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_SpinAns rcv = new global::EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_SpinAns();
            bool loadSuccess = GameNetwork.Load(rcv, stream);
            if (rcv.ErrorCode != 0)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + rcv.ErrorCode);
                this.AutoSpinCount = 0;
                this.Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineB0, global::EVDALIX.ELTATEC.SlotMachineB0.TAGID._ResetReq_Tag);
                return;
            }

            // A server pre-spin balance that differs from the local one is only logged; the answer
            // is still applied.
            if (rcv.MoneyBeforeSpin != MyInfo.Instance.Balance)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > ABUSING PLAYER DETECTED");
            }

            this.State = (SlotMachineB0State)rcv.State;
            this.FreeSpinCount = rcv.FreeSpinCount;
            this.FreeSpinAccMoney = rcv.FreeSpinAccMoney;
            this.NumberOfBonusGames = rcv.NumberOfBonusGames;
            this.NumberOfBonusSymbols = rcv.NumberOfBonusSymbols;
            this.IsRunSpecialGame = rcv.IsSpecialGame;

            // The reel result is built for the current line count before the reel player is told
            // to go on.
            bool setResultRet = Logic.UpdateResultTable(rcv.ReelTableIndex, rcv.ReelIndices, BetLineCount);

            // The new balance is held back until the presentation calls OnDelayResultWin; the
            // change is after minus before, so 4800 before and 5300 after gives 500.
            UpdateDelayResultWin(rcv.MoneyAfterSpin, rcv.MoneyAfterSpin - rcv.MoneyBeforeSpin);

            ReelPlayer.OnPlaySpin();
        }

        /// <summary>
        /// Applies the bonus shot answer and passes the chosen and resulting items to the bonus
        /// shot coroutine. The change is measured against the local balance, so a local 5000 and a
        /// server 5600 give 600.
        /// </summary>
        protected void OnRcvBonusShotAns(System.IO.MemoryStream stream)
        {
            global::EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_BonusShotAns rcv = new global::EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_BonusShotAns();
            GameNetwork.Load(rcv, stream);

            if (rcv.ErrorCode != 0)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + rcv.ErrorCode);
                return;
            }

            this.State = (SlotMachineB0State)rcv.State;
            this.FreeSpinCount = rcv.FreeSpinCount;
            this.FreeSpinAccMoney = rcv.FreeSpinAccMoney;
            this.BonusShotReward = rcv.BonusShotReward;

            UpdateDelayResultWin(rcv.PlayerMoney, rcv.PlayerMoney - MyInfo.Instance.Balance);

            StartCoroutine(BonusShot.OnResult(rcv.SelectedItem, rcv.ResultItems, rcv.BonusShotCount));
        }

        /// <summary>
        /// Bonus game step answer: stores the state and the held-back balance, then lets the bonus
        /// game play the wave and reward.
        /// </summary>
        protected void OnRcvBonusGameAnswer(System.IO.MemoryStream stream)
        {
            global::EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_BonusGameAnswer rcv = new global::EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_BonusGameAnswer();
            GameNetwork.Load(rcv, stream);
            
            if (rcv.ErrorCode != 0)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + rcv.ErrorCode);
                return;
            }

            this.State = (SlotMachineB0State)rcv.State;
            UpdateDelayResultWin(rcv.PlayerMoney, rcv.PlayerMoney - MyInfo.Instance.Balance);

            Coroutine t = StartCoroutine(BonusGame.OnResult(rcv.BonusGameWave, rcv.RewardBonusGame));
        }

        /// <summary>
        /// Special game cutting answer, handled the same way and passing the cutting reward to the
        /// special game.
        /// </summary>
        protected void OnRcvSpecialGameCuttingAnswer(System.IO.MemoryStream stream)
        {
            SlotMachineB0_SpecialGameCuttingAnswer rcv = new SlotMachineB0_SpecialGameCuttingAnswer();
            bool rcvRet = GameNetwork.Load(rcv, stream);

            if (rcv.ErrorCode != 0)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + rcv.ErrorCode);
                return;
            }

            this.State = (SlotMachineB0State)rcv.State;
            UpdateDelayResultWin(rcv.PlayerMoney, rcv.PlayerMoney - MyInfo.Instance.Balance);

            Coroutine t = StartCoroutine(SpecialGame.OnCuttingResult(rcv.RewardSpecialGameCutting));
        }

        /// <summary>
        /// Special game finish answer: stores the state and the held-back balance, then passes the
        /// reward and the finish multiplier to the special game.
        /// </summary>
        protected void OnRcvSpecialGameFinishAnswer(System.IO.MemoryStream stream)
        {
            SlotMachineB0_SpecialGameFinishAnswer rcv = new SlotMachineB0_SpecialGameFinishAnswer();
            GameNetwork.Load(rcv, stream);

            if (rcv.ErrorCode != 0)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + rcv.ErrorCode);
                return;
            }

            this.State = (SlotMachineB0State)rcv.State;
            UpdateDelayResultWin(rcv.PlayerMoney, rcv.PlayerMoney - MyInfo.Instance.Balance);

            Coroutine t = StartCoroutine(SpecialGame.OnResult(rcv.RewardSpecialGame, rcv.FinishMultiple));
        }
    }
}
