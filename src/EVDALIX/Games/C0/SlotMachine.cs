/*
 * Runs one slot machine screen as a Unity component. It holds inspector-set widgets, sounds and
 * timings, and keeps a client state whose setter re-enables the buttons. It sends reset, bet and
 * spin requests through the Server singleton. Server answers arrive in OnRcvMsg: a snapshot loads
 * bets and tables into the Logic singleton, and a spin answer stores the result and holds the
 * balance change in DelayResultWin. When OnResult is called, it picks a result coroutine from the
 * state and the free-spin counters. That coroutine shows wins, swaps UI and music, sets the next
 * state, and chains the next free spin or auto spin.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Reflection;

using EVDALIX;
using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineC0;
using EVDALIX.ELTATEC.Room;

namespace EVDALIX.Games.C0  {

	/// <summary>
	/// Overrides GameMain's lifecycle, room, stand-up and message hooks. The State property is the
	/// hub: PlaySpin moves it to Wait, server messages set it from their payload, and result
	/// coroutines move it back to Reset or FreeSpin.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/C0/C000/Machine")]
public class SlotMachine : GameMain {

	#region Variables

	/// <summary>
	/// Passed with maxbetNoticeContainer to GameMaxbetNotice.Show when the max bet button is used.
	/// </summary>
	[SerializeField] protected Vector3 maxbetNoticePosition = Vector3.zero;

	/// <summary>
	/// Reset in SetupUI and opened by ShowPayTable when assigned.
	/// </summary>
	[SerializeField] protected SlotPayTable payTablePopup;

	/// <summary>
	/// Reels whose IsPlayReels decides whether Stop is allowed; they also supply the made cards and
	/// pay lines shown by the result coroutines.
	/// </summary>
	[SerializeField] protected SlotReelPlayer  reelPlayer;

	/// <summary>
	/// Normal and free-spin layouts; SwitchUISpin shows one and hides the other a frame later.
	/// </summary>
	[SerializeField] protected SlotUI uiSpin;
	[SerializeField] protected SlotUI uiFreeSpin;

	/// <summary>
	/// Played at free-spin start, on each free spin, and ended after the last free spin.
	/// </summary>
	[SerializeField] protected SlotBonusGame bonusGame;

	/// <summary>
	/// resultWin plays the big/super/mega animation; the tickers show running amounts for normal
	/// wins and for free-spin wins.
	/// </summary>
	[SerializeField] protected SlotResultWin resultWin;
	[SerializeField] protected SlotResultWin resultWinTicker;
	[SerializeField] protected SlotResultWin resultScatterWinTicker;
	/// <summary>
	/// resultScatter plays the free-spin award animation, while resultScatterTicker shows the
	/// free-spin count.
	/// </summary>
	[SerializeField] protected SlotResultScatter resultScatter;
	[SerializeField] protected SlotResultScatter resultScatterTicker;

	/// <summary>
	/// Per-line bet buttons, also reachable from the arrow keys in Update.
	/// </summary>
	[SerializeField] protected SlotButton betMoneyPlusButton;
	[SerializeField] protected SlotButton betMoneyMinusButton;
	[SerializeField] protected UILabel   betMoneyLabel;

	/// <summary>
	/// Plain GameObjects, so they are toggled with CommonTools.SetButtonEnable instead of the
	/// SlotButton Enable property.
	/// </summary>
	[SerializeField] protected GameObject betLinePlusButton;
	[SerializeField] protected GameObject betLineMinusButton;
	[SerializeField] protected UILabel   betLineLabel;

	/// <summary>
	/// Refreshed by both the BetLineCount and BetMoneyPerLine setters, since the total depends on
	/// both.
	/// </summary>
	[SerializeField] protected UILabel totalBetMoneyLabel;

	[SerializeField] protected SlotButton maxBetButton;
	[SerializeField] protected UILabel    maxBetMoneyLabel;

	/// <summary>
	/// Auto-spin widgets driven by the AutoSpinCount setter; autoSpinStart and autoSpinStop are
	/// swapped by SwitchAutoSpinButton.
	/// </summary>
	[SerializeField] protected GameObject autoSpinButton;
	[SerializeField] protected GameObject autoSpinPopup;
	[SerializeField] protected GameObject autoSpinCounter;
	[SerializeField] protected UILabel    autoSpinCounterLabel;
	[SerializeField] protected GameObject autoSpinStart;
	[SerializeField] protected GameObject autoSpinStop;

	/// <summary>
	/// OnSetActiveStopButton activates one of these two after each state change.
	/// </summary>
	[SerializeField] protected SlotButton spinButton;
	[SerializeField] protected SlotButton stopButton;

	[SerializeField] protected Transform maxbetNoticeContainer;

	/// <summary>
	/// debugContainer is hidden in SetupUI without a null check, so it must be assigned in the
	/// inspector.
	/// </summary>
	[SerializeField] protected UILabel debugMsg;
	[SerializeField] protected GameObject debugContainer;

	[SerializeField] protected AudioClip leverDownSound;
	[SerializeField] protected AudioClip leverUpSound;
	[SerializeField] protected AudioClip leverEnableSpinSound;

	[SerializeField] protected AudioClip introSound;

	[SerializeField] protected AudioClip reelPlayBGM;
	[SerializeField] protected AudioClip freeSpinPlayBGM;

	[SerializeField] protected AudioClip[] feverMadeSound;

	[SerializeField] protected AudioClip spinStopSound;
	[SerializeField] protected AudioClip feverWheelSound;

	[SerializeField] protected AudioClip scatterSymbolSound;
	[SerializeField] protected AudioClip scatterMadeSound;
	[SerializeField] protected AudioClip scatterFreeSpinIntroSound;

	[SerializeField] protected AudioClip bonusMadeSound;

	[SerializeField] protected AudioClip spinSound;
	[SerializeField] protected float spinSoundDelay = 0.2f;

	[SerializeField] protected AudioClip lineMadeSound;

	[SerializeField] protected AudioClip bigWinSound;
	[SerializeField] protected AudioClip superWinSound;
	[SerializeField] protected AudioClip megaWinSound;

	[SerializeField] protected AudioClip collectSymbolSpinSound;
	[SerializeField] protected AudioClip collectSymbolSpinStopSound;
	[SerializeField] protected AudioClip collectSymbolShowSound;
	[SerializeField] protected AudioClip collectSymbolFeverWheelSound;
	[SerializeField] protected AudioClip collectSymbolMadeSound;
	[SerializeField] protected AudioClip collectSymbolMoveSound;
	[SerializeField] protected AudioClip collectSymbolMoneySound;

	/// <summary>
	/// Time.time of the last accepted spin; SetActiveStopButton subtracts the time since then from
	/// stopDelay.
	/// </summary>
	protected float lastSpinTime;

	/// <summary>
	/// Current bet and remaining auto spins; the properties below wrap them and update labels.
	/// </summary>
	protected int   betLineCount;
	protected int   betMoneyPerLine;
	protected int   autoSpinCount;

	/// <summary>
	/// Both resolve shared singleton instances on each access, so the game logic and network sender
	/// live outside this component.
	/// </summary>
	protected SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }
	protected SlotGRC   Server{ get { return UIBaseLayout<SlotGRC>.Instance; } }

	protected int autoSpinMaxCount;

	/// <summary>
	/// Repeat counts passed to ShowLineMadeEffect for a line win and for a free-spin start.
	/// </summary>
	[SerializeField] protected int lineMadeEffectRepeat = 6;
	[SerializeField] protected int scatterMadeEffectRepeat = 3;

	/// <summary>
	/// Reel spin counts for normal play; CurrentSpinCount returns freeSpinCount instead while Logic
	/// reports free-spin state.
	/// </summary>
	[SerializeField] protected List<int> spinCount  = new List<int>{ 2, 3, 4 };
	[SerializeField] protected int       feverAddSpinCount = 2;

	/// <summary>
	/// Time after a spin before the stop button is shown in Wait, Spin or FreeSpin; see
	/// SetActiveStopButton.
	/// </summary>
	[SerializeField] protected float stopDelay = 0.4f;
	[SerializeField] protected float spinDelay;
	[SerializeField] protected float spinSpeed = 1.5f;
	[SerializeField] protected float spinStopSpeed = 1.5f;

	[SerializeField] protected List<int> freeSpinCount  = new List<int>{ 2, 3, 4 };
	[SerializeField] protected float freeSpinSpeed     = 1.0f;
	[SerializeField] protected float freeSpinStopSpeed = 1.5f;

	[SerializeField] protected float collectSymbolShowEffectTime = 2.0f;
	[SerializeField] protected List<int> collectSymbolSpinCount = new List<int>{ 1, 2, 3 };
	[SerializeField] protected float collectSymbolSpinSpeed = 1.5f;
	[SerializeField] protected float collectSymbolSpinStopSpeed = 1.5f;
	[SerializeField] protected float collectSymbolSpinDelay;

	[SerializeField] protected float introDelay;
	[SerializeField] protected float introCardDelay = 0.03f;

	/// <summary>
	/// Holds the server's after-spin money until OnDelayResultWin writes it to the player balance,
	/// so the display changes after the win animation and not when the answer arrives.
	/// </summary>
	public class ResultWinForDelay
	{
		public long playerMoney;
		/// <summary>
		/// Difference between the after-spin and before-spin money, filled in OnRcvSpinAns.
		/// </summary>
		public long changeMoney;
	}

	/// <summary>
	/// Playing runs the full animations; Restore jumps to the final values, as used on reconnect
	/// and when a bet changes.
	/// </summary>
	public enum PlayMode : int
	{
		Nothing = 0,
		Playing = 1,
		Restore = 2,
	}

	/// <summary>
	/// Indexed by SlotLogic.WinTableIndex and passed to ResultWin.PlayResult for the big, super and
	/// mega tiers.
	/// </summary>
	[SerializeField] protected List<int> winDelayForDisplay = new List<int>{ 80, 140, 180 };

	protected ResultWinForDelay delayResultWin = null;

	/// <summary>
	/// Non-null while that background music is playing; PlayReelBGM and PlayFreeSpinBGM use this to
	/// avoid starting a second copy.
	/// </summary>
	protected AudioSource reelBGMPlayer      = null;
	protected AudioSource freeSpinBGMPlayer  = null;

	/// <summary>
	/// statePrev never records Wait, so after Reset→Wait→FreeSpin it still holds Reset.
	/// </summary>
	protected SlotMachineC0State state;
	protected SlotMachineC0State statePrev;

	#endregion // Variables
	#region Properties

#region @Sound

/// <summary>
/// Sound clip accessors with no logic beyond get and set of the matching field.
/// </summary>
public AudioClip LeverDownSound { get{ return leverDownSound; } set{ leverDownSound = value; } }
public AudioClip LeverUpSound { get{ return leverUpSound; } set{ leverUpSound = value; } }
public AudioClip LeverEnableSpinSound { get{ return leverEnableSpinSound; } set{ leverEnableSpinSound = value; } }

public AudioClip IntroSound { get{ return introSound; } set{ introSound = value; } }

public AudioClip ReelPlayBGM { get{ return reelPlayBGM; } set{ reelPlayBGM = value; } }
public AudioClip FreeSpinPlayBGM { get{ return freeSpinPlayBGM; } set{ freeSpinPlayBGM = value; } }

public AudioClip[] FeverMadeSound { get{ return feverMadeSound; } set{ feverMadeSound = value; } }

public AudioClip SpinStopSound { get{ return spinStopSound; } set{ spinStopSound = value; } }
public AudioClip FeverWheelSound { get{ return feverWheelSound; } set{ feverWheelSound = value; } }

public AudioClip ScatterSymbolSound { get{ return scatterSymbolSound; } set{ scatterSymbolSound = value; } }
public AudioClip ScatterMadeSound { get{ return scatterMadeSound; } set{ scatterMadeSound = value; } }
public AudioClip ScatterFreeSpinIntroSound { get{ return scatterFreeSpinIntroSound; } set{ scatterFreeSpinIntroSound = value; } }

public AudioClip BonusMadeSound { get{ return bonusMadeSound; } set{ bonusMadeSound = value; } }

public AudioClip SpinSound { get{ return spinSound; } set{ spinSound = value; } }
public float SpinSoundDelay { get{ return spinSoundDelay; } set{ spinSoundDelay = value; } }

public AudioClip LineMadeSound { get{ return lineMadeSound; } set{ lineMadeSound = value; } }

public AudioClip BigWinSound { get{ return bigWinSound; } set{ bigWinSound = value; } }
public AudioClip SuperWinSound { get{ return superWinSound; } set{ superWinSound = value; } }
public AudioClip MegaWinSound { get{ return megaWinSound; } set{ megaWinSound = value; } }

public AudioClip CollectSymbolSpinSound { get{ return collectSymbolSpinSound; } set{ collectSymbolSpinSound = value; } }
public AudioClip CollectSymbolSpinStopSound { get{ return collectSymbolSpinStopSound; } set{ collectSymbolSpinStopSound = value; } }
public AudioClip CollectSymbolShowSound { get{ return collectSymbolShowSound; } set{ collectSymbolShowSound = value; } }
public AudioClip CollectSymbolFeverWheelSound { get{ return collectSymbolFeverWheelSound; } set{ collectSymbolFeverWheelSound = value; } }
public AudioClip CollectSymbolMadeSound { get{ return collectSymbolMadeSound; } set{ collectSymbolMadeSound = value; } }
public AudioClip CollectSymbolMoveSound { get{ return collectSymbolMoveSound; } set{ collectSymbolMoveSound = value; } }
public AudioClip CollectSymbolMoneySound { get{ return collectSymbolMoneySound; } set{ collectSymbolMoneySound = value; } }

#endregion

	public SlotReelPlayer  ReelPlayer { get{ return reelPlayer; } }
	public SlotBonusGame BonusGame { get{ return bonusGame; } }
	public SlotResultScatter ResultScatter { get{ return resultScatter; } }
	public SlotResultScatter ResultScatterTicker { get{ return resultScatterTicker; } }
	public SlotResultWin ResultWin { get{ return resultWin; } }
	public SlotResultWin ResultWinTicker { get{ return resultWinTicker; } }
	public SlotResultWin ResultScatterWinTicker { get{ return resultScatterWinTicker; } }
	public SlotUI UISpin { get{ return uiSpin; } }
	public SlotUI UIFreeSpin { get{ return uiFreeSpin; } }
	public SlotPayTable PayTablePopup { get{ return payTablePopup; } }
	public SlotMachine.ResultWinForDelay DelayResultWin { get{ return delayResultWin; } set { delayResultWin = value; } }

	/// <summary>
	/// The enum is cast to int as a list index, so the list needs an entry for every tier used; the
	/// default list has three.
	/// </summary>
	public int WinDelayForDisplay(SlotLogic.WinTableIndex index) { return winDelayForDisplay[(int)index]; }

	public int LineMadeEffectRepeat { get{ return lineMadeEffectRepeat; } set{ lineMadeEffectRepeat = value; } }
	public int ScatterMadeEffectRepeat { get{ return scatterMadeEffectRepeat; } set{ scatterMadeEffectRepeat = value; } }

	/// <summary>
	/// These read Logic.IsFreeSpinState, which is separate from this class's IsFreeSpinState
	/// methods that test State.
	/// </summary>
	public float CurrentSpinSpeed { get { return Logic.IsFreeSpinState ? this.freeSpinSpeed : this.spinSpeed; } }
	public float CurrentSpinStopSpeed { get { return Logic.IsFreeSpinState ? this.freeSpinStopSpeed : this.spinStopSpeed; } }

	public List<int> CurrentSpinCount
	{
		get { return Logic.IsFreeSpinState ? freeSpinCount : spinCount;}
	}

	public int FeverAddSpinCount { get { return feverAddSpinCount; } }

	public float CollectSymbolShowEffectTime { get { return collectSymbolShowEffectTime; } }
	public List<int> CollectSymbolSpinCount { get { return collectSymbolSpinCount; } }
	public float CollectSymbolSpinSpeed { get { return collectSymbolSpinSpeed; } }
	public float CollectSymbolSpinStopSpeed { get { return collectSymbolSpinStopSpeed; } }
	public float CollectSymbolSpinDelay { get { return collectSymbolSpinDelay; } }

	public float SpinDelay { get { return spinDelay; } set { spinDelay = value; } }
	public float IntroDelay { get { return introDelay; } set { introDelay = value; } }
	public float IntroCardDelay { get { return introCardDelay; } set { introCardDelay = value; } }

	/// <summary>
	/// Setting any value hides the popup, updates the counter, and swaps the start/stop buttons.
	/// </summary>
	public int AutoSpinCount
	{
		get { return autoSpinCount; }
		set
		{
			autoSpinCount = value;
			// At zero or below it reapplies the current state, because IsEnableSpin and
			// IsEnableChangeBet turn true only once no auto spins remain.
			if (autoSpinCount <= 0)
				OnUpdateState(State);

			if(autoSpinCounter!=null){
				autoSpinCounter.SetActive(autoSpinCount>0);
			}
			if(autoSpinCounterLabel!=null){
				autoSpinCounterLabel.text=autoSpinCount.ToString();
			}
			if(autoSpinPopup!=null){
				autoSpinPopup.SetActive(false);
			}

			// Stopping by name only affects a coroutine started by name, so the matching
			// StartCoroutine call also uses the string form; this keeps one swap running at a
			// time.
			StopCoroutine("SwitchAutoSpinButton");
			StartCoroutine("SwitchAutoSpinButton");
		}
	}

	/// <summary>
	/// Shows the new button before hiding the old one a frame later, so no frame shows neither.
	/// </summary>
	protected IEnumerator SwitchAutoSpinButton()
	{
		if(autoSpinCount>0){
			CommonTools.SetActive(autoSpinStop, true);
			yield return null;
			CommonTools.SetActive(autoSpinStart, false);
		}else{
			CommonTools.SetActive(autoSpinStart, true);
			yield return null;
			CommonTools.SetActive(autoSpinStop, false);
		}
	}

	/// <summary>
	/// Updates the line label and the total-bet label; it does not notify the server by itself
	/// (SendBettingNtf does that).
	/// </summary>
	public int BetLineCount
	{
		get { return betLineCount; }
		set
		{
			betLineCount = value;

			if (betLineLabel != null) { betLineLabel.text = betLineCount.ToString(); }

			if (totalBetMoneyLabel != null) { totalBetMoneyLabel.text = CommonTools.MoneyFormat(TotalBetMoney, MoneyCurrency.None, MoneyType.Normal, true); }
		}
	}

	public int BetMoneyPerLine
	{
		get { return betMoneyPerLine; }
		set {
			betMoneyPerLine = value;

			if (betMoneyLabel != null) { betMoneyLabel.text = CommonTools.MoneyFormat(betMoneyPerLine, MoneyCurrency.None, MoneyType.Normal, true); }

			if (totalBetMoneyLabel != null) { totalBetMoneyLabel.text = CommonTools.MoneyFormat(TotalBetMoney, MoneyCurrency.None, MoneyType.Normal, true); }
		}
	}

	/// <summary>
	/// Example: 100 per line on 25 lines gives 2500, which OnClickSpin checks and deducts.
	/// </summary>
	public int TotalBetMoney { get { return BetMoneyPerLine * BetLineCount; } }

	/// <summary>
	/// Manual spin is allowed only in Reset and with no auto spins queued; auto spins call
	/// OnClickSpin directly and skip this check.
	/// </summary>
	public bool IsEnableSpin
	{
		get {
			if(State != SlotMachineC0State.SMC0S_Reset)return false;
			if(AutoSpinCount > 0)return false;
			return true;
		}
	}

	/// <summary>
	/// Stop is allowed only during a normal or free spin, and only while the reels are still
	/// turning.
	/// </summary>
	public bool IsEnableStop
	{
		get
		{
			if(State != SlotMachineC0State.SMC0S_Spin && State != SlotMachineC0State.SMC0S_FreeSpin) return false;

			return ReelPlayer.IsPlayReels();
		}
	}

	public bool IsEnableChangeBet
	{
		get {
			if(State != SlotMachineC0State.SMC0S_Reset) return false;
			if(AutoSpinCount > 0)return false;

			return true;
		}
	}
	#endregion // Properties
	#region MonoBehaviour

	/// <summary>
	/// Sets the frame rate and plays the Reset entry of PlayBGM, which stops both music tracks.
	/// </summary>
	protected override void  Awake() {

		base.Awake();

		if(Application.isPlaying){
			SingletonNetwork<GraphicSystem>.Instance.SetupFrameRate(true);

			this.PlayBGM(SlotMachineC0State.SMC0S_Reset);
		}
	}

	/// <summary>
	/// With a local server it seats a made-up player carrying the local GSN. isOnJoin is false, so
	/// PlayerSitdown sets Wait and sends the reset request that later starts the game.
	/// </summary>
	protected override void Start() {

		base.Start();

		if(Application.isPlaying){

			if( this.Server.UseLocalServer ) {
				PlayerInfo dummyPlayerInfo = new PlayerInfo ( ) ;
				dummyPlayerInfo.GameUserInfo = new GameUserInfo ( ) ;
				dummyPlayerInfo.GameUserInfo.GSN = Singleton<MyInfo>.Instance.GSN ;

				PlayerSitdown( dummyPlayerInfo , false ) ;
			}

			this.SetupUI();

		}
	}
	/// <summary>
	/// Shows loading until Startup hides it, which happens only after a snapshot arrives.
	/// </summary>
	protected void SetupUI()
	{
		this.ShowLoading(true);

		this.AutoSpinCount = 0;
		this.PayTablePopup.Reset();
		this.UIFreeSpin.Reset();
		this.Reset();

		debugContainer.SetActive(false);

	}

	protected override void OnDestroy () {

		if(Application.isPlaying){
			this.PlayBGM(SlotMachineC0State.SMC0S_Reset);
		}

		base.OnDestroy();
	}

	/// <summary>
	/// isInvited is always passed to the base as false.
	/// </summary>
	public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited) {

		base.OnJoinRoom(emptySeat, isReconnect, false);

		// On reconnect the machine waits, with inputs off, until the reconnect info or reset
		// answer sets a real state.
		if(isReconnect){
			this.State = SlotMachineC0State.SMC0S_Wait;
		}
	}

	/// <summary>
	/// A seat taken outside the join flow asks the server for a reset; its answer is handled by
	/// OnRcvResetAns.
	/// </summary>
	public override void PlayerSitdown(PlayerInfo playerInfo, bool isOnJoin) {

		base.PlayerSitdown(playerInfo, isOnJoin);

		if(isOnJoin == false){
			this.State = SlotMachineC0State.SMC0S_Wait;
			this.Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineC0, TAGID._ResetReq_Tag);
		}
	}

	/// <summary>
	/// Standing up is refused while free spins remain or the state is FreeSpin. Example: 10 awarded
	/// with Count 3 is refused; 0 and 0 is allowed.
	/// </summary>
	public override bool IsEnablePlayerStandUp(long GSN) {
		if(!base.IsEnablePlayerStandUp(GSN)) return false;
		if(this.Logic.SpinResult.FreeSpins.Count < this.Logic.SpinResult.TotalFreeSpins) return false;

		if(this.State == SlotMachineC0State.SMC0S_FreeSpin) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Keyboard shortcuts reuse the same checks as the on-screen buttons: the state test, the
	/// button being active, and its Enable flag.
	/// </summary>
	protected override void Update() {

		base.Update();

		if(Application.isPlaying){
			// keyboard [SPACE] = spinButton/StopButton
			if(Input.GetKeyDown(KeyCode.Space))
			{
				// Space spins when spinning is allowed, otherwise stops the reels when stopping is
				// allowed.
				if(IsEnableSpin){ //Spin
					if(CommonTools.GetActive(spinButton)&&spinButton.Enable){
						bool result = OnClickSpin();
					}
				}else if(IsEnableStop){ //Stop
					if(CommonTools.GetActive(stopButton)){
						if(stopButton.Enable){
							bool result = OnClickStop();
						}
					}
				}
			}
			// keyboard [RIGHT] = betMoneyPlusButton
			else if(Input.GetKeyDown(KeyCode.RightArrow)||CommonTools.UnityKeyDownBugfix("+"))
			{
				if(IsEnableChangeBet){
					if(CommonTools.GetActive(betMoneyPlusButton)){
						if(betMoneyPlusButton.Enable){
							this.OnClickBetMoneyPlus();
						}
					}
				}
			}
			// keyboard [LEFT] = betMoneyMinusButton
			else if(Input.GetKeyDown(KeyCode.LeftArrow)||CommonTools.UnityKeyDownBugfix("-"))
			{
				if(IsEnableChangeBet){
					if(CommonTools.GetActive(betMoneyMinusButton)){
						if(betMoneyMinusButton.Enable){
							this.OnClickBetMoneyMinus();
						}
					}
				}
			}
		}
	}
	#endregion // MonoBehaviour
	#region GameMain
	public override bool IsEnableLocalMode () {
		return this.localGameMode;
	}

	/// <summary>
	/// Sets the state after the given delay in seconds.
	/// </summary>
	public IEnumerator NextState(SlotMachineC0State state, float time)
	{
		yield return new WaitForSeconds(time);
		this.State = state;
	}

	/// <summary>
	/// Finishes on the first frame where State equals any listed value; it polls every frame, and
	/// with no values given it never ends.
	/// </summary>
	public IEnumerator WaitState(params SlotMachineC0State[] state)
	{
		while (true)
		{
			for(int i=0;i<state.Length;i++)
			{
				if (this.State == state[i]) yield break;
			}
			yield return null;
		}
	}

	public SlotMachineC0State StatePrev { get { return this.statePrev; } }

	/// <summary>
	/// statePrev is updated even when the value is unchanged, but OnUpdateState runs only on a real
	/// change.
	/// </summary>
	public SlotMachineC0State State {
		get { return this.state; }
		set {

			var changed = this.state != value;

			if(this.state != SlotMachineC0State.SMC0S_Wait) // "Wait" is never stored as the previous state
				this.statePrev = this.state;

			this.state = value;

			if(changed)
				this.OnUpdateState(value);
		}
	}

	/// <summary>
	/// Enables widgets per state; states not listed leave the buttons as they are.
	/// </summary>
	protected void OnUpdateState(SlotMachineC0State state)
	{
		switch (state)
		{
			case SlotMachineC0State.SMC0S_Undefined:
				CommonTools.SetButtonEnable(this.betLinePlusButton, false);
				CommonTools.SetButtonEnable(this.betLineMinusButton, false);
				CommonTools.SetButtonEnable(this.autoSpinButton, false);

				this.SetButtonEnable(this.betMoneyPlusButton, false);
				this.SetButtonEnable(this.betMoneyMinusButton, false);
				this.SetButtonEnable(this.maxBetButton, false);
				this.SetButtonEnable(this.spinButton, false);
				// Undefined passes no delay, so the stop or spin button shows at once.
				this.SetButtonEnable(this.stopButton, this.IsEnableStop);

				this.SetActiveStopButton(this.IsEnableStop, 0);
				break;
			case SlotMachineC0State.SMC0S_Wait:
			case SlotMachineC0State.SMC0S_Spin:
			case SlotMachineC0State.SMC0S_FreeSpin:
				CommonTools.SetButtonEnable(this.betLinePlusButton, false);
				CommonTools.SetButtonEnable(this.betLineMinusButton, false);
				CommonTools.SetButtonEnable(this.autoSpinButton, true);

				this.SetButtonEnable(this.betMoneyPlusButton, false);
				this.SetButtonEnable(this.betMoneyMinusButton, false);
				this.SetButtonEnable(this.maxBetButton, false);
				this.SetButtonEnable(this.spinButton, false);
				this.SetButtonEnable(this.stopButton, this.IsEnableStop);

				// While a spin is pending or running, the stop button is shown only after
				// stopDelay; otherwise the spin button comes back.
				this.SetActiveStopButton(this.IsEnableStop, this.stopDelay);
				break;
			case SlotMachineC0State.SMC0S_Reset:
				CommonTools.SetButtonEnable(this.betLinePlusButton, this.IsEnableChangeBet);
				CommonTools.SetButtonEnable(this.betLineMinusButton, this.IsEnableChangeBet);
				CommonTools.SetButtonEnable(this.autoSpinButton, true);

				this.SetButtonEnable(this.betMoneyPlusButton, this.IsEnableChangeBet);
				this.SetButtonEnable(this.betMoneyMinusButton, this.IsEnableChangeBet);
				this.SetButtonEnable(this.maxBetButton, this.IsEnableChangeBet);
				this.SetButtonEnable(this.spinButton, this.IsEnableSpin);
				this.SetButtonEnable(this.stopButton, this.IsEnableStop);

				this.SetActiveStopButton(this.IsEnableStop, 0);
				break;
		}
	}

	/// <summary>
	/// Counts the delay from the last spin, not from this call. Example: stopDelay 0.4 with 0.1 s
	/// since the spin waits 0.3 s. If more time has passed, the button shows at once.
	/// </summary>
	private void SetActiveStopButton(bool enableStop, float delay)
	{
		var elapsedTime = Time.time - this.lastSpinTime;

		StartCoroutine(OnSetActiveStopButton(enableStop, delay - elapsedTime));
	}

	/// <summary>
	/// Only activates the chosen button; it does not deactivate the other one.
	/// </summary>
	private IEnumerator OnSetActiveStopButton(bool enableStop, float delay)
	{
		if(delay>0)yield return new WaitForSeconds(delay);

		if(enableStop)
		{
			CommonTools.SetActive(this.stopButton, true);
		}
		else
		{
			CommonTools.SetActive(this.spinButton, true);
		}
	}

	public bool IsFreeSpinState(SlotMachineC0State state)
	{
		return state == SlotMachineC0State.SMC0S_FreeSpin;
	}

	public bool IsFreeSpinState()
	{
		return IsFreeSpinState(this.State);
	}

	/// <summary>
	/// The stopped names match the string-based StartCoroutine calls in OnResult, so a reset
	/// cancels any pending result sequence.
	/// </summary>
	public void Reset()
	{
		this.ResultScatter.Reset();
		this.ResultWin.Reset();
		this.ReelPlayer.Reset();
		this.BonusGame.Reset();

		StopCoroutine("ShowLineMadeEffect");
		StopCoroutine("OnResultWin");

		StopCoroutine("OnResultSpin");
		StopCoroutine("OnResultFreeSpinStart");
		StopCoroutine("OnResultFreeSpin");
		StopCoroutine("OnResultFreeSpinResult");
	}

	/// <summary>
	/// Run after each snapshot: shows the max bet, redraws the reels when a spin result exists,
	/// shows the normal UI, and removes loading.
	/// </summary>
	protected void Startup() {

		if(this.maxBetMoneyLabel != null) { this.maxBetMoneyLabel.text = CommonTools.MoneyFormat(this.Logic.MaxBetMoney, MoneyCurrency.None, MoneyType.Normal, true).Trim(); }

		if(this.Logic.SpinResult != null)
		{
			this.ReelPlayer.UpdateRandom();
			this.ReelPlayer.UpdateResult();
			this.ReelPlayer.Show();
		}

		UISpin.Show(true);

		this.ShowLoading(false);
	}

	/// <summary>
	/// Stop releases and clears the handle; start only when no handle is held, so repeated calls do
	/// not stack tracks.
	/// </summary>
	public void PlayReelBGM(bool play) {

		if(play == false) {
			if (this.reelBGMPlayer != null)
			{
				SingletonNetwork<SoundSystem>.Instance.StopSoundBGM(this.reelBGMPlayer, true);
				this.reelBGMPlayer = null;
			}
		}

		if(play == true && this.reelBGMPlayer == null) this.reelBGMPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM(this.ReelPlayBGM, 0, true, true, false, 1.0f, 1.0f);
	}

	public void PlayFreeSpinBGM(bool play) {

		if(play == false) {
			if (this.freeSpinBGMPlayer != null)
			{
				SingletonNetwork<SoundSystem>.Instance.StopSoundBGM(this.freeSpinBGMPlayer, true);
				this.freeSpinBGMPlayer = null;
			}
		}

		// The free-spin track also has its pitch reset to 1.0 when it starts.
		if(play == true) { if(this.freeSpinBGMPlayer == null) {
				this.freeSpinBGMPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM(this.FreeSpinPlayBGM, 0, true, true, false, 1.0f, 1.0f);
				this.freeSpinBGMPlayer.pitch = 1.0f;
			}
		}
	}

	/// <summary>
	/// The default music is the Spin entry: reel music on, free-spin music off.
	/// </summary>
	public void PlayDefaultBGM() {
		this.PlayBGM(SlotMachineC0State.SMC0S_Spin);
	}

	/// <summary>
	/// Reset stops both tracks, Spin plays reel music, FreeSpin plays free-spin music; other states
	/// change nothing.
	/// </summary>
	public void PlayBGM(SlotMachineC0State state) {

		switch(state) {
			case SlotMachineC0State.SMC0S_Reset:this.PlayReelBGM(false);this.PlayFreeSpinBGM(false);break;
			case SlotMachineC0State.SMC0S_Spin:this.PlayReelBGM(true);this.PlayFreeSpinBGM(false);break;
			case SlotMachineC0State.SMC0S_FreeSpin:this.PlayReelBGM(false);this.PlayFreeSpinBGM(true);break;
		}
	}

	/// <summary>
	/// Allowed from Reset, and from FreeSpin for chained free spins. Online it also needs a spin or
	/// free-spin game state, and it refuses while reels turn. It then starts the reels and sets
	/// Wait before sending the spin request, which disables the inputs.
	/// </summary>
	public bool PlaySpin()
	{
		if(this.State != SlotMachineC0State.SMC0S_Reset){
			if(this.State != SlotMachineC0State.SMC0S_FreeSpin){
				this.Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Invalid state");
				return false;
			}
		}

		if(!this.Server.UseLocalServer) {
			if(this.gameState!=GameState.GS_SPIN && this.gameState!=GameState.GS_FREESPIN){
				this.Log(MethodBase.GetCurrentMethod().Name + " > Invalid GameState");
				return false;
			}
		}
		if (ReelPlayer.IsPlayReels())
		{
			this.Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Reels are already playing");
			return false;
		}

		this.Reset();
		this.ReelPlayer.PlaySpin();

		this.State = SlotMachineC0State.SMC0S_Wait;
		this.Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineC0, TAGID._SpinReq_Tag);

		lastSpinTime=Time.time;

		return true;
	}

	/// <summary>
	/// Returns false when no auto spins remain; a failed spin cancels the rest. Example: with 3
	/// queued, one spin runs and 2 remain, vibrating only when the count reaches 0.
	/// </summary>
	public bool PlayAutoSpin()
	{
		if(this.AutoSpinCount <= 0) return false;
		if(!this.OnClickSpin())
		{
			AutoSpinCount = 0;
			return false;
		}

		if(--AutoSpinCount == 0)
		{
			SingletonNetwork<Vibration>.Instance.Vibrate(900, 9);
		}

		return true;
	}

	/// <summary>
	/// Reset, or Spin with no free spins, shows a normal result. Spin with free spins awarded but
	/// none played starts free spins. FreeSpin plays the next free spin until Count reaches
	/// TotalFreeSpins, then shows the final one. Spin with free spins already counted starts
	/// nothing.
	/// </summary>
	public void OnResult(PlayMode playMode)
	{
		if(this.State == SlotMachineC0State.SMC0S_Reset)
		{
			StartCoroutine("OnResultSpin", playMode);
		}
		else if(this.State == SlotMachineC0State.SMC0S_Spin)
		{

			if(this.Logic.SpinResult.TotalFreeSpins == 0)
			{

				StartCoroutine("OnResultSpin", playMode);
			}
			else if(this.Logic.SpinResult.FreeSpins.Count == 0)
			{
				StartCoroutine("OnResultFreeSpinStart", playMode);
			}

		}
		else if(this.State == SlotMachineC0State.SMC0S_FreeSpin)
		{
			if(this.Logic.SpinResult.FreeSpins.Count < this.Logic.SpinResult.TotalFreeSpins)
			{
				StartCoroutine("OnResultFreeSpin", playMode);
			}
			else
			{
				StartCoroutine("OnResultFreeSpinResult", playMode);
			}
		}
		Singleton<QuestInfo>.Instance.UpdateGameMission();
	}

	/// <summary>
	/// Applies the deferred balance only once, then clears it, so later calls only run the external
	/// balance check.
	/// </summary>
	protected void OnDelayResultWin()
	{
		if(this.DelayResultWin != null)
		{
			Singleton<MyInfo>.Instance.Balance = this.DelayResultWin.playerMoney;
			this.DelayResultWin = null;
		}
		SingletonNetwork<GameModule>.Instance.CheckExtBalance();
	}


	/// <summary>
	/// Tiers are tested from mega down, so a reward that qualifies for several shows only the
	/// highest. A tier win zeroes the ticker, waits for the animation, shows the reward, and then
	/// sets the state and balance. A plain win sets the state and balance first and then waits the
	/// given delay.
	/// </summary>
	protected IEnumerator OnResultWin(float delay, long reward, SlotMachineC0State nextState, PlayMode playMode)
	{
		if(this.Logic.IsMegaWin(this.TotalBetMoney, reward))
		{
			this.ResultWinTicker.PlayTicker("RESULT.Win.Mega.Ticker",0, playMode);

			AudioSource audioSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(this.MegaWinSound, 0, false, false, false, 1.0f, 1.0f);

			yield return StartCoroutine(this.ResultWin.PlayResult("RESULT.Win.Mega", reward, this.WinDelayForDisplay(SlotLogic.WinTableIndex.MegaWin)));
			this.ResultWinTicker.PlayTicker("RESULT.Win.Mega.Ticker", reward, playMode);

			this.State = nextState;
			OnDelayResultWin();
		}
		else if(this.Logic.IsSuperWin(this.TotalBetMoney, reward))
		{
			this.ResultWinTicker.PlayTicker("RESULT.Win.Super.Ticker",0, playMode);

			AudioSource audioSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(this.SuperWinSound, 0, false, false, false, 1.0f, 1.0f);

			yield return StartCoroutine(this.ResultWin.PlayResult("RESULT.Win.Super", reward, this.WinDelayForDisplay(SlotLogic.WinTableIndex.SuperWin)));
			this.ResultWinTicker.PlayTicker("RESULT.Win.Super.Ticker", reward, playMode);

			this.State = nextState;
			OnDelayResultWin();
		}
		else if(this.Logic.IsBigWin(this.TotalBetMoney, reward))
		{
			this.ResultWinTicker.PlayTicker("RESULT.Win.Big.Ticker",0, playMode);

			AudioSource audioSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(this.BigWinSound, 0, false, false, false, 1.0f, 1.0f);

			yield return StartCoroutine(this.ResultWin.PlayResult("RESULT.Win.Big", reward, this.WinDelayForDisplay(SlotLogic.WinTableIndex.BigWin)));
			this.ResultWinTicker.PlayTicker("RESULT.Win.Big.Ticker", reward, playMode);

			this.State = nextState;
			OnDelayResultWin();
		}
		else
		{
			OnDelayResultWin();
			this.State = nextState;

			this.ResultWinTicker.PlayTicker("RESULT.Win.Ticker", reward, playMode);
			yield return new WaitForSeconds(delay);
		}
	}

	/// <summary>
	/// Playing highlights the winning cards, waits a second if a line was made, and shows the win,
	/// which ends in Reset. Restore only shows the final amount on the ticker.
	/// </summary>
	protected IEnumerator OnResultSpin(PlayMode playMode)
	{
		this.PlayDefaultBGM();

		if(playMode == PlayMode.Playing){ //Real-Time Play Feeling

			var delay = 1.0f;

			var cards = this.ReelPlayer.FindMadeCards();
			var effDelay = this.ReelPlayer.ActivatePayLine(cards);

			if(this.Logic.IsMadeLine()){
				this.StartCoroutine(this.ShowLineMadeEffect(cards, this.LineMadeEffectRepeat));

				yield return new WaitForSeconds(delay);
			}

			yield return this.StartCoroutine(this.OnResultWin(delay, this.Logic.LineReward, SlotMachineC0State.SMC0S_Reset, playMode));

		} else { //Last Restore Feeling

			var totalReward = this.Logic.SpinResult.FreeSpins.Count>0?this.Logic.FreeSpinsTotalReward:this.Logic.LineReward; // the last line win of a free spin round equals the round's total win

			this.ResultWinTicker.PlayTicker("RESULT.Win.Ticker", totalReward, playMode);
		}

		// Needed for the Restore path, where OnResultWin does not run; in the Playing path State
		// is already Reset, so this only updates statePrev.
		this.State = SlotMachineC0State.SMC0S_Reset;

		// Starts the next queued auto spin, if any.
		var result = this.PlayAutoSpin();
	}

	/// <summary>
	/// The wait is the time returned by the last non-null card's Select, plus one SelectQueued per
	/// extra repeat. Example: repeat 6 gives Select plus 5 queued times. It then resets every card.
	/// </summary>
	protected IEnumerator ShowLineMadeEffect(SlotCard[] resultCards, int repeat)
	{
		float elapsedTime=0.0f;

		var audioSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(this.LineMadeSound, 0, false, false, false, 1.0f, 1.0f);

		elapsedTime=0.0f;
		for(int i=0;i<resultCards.Length;i++)
			if(resultCards[i]!=null)
				elapsedTime=resultCards[i].Select();

		for(int i=0;i<repeat-1;i++)
		{
			float queuedTime=0.0f;
			for(int j=0; j<resultCards.Length;++j)
				if(resultCards[j]!=null)
					queuedTime=resultCards[j].SelectQueued();
			elapsedTime+=queuedTime;
		}
		yield return new WaitForSeconds(elapsedTime);

		for(int i=0;i<resultCards.Length;i++)
		{
			if(resultCards[i]!=null)
				resultCards[i].Reset();
		}
	}

	/// <summary>
	/// Shows the spin that awarded free spins, then switches UI, music and state to free play and
	/// starts the first free spin.
	/// </summary>
	protected IEnumerator OnResultFreeSpinStart(PlayMode playMode)
	{
		SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);

		var delay = 1.0f;

		var cards = this.ReelPlayer.FindMadeCards();
		var effDelay = this.ReelPlayer.ActivatePayLine(cards);

		SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(this.LineMadeSound, 0, false, false, false, 1.0f, 1.0f);

		var iter = this.StartCoroutine(this.ShowLineMadeEffect(cards, this.ScatterMadeEffectRepeat));

		yield return new WaitForSeconds(delay);

		long reward = this.Logic.LineReward;
		// If the previous state was FreeSpin, this award came during free play: the win goes to
		// the free-spin ticker and the balance is left alone. Otherwise, in Playing mode, the
		// reward is added to the balance.
		if(this.IsFreeSpinState(this.StatePrev))
			this.ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", reward, playMode);
		else { if (playMode == PlayMode.Playing) {
				//고객님 잔고 = 잔고 + 총 win금액(원금 + 수익금)
				Singleton<MyInfo>.Instance.Balance += reward;
			}
			this.ResultWinTicker.PlayTicker("RESULT.Win.Ticker", reward, playMode);
		}

		// If a deferred server result is pending, it replaces the balance with the server's
		// after-spin money.
		this.OnDelayResultWin();

		if(reward > 0)
			yield return new WaitForSeconds(delay);

		var iter1 = this.StartCoroutine(this.SwitchUISpin(true));

		this.BonusGame.PlayGame(playMode == PlayMode.Playing);

		//ticker
		if(this.IsFreeSpinState(this.StatePrev))
			this.ResultScatterTicker.PlayTicker(this.ResultScatterTicker.LastCount - 1);
		else
		{
			//핸들 초기화 재생
			this.ResultScatterTicker.PlayTicker(0);
			//win 텍스트 초기화 재생
			this.ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", 0, playMode);
		}

		// Both tracks stay silent during the award animation; free-spin music starts after it.
		this.PlayBGM(SlotMachineC0State.SMC0S_Reset);

		yield return this.StartCoroutine(this.ResultScatter.PlayResult(this.Logic.TotalFreeSpinCount));

		this.ResultScatterTicker.PlayTicker(this.Logic.TotalFreeSpinCount);
		this.PlayBGM(SlotMachineC0State.SMC0S_FreeSpin);
		// FreeSpin is set before the collect animation, because PlaySpin accepts only Reset or
		// FreeSpin.
		this.State = SlotMachineC0State.SMC0S_FreeSpin;

		yield return this.StartCoroutine(this.BonusGame.PlaySpinCollectSymbols());

		var result = this.PlaySpin();
	}

	/// <summary>
	/// Shows the target layout first and hides the other one a frame later, so the screen is never
	/// empty.
	/// </summary>
	protected IEnumerator SwitchUISpin(bool freeSpin)
	{
		if(freeSpin)
		{
			this.UIFreeSpin.Show();
			yield return null;
			this.UISpin.Show(false);
		}
		else
		{
			this.UISpin.Show();
			yield return null;
			this.UIFreeSpin.Show(false);
		}
	}

	/// <summary>
	/// Handles a free spin with more to come. Restore skips the animations and goes straight to the
	/// next spin.
	/// </summary>
	protected IEnumerator OnResultFreeSpin(PlayMode playMode)
	{
		var iter = this.StartCoroutine(this.SwitchUISpin(true));
		this.BonusGame.PlayGame(false);
		this.PlayBGM(SlotMachineC0State.SMC0S_FreeSpin);

		// TotalFreeSpins - Count; example: 10 and 3 show 7.
		var playedFreeSpinCount = Logic.SpinResult.TotalFreeSpins-Logic.SpinResult.FreeSpins.Count;
		//ticker: freespin count update!
		this.ResultScatterTicker.PlayTicker(playedFreeSpinCount);

		if(playMode == PlayMode.Playing){
			var delay = 1.0f;

			var cards = this.ReelPlayer.FindMadeCards();
			var effDelay = this.ReelPlayer.ActivatePayLine(cards);

			if(this.Logic.IsMadeLine())
			{
				// When a collection reward exists, the line effect repeats 3 times instead of
				// lineMadeEffectRepeat.
				this.StartCoroutine(this.ShowLineMadeEffect(cards, Logic.CollectionReward>0 ? 3 : this.LineMadeEffectRepeat));
				yield return new WaitForSeconds(delay);
			}

			//ticker: freespin win update!
			this.ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.LineReward, playMode);

			if(Logic.IsMadeLine()) yield return new WaitForSeconds(delay);

			yield return this.StartCoroutine(this.BonusGame.OnResult());

			yield return new WaitForSeconds(0.5f);
		}

		// Restores FreeSpin, which the spin answer may have changed, so PlaySpin accepts the next
		// spin.
		this.State = SlotMachineC0State.SMC0S_FreeSpin;
		var result = this.PlaySpin();
	}

	/// <summary>
	/// Handles the last free spin: shows its win and the bonus result, returns to the normal UI and
	/// music, shows the round total, and ends the bonus game.
	/// </summary>
	protected IEnumerator OnResultFreeSpinResult(PlayMode playMode)
	{
		//ticker: freespin count update!
		this.ResultScatterTicker.PlayTicker(Logic.SpinResult.TotalFreeSpins-Logic.SpinResult.FreeSpins.Count);

		var delay = 1.0f;

		var cards = this.ReelPlayer.FindMadeCards();
		var effDelay = this.ReelPlayer.ActivatePayLine(cards);

		if(this.Logic.IsMadeLine())
		{
			this.StartCoroutine(this.ShowLineMadeEffect(cards, this.Logic.CollectionReward > 0 ? 3 : this.LineMadeEffectRepeat));
			yield return new WaitForSeconds(delay);
		}

		//ticker: freespin win update!
		this.ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.LineReward, playMode);

		if(Logic.IsMadeLine()) yield return new WaitForSeconds(delay);

		yield return this.StartCoroutine(this.BonusGame.OnResult());

		yield return new WaitForSeconds(0.5f);

		this.PlayBGM(SlotMachineC0State.SMC0S_Reset);

		//switch to 기존 ui
		this.StartCoroutine(this.SwitchUISpin(false));

		// The round's total reward goes through OnResultWin, which ends in Reset, with no extra
		// delay for a plain win.
		var totalReward = this.Logic.FreeSpinsTotalReward;

		yield return this.StartCoroutine(this.OnResultWin(0, totalReward, SlotMachineC0State.SMC0S_Reset, playMode));

		this.PlayDefaultBGM();

		// EndGame runs on its own while the next auto spin may already start.
		this.StartCoroutine(this.BonusGame.EndGame());

		var result = this.PlayAutoSpin();
	}

	/// <summary>
	/// Sends the current per-line bet and line count; it is refused outside Reset or during auto
	/// spin.
	/// </summary>
	protected void SendBettingNtf()
	{
		if(!this.IsEnableChangeBet)
		{
			this.Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
			return;
		}

		this.Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineC0, TAGID._BettingNtf_Tag, this.BetMoneyPerLine, this.BetLineCount);
	}

	/// <summary>
	/// Raises the per-line bet to the next step from Logic. It clears results and auto spins, and
	/// zeroes the win ticker in Restore mode.
	/// </summary>
	protected void OnClickBetMoneyPlus()
	{
		if(!this.IsEnableChangeBet)
		{
			this.Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
			return;
		}

		this.Reset(); // Trigger::Additional Animation In GameMain.
		this.AutoSpinCount = 0;
		this.ResultWinTicker.ResetRewardSpriteText();
		this.ResultWinTicker.PlayTicker("RESULT.Win.Ticker", 0, PlayMode.Restore);
		this.BetMoneyPerLine = this.Logic.NextBetMoneyPerLine (this.BetMoneyPerLine);
		this.SendBettingNtf();
	}

	/// <summary>
	/// Lowers the per-line bet to the previous step from Logic, with the same resets as the plus
	/// button.
	/// </summary>
	protected void OnClickBetMoneyMinus()
	{
		if(!this.IsEnableChangeBet)
		{
			this.Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
			return;
		}

		this.Reset(); // Trigger::Additional Animation In GameMain.
		this.AutoSpinCount = 0;
		this.ResultWinTicker.ResetRewardSpriteText();
		this.ResultWinTicker.PlayTicker("RESULT.Win.Ticker", 0, PlayMode.Restore);
		this.BetMoneyPerLine = this.Logic.PrevBetMoneyPerLine (this.BetMoneyPerLine);
		this.SendBettingNtf();
	}

	/// <summary>
	/// Sets both the per-line bet and the line count to their maxima, shows the notice, and sends
	/// the new bet; OnClickSpin hides the notice later.
	/// </summary>
	protected void OnClickMaxBet()
	{
		if(!this.IsEnableChangeBet)
		{
			this.Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
			return;
		}

		this.Reset(); // Trigger::Additional Animation In GameMain.

		this.AutoSpinCount = 0;
		this.ResultWinTicker.ResetRewardSpriteText();
		this.ResultWinTicker.PlayTicker("RESULT.Win.Ticker", 0, PlayMode.Restore);
		this.BetMoneyPerLine = this.Logic.MaxBetMoneyPerLine;
		this.BetLineCount = this.Logic.MaxBetLineCount;

		this.ShowMaxbetNotice(true);

		this.SendBettingNtf();
	}

	/// <summary>
	/// The button's name is parsed as the count, so names must be integers or int.Parse throws.
	/// Example: "10" sets 10, spins at once when in Reset, and leaves 9.
	/// </summary>
	protected void OnSelectAutoSpin(GameObject button)
	{
		if(autoSpinPopup!=null){
			autoSpinPopup.SetActive(false);
		}
		this.AutoSpinCount = int.Parse(button.name);

		if(this.State == SlotMachineC0State.SMC0S_Reset)
		{
			if(this.OnClickSpin())
			{
				this.AutoSpinCount--;
			}
			else
			{
				this.AutoSpinCount = 0;
			}
		}
	}

	/// <summary>
	/// The same button opens the count popup when no auto spins remain and cancels them when some
	/// do.
	/// </summary>
	protected void OnShowAutoSpinPopup()
	{
		//show popup
		if(this.AutoSpinCount <= 0){
			if(autoSpinPopup!=null){
				autoSpinPopup.SetActive(true);
			}
		}

		else
		{
			this.AutoSpinCount = 0;
		}
	}

	/// <summary>
	/// In Reset, this checks money, starts the spin, and deducts the total bet from the local
	/// balance; OnDelayResultWin later overwrites it with the server's value.
	/// </summary>
	public bool OnClickSpin()
	{
		// State check
		if(this.State != SlotMachineC0State.SMC0S_Reset)
		{
			this.Warning(MethodBase.GetCurrentMethod().Name + " > Invalid state");
			return false;
		}
		if(this.IsFreeSpinState())
		{
			this.Warning(MethodBase.GetCurrentMethod().Name + " > Invalid FreeSpinState");
			return false;
		}
		// Money check
		if(this.NotEnoughMoney(this.TotalBetMoney))
		{
			SingletonNetwork<LocalModeLogSystem>.Instance.NotEnoughMoney(GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.GetRoomID(false)));
			return false;
		}

		// Play Spin
		if(!this.PlaySpin())
		{
			return false;
		}

		// Deducted only after PlaySpin succeeds, so a refused spin leaves the balance unchanged.
		Singleton<MyInfo>.Instance.Balance -= this.TotalBetMoney;

		this.ShowMaxbetNotice(false);
		this.SpinLog();

		SingletonNetwork<LocalModeLogSystem>.Instance.Spin(GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.GetRoomID(false)), this.Logic.BetMoneyIndex(BetMoneyPerLine), this.Logic.BetMoneyTable.Count);

		return true;
	}

	/// <summary>
	/// Disables the stop button before stopping the reels, so a second press is ignored.
	/// </summary>
	protected bool OnClickStop()
	{
		if(!this.IsEnableStop)
		{
			this.Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT stop the spin - Invalid state");
			return false;
		}
		this.stopButton.Enable = false;
		this.ReelPlayer.StopSpin();
		return true;
	}

	#region Controllers

#endregion
	protected void ShowMaxbetNotice(bool show)
	{
		if(show){
			GameMaxbetNotice.Show(this.maxbetNoticePosition, this.maxbetNoticeContainer);
		}else {
			GameMaxbetNotice.Hide();
		}
	}

	public override void ShowPayTable() {

		if(this.PayTablePopup != null) { this.PayTablePopup.Open(); }
	}

	protected void OnClickTest()
	{
	}

	/// <summary>
	/// SlotButton version of the helper, skipping unassigned buttons.
	/// </summary>
	protected void SetButtonEnable(SlotButton button, bool enable)
	{
		if(button != null) { button.Enable = enable; }
	}

	#endregion // GameMain

	#region Debug?

	/// <summary>
	/// Shows the message for 3 seconds, then clears it; without a label it does nothing.
	/// </summary>
	protected IEnumerator ShowDebugMsg(string message)
	{
		if(debugMsg != null)
		{
			debugMsg.text = message;
			yield return new WaitForSeconds(3.0f);
			debugMsg.text = string.Empty;
		}
	}

#endregion // Debug?

	#region RCV MESSAGE

	/// <summary>
	/// Handles only the reset answer, reconnect info and spin answer of this game's group; other
	/// tags in the group are just logged, and other groups go to the base.
	/// </summary>
	public override void OnRcvMsg(GameAdlGroupID groupID, uint tagID, MemoryStream stream)
	{
		if(groupID == GameAdlGroupID.GAGID_SlotMachineC0)
		{
			this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > SlotMachineC0ADL.TAGID." + ((TAGID)tagID).ToString());

			switch(tagID)
			{
				case (uint)TAGID._ResetAns_Tag:	this.OnRcvResetAns(stream); break;
				case (uint)TAGID._ReconnectGameInfo_Tag:	this.OnRcvReconnectGameInfo(stream); break;
				case (uint)TAGID._SpinAns_Tag:		this.OnRcvSpinAns(stream); break;
			}
		}
		else
		{
			base.OnRcvMsg(groupID, tagID, stream);
		}
	}
	/// <summary>
	/// A reset answer applies the snapshot, then plays the reel intro and default music.
	/// </summary>
	protected void OnRcvResetAns(MemoryStream stream)
	{
		this.OnRcvSnapShot(stream);

		StartCoroutine(ShowIntro());
	}

	protected IEnumerator ShowIntro()
	{
		yield return StartCoroutine(this.ReelPlayer.ShowIntro());

		this.PlayDefaultBGM();
	}

	/// <summary>
	/// After the snapshot, OnResult in Restore mode redraws the result for the restored state
	/// without animations.
	/// </summary>
	protected void OnRcvReconnectGameInfo(MemoryStream stream)
	{
		this.OnRcvSnapShot(stream);

		this.OnResult(PlayMode.Restore);
	}

	/// <summary>
	/// On an error code it only logs, and nothing is applied. Otherwise it copies state, balance,
	/// bets and all tables into this component and Logic, then resets and restarts the display.
	/// </summary>
	protected void OnRcvSnapShot(MemoryStream stream)
	{
		var msg = new SlotMachineC0_SnapShot();
		var msgAck = GameNetwork.Load(msg, stream);

		if(msg.ErrorCode != 0)
		{
			this.Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + msg.ErrorCode);
			return;
		}

		this.State            = (SlotMachineC0State)msg. State                ;
		Singleton<MyInfo>.Instance.Balance  = msg.Money                 ;
		this.BetMoneyPerLine  = msg.BetMoneyPerLine                ;
		this.BetLineCount     = msg.BetLineCount                   ;
		this.Logic.MaxBetLineCount      = msg.MaxBetLineCount              ;

		this.Logic.BetMoneyTable        = msg.BetMoneyTable                ;
		this.Logic.WinLevelTable        = msg.WinLevelTable                ;
		this.Logic.reelTables           = msg.ReelTables         ;
		this.Logic.freeReelTables    = msg.FreeReelTables;
		this.Logic.CollectionSymbols = msg.CollectionSymbols;

		this.Logic.SpinResult           = msg.SpinResult                   ;

		this.Logic.DisplayPayTable       = msg.DisplayPayTable              ;
		this.Logic.CollectionSymbolPayout       = msg.CollectionSymbolPayout              ;

		this.Reset();
		this.Startup();
	}


	/// <summary>
	/// On an error, auto spin stops and a reset is requested, so the machine reloads from the
	/// server instead of staying in Wait.
	/// </summary>
	protected void OnRcvSpinAns(MemoryStream stream)
	{
		var msg = new SlotMachineC0_SpinAns();
		var msgAck = GameNetwork.Load(msg, stream);

		if(msg.ErrorCode != 0)
		{
			this.Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + msg.ErrorCode);
			this.AutoSpinCount = 0;
			this.Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineC0, TAGID._ResetReq_Tag);
			return;
		}

		// Compares against the local balance, which OnClickSpin has already lowered by the bet; a
		// mismatch only logs a warning.
		if(msg.SpinResult.MoneyBeforeSpin != Singleton<MyInfo>.Instance.Balance)
		{
			this.Warning(MethodBase.GetCurrentMethod().Name + " > ABUSING PLAYER DETECTED");
		}

		this.State            = (SlotMachineC0State)msg.State                  ;
		this.Logic.SpinResult = msg.SpinResult            ;

		// The balance is not changed here. Example: before 7500 and after 9000 store 9000 with a
		// change of 1500, applied after the win display.
		this.DelayResultWin = new ResultWinForDelay
		{
			playerMoney = msg.SpinResult.MoneyAfterSpin,
			changeMoney = msg.SpinResult.MoneyAfterSpin - msg.SpinResult.MoneyBeforeSpin
		};

		// The reel player is told that the result arrived, after State and SpinResult are set so
		// it can use them.
		this.ReelPlayer.OnPlaySpin();
	}

	#endregion

}

}
