/*
 * Runs the client side of one networked slot machine: it turns button and key input into bet and
 * spin requests to the game server, and takes the server's answers as a single state value. Each
 * change of State re-enables the controls, and OnResult starts the matching result coroutine for
 * line wins, free spins, bonus shots and the bonus game. The balance is charged locally when a
 * spin starts, and the server's post-spin money is held in DelayResultWin until the win
 * presentation finishes. Reconnect answers replay the current state through the same coroutines in
 * Restore mode, and Reset stops those coroutines by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

using EVDALIX;
using EVDALIX.Tools;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.Room;
using EVDALIX.ELTATEC.SlotMachineA0;
using EVDALIX.DataPool;
using EVDALIX.UI;

namespace EVDALIX.Games.A0 {
	//
	// SlotMachine Definition
	//
	[AddComponentMenu("EVDALIX/SLOTS/A0/A000/Machine")]
	public class SlotMachine : GameMain {
		//
		// SlotMachine Components
		//
		// ========== Slot Logic ========== //
		public enum PlayMode {
			/// <summary>
			/// Restore is passed only when a reconnect answer replays a state; under Restore the
			/// result coroutines skip balance credits, sounds and waits. Playing is the live mode.
			/// </summary>
			Nothing = 0,
			Playing,
			Restore,
		}

		// ========== Slot Controller ========== //
		[SerializeField] protected SlotPayTable payTablePopup;
		/// <summary>
		/// Each of these components is used without a null check (Reset, Startup, the result
		/// coroutines), so each must be assigned in the inspector.
		/// </summary>
		[SerializeField] protected SlotReelPlayer reelPlayer;
		[SerializeField] protected SlotBonusShot bonusShot;
		[SerializeField] protected SlotBonusGame bonusGame;
		
		// ========== Slot UI ========== //
		[SerializeField] protected SlotUI uiSpin;
		[SerializeField] protected SlotUI uiFreeSpin;
		[SerializeField] protected SlotResultWin resultWin;
		[SerializeField] protected SlotResultWin resultWinTicker;
		[SerializeField] protected SlotResultWin resultScatterWinTicker;
		[SerializeField] protected SlotResultScatter resultScatter;
		[SerializeField] protected SlotResultScatter resultScatterTicker;
		[SerializeField] protected SlotResultBonus resultBonus;

		// ========== Logo Animation ========== //
		[SerializeField] protected SlotLogoController logoController;
		
		// ========== Slot Buttons ========== //
		// Bet Money
		[SerializeField] protected GameObject betMoneyPlusButton;
		[SerializeField] protected GameObject betMoneyMinusButton;
		[SerializeField] protected UILabel betMoneyLabel;

		// Bet Lines
		[SerializeField] protected GameObject betLinePlusButton;
		[SerializeField] protected GameObject betLineMinusButton;
		[SerializeField] protected UILabel betLineLabel;
		[SerializeField] protected UILabel totalBetMoneyLabel;	// bet money x bet lines

		// Max Bet
		[SerializeField] protected GameObject maxBetButton;
		[SerializeField] protected UILabel maxBetMoneyLabel;	// bet money x max bet lines
		
		// Auto Spin
		[SerializeField] protected GameObject autoSpinButton;
		[SerializeField] protected GameObject autoSpinPopup;
		
		// Auto Spin Counter
		[SerializeField] protected GameObject autoSpinCounter;
		[SerializeField] protected UILabel autoSpinCounterLabel;
		[SerializeField] protected GameObject autoSpinStart;
		[SerializeField] protected GameObject autoSpinStop;

		// Spin and Stop
		[SerializeField] protected GameObject spinButton;
		[SerializeField] protected GameObject stopButton;

		// MaxBet Notice Location
		[SerializeField] protected Transform maxbetNoticeContainer;
		[SerializeField] protected Vector3 maxbetNoticePosition = Vector3.zero;
		
		// Debug Message
		[SerializeField] protected UILabel debugMsg;
		[SerializeField] protected GameObject debugContainer;
		
		// ========== Spin Data ========== //
		protected float lastSpinTime = 0;
		
		// Stop Delay
		[SerializeField] protected float stopDelay = 0.4f;
		
		// Intro Speed
		[SerializeField] protected float introDelay = -0.5f;
		/// <summary>
		/// introDelay defaults to a negative value. Like introCardDelay and the spin settings
		/// below, it is only exposed through accessors here and is read elsewhere.
		/// </summary>
		[SerializeField] protected float introCardDelay = 0.03f;
		
		// Spin Speed
		[SerializeField] protected int spinCount = 2;
		[SerializeField] protected float spinSpeed = 1.1f;
		[SerializeField] protected float freeSpinSpeed = 1.4f;
		[SerializeField] protected float spinDelay = 0.2f;

		// Free Spin Data
		protected int freeSpinCount = 0;
		
		// Current Betting Data
		protected int betLineCount = 0;
		/// <summary>
		/// betMoneyPerLine and betLineCount should be set through BetMoneyPerLine and BetLineCount,
		/// whose setters also refresh the labels; assigning the fields directly leaves the labels
		/// stale.
		/// </summary>
		protected int betMoneyPerLine = 0;
		
		// Bonus Game Data
		protected long bonusShotReward = 0;
		
		// Free Spin Reward
		protected long freeSpinAccMoney = 0;
		
		// Auto Spin Data
		protected int autoSpinCount = 0;
		
		// Delay Result Win Data
		protected ResultWinForDelay delayResultWin = null;

		// Win Delay Table to show slot character
		[SerializeField] protected List<int> winDelayForDisplay = new List<int>{80, 140, 180};

		// BGM & SFX Sources
		protected AudioSource reelBGMPlayer = null;
		/// <summary>
		/// Each handle holds the AudioSource returned when that BGM was started. A null handle
		/// means "not playing", which makes the PlayXxxBGM methods idempotent.
		/// </summary>
		protected AudioSource freeSpinBGMPlayer = null;
		protected AudioSource bonusShotBGMPlayer = null;
		protected AudioSource bonusGameBGMPlayer = null;
		
		// Play Sounds and BGM
		[SerializeField] protected AudioClip introSound;
		[SerializeField] protected AudioClip reelPlayBGM;
		[SerializeField] protected AudioClip freeSpinPlayBGM;
		[SerializeField] protected AudioClip bonusShotPlayBGM;
		[SerializeField] protected AudioClip bonusGamePlayBGM;
		
		[SerializeField] protected AudioClip[] feverMadeSound;
		[SerializeField] protected AudioClip spinStopSound;
		[SerializeField] protected AudioClip feverWheelSound;
		[SerializeField] protected AudioClip scatterMadeSound;
		[SerializeField] protected AudioClip scatterFreeSpinIntroSound;
		[SerializeField] protected AudioClip bonusMadeSound;
		[SerializeField] protected AudioClip spinSound;
		[SerializeField] protected AudioClip lineMadeSound;
		[SerializeField] protected AudioClip bigWinSound;
		[SerializeField] protected AudioClip superWinSound;
		[SerializeField] protected AudioClip megaWinSound;
		[SerializeField] protected AudioClip bonusGameWinSound;
		[SerializeField] protected AudioClip bonusGameLoseSound;
		[SerializeField] protected AudioClip betterItemSound;
		[SerializeField] protected AudioClip worseItemSound;
		[SerializeField] protected AudioClip bonusGameMoveSound;
		
		// Accessors
		public AudioClip IntroSound { get { return introSound; } set { introSound = value; } }
		public AudioClip ReelPlayBGM { get { return reelPlayBGM; } set { reelPlayBGM = value; } }
		public AudioClip FreeSpinPlayBGM { get { return freeSpinPlayBGM; } set { freeSpinPlayBGM = value; } }
		public AudioClip BonusShotPlayBGM { get { return bonusShotPlayBGM; } set { bonusShotPlayBGM = value; } }
		public AudioClip BonusGamePlayBGM { get { return bonusGamePlayBGM; } set { bonusGamePlayBGM = value; } }
		
		public AudioClip[] FeverMadeSound { get { return feverMadeSound; } set { feverMadeSound = value; } }
		public AudioClip SpinStopSound { get { return spinStopSound; } set { spinStopSound = value; } }
		public AudioClip FeverWheelSound { get { return feverWheelSound; } set { feverWheelSound = value; } }
		public AudioClip ScatterMadeSound { get { return scatterMadeSound; } set { scatterMadeSound = value; } }
		public AudioClip ScatterFreeSpinIntroSound { get { return scatterFreeSpinIntroSound; } set { scatterFreeSpinIntroSound = value; } }
		public AudioClip BonusMadeSound { get { return bonusMadeSound; } set { bonusMadeSound = value; } }		
		public AudioClip SpinSound { get { return spinSound; } set { spinSound = value; } }		
		
		public AudioClip LineMadeSound { get { return lineMadeSound; } set { lineMadeSound = value; } }		
		public AudioClip BigWinSound { get { return bigWinSound; } set { bigWinSound = value; } }		
		public AudioClip SuperWinSound { get { return superWinSound; } set { superWinSound = value; } }		
		public AudioClip MegaWinSound { get { return megaWinSound; } set { megaWinSound = value; } }		
		public AudioClip BonusGameWinSound { get { return bonusGameWinSound; } set { bonusGameWinSound = value; } }		
		public AudioClip BonusGameLoseSound { get { return bonusGameLoseSound; } set { bonusGameLoseSound = value; } }		
		public AudioClip BonusGameMoveSound { get { return bonusGameMoveSound; } set { bonusGameMoveSound = value; } }		
		public AudioClip BetterItemSound { get { return betterItemSound; } set { betterItemSound = value; } }		
		public AudioClip WorseItemSound { get { return worseItemSound; } set { worseItemSound = value; } }		
		
		// Utility
		protected SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }
		/// <summary>
		/// Logic and Server are resolved from shared singletons on every access, so they hold no
		/// state in this component.
		/// </summary>
		protected SlotGRC Server { get { return UIBaseLayout<SlotGRC>.Instance; } }

		//
		// Accessors
		//
		public SlotReelPlayer ReelPlayer { get { return reelPlayer; } }
		public SlotBonusShot BonusShot { get { return bonusShot; } }
		public SlotBonusGame BonusGame { get { return bonusGame; } }
		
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

		// Free Spin
		public int FreeSpinCount { get { return freeSpinCount; } set { freeSpinCount = value; } }
		public long FreeSpinAccMoney { get { return freeSpinAccMoney; } set { freeSpinAccMoney = value; } }

		// Bonus Game
		public long BonusShotReward { get { return bonusShotReward; } set { bonusShotReward = value; } }
		
		// Result Win
		public ResultWinForDelay DelayResultWin { get { return delayResultWin; } set { delayResultWin = value; } }
		
		/// <summary>
		/// IsEnableSpin and IsEnableChangeBet both read this count, so the setter re-runs
		/// OnUpdateState when auto spin ends; otherwise the spin and bet buttons would stay
		/// disabled. Every assignment, including a decrement, also hides the auto-spin popup and
		/// swaps the start/stop icons.
		/// </summary>
		public int AutoSpinCount { 
			get { 
				return autoSpinCount; 
			}
			set { 
				autoSpinCount = value; 
				
				// Refresh Buttons
				if (autoSpinCount <= 0)
				{
					OnUpdateState(State);
				}
				
				// Show Counter
				if (autoSpinCounter != null) autoSpinCounter.SetActive(autoSpinCount > 0);				
				if (autoSpinCounterLabel != null) autoSpinCounterLabel.text = autoSpinCount.ToString();

				// Hide Popup
				if (autoSpinPopup != null) autoSpinPopup.SetActive(false);
				
				// Change Button State
				if (autoSpinCount > 0)
				{
					if (autoSpinStart != null) autoSpinStart.SetActive(false);
					if (autoSpinStop != null) autoSpinStop.SetActive(true);
				}
				else
				{
					if (autoSpinStart != null) autoSpinStart.SetActive(true);
					if (autoSpinStop != null) autoSpinStop.SetActive(false);
				}				
			}
		}
		/// <summary>
		/// Assigning this refreshes the line label and the total label from the new product.
		/// </summary>
		public int BetLineCount {
			get { 
				return betLineCount; 
			}
			set { 
				betLineCount = value;			
				if (betLineLabel != null) betLineLabel.text = betLineCount.ToString();
				if (totalBetMoneyLabel != null) totalBetMoneyLabel.text = CommonTools.MoneyFormat(TotalBetMoney);
			}
		}
		public int BetMoneyPerLine { 
			get { 
				return betMoneyPerLine; 
			} 
			set { 
				betMoneyPerLine = value; 
				// The total label is rebuilt here too because TotalBetMoney depends on both
				// values.
				if (betMoneyLabel != null) betMoneyLabel.text = CommonTools.MoneyFormat(betMoneyPerLine, MoneyCurrency.None, MoneyType.Normal, true, false, true, true);
				if (totalBetMoneyLabel != null) totalBetMoneyLabel.text = CommonTools.MoneyFormat(TotalBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false, true, true);
			}
		}
		/// <summary>
		/// This is an int product: 100 per line on 20 lines gives 2000. It is the amount charged in
		/// OnClickSpin and refunded on a spin error.
		/// </summary>
		public int TotalBetMoney { get { return BetMoneyPerLine * BetLineCount; } }
		/// <summary>
		/// Spinning is allowed only while idle (Reset or Betting) and with no auto spin running;
		/// auto spin drives its own spins through PlayAutoSpin.
		/// </summary>
		public bool IsEnableSpin
		{
			get
			{
				if (State !=  SlotMachineA0State.SMA0S_Reset &&
				    State !=  SlotMachineA0State.SMA0S_Betting)
				{
					return false;
				}
				
				// Check Auto Spin
				if (AutoSpinCount > 0)
				{
					return false;
				}
				
				return true;
			}
		}
		/// <summary>
		/// This needs both a spinning-type state and reels that are actually moving, so the stop
		/// button stays inactive while waiting for a server answer in Wait.
		/// </summary>
		public bool IsEnableStop
		{
			get
			{
				if (State == SlotMachineA0State.SMA0S_Spin ||
					State == SlotMachineA0State.SMA0S_FreeSpinStart ||
					State == SlotMachineA0State.SMA0S_FreeSpin || 
					State == SlotMachineA0State.SMA0S_FreeSpinResult ||	
					State == SlotMachineA0State.SMA0S_FreeSpinBonusShotStart ||
					State == SlotMachineA0State.SMA0S_BonusGameStart)
				{
					// Check Playing State
					if (ReelPlayer.IsPlayReels())
					{
						return true;
					}
				}

				return false;
			}
		}
		public bool IsEnableChangeBet
		{
			get
			{
				if (State !=  SlotMachineA0State.SMA0S_Reset &&
				    State !=  SlotMachineA0State.SMA0S_Betting)
				{
					return false;
				}
				
				// Check Auto Spin
				if (AutoSpinCount > 0)
				{
					return false;
				}
				
				return true;
			}
		}
		/// <summary>
		/// The list is indexed by the enum's integer value, so the list needs at least as many
		/// entries as the WinTableIndex values used (MegaWin, SuperWin, BigWin).
		/// </summary>
		public int WinDelayForDisplay(SlotLogic.WinTableIndex index) { return winDelayForDisplay[(int)index]; }
		
		// Spin
		public float SpinSpeed { get { return spinSpeed; } set { spinSpeed = value; } }
		public float FreeSpinSpeed { get { return freeSpinSpeed; } set { freeSpinSpeed = value; } }
		public int SpinCount { get { return spinCount; } set { spinCount = value; } }
		public float SpinDelay { get { return spinDelay; } set { spinDelay = value; } }

		// Intro
		public float IntroDelay { get { return introDelay; } set { introDelay = value; } }
		public float IntroCardDelay { get { return introCardDelay; } set { introCardDelay = value; } }
		
		/// <summary>
		/// Free spin speed is used in FreeSpinStart, FreeSpin and FreeSpinBonusShotStart, which is
		/// 1.4 by default; every other state uses 1.1.
		/// </summary>
		public float CurrentSpinSpeed
		{
			get 
			{ 
				return FreeSpinState(State) ? FreeSpinSpeed : SpinSpeed; 
			}
		}
		
		#region MonoBehaviour
		protected override void Awake()  
		{ 
			// Init
			base.Awake();
			
			if (Application.isPlaying) 
			{
				// Setup FPS
				SingletonNetwork<GraphicSystem>.Instance.SetupFrameRate(true);
				
				// Play BGM
				PlayBGM(SlotMachineA0State.SMA0S_Reset);
			}
		}

		/// <summary>
		/// Outside play mode (edit mode), none of the startup below runs.
		/// </summary>
		protected override void Start()  
		{ 
			// Init
			base.Start();
			
			// Local Mode
			if (Application.isPlaying) 
			{
				// With a local server there is no room join. A player record carrying only the
				// local GSN is seated with isOnJoin false, which sends the reset request that
				// starts the game.
				if (Server.UseLocalServer) 
				{
					// Process as the Mock PlayerInfo has joined
					PlayerInfo playerInfo = new PlayerInfo();
					playerInfo.GameUserInfo = new GameUserInfo();
					playerInfo.GameUserInfo.GSN = Singleton<MyInfo>.Instance.GSN;
					PlayerSitdown(playerInfo, false);
				}

				SetupUI();
			}
		}
		/// <summary>
		/// Shows the loading cover, which Startup removes once the server's reset or reconnect
		/// answer arrives. It also zeroes auto spin and clears every result display.
		/// </summary>
		protected void SetupUI()
		{
			// Setup Loading
			ShowLoading(true);
			
			// Setup Auto Spin
			AutoSpinCount = 0;

			// Reset UI
			PayTablePopup.Reset();
			UISpin.Reset();
			UIFreeSpin.Reset();
			Reset();

			// Debug Container
			debugContainer.SetActive(false);
		}

		/// <summary>
		/// Stops all four BGM sources this machine started before the base teardown.
		/// </summary>
		protected override void OnDestroy()
		{
			// Stop BGM
			if (Application.isPlaying)
			{
				PlayBGM(SlotMachineA0State.SMA0S_Reset);
			}
			
			base.OnDestroy();
		}
		
		//
		// Join & Exit
		//

		public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited) {
			
			// The invitation flag is not forwarded; the base class always receives false.
			base.OnJoinRoom (emptySeat, isReconnect, false);
			
			// After a reconnect, the controls stay locked in Wait until the reconnect game info
			// message sets the real state.
			if (isReconnect)
			{
				State = SlotMachineA0State.SMA0S_Wait;
			}
		}
		
		public override void PlayerSitdown(PlayerInfo playerInfo, bool isOnJoin)
		{
			base.PlayerSitdown(playerInfo, isOnJoin);
			
			// A sit-down outside the join flow asks the server for a reset. Its answer
			// (OnRcvResetAns) supplies the state, balance, bet tables and reel data, then calls
			// Startup.
			if (!isOnJoin)
			{
				State = SlotMachineA0State.SMA0S_Wait;
				Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineA0, TAGID._ResetReq_Tag);
			}
		}
		
		//
		// Disable Game Buttons Exit
		//
		
		public override bool IsEnablePlayerStandUp(long GSN)
		{
			// Standing up is refused during free-spin states and at bonus game start.
			// FreeSpinResult and BonusGameResult are not in this list and pass.
			if (!base.IsEnablePlayerStandUp(GSN))
			{
				return false;
			}

			// Checks Free Spin State
			if (FreeSpinState(State))
			{
				// FreeSpinState covers FreeSpinStart, FreeSpin and FreeSpinBonusShotStart.
				return false;
			}
			
			// Check Bonus Shot and Game State
			if (State == SlotMachineA0State.SMA0S_BonusGameStart)
			{
				return false;
			}
			
			return true;
		}
		
		public override void OnExitRoom(long GSN) 
		{ 
			Reset();
			base.OnExitRoom(GSN);
		}
		
		//
		// Update
		//

		protected override void Update() 
		{
			// Init
			base.Update();

			// The keyboard mirrors the buttons: it acts only when the button is active and enabled
			// and the state allows it. Space takes priority over the arrow keys in the same frame.
			if (Application.isPlaying) 
			{
				//
				// Hardcoded Key Controller
				//
				
				// Start Spin
				if (Input.GetKeyDown (KeyCode.Space)) {

					// A successful OnClickSpin moves State to Wait, which IsEnableStop rejects, so
					// the same Space press cannot also stop the reels.
					if (IsEnableSpin && CommonTools.GetActive (spinButton)) {
						if (CommonTools.GetButtonEnable(spinButton)) {
							OnClickSpin ();
						}
					}

					// Stop Spin					
					if (IsEnableStop) {
						if (CommonTools.GetActive (stopButton) && CommonTools.GetButtonEnable(stopButton)) {
							OnClickStop ();
						}
					}
				} 
				
				// Bet Money Plus
				else if (Input.GetKeyDown (KeyCode.RightArrow) || CommonTools.UnityKeyDownBugfix ("+")) {

					// Right arrow or "+" raises the bet per line; left arrow or "-" lowers it.
					if (IsEnableChangeBet) {
						if (CommonTools.GetActive (betMoneyPlusButton) && CommonTools.GetButtonEnable (betMoneyPlusButton)) {
							OnClickBetMoneyPlus ();   
						}
					}
				} 
				
				// Bet Money Minus
				else if (Input.GetKeyDown (KeyCode.LeftArrow) || CommonTools.UnityKeyDownBugfix ("-")) {
					if (IsEnableChangeBet) {
											
						if (CommonTools.GetActive (betMoneyMinusButton) && CommonTools.GetButtonEnable (betMoneyMinusButton)) {
							OnClickBetMoneyMinus ();   
						}
					}
				}
			}
		}
	
		public override bool IsEnableLocalMode() 
		{
			return localGameMode;
		}
		
		/// <summary>
		/// Waits in scaled game time, then assigns the state through the setter, so the usual
		/// notifications fire.
		/// </summary>
		public IEnumerator NextState(SlotMachineA0State state, float time)
		{
			yield return new WaitForSeconds(time);
			State = state;
		}
		
		/// <summary>
		/// Checks once per frame, starting after one frame, and finishes as soon as State equals
		/// any given state. With no states given, it never finishes.
		/// </summary>
		public IEnumerator WaitState(params SlotMachineA0State[] state)
		{
			while (true)
			{
				yield return null;

				for (int i = 0; i < state.Length; ++i)
				{
					if (State == state[i])
					{
						yield break;
					}
				}
			}
		}
		
		//
		// State
		//
		protected SlotMachineA0State state = SlotMachineA0State.SMA0S_Undefined;
		/// <summary>
		/// statePrev is not overwritten while leaving Wait, so it skips the Wait step of a server
		/// round trip. Example: Reset, then Wait, then Spin leaves StatePrev at Reset, the state
		/// before the request.
		/// </summary>
		protected SlotMachineA0State statePrev = SlotMachineA0State.SMA0S_Undefined;
		
		public SlotMachineA0State StatePrev { get { return statePrev; } }
		public SlotMachineA0State State
		{
			get
			{
				return state;
			}
			set
			{
				// Assigning the current value again triggers no OnUpdateState, but it still
				// updates statePrev (unless the state is Wait).
				bool sendNotification = (state != value);
				if (state != SlotMachineA0State.SMA0S_Wait)
				{
					statePrev = state;
				}
				state = value;
				
				if (sendNotification)
				{
					OnUpdateState(value);
				}
			}
		}
		
		/// <summary>
		/// Sets button enablement for the given state. States not listed here leave the buttons as
		/// they are.
		/// </summary>
		protected void OnUpdateState(SlotMachineA0State state)
		{
			switch (state)
			{
			// Undefined disables every control and hides or shows the stop button immediately,
			// with no delay.
			case SlotMachineA0State.SMA0S_Undefined:
				CommonTools.SetButtonEnable (betMoneyPlusButton, false);
				CommonTools.SetButtonEnable (betMoneyMinusButton, false);
				CommonTools.SetButtonEnable (betLinePlusButton, false);
				CommonTools.SetButtonEnable (betLineMinusButton, false);
				CommonTools.SetButtonEnable (maxBetButton, false);
				CommonTools.SetButtonEnable (spinButton, false);
				CommonTools.SetButtonEnable (autoSpinButton, false);
				CommonTools.SetButtonEnable (stopButton, IsEnableStop);
				SetActiveStopButton (IsEnableStop, 0);
				break;

			// While a spin or bonus flow is busy, betting and spinning are locked, but the
			// auto-spin button stays enabled so a running auto spin can be cancelled.
			case SlotMachineA0State.SMA0S_Wait:
			case SlotMachineA0State.SMA0S_Spin:
			case SlotMachineA0State.SMA0S_FreeSpinStart:
			case SlotMachineA0State.SMA0S_FreeSpin:
			case SlotMachineA0State.SMA0S_FreeSpinResult:
			case SlotMachineA0State.SMA0S_FreeSpinBonusShotStart:
			case SlotMachineA0State.SMA0S_BonusGameStart:
			case SlotMachineA0State.SMA0S_BonusGameResult:
				CommonTools.SetButtonEnable (betMoneyPlusButton, false);
				CommonTools.SetButtonEnable (betMoneyMinusButton, false);
				CommonTools.SetButtonEnable (betLinePlusButton, false);
				CommonTools.SetButtonEnable (betLineMinusButton, false);
				CommonTools.SetButtonEnable (maxBetButton, false);
				CommonTools.SetButtonEnable (spinButton, false);
				CommonTools.SetButtonEnable (autoSpinButton, true);
				CommonTools.SetButtonEnable (stopButton, IsEnableStop);
				// The stop button appears only stopDelay seconds after the last spin started; see
				// SetActiveStopButton.
				SetActiveStopButton (IsEnableStop, stopDelay);
				break;

			// In idle states, the bet controls and spin button follow IsEnableChangeBet and
			// IsEnableSpin, so they stay disabled while auto spin runs.
			case SlotMachineA0State.SMA0S_Reset:
			case SlotMachineA0State.SMA0S_Betting:
				CommonTools.SetButtonEnable (betMoneyPlusButton, IsEnableChangeBet);
				CommonTools.SetButtonEnable (betMoneyMinusButton, IsEnableChangeBet);
				CommonTools.SetButtonEnable (betLinePlusButton, IsEnableChangeBet);
				CommonTools.SetButtonEnable (betLineMinusButton, IsEnableChangeBet);
				CommonTools.SetButtonEnable (maxBetButton, IsEnableChangeBet);
				CommonTools.SetButtonEnable (spinButton, IsEnableSpin);
				CommonTools.SetButtonEnable (autoSpinButton, true);
				CommonTools.SetButtonEnable (stopButton, IsEnableStop);
				SetActiveStopButton (IsEnableStop, 0);
				break;
			}
		}
		
		/// <summary>
		/// Subtracts the time already passed since the last spin from the delay. Example: stopDelay
		/// 0.4, spin at 10.0 s, call at 10.1 s gives a remaining 0.3 s, so the button appears at
		/// 10.4 s. If 0.5 s have passed, the value is negative and the button is set at once.
		/// </summary>
		private void SetActiveStopButton(bool enableStop, float delay)
		{
			float diff = Time.time - lastSpinTime;

			// Active
			Coroutine coroutine = StartCoroutine(OnSetActiveStopButton(enableStop, delay - diff));
		}
		
		private IEnumerator OnSetActiveStopButton(bool enableStop, float delay)
		{
			// Zero or negative delays skip the wait, so the change applies in the same frame.
			if (delay > 0)
			{
				yield return new WaitForSeconds(delay);
			}

			CommonTools.SetActive (stopButton, enableStop);
		}
		
		public bool FreeSpinState(SlotMachineA0State state)
		{
			return (state == SlotMachineA0State.SMA0S_FreeSpinStart || 
					state == SlotMachineA0State.SMA0S_FreeSpin || 
			        state == SlotMachineA0State.SMA0S_FreeSpinBonusShotStart);
		}
		
		//
		// Reset & Startup
		//
		public void Reset()
		{
			// Reset Results
			ResultBonus.Reset();
			// Clears the reel player and the result, bonus shot and bonus game displays. The win
			// tickers are not reset here.
			ResultScatter.Reset();
			ResultWin.Reset();
			ReelPlayer.Reset();
			BonusShot.Reset();
			BonusGame.Reset();
			
			// Stop Result Coroutines
			StopCoroutine("OnResultSpin");
			// Unity's StopCoroutine by name stops only coroutines started by name, which is why
			// OnResult starts every result coroutine with a string. This ends the endless payline
			// loop in OnResultSpin when a new spin or bet change comes.
			StopCoroutine("OnResultFreeSpinStart");
			StopCoroutine("OnResultFreeSpin");
			StopCoroutine("OnResultFreeSpinResult");
			StopCoroutine("OnResultFreeSpinBonusShotStart");
			StopCoroutine("OnResultBonusGameStart");
			StopCoroutine("OnResultBonusGameResult");
		}
		
		/// <summary>
		/// Runs after the server's reset or reconnect answer has filled Logic's tables. It needs
		/// MaxBetMoney and ResultTable to be current.
		/// </summary>
		protected void Startup()
		{
			// Max Bet Money
			if (maxBetMoneyLabel != null) maxBetMoneyLabel.text = CommonTools.MoneyFormat(Logic.MaxBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false, true, true);
			
			// Show Reels
			if (Logic.ResultTable != null)
			{
				// A result table exists only if the server supplied reel indices (the reconnect
				// path), so the reels are drawn at that result. Otherwise random reels play the
				// intro.
				ReelPlayer.UpdateRandom();
				ReelPlayer.UpdateResult();
				ReelPlayer.Show();
			}
			else
			{
				ReelPlayer.UpdateRandom();
				Coroutine introCoroutine = StartCoroutine(ReelPlayer.ShowIntro());
			}
			
			// Update UI
			UISpin.Show(true);
			PlayBGM(SlotMachineA0State.SMA0S_Spin);
			ShowLoading(false);
		}
		
		//
		// Sound Utility
		//
		public void PlayReelBGM(bool play)
		{
			// Check Stop
			if (!play)
			{
				// Check Play Source
				if (reelBGMPlayer != null)
				{
					// Stop and start each act only when the handle allows it, so repeated calls
					// neither restart the music nor stop a null source.
					SingletonNetwork<SoundSystem>.Instance.StopSoundBGM(reelBGMPlayer);
					reelBGMPlayer = null;
				}
			}
			
			// Check Play
			if (play)
			{
				// Check Play Source
				if (reelBGMPlayer == null)
				{
					reelBGMPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM(ReelPlayBGM);
				}
			}
		}
		
		/// <summary>
		/// Same pattern as PlayReelBGM, for the free-spin track.
		/// </summary>
		public void PlayFreeSpinBGM(bool play)
		{
			// Check Stop
			if (!play)
			{
				// Check Play Source
				if (freeSpinBGMPlayer != null)
				{
					SingletonNetwork<SoundSystem>.Instance.StopSoundBGM(freeSpinBGMPlayer);
					freeSpinBGMPlayer = null;
				}
			}
			
			// Check Play
			if (play)
			{
				// Check Play Source
				if (freeSpinBGMPlayer == null)
				{
					freeSpinBGMPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM(FreeSpinPlayBGM);
				}
			}
		}

		public void PlayBonusShotBGM(bool play)
		{
			// Check Stop
			if (!play)
			{
				// Check Play Source
				if (bonusShotBGMPlayer != null)
				{
					SingletonNetwork<SoundSystem>.Instance.StopSoundBGM(bonusShotBGMPlayer);
					bonusShotBGMPlayer = null;
				}
			}
			
			// Check Play
			if (play)
			{
				// Check Play Source
				if (bonusShotBGMPlayer == null)
				{
					bonusShotBGMPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM(BonusShotPlayBGM);
				}
			}
		}
		
		public void PlayBonusGameBGM(bool play)
		{
			// Check Stop
			if (!play)
			{
				// Check Play Source
				if (bonusGameBGMPlayer != null)
				{
					SingletonNetwork<SoundSystem>.Instance.StopSoundBGM(bonusGameBGMPlayer);
					bonusGameBGMPlayer = null;
				}
			}
			
			// Check Play
			if (play)
			{
				// Check Play Source
				if (bonusGameBGMPlayer == null)
				{
					bonusGameBGMPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM(BonusGamePlayBGM);
				}
			}
		}

		public void PlayDefaultBGM()
		{
			PlayBGM(SlotMachineA0State.SMA0S_Spin);
		}

		/// <summary>
		/// Reset stops all four tracks; Spin, FreeSpinStart/FreeSpin, FreeSpinBonusShotStart and
		/// BonusGameStart each keep exactly one track playing. Any other state leaves the music
		/// unchanged.
		/// </summary>
		public void PlayBGM(SlotMachineA0State state)
		{
			// Stop BGM
			if (state == SlotMachineA0State.SMA0S_Reset)
			{
				PlayReelBGM(false);
				PlayFreeSpinBGM(false);
				PlayBonusShotBGM(false);
				PlayBonusGameBGM(false);
			}
			
			// Reel BGM
			else if (state == SlotMachineA0State.SMA0S_Spin)
			{
				PlayReelBGM(true);
				PlayFreeSpinBGM(false);
				PlayBonusShotBGM(false);
				PlayBonusGameBGM(false);
			}

			// Free Spin BGM
			else if (state == SlotMachineA0State.SMA0S_FreeSpinStart ||
					 state == SlotMachineA0State.SMA0S_FreeSpin)
			{
				PlayReelBGM(false);
				PlayFreeSpinBGM(true);
				PlayBonusShotBGM(false);
				PlayBonusGameBGM(false);
			}

			// Bonus Shot BGM
			else if (state == SlotMachineA0State.SMA0S_FreeSpinBonusShotStart)
			{
				PlayReelBGM(false);
				PlayFreeSpinBGM(false);
				PlayBonusShotBGM(true);
				PlayBonusGameBGM(false);
			}
			
			// Bonus Game BGM
			else if (state == SlotMachineA0State.SMA0S_BonusGameStart)
			{
				PlayReelBGM(false);
				PlayFreeSpinBGM(false);
				PlayBonusShotBGM(false);
				PlayBonusGameBGM(true);
			}
		}

		//
		// General Play Utility
		//
		public bool PlaySpin()
		{
			// Free spin states are allowed because free spins call PlaySpin directly, without
			// OnClickSpin and without taking a bet.
			if (State !=  SlotMachineA0State.SMA0S_Reset &&
				State !=  SlotMachineA0State.SMA0S_Betting &&
				State !=  SlotMachineA0State.SMA0S_FreeSpinStart &&
				State !=  SlotMachineA0State.SMA0S_FreeSpin)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Invalid state");
				return false;
			}
			
			// Do not Spin while reels are playing
			if (ReelPlayer.IsPlayReels())
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Reels are already playing");
				return false;
			}
			
			// Reset
			Reset();
			
			// Spin
			ReelPlayer.PlaySpin();
			// The Wait state locks the controls until OnRcvSpinAns sets the state the server
			// returns. StatePrev keeps the state from before this spin.
			State = SlotMachineA0State.SMA0S_Wait;
			// Nothing else is sent; the server chooses the result and OnRcvSpinAns starts the
			// reels stopping on it.
			Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineA0, TAGID._SpinReq_Tag);
			
			// Last Spin Time for Delay Correction
			lastSpinTime = Time.time;
			return true;
		}
		
		/// <summary>
		/// Returns false without change when no auto spin is running. If the spin cannot start (low
		/// balance or wrong state), auto spin is cancelled.
		/// </summary>
		public bool PlayAutoSpin()
		{
			// Validation Check
			if (AutoSpinCount <= 0)
			{
				return false;
			}

			// Spin
			if (!OnClickSpin())
			{
				// The decrement goes through the setter. When it reaches 0, the buttons are
				// refreshed and a long vibration marks the end of the run. Example: a count of 3
				// becomes 2 after a successful spin.
				AutoSpinCount = 0;
				return false;
			}

			// Vibrate
			if (--AutoSpinCount == 0)
			{
				// Vibrate for 900ms and repeat 9 times
				SingletonNetwork<Vibration>.Instance.Vibrate(900, 9);
			}
			
			return true;			
		}
	
		/// <summary>
		/// Picks the result coroutine from the current State, which the server answer has already
		/// set. A state with no case, such as Reset, starts nothing but still updates missions.
		/// </summary>
		public void OnResult(PlayMode playMode)
		{
			// All result coroutines are started by name so that Reset can stop them with
			// StopCoroutine(string).
			switch (State)
			{
			case SlotMachineA0State.SMA0S_Spin:
				Coroutine OnResultSpin = StartCoroutine("OnResultSpin", playMode);
				break;
			case SlotMachineA0State.SMA0S_FreeSpinStart:
				Coroutine OnFreeSpinStart = StartCoroutine("OnResultFreeSpinStart", playMode);
				break;
			case SlotMachineA0State.SMA0S_FreeSpin:
				StartCoroutine("OnResultFreeSpin", playMode);
				break;
			case SlotMachineA0State.SMA0S_FreeSpinResult:
				Coroutine OnFreeSpinResult = StartCoroutine("OnResultFreeSpinResult", playMode);
				break;
			case SlotMachineA0State.SMA0S_FreeSpinBonusShotStart:
				Coroutine OnFreeSpinBonusShotStart = StartCoroutine("OnResultFreeSpinBonusShotStart", playMode);
				break;
			case SlotMachineA0State.SMA0S_BonusGameStart:
				Coroutine OnBonusGameStart = StartCoroutine("OnResultBonusGameStart", playMode);
				break;
			case SlotMachineA0State.SMA0S_BonusGameResult:
				StartCoroutine("OnResultBonusGameResult", playMode);
				break;
			}

			// Update
			Singleton<QuestInfo>.Instance.UpdateGameMission();
		}
		
		/// <summary>
		/// Applies the money the server reported after the spin or bonus. The shown balance stays
		/// at the post-bet value until the win presentation reaches this call. The external balance
		/// check runs even when nothing is pending.
		/// </summary>
		protected void OnDelayResultWin()
		{
			// Update MyInfo
			if (DelayResultWin != null)
			{
				Singleton<MyInfo>.Instance.Balance = DelayResultWin.playerMoney;
				DelayResultWin = null;
			}
			
			// Ext Balance
			SingletonNetwork<GameModule>.Instance.CheckExtBalance();
		}
		
		/// <summary>
		/// The tiers are tested from largest to smallest, comparing the reward with the total bet,
		/// so a reward that qualifies for several tiers gets only the largest one. For the three
		/// big tiers, the ticker first shows 0, waits out the payline delay, then plays the
		/// full-screen result before showing the reward.
		/// </summary>
		protected IEnumerator OnResultWin(float delay, long reward, PlayMode playMode)
		{
			// Play Result Win
			if (Logic.IsMegaWin(TotalBetMoney, reward))
			{
				ResultWinTicker.PlayTicker("RESULT.Win.Mega.Ticker", 0);
				// The local audioSource is not used further.
				yield return new WaitForSeconds(delay);
				
				AudioSource audioSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(MegaWinSound);
				
				// The full-screen result runs to completion before the state returns to Reset and
				// the delayed balance is applied.
				yield return StartCoroutine(ResultWin.PlayResult("RESULT.Win.Mega", reward, WinDelayForDisplay(SlotLogic.WinTableIndex.MegaWin)));
				ResultWinTicker.PlayTicker("RESULT.Win.Mega.Ticker", reward);
				
				State = SlotMachineA0State.SMA0S_Reset;
				
				// Apply Delayed Result
				OnDelayResultWin();
			}
			else if (Logic.IsSuperWin(TotalBetMoney, reward))
			{				
				ResultWinTicker.PlayTicker("RESULT.Win.Super.Ticker", 0);
				yield return new WaitForSeconds(delay);
				
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(SuperWinSound);	

				yield return StartCoroutine(ResultWin.PlayResult("RESULT.Win.Super", reward, WinDelayForDisplay(SlotLogic.WinTableIndex.SuperWin)));	
				ResultWinTicker.PlayTicker("RESULT.Win.Super.Ticker", reward);	

				State = SlotMachineA0State.SMA0S_Reset;
				
				// Apply Delayed Result
				OnDelayResultWin();
			}
			else if (Logic.IsBigWin(TotalBetMoney, reward))
			{
				ResultWinTicker.PlayTicker("RESULT.Win.Big.Ticker", 0);
				yield return new WaitForSeconds(delay);
				
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(BigWinSound);		
				
				yield return StartCoroutine(ResultWin.PlayResult("RESULT.Win.Big", reward, WinDelayForDisplay(SlotLogic.WinTableIndex.BigWin)));	
				ResultWinTicker.PlayTicker("RESULT.Win.Big.Ticker", reward);		
				
				State = SlotMachineA0State.SMA0S_Reset;

				// Apply Delayed Result
				OnDelayResultWin();
			}
			else
			{
				// Apply Delayed Result
				OnDelayResultWin();

				// With no tier, the balance and Reset state are applied first and the ticker shows
				// the amount at once. The delay still runs, but only after the controls are
				// unlocked.
				State = SlotMachineA0State.SMA0S_Reset;
				ResultWinTicker.PlayTicker("RESULT.Win.Ticker", reward);
				yield return new WaitForSeconds(delay);
			}
		}
		
		// Reel Spin
		protected IEnumerator OnResultSpin(PlayMode playMode)
		{
			// Play Sound
			if (Logic.IsMadeLine())
			{
				// The line sound plays before any animation decides its timing.
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(LineMadeSound);
			}
			
			// This stays 0 on the auto-spin shortcut, so OnResultWin adds no extra wait after the
			// best-line animation already shown.
			float payLineDelay = 0;
			
			// Check Made Payline and Remove Useless Reel Cards
			int payLineCount = Logic.LineMadeCount();
			// resultCards is indexed [row, reel], matching LineRule[line, reel], which gives the
			// row a payline uses on each reel.
			SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();
			
			// Auto Spin without Front Animation
			if (AutoSpinCount > 0 && payLineCount >= 1 && 
			    !Logic.IsMadeBonus() && 
			    !Logic.IsMadeScatter())
			{
				// Active Payline
				ReelPlayer.ActivatePayLine(resultCards);
				
				// Show Card Animation
				yield return StartCoroutine(ShowCardAnimationAfterLineMade(resultCards));
			}
			else
			{
				// Active Payline
				payLineDelay = ReelPlayer.ActivatePayLine(resultCards);
			}
				
			// Show Result Win
			yield return StartCoroutine(OnResultWin(payLineDelay, Logic.RewardLine(BetMoneyPerLine), playMode));
		
			// Auto Spin
			if (PlayAutoSpin())
			{
				// A new spin has started, and its Reset stopped this coroutine by name, so the
				// endless line loop below must not run.
				Log(MethodBase.GetCurrentMethod().Name + " > Line animation is skipped by AutoSpin");
			}
			else
			{
				// Show Card Animation repeatedly
				while (payLineCount > 0)
				{
					// This loop does not end by itself. It cycles through every winning line until
					// Reset stops "OnResultSpin" on the next spin, bet change or exit.
					SlotLogic.RankInfo rankInfo;
					// Only Line entries of ResultRank are animated; scatter or bonus ranks in the
					// same list are passed over.
					for (int i = 0; i < Logic.ResultRank.Count; ++i)
					{
						rankInfo = Logic.ResultRank[i];
						if (rankInfo.rank == SlotLogic.Rank.Line)
						{
							// Select Bright Cards
							for (int j = 0; j < rankInfo.count; ++j)
							{
								// For the j-th reel, the card sits at row LineRule[line, j], and
								// only the first count reels of the line form the win.
								ReelPlayer.Lines[rankInfo.line].SelectCard(resultCards[Logic.LineRule[rankInfo.line, j], j]);
							}
							yield return null;

							// Hide makeless cards
							for (int j = 0; j < rankInfo.count; ++j)
							{
								// The winning reel cards are hidden while the line's own copies
								// animate, then restored by ResetReelCards.
								resultCards[Logic.LineRule[rankInfo.line, j], j].gameObject.SetActive(false);
							}

							// Show Animation
							payLineDelay = ReelPlayer.Lines[rankInfo.line].Show(false);
							// A single winning line gets an extra half second so the repeating
							// loop does not flash one line back to back.
							yield return new WaitForSeconds(payLineDelay + (payLineCount == 1 ? 0.5f : 0f));

							// Show Overall
							ReelPlayer.Lines[rankInfo.line].ResetAnimation();
							// The frame yield between restoring the reel cards and clearing the
							// line keeps the overall view visible for one frame before the next
							// line.
							ReelPlayer.Lines[rankInfo.line].ResetReelCards();
							yield return null;

							// Reset
							ReelPlayer.Lines[rankInfo.line].ResetLineCards();
							ReelPlayer.Lines[rankInfo.line].ResetLine();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Plays only the highest-paying line once, then returns. It is used for auto spins and
		/// free spins, where the game moves on at once.
		/// </summary>
		protected IEnumerator ShowCardAnimationAfterLineMade(SlotCard[,] resultCards)
		{
			// Find the most rewarded payline
			int payLineCount = Logic.LineMadeCount();
			float winDelay = 0;

			// MostRewardLine returns an index into ResultRank, not a payline number; the payline
			// comes from that entry's line field.
			int index = Logic.MostRewardLine(BetMoneyPerLine);

			// With no winning lines nothing plays, and the coroutine ends in the same frame.
			if (payLineCount >= 1)
			{
				SlotLogic.RankInfo rankInfo = Logic.ResultRank[index];
				if (rankInfo.rank == SlotLogic.Rank.Line)
				{
					// Select Bright Cards
					for (int i = 0; i < rankInfo.count; ++i)
					{
						ReelPlayer.Lines[rankInfo.line].SelectCard(resultCards[Logic.LineRule[rankInfo.line, i], i]);
					}
					yield return null;
					
					// Hide makeless cards
					for (int i = 0; i < rankInfo.count; ++i)
					{
						resultCards[Logic.LineRule[rankInfo.line, i], i].gameObject.SetActive(false);
					}
					
					// Show Animation
					winDelay = ReelPlayer.Lines[rankInfo.line].Show(false);
					yield return new WaitForSeconds(winDelay);
					
					// Show Overall
					ReelPlayer.Lines[rankInfo.line].ResetAnimation();
					ReelPlayer.Lines[rankInfo.line].ResetReelCards();
					yield return null;

					// Reset
					ReelPlayer.Lines[rankInfo.line].ResetLineCards();
					ReelPlayer.Lines[rankInfo.line].ResetLine();
				}	
			}
		}
		
		// Free Spin Start
		protected IEnumerator OnResultFreeSpinStart(PlayMode playMode)
		{
			// Vibrate Gear
			// Vibrate for 400ms
			SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);
			
			// Fever Logo
			ShowFeverLogo(true);
			// Free spin music starts here; OnResultFreeSpinResult switches back to reel music when
			// the run ends.
			PlayBGM(SlotMachineA0State.SMA0S_FreeSpinStart);
			
			// Free Spin Reward
			long freeSpinReward = Logic.RewardLine(BetMoneyPerLine);
			// A previous free-spin state means more scatters landed during free spins. The line
			// win then goes to the free-spin win ticker, and the balance is not credited.
			if (FreeSpinState(StatePrev))
			{
				ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", freeSpinReward);
			}
			else
			{
				// Add Balance
				if (playMode == PlayMode.Playing)
				{
					// Only the entry spin credits its line win at once. In Restore mode the
					// reconnect answer has already set the balance.
					Singleton<MyInfo>.Instance.Balance += freeSpinReward;
				}
				
				ResultWinTicker.PlayTicker("RESULT.Win.Ticker", freeSpinReward);
				ReelPlayer.PlayCharacter("Open.FreeSpin");
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(ScatterMadeSound);
			}
			
			// Check Made Payline and Remove Useless Reel Cards
			SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();
			
			// Only the delay returned by the last scatter card found is kept, so all scatter cards
			// animate together and the wait is the last card's time.
			float scatterDelay = 0;

			// Active Payline
			ReelPlayer.ActivatePayLine(resultCards);

			// Update Scatter
			for (int i = 0; i < Logic.ReelCount; ++i)
			{
				for (int j = 0; j < Logic.RowCount; ++j)
				{
					if (resultCards[j, i].Kind == (int)SlotLogic.Kind.Scatter)
					{
						// The outer loop walks reels and the inner walks rows, hence the [row,
						// reel] index.
						scatterDelay = resultCards[j, i].MadeScatter();
					}
				}
			}
			yield return new WaitForSeconds(scatterDelay);

			// Update UI
			UISpin.Show(false);
			// The spin UI is swapped for the free-spin UI only after the scatter animation.
			UIFreeSpin.Show(true);
			
			// Update Tickers
			if (FreeSpinState(StatePrev))
			{
				// On a retrigger, the counter restarts one below its last shown value. Otherwise
				// it starts from 0 with a zero win ticker.
				ResultScatterTicker.PlayTicker(ResultScatterTicker.LastCount - 1);
			}
			else
			{
				ResultScatterTicker.PlayTicker(0);
				ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", 0);
			}

			// Result Scatter
			yield return StartCoroutine(ResultScatter.PlayResult((int)Logic.RewardScatter()));
			
			// Play Game
			ResultScatterTicker.PlayTicker(FreeSpinCount);
			// The first free spin starts directly through PlaySpin, so no bet is charged.
			PlaySpin();
		}
		
		// Free Spin
		protected IEnumerator OnResultFreeSpin(PlayMode playMode)
		{
			// Scatter
			UISpin.Show(false);
			UIFreeSpin.Show(true);
			// This re-applies the free-spin layout and music, which matters when a reconnect
			// restores straight into FreeSpin.
			PlayBGM(SlotMachineA0State.SMA0S_FreeSpin);
			
			// Vertical Line Animation
			if (Logic.IsMadeLine())
			{
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(LineMadeSound);
			}
			
			// Update Scatter
			ResultScatterTicker.PlayTicker(FreeSpinCount);
			// Returning from a bonus shot shows the bonus shot reward instead of this spin's line
			// win.
			if (StatePrev == SlotMachineA0State.SMA0S_FreeSpinBonusShotStart)
			{
				ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", BonusShotReward);
			}
			else
			{
				ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.RewardLine(BetMoneyPerLine));
			}
			
			// Show Card Animation after Line
			SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();
			// The returned delay is not used; ShowCardAnimationAfterLineMade sets the pace before
			// the next free spin.
			float payLineDelay = ReelPlayer.ActivatePayLine(resultCards);
			yield return StartCoroutine(ShowCardAnimationAfterLineMade(resultCards));
			
			// Next Free Spin
			PlaySpin();
		}
		
		// Free Spin Result
		protected IEnumerator OnResultFreeSpinResult(PlayMode playMode)
		{
			// Play Sound
			if (Logic.IsMadeLine())
			{
				// This handles the last spin of a free-spin run: it shows its own line win, then
				// restores the normal UI and presents the accumulated free-spin total.
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(LineMadeSound);
			}

			// Scatter
			ResultScatterTicker.PlayTicker(FreeSpinCount);
			if (StatePrev == SlotMachineA0State.SMA0S_FreeSpinBonusShotStart)
			{
				ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", BonusShotReward);
			}
			else
			{
				ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.RewardLine(BetMoneyPerLine));
			}

			// Show Card Animation after Line
			SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();
			// The best-line animation must finish before the UI switches back.
			float payLineDelay = ReelPlayer.ActivatePayLine(resultCards);
			yield return StartCoroutine(ShowCardAnimationAfterLineMade(resultCards));
			
			// Fever Logo			
			UISpin.Show(true);
			// Music is stopped during the total presentation and reel music resumes afterwards.
			UIFreeSpin.Show(false);
			ShowFeverLogo(false);
			PlayBGM(SlotMachineA0State.SMA0S_Reset);
			
			// Result Consecutive
			yield return StartCoroutine(OnResultWin(0, FreeSpinAccMoney, playMode));
			
			ReelPlayer.PlayCharacter("Close.FreeSpin");
			PlayBGM(SlotMachineA0State.SMA0S_Spin);
			// A pending auto spin continues once the run's total has been shown.
			PlayAutoSpin();
		}
		
		// Free Spin Bonus Shot
		protected IEnumerator OnResultFreeSpinBonusShotStart(PlayMode playMode)
		{
			// Vibrate Gear
			// Vibrate for 400ms
			SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);

			// Fever Logo
			UISpin.Show(false);
			// The free-spin UI stays up because the bonus shot happens inside a free-spin run.
			UIFreeSpin.Show(true);
			
			// Check Made Payline and Remove Useless Reel Cards
			// Check Made Scatter
			float bonusDelay = 0;
			// As with scatters, only the delay returned by the last bonus card is used for the
			// wait.
			SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();
			float payLineDelay = ReelPlayer.ActivatePayLine(resultCards);
			
			// Update Scatter
			for (int i = 0; i < Logic.ReelCount; ++i)
			{
				for (int j = 0; j < Logic.RowCount; ++j)
				{
					if (resultCards[j, i].Kind == (int)SlotLogic.Kind.Bonus)
					{
						bonusDelay = resultCards[j, i].MadeBonus();
					}
				}
			}

			// Update Scatter
			ResultScatterTicker.PlayTicker(FreeSpinCount);
			ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.RewardLine(BetMoneyPerLine));
			
			// Bonus Made Sound
			if (playMode == PlayMode.Playing)
			{
				// In Restore mode there is no sound or wait, and the bonus shot starts at once.
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(BonusMadeSound);
				yield return new WaitForSeconds(bonusDelay);
			}
			
			// GameStart
			BonusShot.PlayGame();
		}
		
		// Bonus Game Start
		protected IEnumerator OnResultBonusGameStart(PlayMode playMode)
		{
			// Vibrate Gear
			// Vibrate for 400ms
			SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);
			
			// Fever Logo
			ShowFeverLogo(true);
			// Music stops for the bonus game; PlayBGM(BonusGameStart) is not called in this
			// method.
			PlayBGM(SlotMachineA0State.SMA0S_Reset);
			// The bonus game is entered from a normal spin, so the character's open animation
			// plays here.
			ReelPlayer.PlayCharacter("Open.BonusGame");
			
			// Check Made Payline and Remove Useless Reel Cards
			// Check Made Scatter
			float bonusDelay = 0;
			SlotCard[,] resultCards = ReelPlayer.FindVisibleCards();
			ReelPlayer.ActivatePayLine(resultCards);
			
			// Update Scatter
			for (int i = 0; i < Logic.ReelCount; ++i)
			{
				for (int j = 0; j < Logic.RowCount; ++j)
				{
					if (resultCards[j, i].Kind == (int)SlotLogic.Kind.Bonus)
					{
						bonusDelay = resultCards[j, i].MadeBonus();
					}
				}
			}
			
			// Live play credits the triggering spin's line win before the bonus. Restore skips the
			// credit and opens the bonus game directly.
			if (playMode == PlayMode.Playing)
			{
				// Free Spin Reward
				long freeSpinReward = Logic.RewardLine(BetMoneyPerLine);
				// The bonus result popup is started without waiting, so this coroutine ends right
				// after it starts.
				Singleton<MyInfo>.Instance.Balance += freeSpinReward;
				ResultWinTicker.PlayTicker("RESULT.Win.Ticker", freeSpinReward);
				
				// Bonus Made Sound
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(BonusMadeSound);
				yield return new WaitForSeconds(bonusDelay);
				
				// Show Prev Reward
				Coroutine OnResultFreeSpinReward = StartCoroutine(ResultBonus.PlayResult(true));
			}	
			else
			{
				// GameStart
				BonusGame.PlayGame();
			}
		}
		
		// Bonus Game Result
		protected IEnumerator OnResultBonusGameResult(PlayMode playMode)
		{
			// Music stays stopped until the reward and win tiers have been shown.
			PlayBGM(SlotMachineA0State.SMA0S_Reset);

			// Update Reward
			long reward = BonusGame.Reward();			
			// The bonus reward popup finishes first, then the same tiered win presentation as a
			// normal spin.
			Coroutine OnResultReward = StartCoroutine(ResultBonus.PlayResult(false));
			yield return OnResultReward;
			yield return StartCoroutine(OnResultWin(0, reward, playMode));

			// Fever Logo
			ShowFeverLogo(false);
			ReelPlayer.PlayCharacter("Close.BonusGame");
			PlayBGM(SlotMachineA0State.SMA0S_Spin);
			// Reel music returns and any pending auto spin continues after the bonus game closes.
			PlayAutoSpin();
		}
		
		//
		// Fever Logo
		//
		public void ShowFeverLogo(bool show)
		{
			// Without a logo controller the logo is simply left as it is.
			if (LogoController != null)
			{
				if (show)
				{
					LogoController.PlayFever();
				}
				else
				{
					LogoController.PlayDefault();
				}
			}
		}
		
		//
		// Button Control
		//
		
		// Preview Payline
		protected void ShowPayLine(bool show)
		{
			// Update Result UI
			if (State != SlotMachineA0State.SMA0S_Betting)
			{
				// Hard Reset All Result
				Reset();
			}
			
			// Update Reel Player
			ReelPlayer.ShowPayLine(show);
		}
		
		/// <summary>
		/// Every bet change passes through here. It moves the state to Betting and sends the
		/// current per-line bet and line count to the server; no answer is handled for this
		/// message.
		/// </summary>
		protected void SendBettingNtf()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return;
			}

			// Betting is one of the two idle states, so spinning and further bet changes stay
			// allowed.
			State = SlotMachineA0State.SMA0S_Betting;

			// Active Spin State
			Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineA0, TAGID._BettingNtf_Tag, BetMoneyPerLine, BetLineCount);
		}
		
		/// <summary>
		/// A bet change cancels auto spin and clears the last result and win ticker, so the display
		/// matches the new bet.
		/// </summary>
		protected void OnClickBetMoneyPlus()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return;
			}
			
			// Reset Result
			Reset();
			
			// Reset Auto
			AutoSpinCount = 0;
			
			// Play Beside UI
			ResultWinTicker.ResetRewardSpriteText();
		    ResultWinTicker.PlayTicker("RESULT.Win.Ticker", 0);
			
			// Update Bet Money
			BetMoneyPerLine = Logic.NextBetMoneyPerLine(BetMoneyPerLine);
			
			// Send Betting
			SendBettingNtf();
		}
		
		/// <summary>
		/// The new value comes from Logic's bet table. What happens at the bottom of the table
		/// depends on PrevBetMoneyPerLine.
		/// </summary>
		protected void OnClickBetMoneyMinus()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return;
			}
			
			// Reset Result
			Reset();
			
			// Reset Auto
			AutoSpinCount = 0;
			
			// Play Beside UI
			ResultWinTicker.ResetRewardSpriteText();
		    ResultWinTicker.PlayTicker("RESULT.Win.Ticker", 0);
			
			// Update Bet Money
			BetMoneyPerLine = Logic.PrevBetMoneyPerLine(BetMoneyPerLine);
			
			// Send Betting
			SendBettingNtf();
		}
		
		/// <summary>
		/// ShowPayLine then previews the selected lines; it resets the results only when the state
		/// is not already Betting.
		/// </summary>
		protected void OnClickBetLinePlus()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return;
			}
			
			// Auto Spin
			AutoSpinCount = 0;
			
			// Update Bet Line
			BetLineCount = Logic.NextBetLineCount(BetLineCount);

			// Payline Display
			ShowPayLine(true);
			
			// Send Betting
			SendBettingNtf();
		}
		
		/// <summary>
		/// Same as OnClickBetLinePlus, stepping down with PrevBetLineCount.
		/// </summary>
		protected void OnClickBetLineMinus()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return;
			}
			
			// Auto Spin
			AutoSpinCount = 0;
			
			// Update Bet Line
			BetLineCount = Logic.PrevBetLineCount(BetLineCount);

			// Payline Display
			ShowPayLine(true);
			
			// Send Betting
			SendBettingNtf();
		}
		
		/// <summary>
		/// Sets both bet parts to the largest values Logic allows, then shows the max-bet notice
		/// until the next successful spin hides it.
		/// </summary>
		protected void OnClickMaxBet()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return;
			}
			
			// Reset Result
			Reset();
			
			// Reset Auto
			AutoSpinCount = 0;
			
			// Play Beside UI
			ResultWinTicker.ResetRewardSpriteText();
		    ResultWinTicker.PlayTicker("RESULT.Win.Ticker", 0);
			
			// Update Bet Money
			BetMoneyPerLine = Logic.MaxBetMoneyPerLine;
			// BetLineCount is set after BetMoneyPerLine, so the total label ends with the final
			// product.
			BetLineCount = Logic.MaxBetLineCount;

			// Show MaxBet Notice
			ShowMaxbetNotice(true);
			
			// Send Betting
			SendBettingNtf();
		}

		/// <summary>
		/// The number of spins is parsed from the clicked button's object name, so each choice
		/// button must be named with an integer; anything else throws FormatException. Example: a
		/// button named "10" gives 10 spins, and the immediate first spin leaves 9.
		/// </summary>
		protected void OnSelectAutoSpin(GameObject button)
		{
			// Close UI
			if (autoSpinPopup != null) autoSpinPopup.SetActive(false);

			// Update Spin Count
			AutoSpinCount = int.Parse(button.name);
			
			// Play
			if (State == SlotMachineA0State.SMA0S_Reset ||
			    State == SlotMachineA0State.SMA0S_Betting)
			{
				if (OnClickSpin())
				{
					AutoSpinCount--;
				}
				else
				{
					AutoSpinCount = 0;
				}
			}
		}
		
		/// <summary>
		/// The same button opens the count popup when idle and cancels auto spin when it runs.
		/// </summary>
		protected void OnShowAutoSpinPopup()
		{
			// Open UI
			if (AutoSpinCount <= 0)
			{
				if (autoSpinPopup != null) autoSpinPopup.SetActive(true);
			}
			else
			{
				// Stop Auto
				AutoSpinCount = 0;
			}
		}
		
		//
		// Slot Buttons
		//
		
		protected bool OnClickSpin()
		{
			// Check Balance
			if (NotEnoughMoney(TotalBetMoney))
			{
				// Local Log Sys
				SingletonNetwork<LocalModeLogSystem>.Instance.NotEnoughMoney(GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.GetRoomID(false)));
				// A shortfall is only logged locally; no request is sent and nothing is charged.
				return false;
			}
			
			// Spin
			if (!PlaySpin())
			{
				// The bet is charged only after PlaySpin has sent the request. OnRcvSpinAns
				// refunds it if the server reports an error.
				return false;
			}
			
			// Update Bet Money
			Singleton<MyInfo>.Instance.Balance -= TotalBetMoney;
			
			// Show MaxBet Notice
			ShowMaxbetNotice(false);
			
			// Debug Logging
			SpinLog();
			
			// Local Log Sys
			SingletonNetwork<LocalModeLogSystem>.Instance.Spin(GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.GetRoomID(false)), 
			      Logic.BetMoneyIndex(BetMoneyPerLine), Logic.BetMoneyTable.Count); 
			
			return true;
		}
		
		/// <summary>
		/// The button is disabled at once so repeated presses cannot call StopSpin again; the next
		/// OnUpdateState re-enables it.
		/// </summary>
		protected bool OnClickStop()
		{
			if (!IsEnableStop)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT stop the spin - Invalid state");
				return false;
			}
			
			// Disable Stop Button
			CommonTools.SetButtonEnable(stopButton, false);
			
			// Stop Spin
			ReelPlayer.StopSpin();
			return true;
		}
		
		/// <summary>
		/// Shows the notice at the inspector-set position under the container, or hides it.
		/// </summary>
		protected void ShowMaxbetNotice(bool show)
		{
			if (show)
			{
				GameMaxbetNotice notice = GameMaxbetNotice.Show(maxbetNoticePosition, maxbetNoticeContainer);
			}
			else
			{
				GameMaxbetNotice.Hide();
			}
		}

		/// <summary>
		/// Opens the pay table popup if one is assigned.
		/// </summary>
		public override void ShowPayTable() 
		{
			if (PayTablePopup != null)
			{
				PayTablePopup.Open(null, true);
			}
		}

		//
		// Hardcoded Controller
		//
		protected void OnClickTest()
		{

		}
		
		//
		// Hardcoded Message
		//
		protected IEnumerator ShowDebugMsg(string message)
		{
			// The text is cleared 3 seconds later. With no label, the coroutine ends at once.
			if (debugMsg != null)
			{
				debugMsg.text = message;
				yield return new WaitForSeconds(3);
				debugMsg.text = string.Empty;
			}
		}
		
		//
		// Delay Result Win Utility
		//
		protected void UpdateDelayResultWin(long playerMoney, long changeMoney)
		{
			// Only playerMoney is read in this class (by OnDelayResultWin); changeMoney is stored
			// alongside it.
			DelayResultWin = new ResultWinForDelay() {
				playerMoney = playerMoney,
				changeMoney = changeMoney,
			};
		}
		
		//
		// [S -> C] Result
		//
		
		// Delayed Result Win
		public class ResultWinForDelay
		{
			/// <summary>
			/// playerMoney is the balance the server reports after the play; changeMoney is its
			/// difference from the earlier balance.
			/// </summary>
			public long playerMoney;
			public long changeMoney;
		}

		/// <summary>
		/// Messages of this machine's group are dispatched by tag. Unknown tags in the group are
		/// logged and dropped, and every other group goes to the base class.
		/// </summary>
		public override void OnRcvMsg(GameAdlGroupID groupID, uint tagID, System.IO.MemoryStream stream) 
		{		
			// =============================================================== //
			// Handle Game S -> C Message
			// =============================================================== //
			if (groupID == GameAdlGroupID.GAGID_SlotMachineA0)
			{
				// The tag is logged as its enum name for tracing.
				Log(MethodBase.GetCurrentMethod().Name + " > SlotMachineA0ADL.TAGID." + (TAGID)tagID);
				
				switch (tagID)
				{
				case (uint)TAGID._ReconnectGameInfo_Tag:
					OnRcvReconnectGameInfo(stream);
					break;
				
				case (uint)TAGID._ResetAns_Tag:
					OnRcvResetAns(stream);
					break;
					
				case (uint)TAGID._SpinAns_Tag:
					OnRcvSpinAns(stream);
					break;
					
				case (uint)TAGID._BonusShotAns_Tag:
					OnRcvBonusShotAns(stream);
					break;
					
				case (uint)TAGID._BonusGameAns_Tag:
					OnRcvBonusGameAns(stream);
					break;
				}
			}
			
			// =============================================================== //
			// Handle Common Game Message
			// =============================================================== //
			else
			{
				base.OnRcvMsg(groupID, tagID, stream);
			}
		}
		
		/// <summary>
		/// Rebuilds the whole session from the server after a reconnect. The order matters: tables
		/// and the result table are filled before Startup draws the reels, then the bonus
		/// components are restored, and finally OnResult replays the current state in Restore mode.
		/// </summary>
		protected void OnRcvReconnectGameInfo(System.IO.MemoryStream stream)
		{
			// Receive
			SlotMachineA0_ReconnectGameInfo _reconnectGameInfo = new SlotMachineA0_ReconnectGameInfo();
			// The load result is not checked, and this message carries no error code here.
			GameNetwork.Load(_reconnectGameInfo, stream);

			// Game State
			State = (SlotMachineA0State)_reconnectGameInfo.State;

			// Update Balance
			Singleton<MyInfo>.Instance.Balance = _reconnectGameInfo.PlayerMoney;
			
			// Copy Bet Money
			BetMoneyPerLine = _reconnectGameInfo.BetMoneyPerLine;
			BetLineCount = _reconnectGameInfo.BetLineCount;
			
			// Copy Free Spin Data
			FreeSpinCount = _reconnectGameInfo.FreeSpinCount;
			FreeSpinAccMoney = _reconnectGameInfo.FreeSpinAccMoney;
			
			// Copy Bet Money Table
			Logic.MaxBetLineCount = _reconnectGameInfo.MaxBetLineCount;
			Logic.BetMoneyTable = _reconnectGameInfo.BetMoneyTable;
			
			// Copy Rank and Reward
			Logic.UpdateWinLevelTable(_reconnectGameInfo.WinLevelTable);
			// Win levels, reel strips and pay table must be in Logic before UpdateResultTable maps
			// the server's reel indices to cards.
			Logic.UpdateReelTables(_reconnectGameInfo.ReelTables);
			Logic.UpdatePayTable(_reconnectGameInfo.PayTable);

			// Update Logic
			bool succeed = Logic.UpdateResultTable(_reconnectGameInfo.ReelTableIndex, _reconnectGameInfo.ReelIndices, BetLineCount);

			// Startup
			Startup();
			
			// Bonus Game
			switch ((SlotMachineA0State)_reconnectGameInfo.State)
			{
			// A restored bonus shot receives the already selected items and the count so far, and
			// the bonus game receives its stage and accumulated values.
			case SlotMachineA0State.SMA0S_FreeSpinBonusShotStart:
				BonusShot.OnRestore(_reconnectGameInfo.BonusShotSelectedItems, _reconnectGameInfo.BonusShotCount);
				break;
			
			case SlotMachineA0State.SMA0S_BonusGameStart:
			case SlotMachineA0State.SMA0S_BonusGameResult:
				BonusGame.OnRestore(_reconnectGameInfo.BonusGameStage, 
					                _reconnectGameInfo.BonusGameAccMoney, 
					                _reconnectGameInfo.BonusGameAccMultiple,
				               		_reconnectGameInfo.FinalRewardMoney);
				break;
			}
					
			// Draw Result
			OnResult(PlayMode.Restore);
		}
		
		/// <summary>
		/// An error answer leaves the state unchanged (Wait after a sit-down), so the controls stay
		/// locked and the loading cover stays up.
		/// </summary>
		protected void OnRcvResetAns(System.IO.MemoryStream stream)
		{
			// Receive
			SlotMachineA0_ResetAns _resetAns = new SlotMachineA0_ResetAns();
			bool success = GameNetwork.Load(_resetAns, stream);
			
			// Validation Check
			if (_resetAns.ErrorCode != 0)
			{
				// The error code is only logged.
				Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + _resetAns.ErrorCode);
				return;
			}
			
			// Game State
			State = (SlotMachineA0State)_resetAns.State;
			
			// Update Balance
			Singleton<MyInfo>.Instance.Balance = _resetAns.Money;
			
			// Copy Bet Money Table
			BetMoneyPerLine = _resetAns.BetMoneyPerLine;
			BetLineCount = _resetAns.BetLineCount;
			
			// Copy Bet Money Table
			Logic.MaxBetLineCount = _resetAns.MaxBetLineCount;
			Logic.BetMoneyTable = _resetAns.BetMoneyTable;
			
			// Copy Rank and Reward
			Logic.UpdateWinLevelTable(_resetAns.WinLevelTable);
			Logic.UpdateReelTables(_resetAns.ReelTables);
			Logic.UpdatePayTable(_resetAns.PayTable);
			
			// Reset Result
			Reset();
			
			// Startup
			Startup();
		}

		/// <summary>
		/// Handles the server's spin answer. On success it sets the new state, applies the result
		/// to the reels and holds the post-spin money until the win presentation applies it.
		/// </summary>
		protected void OnRcvSpinAns(System.IO.MemoryStream stream)
		{
			// Receive
			SlotMachineA0_SpinAns _spinAns = new SlotMachineA0_SpinAns();
			bool success = GameNetwork.Load(_spinAns, stream);
			
			// Validation Check
			if (_spinAns.ErrorCode != 0)
			{
				// The error branch runs before any state change, so StatePrev is still the state
				// from before PlaySpin (Wait is skipped).
				Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + _spinAns.ErrorCode);
				
				// Give back the bet taken in OnClickSpin; free spins take no bet
				if (!FreeSpinState(StatePrev))
				{
					Singleton<MyInfo>.Instance.Balance += TotalBetMoney;
				}
				
				// Stop the reels and unlock the controls
				Reset();
				// Going back to StatePrev unlocks the controls (Reset or Betting), or returns to
				// the free-spin state for a failed free spin. Cancelling auto spin stops further
				// requests.
				State = StatePrev;
				AutoSpinCount = 0;
				return;
			}
			else if (_spinAns.MoneyBeforeSpin != Singleton<MyInfo>.Instance.Balance)
			{
				// The local balance here already has the bet subtracted. A mismatch is only
				// logged, and the answer is still applied.
				Warning(MethodBase.GetCurrentMethod().Name + " > ABUSING PLAYER DETECTED");
			}
			
			// Game State
			State = (SlotMachineA0State)_spinAns.State;
			
			// Free Spin
			FreeSpinCount = _spinAns.FreeSpinCount;
			// The result table uses the local line count, so it must match what the last
			// BettingNtf sent.
			FreeSpinAccMoney = _spinAns.FreeSpinAccMoney;
			
			// Update Logic
			bool result = Logic.UpdateResultTable(_spinAns.ReelTableIndex, _spinAns.ReelIndices, BetLineCount);
			
			// Update Delay
			UpdateDelayResultWin(_spinAns.MoneyAfterSpin, _spinAns.MoneyAfterSpin - _spinAns.MoneyBeforeSpin);
			
			// Update Reels
			ReelPlayer.OnPlaySpin();
		}
		
		/// <summary>
		/// Sets the new state and free-spin totals, stores the delayed balance, then lets the bonus
		/// shot component animate the chosen and revealed items.
		/// </summary>
		protected void OnRcvBonusShotAns(System.IO.MemoryStream stream)
		{
			// Receive
			SlotMachineA0_BonusShotAns _bonusShotAns = new SlotMachineA0_BonusShotAns();
			bool success = GameNetwork.Load(_bonusShotAns, stream);
			
			// Validation Check
			if (_bonusShotAns.ErrorCode != 0)
			{
				// An error only logs; the bonus shot keeps its current state.
				Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + _bonusShotAns.ErrorCode);
				return;
			}
			
			// Game State
			State = (SlotMachineA0State)_bonusShotAns.State;
			// These values must be set before the bonus shot result runs, because OnResultFreeSpin
			// shows BonusShotReward when returning from a bonus shot.
			FreeSpinCount = _bonusShotAns.FreeSpinCount;
			FreeSpinAccMoney = _bonusShotAns.FreeSpinAccMoney;
			// changeMoney below is measured against the local balance at this moment.
			BonusShotReward = _bonusShotAns.BonusShotReward;
			
			// Update Delay
			UpdateDelayResultWin(_bonusShotAns.PlayerMoney, _bonusShotAns.PlayerMoney - Singleton<MyInfo>.Instance.Balance);
			
			// Result BonusShot
			StartCoroutine(BonusShot.OnResult(_bonusShotAns.SelectedItem, _bonusShotAns.ResultItems, _bonusShotAns.BonusShotCount));
		}
		
		/// <summary>
		/// Like the bonus shot answer: the state and delayed balance are set first, then the bonus
		/// game component plays the picked item and the updated stage and accumulated totals.
		/// </summary>
		protected void OnRcvBonusGameAns(System.IO.MemoryStream stream)
		{
			// Receive
			SlotMachineA0_BonusGameAns _bonusGameAns = new SlotMachineA0_BonusGameAns();
			bool success = GameNetwork.Load(_bonusGameAns, stream);
			
			// Validation Check
			if (_bonusGameAns.ErrorCode != 0)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + _bonusGameAns.ErrorCode);
				return;
			}
			
			// Game State
			State = (SlotMachineA0State)_bonusGameAns.State;
			
			// Update Delay
			UpdateDelayResultWin(_bonusGameAns.PlayerMoney, _bonusGameAns.PlayerMoney - Singleton<MyInfo>.Instance.Balance);
			
			// Result BonusGame
			Coroutine OnResultBonusGame = StartCoroutine(BonusGame.OnResult(_bonusGameAns.ItemIndex, 
				                                                            _bonusGameAns.ResultItems, 
				                                                            _bonusGameAns.BonusGameStage,
				                                                            _bonusGameAns.BonusGameAccMoney, 
				                                                            _bonusGameAns.BonusGameAccMultiple,
				                                                            _bonusGameAns.BonusGameFinalRewardMoney));
		}
		#endregion
	}
}
