/*
 * Runs the client side of a slot machine: it keeps a state value that gates the bet, spin, stop
 * and auto-spin buttons, sends betting, reset and spin requests to the game server, and turns the
 * answers into reel, win, free-spin and bonus-game presentations. A spin starts in PlaySpin, which
 * sets the Wait state and sends a spin request; OnRcvSpinAns stores the server's state and result
 * table and starts the reels, and OnResult picks the result coroutine for the state the server
 * sent. Those coroutines are started by name so that Reset can stop them when a new spin or bet
 * change begins. The local balance is debited when spin is clicked, but the server's post-spin
 * money is held in DelayResultWin and written only when the win presentation ends. Free spins
 * chain by calling PlaySpin at the end of each result, while normal spins continue only through
 * the auto-spin counter.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using EVDALIX.Tools;
using EVDALIX.UI;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.Room;
using EVDALIX.ELTATEC.SlotMachineG0;
using DataPool = EVDALIX.DataPool;

namespace EVDALIX.Games.G0
{
	[AddComponentMenu("EVDALIX/SLOTS/G0/G000/SlotMachine")]
	public class SlotMachine : GameMain
	{
		// FOR DIRECTION
		[SerializeField]
		protected Vector3 maxbetNoticePosition = Vector3.zero;

		/// <summary>
		/// Seconds after the last spin request before the stop button may appear in spinning
		/// states; SetActiveStopButton subtracts the time already passed since lastSpinTime.
		/// </summary>
		[SerializeField]
		protected float stopDelay = 0.4f;

		[SerializeField]
		protected int spinCount = 2;

		/// <summary>
		/// Reel speed for normal spins; CurrentSpinSpeed switches to freeSpinSpeed while the
		/// current state is FreeSpinStart or FreeSpin.
		/// </summary>
		[SerializeField]
		protected float spinSpeed = 1.1f;

		[SerializeField]
		protected float freeSpinSpeed = 1.4f;

		[SerializeField]
		protected float spinDelay = 0.2f;

		[SerializeField]
		protected float introDelay = -0.7f;

		[SerializeField]
		protected float introCardDelay = 0.03f;

		[SerializeField]
		protected SlotPayTable payTablePopup;

		[SerializeField]
		protected SlotReelPlayer reelPlayer;

		[SerializeField]
		protected SlotBonusGame bonusGame;

		[SerializeField]
		protected SlotUI uiSpin;

		[SerializeField]
		protected SlotUI uiFreeSpin;

		[SerializeField]
		protected SlotUI uiBonusGame;

		[SerializeField]
		protected SlotResultWin resultWin;

		[SerializeField]
		protected SlotResultWin resultWinTicker;

		[SerializeField]
		protected SlotResultWin resultFreespinWinTicker;

		[SerializeField]
		protected SlotResultScatter resultFreespinTicker;

		[SerializeField]
		protected SlotResultFreeSpin resultFreeSpin;

		[SerializeField]
		protected SlotResultScatter resultScatter;

		[SerializeField]
		protected SlotBonusGameTransition transitionBonusGame;

		[SerializeField]
		protected SlotLogoController logoController;

		[SerializeField]
		protected SlotDebug debugContainer;

		[SerializeField]
		protected Animation machineFx;

		[SerializeField]
		protected GameObject betMoneyPlusButton;

		[SerializeField]
		protected GameObject betMoneyMinusButton;

		[SerializeField]
		protected UILabel betMoneyLabel;

		[SerializeField]
		protected GameObject betLinePlusButton;

		[SerializeField]
		protected GameObject betLineMinusButton;

		[SerializeField]
		protected UILabel betLineLabel;

		/// <summary>
		/// Every non-null label in this array receives the same formatted total bet whenever bet
		/// money or line count changes.
		/// </summary>
		[SerializeField]
		protected UILabel[] totalBetMoneyLabels;

		[SerializeField]
		protected GameObject maxBetButton;

		[SerializeField]
		protected UILabel maxBetMoneyLabel;

		[SerializeField]
		protected GameObject autoSpinButton;

		[SerializeField]
		protected GameObject autoSpinPopup;

		[SerializeField]
		protected GameObject autoSpinCounter;

		[SerializeField]
		protected UILabel autoSpinCounterLabel;

		[SerializeField]
		protected GameObject autoSpinStart;

		[SerializeField]
		protected GameObject autoSpinStop;

		[SerializeField]
		protected GameObject spinButton;

		[SerializeField]
		protected GameObject stopButton;

		[SerializeField]
		protected Transform maxbetNoticeContainer;

		/// <summary>
		/// Time.time of the last spin request, so the stop button can be held back for stopDelay
		/// after a spin press.
		/// </summary>
		protected float lastSpinTime;
		/// <summary>
		/// Free-spin counters come from the server in spin and reconnect answers, and are zeroed
		/// after the free-spin result presentation.
		/// </summary>
		protected int freeSpinCount;
		protected int freeSpinMultiplier;
		/// <summary>
		/// Accumulated free-spin loot before the multiplier is applied; FreeSpinReward multiplies
		/// it.
		/// </summary>
		protected long freeSpinAccLoot;
		protected int betLineCount;
		protected int betMoneyPerLine;
		protected int autoSpinCount;
		/// <summary>
		/// Server money after the latest spin or bonus step, kept until the win presentation
		/// finishes so the shown balance doesn't move ahead of the animations.
		/// </summary>
		protected ResultWinForDelay delayResultWin;

		#region Sound Players
		/// <summary>
		/// Each BGM player is non-null only while its track is playing; the Play*BGM methods rely
		/// on that null check to avoid starting a track twice.
		/// </summary>
		protected AudioSource reelBGMPlayer;
		protected AudioSource freeSpinBGMPlayer;
		protected AudioSource bonusGameBGMPlayer;
		#endregion

		/// <summary>
		/// Sound, logic and server objects are shared instances looked up on every access rather
		/// than cached in fields.
		/// </summary>
		protected SlotSound Sound
		{
			get { return UIBaseLayout<SlotSound>.Instance; }
		}

		protected SlotLogic Logic
		{
			get { return UIBaseLayout<SlotLogic>.Instance; }
		}

		protected SlotGRC Server
		{
			get { return UIBaseLayout<SlotGRC>.Instance; }
		}

		public SlotReelPlayer ReelPlayer
		{
			get { return reelPlayer; }
		}

		public SlotBonusGame BonusGame
		{
			get { return bonusGame; }
		}

		public SlotResultScatter ResultScatter
		{
			get { return resultScatter; }
		}

		public SlotResultScatter ResultFreespinTicker
		{
			get { return resultFreespinTicker; }
		}

		public SlotBonusGameTransition TransitionBonusGame
		{
			get { return transitionBonusGame; }
		}

		public SlotResultWin ResultWin
		{
			get { return resultWin; }
		}

		public SlotResultFreeSpin ResultFreeSpinWin
		{
			get { return resultFreeSpin; }
		}

		public SlotResultWin ResultWinTicker
		{
			get { return resultWinTicker; }
		}

		public SlotResultWin ResultFreespinWinTicker
		{
			get { return resultFreespinWinTicker; }
		}

		public SlotUI UISpin
		{
			get { return uiSpin; }
		}

		public SlotUI UIFreeSpin
		{
			get { return uiFreeSpin; }
		}

		public SlotUI UIBonusGame
		{
			get { return uiBonusGame; }
		}

		public SlotPayTable PayTablePopup
		{
			get { return payTablePopup; }
		}

		public SlotLogoController LogoController
		{
			get { return logoController; }
		}

		public Animation MachineFx
		{
			get { return machineFx; }
		}

		public float SpinSpeed
		{
			get { return spinSpeed; }
			set { spinSpeed = value; }
		}

		public float FreeSpinSpeed
		{
			get { return freeSpinSpeed; }
			set { freeSpinSpeed = value; }
		}

		public float CurrentSpinSpeed
		{
			// Based on the current state, unlike the parameterless FreeSpinState, which checks the
			// previous state.
			get { return (FreeSpinState(State)) ? FreeSpinSpeed : SpinSpeed; }
		}

		public int SpinCount
		{
			get { return spinCount; }
			set { spinCount = value; }
		}

		public float SpinDelay
		{
			get { return spinDelay; }
			set { spinDelay = value; }
		}

		public float IntroDelay
		{
			get { return introDelay; }
			set { introDelay = value; }
		}

		public float IntroCardDelay
		{
			get { return introCardDelay; }
			set { introCardDelay = value; }
		}

		public int FreeSpinCount
		{
			get { return freeSpinCount; }
			set { freeSpinCount = value; }
		}

		public int FreeSpinMultiplier
		{
			get { return freeSpinMultiplier; }
			set { freeSpinMultiplier = value; }
		}

		public long FreeSpinAccLoot
		{
			get { return freeSpinAccLoot; }
			set { freeSpinAccLoot = value; }
		}

		public long FreeSpinReward
		{
			// Final free-spin payout: accumulated loot times multiplier, e.g. 1,500 × 3 = 4,500;
			// it is zero once the multiplier is cleared after the result.
			get { return FreeSpinAccLoot * FreeSpinMultiplier; }
		}

		public ResultWinForDelay DelayResultWin
		{
			get { return delayResultWin; }
			set { delayResultWin = value; }
		}

		public int AutoSpinCount
		{
			get { return autoSpinCount; }
			set
			{
				autoSpinCount = value;
				CommonTools.SetActive(autoSpinCounter, autoSpinCount > 0);
				CommonTools.SetActive(autoSpinPopup, false);

				// IsEnableSpin and IsEnableChangeBet are false while auto-spin has spins left, so
				// when the count drops to zero the buttons for the current state are re-evaluated
				// here; the State setter would not do it because the state itself did not change.
				if (autoSpinCount <= 0)
				{
					OnUpdateState(State);
				}

				if (autoSpinCounterLabel != null)
				{
					autoSpinCounterLabel.text = autoSpinCount.ToString();
				}

				// Start and stop graphics are mutually exclusive: stop shows only while a count
				// remains.
				if (autoSpinCount > 0)
				{
					CommonTools.SetActive(autoSpinStart, false);
					CommonTools.SetActive(autoSpinStop, true);
				}
				else
				{
					CommonTools.SetActive(autoSpinStart, true);
					CommonTools.SetActive(autoSpinStop, false);
				}
			}
		}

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

				// The total bet depends on both bet fields, so either setter refreshes the total
				// labels.
				UpdateTotalBetMoneyLabel();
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

				UpdateTotalBetMoneyLabel();
			}
		}

		public int TotalBetMoney
		{
			// Per-line bet times line count in int arithmetic, e.g. 100 per line on 20 lines gives
			// 2,000.
			get { return BetMoneyPerLine * BetLineCount; }
		}

		public bool IsEnableSpin
		{
			get
			{
				// Spinning is allowed only in Reset or Betting, and never while auto-spin still
				// has spins left.
				if (State != SlotMachineG0State.SMG0S_Reset)
				{
					if (State != SlotMachineG0State.SMG0S_Betting)
					{
						return false;
					}
				}

				if (AutoSpinCount > 0)
				{
					return false;
				}

				return true;
			}
		}

		public bool IsEnableStop
		{
			get
			{
				// Stop is possible in the spinning, free-spin and bonus-start states, and then
				// only while the reel player reports reels in motion.
				if (State != SlotMachineG0State.SMG0S_Spin)
				{
					if (State != SlotMachineG0State.SMG0S_FreeSpinStart)
					{
						if (State != SlotMachineG0State.SMG0S_FreeSpin)
						{
							if (State != SlotMachineG0State.SMG0S_FreeSpinResult)
							{
								if (State != SlotMachineG0State.SMG0S_BonusGameStart)
								{
									return false;
								}
							}
						}
					}
				}

				return ReelPlayer.IsPlayReels();
			}
		}

		public bool IsEnableChangeBet
		{
			get
			{
				// Same condition as IsEnableSpin; the bet buttons and every bet handler check this
				// one.
				if (State != SlotMachineG0State.SMG0S_Reset)
				{
					if (State != SlotMachineG0State.SMG0S_Betting)
					{
						return false;
					}
				}

				if (AutoSpinCount > 0)
				{
					return false;
				}

				return true;
			}
		}

		protected override void Awake()
		{
			base.Awake();

			if (Application.isPlaying)
			{
				SingletonNetwork<GraphicSystem>.Instance.SetupFrameRate(true);
				// Reset is the silent case in PlayBGM, so this stops any leftover reel, free-spin
				// or bonus music before play begins.
				PlayBGM(SlotMachineG0State.SMG0S_Reset);
				PlayMachineFx(SlotMachineG0State.SMG0S_Reset);
			}
		}

		protected override void Start()
		{
			base.Start();

			if (Application.isPlaying)
			{
				// With a local server there is no join flow, so a player carrying only the local
				// GSN is seated directly; passing isOnJoin false makes PlayerSitdown send the
				// reset request.
				if (Server.UseLocalServer)
				{
					PlayerInfo playerInfo = new PlayerInfo();
					playerInfo.GameUserInfo = new GameUserInfo();
					playerInfo.GameUserInfo.GSN = Singleton<DataPool.MyInfo>.Instance.GSN;

					this.PlayerSitdown(playerInfo, false);
				}

				SetupUI();
			}
		}

		protected void SetupUI()
		{
			// Loading stays shown until Startup runs after the server's reset or reconnect answer.
			this.ShowLoading(true);
			// Setting the count through the property also resets the auto-spin buttons and hides
			// the popup.
			this.AutoSpinCount = 0;
			this.PayTablePopup.Reset();
			this.UISpin.Reset();
			this.UIFreeSpin.Reset();
			this.UIBonusGame.Reset();
			this.Reset();

			CommonTools.SetActive(this.debugContainer, false);
		}

		protected override void OnDestroy()
		{
			if (Application.isPlaying)
			{
				// Stops all three BGM tracks when the machine is destroyed.
				PlayBGM(SlotMachineG0State.SMG0S_Reset);
			}

			base.OnDestroy();
		}

		public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited)
		{
			// The invited flag is always passed to the base as false.
			base.OnJoinRoom(emptySeat, isReconnect, false);

			// After a reconnect the machine waits in Wait until the server's reconnect info sets
			// the real state.
			if (isReconnect)
			{
				this.State = SlotMachineG0State.SMG0S_Wait;
			}
		}

		public override void PlayerSitdown(PlayerInfo playerInfo, bool isOnJoin)
		{
			base.PlayerSitdown(playerInfo, isOnJoin);

			// On the join path nothing more happens here; otherwise the machine goes to Wait and
			// requests a reset, whose answer in OnRcvResetAns loads tables, state and balance and
			// calls Startup.
			if (isOnJoin)
			{
			}
			else
			{
				this.State = SlotMachineG0State.SMG0S_Wait;
				this.Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineG0, (uint)TAGID.TAGID_ResetReq);
			}
		}

		public override bool IsEnablePlayerStandUp(long GSN)
		{
			if (!base.IsEnablePlayerStandUp(GSN))
			{
				return false;
			}

			// Standing up is refused during free spins and at bonus-game start, on top of the base
			// rules.
			if (FreeSpinState(this.State))
			{
				return false;
			}

			if (this.State == SlotMachineG0State.SMG0S_BonusGameStart)
			{
				return false;
			}

			return true;
		}

		public override void OnExitRoom(long GSN)
		{
			// Stops running result coroutines and reel effects before the base handles the exit.
			Reset();

			base.OnExitRoom(GSN);
		}

		public void PlayDefaultBGM()
		{
			PlayBGM(SlotMachineG0State.SMG0S_Spin);
		}

		protected override void Update()
		{
			// Space acts as spin or stop, but only when the matching on-screen button is visible
			// and enabled, so the keyboard can't do what the UI currently blocks.
			if (Input.GetKeyDown(KeyCode.Space))
			{
				if (IsEnableSpin)
				{
					if (CommonTools.GetActive(spinButton) && CommonTools.GetButtonEnable(spinButton))
					{
						bool isClicked = OnClickSpin();
					}
				}
				else if (IsEnableStop)
				{
					if (CommonTools.GetActive(stopButton) && CommonTools.GetButtonEnable(stopButton))
					{
						bool isClicked = OnClickStop();
					}
				}
			}
			else
			{
				// Right arrow or '+' raises and left arrow or '-' lowers the bet per line, with
				// the same visible-and-enabled checks as the on-screen buttons.
				if (Input.GetKeyDown(KeyCode.RightArrow) || CommonTools.UnityKeyDownBugfix("+"))
				{
					if (IsEnableChangeBet && CommonTools.GetActive(betMoneyPlusButton))
					{
						if (CommonTools.GetButtonEnable(betMoneyPlusButton))
						{
							OnClickBetMoneyPlus();
						}
					}
				}
				else if (Input.GetKeyDown(KeyCode.LeftArrow) || CommonTools.UnityKeyDownBugfix("-"))
				{
					if (IsEnableChangeBet)
					{
						if (CommonTools.GetActive(betMoneyMinusButton))
						{
							if (CommonTools.GetButtonEnable(betMoneyMinusButton))
							{
								OnClickBetMoneyMinus();
							}
						}
					}
				}
			}

			base.Update();
		}

		public override bool IsEnableLocalMode()
		{
			return localGameMode;
		}

		public IEnumerator NextState(SlotMachineG0State state, float time)
		{
			// After the delay the setter runs OnUpdateState only if the state actually changed.
			yield return new WaitForSeconds(time);

			this.State = state;
		}

		public IEnumerator WaitState(params SlotMachineG0State[] state)
		{
			while (true)
			{
				// Yields first, so it waits at least one frame even when the state already matches
				// one of the given states.
				yield return null;

				for (int i = 0; i < state.Length; i++)
				{
					if (this.State == state[i])
					{
						yield break;
					}
				}
			}
		}

		/// <summary>
		/// Previous state, read by FreeSpinState() to tell a free-spin retrigger from a first
		/// free-spin start.
		/// </summary>
		protected SlotMachineG0State statePrev = default(SlotMachineG0State);
		public SlotMachineG0State StatePrev
		{
			get { return statePrev; }
		}

		protected SlotMachineG0State state = default(SlotMachineG0State);
		public SlotMachineG0State State
		{
			get { return state; }
			set
			{
				bool changed = (state != value);

				// Wait is never recorded as the previous state, so statePrev keeps the state from
				// before a request. Example: Reset → Wait leaves statePrev Reset, and the server's
				// FreeSpinStart keeps it Reset; FreeSpin → Wait → FreeSpinStart leaves it
				// FreeSpin.
				if (state != SlotMachineG0State.SMG0S_Wait)
				{
					statePrev = state;
				}

				state = value;

				// Button refresh runs only on an actual change; assigning the same state again
				// updates statePrev but nothing else.
				if (changed)
				{
					OnUpdateState(value);
				}
			}
		}

		protected void OnUpdateState(SlotMachineG0State state)
		{
			// Each branch sets every bet, spin, auto-spin and stop button for the state; states
			// not listed leave the buttons as they were.
			switch (state)
			{
				// Undefined disables everything including auto-spin, and shows or hides stop
				// without the stopDelay hold.
				case SlotMachineG0State.SMG0S_Undefined:
					CommonTools.SetButtonEnable(betMoneyPlusButton, false);
					CommonTools.SetButtonEnable(betMoneyMinusButton, false);
					CommonTools.SetButtonEnable(betLinePlusButton, false);
					CommonTools.SetButtonEnable(betLineMinusButton, false);
					CommonTools.SetButtonEnable(maxBetButton, false);
					CommonTools.SetButtonEnable(spinButton, false);
					CommonTools.SetButtonEnable(autoSpinButton, false);
					CommonTools.SetButtonEnable(stopButton, IsEnableStop);

					SetActiveStopButton(IsEnableStop, 0f);
					break;

				// While a request or presentation runs, the bet and spin buttons are off,
				// auto-spin stays enabled, and stop appears only once stopDelay has passed since
				// the last spin request.
				case SlotMachineG0State.SMG0S_Wait:
				case SlotMachineG0State.SMG0S_Spin:
				case SlotMachineG0State.SMG0S_FreeSpinStart:
				case SlotMachineG0State.SMG0S_FreeSpin:
				case SlotMachineG0State.SMG0S_FreeSpinResult:
				case SlotMachineG0State.SMG0S_BonusGameStart:
				case SlotMachineG0State.SMG0S_BonusGameResult:
					CommonTools.SetButtonEnable(betMoneyPlusButton, false);
					CommonTools.SetButtonEnable(betMoneyMinusButton, false);
					CommonTools.SetButtonEnable(betLinePlusButton, false);
					CommonTools.SetButtonEnable(betLineMinusButton, false);
					CommonTools.SetButtonEnable(maxBetButton, false);
					CommonTools.SetButtonEnable(spinButton, false);
					CommonTools.SetButtonEnable(autoSpinButton, true);
					CommonTools.SetButtonEnable(stopButton, IsEnableStop);

					SetActiveStopButton(IsEnableStop, stopDelay);
					break;

				// In Reset and Betting the bet buttons follow IsEnableChangeBet and spin follows
				// IsEnableSpin, so both stay off while auto-spin is counting.
				case SlotMachineG0State.SMG0S_Reset:
				case SlotMachineG0State.SMG0S_Betting:
					CommonTools.SetButtonEnable(betMoneyPlusButton, IsEnableChangeBet);
					CommonTools.SetButtonEnable(betMoneyMinusButton, IsEnableChangeBet);
					CommonTools.SetButtonEnable(betLinePlusButton, IsEnableChangeBet);
					CommonTools.SetButtonEnable(betLineMinusButton, IsEnableChangeBet);
					CommonTools.SetButtonEnable(maxBetButton, IsEnableChangeBet);
					CommonTools.SetButtonEnable(spinButton, IsEnableSpin);
					CommonTools.SetButtonEnable(autoSpinButton, true);
					CommonTools.SetButtonEnable(stopButton, IsEnableStop);

					SetActiveStopButton(IsEnableStop, 0f);
					break;
			}
		}

		// Avoid chatter button
		void SetActiveStopButton(bool enableStop, float delay)
		{
			// The remaining wait is the requested delay minus the time since the last spin
			// request. Example: stopDelay 0.4 and a state change 0.1 s after the spin request
			// gives 0.3 s; a zero delay gives a negative value and the button changes at once.
			var now = Time.time;
			var diff = now - lastSpinTime;

			StartCoroutine(OnSetActiveStopButton(enableStop, delay - diff));
		}

		IEnumerator OnSetActiveStopButton(bool enableStop, float delay)
		{
			// Zero or negative delays skip the wait and apply the change in this frame.
			if (delay > 0)
			{
				yield return new WaitForSeconds(delay);
			}

			CommonTools.SetActive(stopButton, enableStop);
		}
		// Avoid chatter button

		public bool FreeSpinState()
		{
			// Checks the previous state, so it is true when a free-spin result follows a spin made
			// during free spins, which is how a retrigger is recognised.
			return FreeSpinState(StatePrev);
		}

		public bool FreeSpinState(SlotMachineG0State state)
		{
			// Only FreeSpinStart and FreeSpin count; FreeSpinResult does not.
			return state == SlotMachineG0State.SMG0S_FreeSpinStart || state == SlotMachineG0State.SMG0S_FreeSpin;
		}

		public void Reset()
		{
			TransitionBonusGame.Reset();
			ResultScatter.Reset();
			ResultWin.Reset();
			ResultFreeSpinWin.Reset();
			ReelPlayer.Reset();
			BonusGame.Reset();

			// These coroutines are started by name in OnResult, which is what lets StopCoroutine
			// with a string cancel them here, including the endless line cycling in OnResultSpin.
			base.StopCoroutine("OnResultWin");
			base.StopCoroutine("OnResultSpin");
			base.StopCoroutine("OnResultFreeSpinStart");
			base.StopCoroutine("OnResultFreeSpin");
			base.StopCoroutine("OnResultFreeSpinResult");
			base.StopCoroutine("OnResultBonusGameStart");
			base.StopCoroutine("OnResultBonusGameResult");
		}

		protected void Startup()
		{
			if (maxBetMoneyLabel != null)
			{
				maxBetMoneyLabel.text = CommonTools.MoneyFormat(Logic.MaxBetMoney);
			}

			// When no result table exists yet, random symbols are shown with the intro animation;
			// once a result table is loaded, as after a reconnect, that result is shown directly.
			if (Logic.ResultTable == null)
			{
				ReelPlayer.UpdateRandom();
				StartCoroutine(ReelPlayer.ShowIntro());
			}
			else
			{
				ReelPlayer.UpdateRandom();
				ReelPlayer.UpdateResult();
				ReelPlayer.Show(true);
			}

			UISpin.Show(true);

			// Starts the reel music and hides the loading screen opened in SetupUI.
			PlayBGM(SlotMachineG0State.SMG0S_Spin);
			PlayMachineFx(SlotMachineG0State.SMG0S_Reset);
			ShowLoading(false);
		}

		public void PlayReelBGM(bool play)
		{
			// Stopping clears the player reference so a later play call starts a new track;
			// playing while a player already exists does nothing.
			if (!play)
			{
				if (reelBGMPlayer != null)
				{
					SingletonNetwork<SoundSystem>.Instance.StopSoundBGM(reelBGMPlayer, true);
					reelBGMPlayer = null;
				}
			}

			if (play && reelBGMPlayer == null)
			{
				AudioClip clip = Sound.ReelPlayBGM.clip;
				reelBGMPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM(clip, 0f, true, true, true, Sound.ReelPlayBGM.volume);
			}
		}

		public void PlayFreeSpinBGM(bool play)
		{
			if (!play)
			{
				if (freeSpinBGMPlayer != null)
				{
					SingletonNetwork<SoundSystem>.Instance.StopSoundBGM(freeSpinBGMPlayer, true);
					freeSpinBGMPlayer = null;
				}
			}

			if (play)
			{
				if (freeSpinBGMPlayer == null)
				{
					AudioClip clip = Sound.FreeSpinPlayBGM.clip;
					freeSpinBGMPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM(clip, 0f, true, true, true, Sound.FreeSpinPlayBGM.volume);
				}
			}
		}

		public void PlayBonusGameBGM(bool play, bool alt)
		{
			// With alt set, any running bonus track is stopped first so the alternate clip
			// replaces it instead of being skipped by the null check below.
			if (alt)
			{
				PlayBonusGameBGM(false, false);
			}

			if (!play)
			{
				if (bonusGameBGMPlayer != null)
				{
					SingletonNetwork<SoundSystem>.Instance.StopSoundBGM(bonusGameBGMPlayer, true);
					bonusGameBGMPlayer = null;
				}
			}

			if (play && bonusGameBGMPlayer == null)
			{
				AudioClip clip = alt ? Sound.BonusGamePlayBGMAlt.clip : Sound.BonusGamePlayBGM.clip;
				bonusGameBGMPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM(clip, 0f, true, true, true, alt ? Sound.BonusGamePlayBGMAlt.volume : Sound.BonusGamePlayBGM.volume);
			}
		}

		public void PlayBGM(SlotMachineG0State state)
		{
			// Maps a state to one music track or to silence; states not listed leave the current
			// music unchanged.
			switch (state)
			{
				case SlotMachineG0State.SMG0S_Reset:
					PlayReelBGM(false);
					PlayFreeSpinBGM(false);
					PlayBonusGameBGM(false, false);
					break;

				case SlotMachineG0State.SMG0S_Spin:
					PlayReelBGM(true);
					PlayFreeSpinBGM(false);
					PlayBonusGameBGM(false, false);
					break;

				case SlotMachineG0State.SMG0S_FreeSpinStart:
				case SlotMachineG0State.SMG0S_FreeSpin:
					PlayReelBGM(false);
					PlayFreeSpinBGM(true);
					PlayBonusGameBGM(false, false);
					break;

				case SlotMachineG0State.SMG0S_BonusGameStart:
					PlayReelBGM(false);
					PlayFreeSpinBGM(false);
					PlayBonusGameBGM(true, false);
					break;
			}
		}

		public void PlayMachineFx(SlotMachineG0State state)
		{
			// The machine animation is optional; without it no effects play.
			if (MachineFx == null)
			{
				return;
			}

			switch (state)
			{
				case SlotMachineG0State.SMG0S_Reset:
				case SlotMachineG0State.SMG0S_Spin:
					MachineFx.Play("UI.MACHINE.Reset");
					break;

				case SlotMachineG0State.SMG0S_FreeSpinStart:
				case SlotMachineG0State.SMG0S_FreeSpin:
					bool isPlayingFx = MachineFx.Play("UI.MACHINE.FreeSpin.Open");
					break;

				case SlotMachineG0State.SMG0S_FreeSpinResult:
					MachineFx.Play("UI.MACHINE.FreeSpin.Close");
					break;

				case SlotMachineG0State.SMG0S_BonusGameStart:
					MachineFx.Play("UI.MACHINE.BonusGame.Open");
					break;

				case SlotMachineG0State.SMG0S_BonusGameResult:
					bool isPlaying2ndFx = MachineFx.Play("UI.MACHINE.BonusGame.Close");
					break;
			}
		}

		public bool PlaySpin()
		{
			// Spins are allowed from Reset or Betting for player spins, and from FreeSpinStart or
			// FreeSpin so free-spin results can chain the next spin.
			if (State != SlotMachineG0State.SMG0S_Reset)
			{
				if (State != SlotMachineG0State.SMG0S_Betting)
				{
					if (State != SlotMachineG0State.SMG0S_FreeSpinStart)
					{
						if (State != SlotMachineG0State.SMG0S_FreeSpin)
						{
							Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Invalid state : " + State);
							return false;
						}
					}
				}
			}

			// Refuses while reels still move, so a spin cannot be requested twice.
			if (ReelPlayer.IsPlayReels())
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT PlaySpin - Reels are already playing");
				return false;
			}

			// Reset stops the previous result coroutines and presentations before the reels start.
			Reset();
			ReelPlayer.PlaySpin();
			// Wait disables the bet and spin buttons until the spin answer sets the server's
			// state.
			State = SlotMachineG0State.SMG0S_Wait;
			Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineG0, (uint)TAGID.TAGID_SpinReq);
			lastSpinTime = Time.time; // Avoid chatter button
			return true;
		}

		public bool PlayAutoSpin()
		{
			if (AutoSpinCount <= 0)
			{
				return false;
			}

			// A spin that fails, for example for lack of money, ends the auto-spin run.
			if (!OnClickSpin())
			{
				AutoSpinCount = 0;
				return false;
			}

			// Decrementing through the property updates the counter label, and reaching zero also
			// restores the buttons via the setter.
			if (--AutoSpinCount == 0)
			{
				SingletonNetwork<Vibration>.Instance.Vibrate(900, 9);
			}

			return true;
		}

		protected void UpdateTotalBetMoneyLabel()
		{
			// A missing array and null entries are skipped.
			if (totalBetMoneyLabels != null)
			{
				if (totalBetMoneyLabels.Length > 0)
				{
					string totalBetMoneyText = CommonTools.MoneyFormat(TotalBetMoney);

					for (int i = 0; i < totalBetMoneyLabels.Length; i++)
					{
						if (totalBetMoneyLabels[i] != null)
						{
							totalBetMoneyLabels[i].text = totalBetMoneyText;
						}
					}
				}
			}
		}

		public void OnResult(PlayMode playmode)
		{
			// Picks the result coroutine for the state the server sent; Wait, Reset, Betting and
			// Undefined start none.
			switch (State)
			{
				case SlotMachineG0State.SMG0S_Spin:
					StartCoroutine("OnResultSpin", playmode);
					break;

				case SlotMachineG0State.SMG0S_FreeSpinStart:
					StartCoroutine("OnResultFreeSpinStart", playmode);
					break;

				case SlotMachineG0State.SMG0S_FreeSpin:
					StartCoroutine("OnResultFreeSpin", playmode);
					break;

				case SlotMachineG0State.SMG0S_FreeSpinResult:
					StartCoroutine("OnResultFreeSpinResult", playmode);
					break;

				case SlotMachineG0State.SMG0S_BonusGameStart:
					StartCoroutine("OnResultBonusGameStart", playmode);
					break;

				case SlotMachineG0State.SMG0S_BonusGameResult:
					StartCoroutine("OnResultBonusGameResult", playmode);
					break;
			}

			// Missions are updated on every dispatch, including states that start no coroutine.
			Singleton<DataPool.QuestInfo>.Instance.UpdateGameMission();
		}

		protected void OnDelayResultWin()
		{
			if (DelayResultWin != null)
			{
				// Writes the server's post-spin money, replacing the local debit made in
				// OnClickSpin, then clears it so a second call changes only the external balance
				// check.
				Singleton<DataPool.MyInfo>.Instance.Balance = DelayResultWin.playerMoney;
				DelayResultWin = null;
			}
			SingletonNetwork<GameModule>.Instance.CheckExtBalance();
		}

		protected IEnumerator OnResultWin(float delay, long reward, PlayMode playmode)
		{
			// Win tiers are checked from highest to lowest against the total bet, so a reward that
			// qualifies for several tiers gets only the highest.
			if (Logic.IsMegaWin(TotalBetMoney, reward))
			{
				// Tiered wins start the ticker at zero, wait the line delay, play the tier popup,
				// and only then show the reward, return to Reset and apply the balance.
				ResultWinTicker.PlayTicker("RESULT.Win.Mega.Ticker", 0);

				yield return new WaitForSeconds(delay);

				yield return StartCoroutine(ResultWin.PlayResult(reward, SlotLogic.WinTableIndex.MegaWin));

				ResultWinTicker.PlayTicker("RESULT.Win.Mega.Ticker", reward);
				State = SlotMachineG0State.SMG0S_Reset;
				OnDelayResultWin();
			}
			else if (Logic.IsSuperWin(TotalBetMoney, reward))
			{
				ResultWinTicker.PlayTicker("RESULT.Win.Super.Ticker", 0);

				yield return new WaitForSeconds(delay);

				yield return StartCoroutine(ResultWin.PlayResult(reward, SlotLogic.WinTableIndex.SuperWin));

				ResultWinTicker.PlayTicker("RESULT.Win.Super.Ticker", reward);
				State = SlotMachineG0State.SMG0S_Reset;
				OnDelayResultWin();
			}
			else if (Logic.IsBigWin(TotalBetMoney, reward))
			{
				ResultWinTicker.PlayTicker("RESULT.Win.Big.Ticker", 0);

				yield return new WaitForSeconds(delay);

				yield return StartCoroutine(ResultWin.PlayResult(reward, SlotLogic.WinTableIndex.BigWin));

				ResultWinTicker.PlayTicker("RESULT.Win.Big.Ticker", reward);
				State = SlotMachineG0State.SMG0S_Reset;
				OnDelayResultWin();
			}
			else
			{
				// Ordinary wins, including zero, apply the balance and re-enable betting at once,
				// then wait the line delay while lines still animate.
				OnDelayResultWin();
				State = SlotMachineG0State.SMG0S_Reset;
				ResultWinTicker.PlayTicker("RESULT.Win.Ticker", reward);

				yield return new WaitForSeconds(delay);
			}

			Singleton<DataPool.QuestInfo>.Instance.UpdateGameMission();
		}

		protected IEnumerator OnResultSpin(PlayMode playmode)
		{
			if (Logic.IsMadeLine())
			{
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.LineMadeSound.clip, 0f, false, false, false, 1f);
			}

			float linewait = 0f;
			int linecount = Logic.LineMadeCount();

			SlotCard[,] cards = ReelPlayer.FindVisibleCards();

			// During auto-spin a plain line win shows only the best line and linewait stays 0, so
			// the win handling and the next auto-spin follow without delay; otherwise the full
			// pay-line wait applies.
			if (AutoSpinCount > 0 && linecount >= 1 && !Logic.IsMadeBonus() && !Logic.IsMadeScatter())
			{
				ReelPlayer.ActivatePayLine(cards); // required

				yield return StartCoroutine(ShowCardAnimationAfterLineMade(cards));
			}
			else
			{
				linewait = ReelPlayer.ActivatePayLine(cards);
			}

			// OnResultWin returns the state to Reset, which PlaySpin needs before PlayAutoSpin can
			// start another spin.
			yield return StartCoroutine(OnResultWin(linewait, Logic.RewardLine(BetMoneyPerLine), playmode));

			// If auto-spin started another spin, the line cycling below is skipped.
			if (PlayAutoSpin())
			{
				Log(MethodBase.GetCurrentMethod().Name + " > Line animation is skipped by AutoSpin");
				yield break;
			}

			bool resultEnd = false;

			// Cycles through the winning lines until the coroutine is stopped by Reset, which the
			// next spin or a bet change calls; linecount never changes inside the loop.
			while (linecount > 0)
			{
				for (int i = 0; i < Logic.ResultRank.Count; i++)
				{
					var rank = Logic.ResultRank[i];
					if (rank.rank == SlotLogic.Rank.Line)
					{
						// Per-card sounds play only on the first pass; later passes use the
						// generic line sound.
						if (resultEnd)
						{
							SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.LineMadeSound.clip, 0f, false, false, false, 1f);
						}
						else
						{
							// CardSounds is indexed by the card value; a wild line with no card
							// clip falls back to the wild entry, and if that is also missing the
							// generic line sound plays.
							AudioClip clip = Sound.CardSounds[rank.card].clip;
							if (clip == null && rank.wild)
							{
								clip = Sound.CardSounds[10].clip; // WILD
							}

							if (clip == null)
							{
								SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.LineMadeSound.clip, 0f, false, false, false, 1f);
							}
							else
							{
								SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(clip);
							}
						}
						
						// LineRule maps a line and reel to a row, so each winning card is
						// cards[row, reel], taken from the first count reels.
						for (int cardIndex = 0; cardIndex < rank.count; cardIndex++)
						{
							ReelPlayer.Lines[rank.line].SelectCard(cards[Logic.LineRule[rank.line, cardIndex], cardIndex]);
						}

						// The reel cards are hidden one frame after being selected into the line,
						// and the line then plays for the duration Show returns.
						yield return null;

						for (int cardIndex = 0; cardIndex < rank.count; cardIndex++)
						{
							cards[Logic.LineRule[rank.line, cardIndex], cardIndex].gameObject.SetActive(false);
						}

						linewait = ReelPlayer.Lines[rank.line].Show(false);
						// A single winning line gets an extra 0.5 s on each pass.
						yield return new WaitForSeconds(linewait + (linecount == 1 ? 0.5f : 0f)); // More little winline time

						// Animation and reel cards are reset first and the line cards and line
						// itself a frame later, so reel cards are back before the line copies go.
						ReelPlayer.Lines[rank.line].ResetAnimation();
						ReelPlayer.Lines[rank.line].ResetReelCards();

						yield return null;

						ReelPlayer.Lines[rank.line].ResetLineCards();
						ReelPlayer.Lines[rank.line].ResetLine();
					}
				}

				resultEnd = true;
			}
		}

		protected IEnumerator OnResultFreeSpinStart(PlayMode playmode)
		{
			SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);

			// Bg, bgm
			ShowFeverLogo(true);
			PlayBGM(SlotMachineG0State.SMG0S_FreeSpinStart);

			// scatter sound
			SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.ScatterMadeSound.clip, 0f, false, false, false, 1f);

			// Line reward that comes with the scatter.
			long loot = Logic.RewardLine(BetMoneyPerLine);

			// On a retrigger the loot only goes to the free-spin ticker and the balance is
			// untouched; on a first start it is credited to the balance in Playing mode, the
			// character opens and the multiplier display is reset.
			if (FreeSpinState())
			{
				ResultFreespinWinTicker.PlayTicker("RESULT.Win.Ticker", loot);
			}
			else
			{
				if (playmode == PlayMode.Playing)
				{
					Singleton<DataPool.MyInfo>.Instance.Balance += loot;
				}

				ResultWinTicker.PlayTicker("RESULT.Win.Ticker", loot);
				ReelPlayer.PlayCharacter("Open.FreeSpin");

				ResultFreespinTicker.UpdateMultiplier(0);
			}

			float wait = 0f;
			var cards = ReelPlayer.FindVisibleCards();
			ReelPlayer.ActivatePayLine(cards);

			// The wait comes from the last scatter card found, scanning reel by reel and row by
			// row, not from the longest animation.
			for (int i = 0; i < Logic.ReelCount; i++)
			{
				for (int j = 0; j < Logic.RowCount; j++)
				{
					if (cards[j, i].Kind == SlotSymbol.SLOT_SYMBOL_SCATTER)
					{
						wait = cards[j, i].MadeScatter();
					}
				}
			}

			yield return new WaitForSeconds(wait);

			UISpin.Show(false);
			UIFreeSpin.Show(true);

			// On a retrigger the spin count display drops by one for the spin just used before
			// rolling to the new count; on a first start it begins at 0 with the free-spin win
			// ticker zeroed.
			if (FreeSpinState())
			{
				ResultFreespinTicker.UpdateSpinCount(ResultFreespinTicker.LastSpinCount - 1);
			}
			else
			{
				ResultFreespinTicker.UpdateSpinCount(0);
				ResultFreespinWinTicker.PlayTicker("RESULT.Win.Ticker", 0);
				
				PlayMachineFx(SlotMachineG0State.SMG0S_FreeSpinStart);
			}

			// Scatter
			// Result rolling
			yield return StartCoroutine(ResultScatter.PlayResult(FreeSpinCount, FreeSpinMultiplier));

			// Set multiplier, spincount as result
			ResultFreespinTicker.UpdateMultiplier(FreeSpinMultiplier);
			// After the scatter roll the tickers are set to the server's final spin count and
			// multiplier.
			ResultFreespinTicker.UpdateSpinCount(FreeSpinCount);
			// The free-spin UI starts before the automatic next spin below; that spin calls
			// PlaySpin directly, so no bet is debited.
			UIFreeSpin.Run();

			if (Singleton<DataPool.QuestInfo>.Instance.IsExceptionUpdate())
			{
				Singleton<DataPool.QuestInfo>.Instance.SetExceptionUpdate(false);
				Singleton<DataPool.QuestInfo>.Instance.UpdateGameMission();
			}

			// AutoSpin
			bool isPlaySpin = PlaySpin();
		}

		protected IEnumerator OnResultFreeSpin(PlayMode playmode)
		{
			PlayBGM(SlotMachineG0State.SMG0S_FreeSpin);

			UISpin.Show(false);
			UIFreeSpin.Show(true);

			// On restore no start presentation ran, so the free-spin tickers and UI are rebuilt
			// from server values.
			if (playmode == PlayMode.Restore)
			{
				ResultFreespinTicker.UpdateMultiplier(FreeSpinMultiplier);
				ResultFreespinTicker.UpdateSpinCount(FreeSpinCount);
				UIFreeSpin.Run();
			}

			// line made sound
			if (Logic.IsMadeLine())
			{
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.LineMadeSound.clip, 0f, false, false, false, 1f);
			}

			ResultFreespinTicker.UpdateSpinCount(FreeSpinCount);
			// Each free spin's line reward shows only on the free-spin ticker; the balance is
			// settled at the free-spin result.
			ResultFreespinWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.RewardLine(BetMoneyPerLine));

			SlotCard[,] cards = ReelPlayer.FindVisibleCards();
			float pwait = ReelPlayer.ActivatePayLine(cards);

			// After the best line animates, the next free spin starts at once through PlaySpin.
			yield return StartCoroutine(ShowCardAnimationAfterLineMade(cards));

			// AutoSpin
			bool isPlaySpin = PlaySpin();
		}

		protected IEnumerator OnResultFreeSpinResult(PlayMode playmode)
		{
			if (Logic.IsMadeLine())
			{
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.LineMadeSound.clip, 0f, false, false, false, 1f);
			}

			ResultFreespinTicker.UpdateSpinCount(FreeSpinCount);
			ResultFreespinWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.RewardLine(BetMoneyPerLine));

			SlotCard[,] cards = ReelPlayer.FindVisibleCards();
			float pwait = ReelPlayer.ActivatePayLine(cards);

			// The last free spin's best line plays before the normal UI returns.
			yield return StartCoroutine(ShowCardAnimationAfterLineMade(cards));

			UISpin.Show(true);
			UIFreeSpin.Show(false);
			ShowFeverLogo(false);

			PlayMachineFx(SlotMachineG0State.SMG0S_FreeSpinResult);
			PlayBGM(SlotMachineG0State.SMG0S_Reset);

			if (ResultFreeSpinWin != null)
			{
				// The free-spin popup shows loot and multiplier before the ticker shows
				// FreeSpinReward; without the popup the win tiers in OnResultWin decide the
				// presentation.
				yield return StartCoroutine(ResultFreeSpinWin.PlayResult(FreeSpinAccLoot, FreeSpinMultiplier));

				ResultWinTicker.PlayTicker("RESULT.Win.Big.Ticker", FreeSpinReward);
				State = SlotMachineG0State.SMG0S_Reset;
				OnDelayResultWin();
			}
			else
			{
				yield return StartCoroutine(OnResultWin(0f, FreeSpinReward, playmode));
			}

			// Counts are cleared only after the reward was shown, since FreeSpinReward depends on
			// the multiplier.
			FreeSpinCount = 0;
			FreeSpinMultiplier = 0;
			ReelPlayer.PlayCharacter("Close.FreeSpin");
			PlayBGM(SlotMachineG0State.SMG0S_Spin);

			// The state is Reset by now, so a running auto-spin can continue.
			bool isPlaySpin = PlayAutoSpin();
		}

		protected IEnumerator OnResultBonusGameStart(PlayMode playmode)
		{
			SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);

			// Bg, bgm
			ShowFeverLogo(true);
			// Bonus start silences all music rather than playing a bonus track here.
			PlayBGM(SlotMachineG0State.SMG0S_Reset);
			ReelPlayer.PlayCharacter("Open.BonusGame");

			float wait = 0f;
			var cards = ReelPlayer.FindVisibleCards();
			ReelPlayer.ActivatePayLine(cards);

			for (int i = 0; i < Logic.ReelCount; i++)
			{
				for (int j = 0; j < Logic.RowCount; j++)
				{
					// As with scatters, the wait comes from the last bonus card found.
					if (cards[j, i].Kind == SlotSymbol.SLOT_SYMBOL_BONUS)
					{
						wait = cards[j, i].MadeBonus();
					}
				}
			}

			// On restore the bonus game resumes directly without the transition; in Playing mode
			// the line loot is credited, the bonus symbols animate and then the transition setup
			// runs.
			if (playmode == PlayMode.Restore)
			{
				BonusGame.PlayGame(playmode);
			}
			else if (playmode == PlayMode.Playing)
			{
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.BonusMadeSound.clip, 0f, false, false, false, 1f);
				long loot = Logic.RewardLine(BetMoneyPerLine);
				Singleton<DataPool.MyInfo>.Instance.Balance += loot;
				ResultWinTicker.PlayTicker("RESULT.Win.Ticker", loot);

				yield return new WaitForSeconds(wait);

				// The transition runs on its own; this coroutine ends without waiting for it.
				StartCoroutine(TransitionBonusGame.PlaySetup(playmode));
			}
		}

		protected IEnumerator OnResultBonusGameResult(PlayMode playmode)
		{
			PlayBGM(SlotMachineG0State.SMG0S_Reset);

			// With a transition, the summary shows loot, multiplier and jackpot before the reward
			// ticker, state reset and balance update; otherwise the win tiers decide.
			if (TransitionBonusGame != null)
			{
				yield return StartCoroutine(TransitionBonusGame.PlaySummary(BonusGame.AccumulatedLoot, BonusGame.AccumulatedMultiplier, BonusGame.Jackpot));

				ResultWinTicker.PlayTicker("RESULT.Win.Big.Ticker", BonusGame.Reward);
				State = SlotMachineG0State.SMG0S_Reset;
				OnDelayResultWin();
			}
			else
			{
				yield return StartCoroutine(OnResultWin(0f, BonusGame.Reward, playmode));
			}

			ShowFeverLogo(false);
			ReelPlayer.PlayCharacter("Close.BonusGame");
			PlayBGM(SlotMachineG0State.SMG0S_Spin);

			// The state is Reset here, so a running auto-spin can continue.
			bool isPlaySpin = PlayAutoSpin();
		}

		protected IEnumerator ShowCardAnimationAfterLineMade(SlotCard[,] resultCards)
		{
			float lineWait = 0f;
			int lineCount = Logic.LineMadeCount();
			// The best line is the ResultRank index with the highest reward for the current bet;
			// only a Line rank animates, once, without the cycling in OnResultSpin.
			int bestRankIndex = Logic.MostRewardLine(BetMoneyPerLine);

			if (lineCount >= 1)
			{
				var rank = Logic.ResultRank[bestRankIndex];
				if (rank.rank == SlotLogic.Rank.Line)
				{
					AudioClip clip = Sound.CardSounds[rank.card].clip;
					if (clip == null && rank.wild)
					{
						clip = Sound.CardSounds[10].clip; // WILD
					}

					AudioSource bestCardSound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(clip, 0f, false, false, false, 1f);

					for (int cardIndex = 0; cardIndex < rank.count; cardIndex++)
					{
						ReelPlayer.Lines[rank.line].SelectCard(resultCards[Logic.LineRule[rank.line, cardIndex], cardIndex]);
					}

					yield return null;

					for (int cardIndex = 0; cardIndex < rank.count; cardIndex++)
					{
						resultCards[Logic.LineRule[rank.line, cardIndex], cardIndex].gameObject.SetActive(false);
					}

					lineWait = ReelPlayer.Lines[rank.line].Show(false);

					yield return new WaitForSeconds(lineWait);

					ReelPlayer.Lines[rank.line].ResetAnimation();
					ReelPlayer.Lines[rank.line].ResetReelCards();

					yield return null;

					ReelPlayer.Lines[rank.line].ResetLineCards();
					ReelPlayer.Lines[rank.line].ResetLine();
				}
			}
		}

		public void ShowFeverLogo(bool show)
		{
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

		protected void ShowPayLine(bool show)
		{
			// Outside Betting, running presentations are cleared before the pay lines are shown.
			if (this.State != SlotMachineG0State.SMG0S_Betting)
			{
				Reset();
			}

			ReelPlayer.ShowPayLine(show);
		}

		protected void SendBettingNtf()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return;
			}

			// Betting allows further bet changes and spins like Reset; the server receives the
			// per-line bet and line count.
			State = SlotMachineG0State.SMG0S_Betting;
			Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineG0, (uint)TAGID.TAGID_Betting, BetMoneyPerLine, BetLineCount);
		}

		protected void OnClickBetMoneyPlus()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return; 
			}

			// Clears presentations, cancels auto-spin and zeroes the win ticker before stepping to
			// the next value from Logic's bet table.
			Reset();
			AutoSpinCount = 0;
			
			ResultWinTicker.ResetRewardSpriteText();
			ResultWinTicker.PlayTicker("RESULT.Win.Ticker", 0);

			BetMoneyPerLine = Logic.NextBetMoneyPerLine(BetMoneyPerLine);
			SendBettingNtf();
		}

		protected void OnClickBetMoneyMinus()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return; 
			}

			Reset();
			AutoSpinCount = 0;
			
			ResultWinTicker.ResetRewardSpriteText();
			ResultWinTicker.PlayTicker("RESULT.Win.Ticker", 0);

			BetMoneyPerLine = Logic.PrevBetMoneyPerLine(BetMoneyPerLine);
			SendBettingNtf();
		}

		protected void OnClickBetLinePlus()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return; 
			}

			// Line changes skip Reset here; ShowPayLine resets unless the state is already
			// Betting, then shows the pay lines.
			AutoSpinCount = 0;

			BetLineCount = Logic.NextBetLineCount(BetLineCount);
			ShowPayLine(true);
			SendBettingNtf();
		}

		protected void OnClickBetLineMinus()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return; 
			}

			AutoSpinCount = 0;

			BetLineCount = Logic.PrevBetLineCount(BetLineCount);
			ShowPayLine(true);
			SendBettingNtf();
		}

		protected void OnClickMaxBet()
		{
			if (!IsEnableChangeBet)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");
				return; 
			}

			Reset();
			AutoSpinCount = 0;
			
			ResultWinTicker.ResetRewardSpriteText();
			ResultWinTicker.PlayTicker("RESULT.Win.Ticker", 0);

			BetMoneyPerLine	= Logic.MaxBetMoneyPerLine;
			BetLineCount	= Logic.MaxBetLineCount;
			
			// The max-bet notice stays until the next successful spin hides it.
			ShowMaxbetNotice(true);
			SendBettingNtf();
		}

		protected void OnSelectAutoSpin(GameObject button)
		{
			CommonTools.SetActive(autoSpinPopup, false);
			// The count is parsed from the button's name, e.g. a button named 10 gives 10;
			// int.Parse throws on a non-numeric name.
			AutoSpinCount = int.Parse(button.name);

			// The count is kept, but no spin starts unless the state is Reset or Betting.
			if (State == SlotMachineG0State.SMG0S_Reset)
			{
			}
			else if (State == SlotMachineG0State.SMG0S_Betting)
			{
			}
			else
			{
				return;
			}

			// The first spin uses one count, so 10 becomes 9; a failed spin cancels the run.
			if (OnClickSpin())
			{
				AutoSpinCount--;
			}
			else
			{
				AutoSpinCount = 0;
			}
		}

		protected void OnShowAutoSpinPopup()
		{
			// The same control opens the popup when idle and cancels a running auto-spin.
			if (AutoSpinCount <= 0)
			{
				CommonTools.SetActive(autoSpinPopup, true);
			}
			else
			{
				AutoSpinCount = 0;
			}
		}

		protected bool OnClickSpin()
		{
			// Funds are checked for the full total bet before anything changes; a shortfall is
			// only logged and the spin refused.
			if (NotEnoughMoney(TotalBetMoney))
			{
				SingletonNetwork<LocalModeLogSystem>.Instance.NotEnoughMoney(GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.GetRoomID(false)));
				return false;
			}

			if (!PlaySpin())
			{
				return false;
			}

			// The total bet is debited locally only after PlaySpin succeeded; the server's
			// MoneyAfterSpin replaces this once the win is shown.
			Singleton<DataPool.MyInfo>.Instance.Balance -= TotalBetMoney;
			ShowMaxbetNotice(false);

			SpinLog();

			SingletonNetwork<LocalModeLogSystem>.Instance.Spin(GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.GetRoomID(false)), Logic.BetMoneyIndex(BetMoneyPerLine), Logic.BetMoneyTable.Count);

			return true;
		}

		protected bool OnClickStop()
		{
			if (!IsEnableStop)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > CAN NOT stop the spin - Invalid state");
				return false;
			}

			// The stop button is disabled at once so repeated presses don't call StopSpin again.
			CommonTools.SetButtonEnable(stopButton, false);
			ReelPlayer.StopSpin();
			return true;
		}

		protected void ShowMaxbetNotice(bool show)
		{
			if (show)
			{
				GameMaxbetNotice.Show(maxbetNoticePosition, maxbetNoticeContainer);
			}
			else
			{
				GameMaxbetNotice.Hide();
			}
		}

		public override void ShowPayTable()
		{
			if (PayTablePopup != null)
			{
				PayTablePopup.Open(null, true);
			}
		}

		protected void UpdateDelayResultWin(long playerMoney, long changeMoney)
		{
			// changeMoney is after minus before, e.g. 10,000 before and 10,450 after gives 450.
			DelayResultWin = new ResultWinForDelay { playerMoney = playerMoney, changeMoney = changeMoney };
		}

		public override void OnRcvMsg(GameAdlGroupID groupID, uint tagID, MemoryStream stream)
		{
			// Only this machine's group is handled here; unknown tags are ignored and other groups
			// go to the base class.
			if (groupID == GameAdlGroupID.GAGID_SlotMachineG0)
			{
				Log(MethodBase.GetCurrentMethod().Name + " > SlotMachineG0ADL.TAGID." + ((TAGID)tagID).ToString());

				switch (tagID)
				{
					case ((uint)TAGID.TAGID_ReconnectGameInfo):
						OnRcvReconnectGameInfo(stream);
						break;

					case ((uint)TAGID.TAGID_ResetAns):
						OnRcvResetAns(stream);
						break;

					case ((uint)TAGID.TAGID_SpinAns):
						OnRcvSpinAns(stream);
						break;

					case ((uint)TAGID.TAGID_BonusGameAns):
						OnRcvBonusGameAns(stream);
						break;
				}
			}
			else
			{
				base.OnRcvMsg(groupID, tagID, stream);
			}
		}

		protected void OnRcvReconnectGameInfo(MemoryStream stream)
		{
			SlotMachineG0_ReconnectGameInfo rev = new SlotMachineG0_ReconnectGameInfo();
			bool success = GameNetwork.Load(rev, stream);

			// Reconnect restores state, balance, bets, free-spin counters and all tables from the
			// server; the result table is loaded before Startup so the stored reels show instead
			// of the intro.
			State = (SlotMachineG0State)rev.State;
			Singleton<DataPool.MyInfo>.Instance.Balance = rev.PlayerMoney;

			this.BetMoneyPerLine		= rev.BetMoneyPerLine;
			this.BetLineCount			= rev.BetLineCount;
			this.FreeSpinCount			= rev.FreeSpinCount;
			this.FreeSpinMultiplier		= rev.FreeSpinMultiplier;
			this.FreeSpinAccLoot		= rev.FreeSpinAccLoot;

			Logic.MaxBetLineCount		= rev.MaxBetLineCount;
			Logic.BetMoneyTable			= rev.BetMoneyTable;

			Logic.UpdateWinLevelTable(rev.WinLevelTable);
			Logic.UpdateReelTables(rev.ReelTables);
			Logic.UpdatePayTable(rev.PayTable);
			// Uses the BetLineCount assigned above, so that assignment must come first.
			Logic.UpdateResultTable(rev.ReelTableIndex, rev.ReelIndices, BetLineCount);

			Startup();

			// Bonus states also need the bonus board restored before OnResult replays the state.
			switch (State)
			{
				case SlotMachineG0State.SMG0S_BonusGameStart:
				case SlotMachineG0State.SMG0S_BonusGameResult:
					BonusGame.OnRestore(
						rev.BonusGameGroup,
						rev.BonusGameStage,
						rev.BonusGameItems,
						rev.BonusGameAccLoot,
						rev.BonusGameAccMultiplier,
						rev.BonusGameAccStrikes);

					break;
			}

			// Restore mode replays the current state's result coroutine without crediting line
			// loot a second time.
			OnResult(PlayMode.Restore);
		}

		protected void OnRcvResetAns(MemoryStream stream)
		{
			SlotMachineG0_ResetAns rev = new SlotMachineG0_ResetAns();
			bool success = GameNetwork.Load(rev, stream);

			// On error nothing changes and the machine stays in its current state, such as Wait.
			if (rev.ErrorCode != 0)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + rev.ErrorCode);
				return;
			}

			State = (SlotMachineG0State)rev.State;
			Singleton<DataPool.MyInfo>.Instance.Balance = rev.Money;

			this.BetMoneyPerLine	= rev.BetMoneyPerLine;
			this.BetLineCount		= rev.BetLineCount;
			Logic.BonusStrikeoutCount				= rev.StrikeoutCount;

			Logic.MaxBetLineCount	= rev.MaxBetLineCount;
			Logic.BetMoneyTable		= rev.BetMoneyTable;

			Logic.UpdateWinLevelTable(rev.WinLevelTable);
			Logic.UpdateReelTables(rev.ReelTables);
			Logic.UpdatePayTable(rev.PayTable);

			// Reset runs before Startup so old presentations are cleared before the reels are
			// redrawn.
			Reset();
			Startup();
		}

		protected void OnRcvSpinAns(MemoryStream stream)
		{
			SlotMachineG0_SpinAns rev = new SlotMachineG0_SpinAns();
			bool success = GameNetwork.Load(rev, stream);

			if (rev.ErrorCode != 0)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + rev.ErrorCode);
				// A failed spin cancels auto-spin and requests a reset, whose answer restores
				// state, balance and tables.
				AutoSpinCount = 0;
				this.Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineG0, (uint)TAGID.TAGID_ResetReq);
				return;
			}

			// The server's money before the spin is compared with the local balance, which
			// OnClickSpin already debited; a mismatch is only logged and processing continues.
			if (rev.MoneyBeforeSpin != Singleton<DataPool.MyInfo>.Instance.Balance)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > ABUSING PLAYER DETECTED");
			}

			// The server's state decides which result coroutine OnResult later starts.
			this.State = (SlotMachineG0State)rev.State;
			this.FreeSpinCount			= rev.FreeSpinCount;
			this.FreeSpinMultiplier		= rev.FreeSpinMultiplier;
			this.FreeSpinAccLoot		= rev.FreeSpinAccLoot;
			this.BonusGame.AccumulatedLoot			= rev.BonusGameAccLoot;
			this.BonusGame.AccumulatedMultiplier	= rev.BonusGameAccMultiplier;

			bool changedTable = Logic.UpdateResultTable(rev.ReelTableIndex, rev.ReelIndices, BetLineCount);

			// The new balance is held back until the result presentation calls OnDelayResultWin.
			UpdateDelayResultWin(rev.MoneyAfterSpin, rev.MoneyAfterSpin - rev.MoneyBeforeSpin);
			ReelPlayer.OnPlaySpin();
		}

		protected void OnRcvBonusGameAns(MemoryStream stream)
		{
			SlotMachineG0_BonusGameAns rev = new SlotMachineG0_BonusGameAns();
			bool success = GameNetwork.Load(rev, stream);

			if (rev.ErrorCode != 0)
			{
				Warning(MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + rev.ErrorCode);
				return;
			}

			State = (SlotMachineG0State)rev.State;
			// Here changeMoney is measured against the current local balance rather than a
			// before-value from the server.
			UpdateDelayResultWin(rev.PlayerMoney, rev.PlayerMoney - Singleton<DataPool.MyInfo>.Instance.Balance);
			// The bonus result runs as its own coroutine; this handler returns without waiting for
			// it.
			StartCoroutine(BonusGame.OnResult(rev.ItemIndex, rev.ResultItems, rev.BonusGameStage, rev.BonusGameAccLoot, rev.BonusGameAccMultiplier, rev.BonusGameAccStrikes));
		}

		/// <summary>
		/// Handlers compare against Playing and Restore; any other value skips those branches.
		/// </summary>
		public enum PlayMode
		{
			Nothing = 0,
			Playing,
			Restore,
		}

		/// <summary>
		/// Holds the server balance after a spin or bonus step and the change it implies; only
		/// playerMoney is applied to the balance.
		/// </summary>
		public class ResultWinForDelay
		{
			public long playerMoney;
			public long changeMoney;
		}
	}
}
