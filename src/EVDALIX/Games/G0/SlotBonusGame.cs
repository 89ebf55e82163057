/*
 * Runs a pick-style bonus round on a slot machine. It keeps the accumulated loot, multiplier and
 * strikes, copies them onto the dashboard labels, and hands item-level work to whichever
 * SlotBonusGameGroup is active. A pick can come from OnPick, from the space key in Update, or from
 * the idle timer through OnTimeout, and each one ends in the subclass's Picking. OnResult then
 * applies the server's totals, turns input off, waits for the active group's result coroutine and
 * plays the dashboard animation for the item type. It then either reveals the group or hands
 * control back to the Machine. The Interactive setter ties input to the countdown: turning it on
 * restarts the timer and turning it off stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineG0;
using EVDALIX.DataPool;

namespace EVDALIX.Games.G0
{
    [AddComponentMenu("EVDALIX/SLOTS/G0/G000/BonusGame")]
    public abstract class SlotBonusGame : UIBaseWidget
    {
        /// <summary>
        /// Seconds of idle time before the timer widget appears. Reset and OnPick copy it into
        /// CurrentTimeout, and the automatic pick only fires after the widget's own ShowingFx has
        /// also finished.
        /// </summary>
        [SerializeField]
        protected float
            timeout = 10.0f;

        /// <summary>
        /// Groups that SetActiveGroup selects by index. Reset loops over this list without a null
        /// check, so it has to be assigned.
        /// </summary>
        [SerializeField]
        protected List <SlotBonusGameGroup>
            groups;

        /// <summary>
        /// Every entry in winnings, multiplier, strikes and strikeLimit shows the same value; the
        /// update methods write to all of them in a loop.
        /// </summary>
        [SerializeField]
		protected UIMoneySpriteText[]
			winnings;

        [SerializeField]
        protected UILabel[]
			multiplier;

		[SerializeField]
		protected UILabel[]
			strikes;

        [SerializeField]
        protected UILabel[]
			strikeLimit;

        [SerializeField]
        protected UILabel
			winningsFx;

        [SerializeField]
        protected UILabel
			multiplierFx;

		[SerializeField]
		protected Animation
			dashboardFx;	// dashboardFx should be only one

        [SerializeField]
        protected Animation
			showingFx;		// showingFx should be only on one

        [SerializeField]
        protected Animation
			characterFx;	// characterFx should be only one		

        [SerializeField]
        protected SlotUI timer;

        protected bool interactive;
        
        /// <summary>
        /// The setter first forwards the flag to the active group and then the timer follows it.
        /// Setting true restarts the countdown even when the flag was already true, because
        /// ResetTimer stops any running countdown first.
        /// </summary>
        public virtual bool Interactive
        {
            get
            {
                return interactive;
            }
            set
            {
                interactive = value;
                
                if (ActiveGroup != null)
                {
                    ActiveGroup.SetInteractive(value);
                }

                if (interactive)
                {
                    ResetTimer();
                }
                else
                {
                    StopTimer();
                }
            }
        }

        /// <summary>
        /// Handle of the running ShowTimer coroutine; it is null whenever no countdown is pending.
        /// </summary>
        protected Coroutine timerCoroutine;
        
        #region Properties
        protected SlotLogic Logic
        {
            get { return UIBaseLayout<SlotLogic>.Instance; }
        }

        protected SlotMachine Machine
        {
            get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
        }

        protected SlotGRC Server
        {
            get { return UIBaseLayout<SlotGRC>.Instance; }
        }

        protected SlotSound Sound
        {
            get { return UIBaseLayout<SlotSound>.Instance; }
        }

        /// <summary>
        /// Delay that the next ResetTimer passes to ShowTimer. Reset and OnPick set it to timeout,
        /// and OnTimeout sets it to 1, so after an automatic pick the next countdown is one second.
        /// </summary>
        protected float CurrentTimeout
        {
            get;
            set;
        }

        [DefaultValue(null)]
        public SlotBonusGameGroup ActiveGroup
        {
            get;
            set;
        }

        [DefaultValue(false)]
        public bool Jackpot
        {
            get;
            set;
        }

        [DefaultValue(0)]
        public long AccumulatedLoot
        {
            get;
            set;
        }

        [DefaultValue(0)]
        public int AccumulatedMultiplier
        {
            get;
            set;
        }

        [DefaultValue(0)]
        public int AccumulatedStrikes
        {
            get;
            set;
        }


        /// <summary>
        /// For example, loot 500 with multiplier 3 gives a reward of 1500. After Reset the
        /// multiplier is 0, so the reward stays 0 until a multiplier is applied.
        /// </summary>
        public virtual long Reward
        {
            get { return AccumulatedLoot * AccumulatedMultiplier; }
        }

        #endregion

        /// <summary>
        /// Returns the round to its starting state and hides it. Counters become 0, labels show
        /// "0x" and "0", the strike limit comes from Logic.BonusStrikeoutCount, every group is
        /// reset and group 0 becomes active.
        /// </summary>
        public virtual void Reset()
        {
            AccumulatedLoot
                = 0;
            AccumulatedMultiplier
                = 0;
            AccumulatedStrikes
                = 0;
			CurrentTimeout
				= timeout;

            // reset winnings;
			if (winnings != null)
			{
				for (int i = 0; i < winnings.Length; i++)
				{
					winnings[i].Reset();
				}
			}
			
            // Reset multiplier;
            if (multiplier != null)
            {
                for (int i = 0; i < multiplier.Length; i++)
                {
                    multiplier[i]
						.text =
						"0x";
                }
            }
			
			// Reset strikes;
			if (strikes != null)
			{
				for (int i = 0; i < strikes.Length; i++)
				{
					strikes[i]
						.text =
                        "0";
				}
			}

            // strikeLimit..
            if (strikeLimit != null)
            {
                for (int i = 0; i < strikeLimit.Length; i++)
                {
                    strikeLimit[i]
                        .text =
                        Logic
                        .BonusStrikeoutCount
                        .ToString();
                }
            }

            if (timer != null)
            {
                timer
                    .Reset();
            }
            
            // Unlike the label arrays, groups is used here without a null check, so it must be set
            // before Reset runs.
            for (int i = 0;
				 i < groups
						.Count;
                 i++)
            {
                groups[i]
					.Reset();
             }

			bool setActiveGroup
				= SetActiveGroup(0);

            // StopTimer also hides the timer widget. SetActiveGroup does not touch Interactive, so
            // the countdown has to be stopped explicitly here.
            StopTimer();
            
            // disable this
            CommonTools
                .SetActive(this,
                           false);
        }

        /// <summary>
        /// With 3 groups, an index of 0 to 2 succeeds and 3 fails. On failure ActiveGroup keeps its
        /// previous value and false is returned.
        /// </summary>
        protected bool SetActiveGroup(int active)
        {
			if (groups != null
				&& active >= 0
				&& active < groups.Count)
			{
				ActiveGroup
					= groups[active];
				return true;
			}

			return false;
        }

		/// <summary>
		/// Show the bonusgame with default parameters
		/// </summary>
		/// <param name="show">Bool value for show method.</param>
        public virtual void Show(bool show)
        {
            // show this
            CommonTools
                .SetActive(this, show);

            if (ActiveGroup != null)
            {
                ActiveGroup
                    .Show(show);
            }

            // The reset animation plays only when showing; hiding just deactivates this widget and
            // the group.
            if (show)
            {
                if (showingFx != null)
                {
                    showingFx
                        .Play("BONUS.GAME.Reset");
                }
            }
        }

        /// <summary>
        /// Assigns the loot to every winnings display, then waits only while element 0 is still
        /// playing, so a caller that yields this waits for that one count-up.
        /// </summary>
        public virtual IEnumerator UpdateWinnings()
        {
			if (winnings != null
				&& winnings.Length > 0)
			{
				for (int i = 0; i < winnings.Length; i++)
				{
                    winnings[i]
                        .Money
                        =
                        AccumulatedLoot;
				}

                while (winnings[0].IsPlaying)
				    yield return null;
			}
        }

        /// <summary>
        /// A multiplier of 3 displays as "3x". When there are labels this yields a single frame;
        /// otherwise it finishes at once.
        /// </summary>
        public virtual IEnumerator UpdateMultiplier()
        {
			if (multiplier != null
				&& multiplier.Length > 0)
			{
				for (int i = 0; i < multiplier.Length; i++)
				{
	                multiplier[i]
						.text
						=
						AccumulatedMultiplier
						+
						"x";
				}
	
				yield return null;
			}
        }

        public virtual IEnumerator UpdateStrikes()
        {
			if (strikes != null
				&& strikes.Length > 0)
			{
				for (int i = 0; i < strikes.Length; i++)
				{
	                strikes[i]
	                    .text
	                    =
	                    AccumulatedStrikes
	                    .ToString();
				}
	
				yield return null;
			}
        }
        
        /// <summary>
        /// Shows the amount of the item just picked in the pop-up label. Unlike UpdateWinnings,
        /// this does not touch the accumulated winnings displays.
        /// </summary>
        public virtual void UpdateWinningFx(long reward)
        {
			if (winningsFx != null)
			{
                winningsFx
	                .text
	                =
	                CommonTools
	                    .MoneyFormat(reward,
						             MoneyCurrency.None,
						             MoneyType.FullMoney,
						             true,
						             false,
						             false,
						             true);
			}
        }
        
        /// <summary>
        /// The item's reward is read as a multiplier here, so 2 displays as "2x".
        /// </summary>
        public virtual void UpdateMultiplierFx(long reward)
        {
            if (multiplierFx != null)
            {
                multiplierFx
                    .text
                    =
                    reward
                    +
                    "x";
            }
        }

        /// <summary>
        /// Restores the full timeout so that the countdown after a manual pick is full length, then
        /// passes the picked object's SlotBonusGameGroupItem component to Picking.
        /// </summary>
        protected void OnPick(GameObject pick)
        {
            CurrentTimeout = timeout;
            Picking(pick
                    .GetComponent<SlotBonusGameGroupItem>());
        }
        
        /// <summary>
        /// Implemented by subclasses. It is reached from OnPick (including the space key in Update)
        /// and from OnTimeout.
        /// </summary>
        protected abstract void Picking(SlotBonusGameGroupItem item);

        /// <summary>
        /// index selects the revealed item in resultItems. The acc values are the server's running
        /// totals and replace the local ones rather than being added to them.
        /// </summary>
        public virtual IEnumerator OnResult(int index,
                                            List<SlotMachineG0_BonusItem> resultItems,
                                            int stage,
                                            long accLoot,
                                            int accMultiplier,
                                            int accStrikes)
        {
			// Input goes off first, which also stops the countdown, so no second pick or automatic
			// pick can start while the result animates.
			Interactive
				= false;

            AccumulatedLoot
                =
                accLoot;
            AccumulatedMultiplier
                =
                accMultiplier;
            AccumulatedStrikes
                =
                accStrikes;

            
			SlotMachineG0_BonusItem bonusItem
                =
				resultItems[index];
			
            // check for jackpot
            Jackpot
                =
                bonusItem.Type 
                    ==
                SlotConstDefG3.BonusItemType.JACKPOT;

			// Read before any yield. It is true when the machine is in the BonusGameResult state,
			// and it later decides between revealing the group and handing back to the Machine.
			bool manual
				=
				Machine.State 
					== 
				SlotMachineG0State.SMG0S_BonusGameResult;
			
            // winnings and multiplier..
            switch (bonusItem.Type)
            {
                // LOOT and JACKPOT show the bet times the item's reward; for example, a total bet
                // of 50 and a reward of 10 display 500.
                case SlotConstDefG3.BonusItemType.LOOT:
                case SlotConstDefG3.BonusItemType.JACKPOT:
		            UpdateWinningFx(Machine
		                            .TotalBetMoney
		                            *
		                            bonusItem.Reward);
                    break;

                // MULTIPLIER shows the item's reward as "Nx". Any other type, such as STRIKEOUT,
                // updates neither pop-up label.
                case SlotConstDefG3.BonusItemType.MULTIPLIER:
                    UpdateMultiplierFx(bonusItem.Reward);
                    break;
            }
			
			// wait for a short while..
			yield
                return
                new WaitForEndOfFrame();

			// wait for item action(s)..
			yield
                return
				StartCoroutine(ActiveGroup
								.OnResult(index,
                                          stage,
                                          resultItems,
                                          accLoot,
                                          accMultiplier,
                                          accStrikes));

			// Input comes back only when manual is false. Through the setter this also restarts
			// the countdown, using CurrentTimeout.
			Interactive
				=
				!manual;
			
			// update quest..
		  	if (QuestInfo
		       	.Instance
		   		.IsExceptionUpdate())
		   	{
		   		// set exception falg...
		   		QuestInfo
		       		.Instance
		   			.SetExceptionUpdate(false);
		   	
		   		// This runs only when QuestInfo reports the exception flag. The flag is cleared
		   		// just before, so one raised flag leads to one mission update.
		   		QuestInfo
		       		.Instance
		   			.UpdateGameMission();
		   	}
			
			// Each type plays its dashboard clip and waits for the matching counter to finish
			// updating. The default branch covers LOOT and any other type with the loot clip and
			// the winnings update.
			switch (bonusItem.Type)
			{
			    case SlotConstDefG3.BonusItemType.MULTIPLIER:
					
					// play multiplier animation..
					if (dashboardFx != null)
					{
						dashboardFx
							.Play("BONUS.GAME.Dashboard.Multiplier");
					}
					
					// update multiplier number..
                    yield
                        return
                        StartCoroutine(UpdateMultiplier());
					break;
					
			    case SlotConstDefG3.BonusItemType.JACKPOT:
					
					// play jackpot animation if current..
					if (dashboardFx != null)
					{
						dashboardFx
							.Play("BONUS.GAME.Dashboard.Jackpot");
					}
					
					// update winnings number..
					yield
						return
                        StartCoroutine(UpdateWinnings());
					break;
					
			    case SlotConstDefG3.BonusItemType.STRIKEOUT:
					
					// play strike animation..
					if (dashboardFx != null)
					{
						dashboardFx
							.Play("BONUS.GAME.Dashboard.Strike");
					}
					
					// update strike number..
					yield
						return
                        StartCoroutine(UpdateStrikes());
					break;
					
			    default:
			        // Default update..
					
					// play default animation..
					if (dashboardFx != null)
					{
						dashboardFx
		                    .Play("BONUS.GAME.Dashboard.Loot");
					}
					
					// update winnings number..
					yield
						return
                        StartCoroutine(UpdateWinnings());
					break;
			}

			// active group revealing..
			if (manual)
			{
				// Only when the round is finishing does the group reveal its remaining items, told
				// whether this pick was the jackpot.
				yield
					return
						StartCoroutine(ActiveGroup
							.Reveal(Jackpot));
			}

			// The exit animation plays in both cases, and the coroutine waits until it stops
			// before going on.
			if (showingFx != null)
			{
				showingFx
					.Play("BONUS.GAME.Exit");

                while (showingFx.isPlaying)
				    yield return null;
			}
			
			// When the state was not BonusGameResult, the Machine gets OnResult with
			// PlayMode.Playing only after the exit animation ends.
			if (!manual)
			{
				Machine
					.OnResult(SlotMachine.PlayMode.Playing);
			}
        }

        /// <summary>
        /// Rebuilds a round that was in progress. It activates this widget, applies the saved
        /// totals, hides the spin UI and reels, runs UIBonusGame, plays the restore clips, selects
        /// the group and lets that group restore its items.
        /// </summary>
        public virtual void OnRestore(int group, int stage,
                                      List<SlotMachineG0_BonusItem> resultItems,
                                      long accLoot,
                                      int accMultiplier,
                                      int accStrikes)
        {
            CommonTools.SetActive(this, true);

            AccumulatedLoot
                =
                accLoot;
            AccumulatedMultiplier
                =
                accMultiplier;
            AccumulatedStrikes
                =
                accStrikes;

            if (Machine.UISpin != null)
            {
                Machine.UISpin.Show(false);
            }

            if (Machine.ReelPlayer != null)
            {
                Machine.ReelPlayer.Show(false);
            }
			
			// Prepare bonusgame!
			if (Machine.UIBonusGame != null)
			{
				Machine.UIBonusGame.Run();
			}
			
            // Play bonusgame character fx..
			if (characterFx != null)
			{
				characterFx.Play("BONUS.TRANSITION.Restore");
			}
            
            // show character loot
			if (showingFx != null)
			{
				showingFx.Play("BONUS.GAME.Restore");
			}
            
            bool setActiveGroup
                = SetActiveGroup(group);

			// Input is enabled only when the machine state is BonusGameStart. This is set before
			// the group check, so with an invalid index the previously active group, if any,
			// receives the flag.
			Interactive
				= Machine.State == SlotMachineG0State.SMG0S_BonusGameStart;

            if (!setActiveGroup)
            {
                // An invalid group index is logged, but restoration goes on with whatever
                // ActiveGroup already holds.
                Error(MethodBase.GetCurrentMethod().Name + " > bonusgame group does not exist");
            }

            if (ActiveGroup != null)
            {
                ActiveGroup
                    .OnRestore(stage,
                               resultItems,
                               accLoot,
                               accMultiplier,
                               accStrikes);
            }
			
            // These three are started without waiting, so the counters update side by side.
            StartCoroutine(UpdateWinnings());
			StartCoroutine(UpdateMultiplier());
			StartCoroutine(UpdateStrikes());

            Machine
                .PlayMachineFx(SlotMachineG0State.SMG0S_BonusGameStart);
        }
        
        /// <summary>
        /// The instructions clip plays, and the group initializes, only in Playing mode.
        /// Interactive is not changed here; TriggerBegin turns it on.
        /// </summary>
        public virtual void PlayGame(SlotMachine.PlayMode playmode)
        {
            CommonTools.SetActive(this, true);

            // Play bonusgame character fx..
			if (playmode == SlotMachine.PlayMode.Playing)
			{
				if (showingFx != null)
				{
					showingFx.Play("BONUS.GAME.Instructions");
				}
			}

			if (Machine.UIBonusGame != null)
			{
				Machine.UIBonusGame.Run();
			}
			
			StartCoroutine(UpdateWinnings());
			StartCoroutine(UpdateMultiplier());
			StartCoroutine(UpdateStrikes());

            if (ActiveGroup != null)
            {
                ActiveGroup
                    .PlayGame(playmode);
            }

			Machine
                .PlayBGM(SlotMachineG0State.SMG0S_BonusGameStart);
        }

        #region Timer
        /// <summary>
        /// Stops the countdown only when one is running, and hides the timer widget in either case.
        /// </summary>
        protected virtual void StopTimer()
        {
            if (timerCoroutine != null)
            {
                StopCoroutine(timerCoroutine);
                timerCoroutine = null;
            }

            if (timer != null)
            {
                timer
                    .Show(false);
            }
        }

        protected virtual void ResetTimer()
        {
            StopTimer();
            
            timerCoroutine
                = StartCoroutine(ShowTimer(CurrentTimeout));
        }

        /// <summary>
        /// With the default 10 seconds: wait 10 seconds, show the widget, wait for its ShowingFx to
        /// finish, then pick automatically. Without a timer the coroutine ends at once and no
        /// automatic pick happens.
        /// </summary>
        protected virtual IEnumerator ShowTimer(float showDelay)
        {
            if (timer == null)
            {
                yield
                    break;
            }

            yield
                return
                    new WaitForSeconds(showDelay);
			
            // show timer fx..
            timer
                .Show(true);

            while (timer.ShowingFx.isPlaying)
                yield return null;

            OnTimeout();
        }

        /// <summary>
        /// Picks a random unselected item on the player's behalf and shortens the next countdown to
        /// one second. It does nothing when there is no active group or no item is found.
        /// </summary>
        protected virtual void OnTimeout()
        {
            if (ActiveGroup == null)
            {
                return;
            }

            SlotBonusGameGroupItem randomItem
                =
                ActiveGroup
                    .GetRandomItem();
            if (randomItem == null)
            {
                return;
            }

            CurrentTimeout
                = 1;
            
            Picking(randomItem);
        }

        /// <summary>
        /// The space key picks a random item through OnPick, which restores the full timeout.
        /// Unlike the timer path, it does not check Interactive.
        /// </summary>
        protected virtual void Update()
        {
            if (Input.GetKeyUp(KeyCode.Space))
            {
                SlotBonusGameGroupItem randomItem
                    =
                    ActiveGroup
                        .GetRandomItem();

                if (randomItem != null)
                {
                    OnPick(randomItem
                           .gameObject);
                }
            }
        }
        #endregion

        #region   Sound delegate methods
        /// <summary>
        /// Plays the clip through the shared SoundSystem; the returned effect is not kept.
        /// </summary>
        public virtual void PlaySoundFX(AudioClip sound)
        {
            var effect
                =
                SoundSystem
                    .Instance
                    .PlaySoundEFX(sound);
        }

		/// <summary>
		/// Turns picking on, which also starts the idle countdown through the Interactive setter.
		/// </summary>
		public virtual void TriggerBegin()
        {
			Interactive
				=
                true;
        }

        /// <summary>
        /// Plays the named clip on characterFx when one is assigned.
        /// </summary>
        public virtual void TriggerCharacterAnimation(string clip)
		{
            if (characterFx != null)
            {
                characterFx
                    .Play(clip);
            }
        }
		
		public virtual void TriggerPlaySound(AudioClip sound)
        {
			PlaySoundFX(sound);
		}
        #endregion
    }
}
