/*
 * Drives one slot game's spin flow on top of the shared SlotMachine base: base spins, the weather
 * bonus choice, and the weather-driven free spins. A base spin whose scatter wins hold three or
 * more of a kind opens the feature selector. The player's pick is sent to the server as a feature
 * request, and the reply replaces lastSpinResult and fills twFreeSpinProperties. Each free spin
 * then stops on server positions and runs one weather effect: rain replaces symbols with wilds,
 * snow locks wilds, wind slides wilds and sun does nothing. Every weather path ends in
 * FreeSpinWinOrNextRound, which shows the win or starts the next spin. M_iFreeSpinsPlayed is
 * raised when a free spin starts, so later handlers read summary index M_iFreeSpinsPlayed - 1.
 */
#pragma warning disable 108,162
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Genesis.Presentation.Reels.Events;
using EVDALIX.DataPool;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
using Genesis.M4.Web.Client;
using Genesis.Presentation.Reels;
using Genesis.Audio;
using Genesis.M4;
using Genesis.Presentation.Wincycle;
using Reel = Genesis.M4.BusinessLogic.Reel;

namespace EVDALIX.Games.I0.I007
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I007/SlotMachine")]
    public class TWSlotMachine : SlotMachine
    {
        #region Fields
        [SerializeField]
        private TWFeatureSelector FeatureSelector;

        [SerializeField]
        private TWBackgroundController BackgroundController;

        /// <summary>
        /// Filled only by SetFreeSpinBonusData, so the free-game members read it only after a
        /// feature reply has arrived.
        /// </summary>
        TWFreeSpinProperties twFreeSpinProperties;

        /// <summary>
        /// An Audio trigger that occurs when stopping reels
        /// </summary>
        [SerializeField]
        private string mc_sAnticipateAudioTrigger = "Music.Anticipate";
        #endregion

        /// <summary>
        /// Typed view of the base reel player; it is null when there is no player or when the
        /// player is of another type.
        /// </summary>
        private TWSlotMachineReelPlayer twReelPlayer
        {
            get
            {
                if ( reelPlayer == null )
                    return null;
                else
                    return reelPlayer as TWSlotMachineReelPlayer;
            }
        }

        /// <summary>
        /// Null unless both the player and its reel set exist and the reel set is a
        /// TWScrollingReelSet.
        /// </summary>
        private TWScrollingReelSet twReelSet
        {
            get
            {
                if ( twReelPlayer == null || twReelPlayer.Reels == null )
                { return null; }
                else
                    return twReelPlayer.Reels as TWScrollingReelSet;
            }
        }

        protected override void Start()
        {
            // The background controller is handed to the reel player before base.Start runs, and
            // the reel player passes it on to its win cycle controller.
            twReelPlayer.SetBackgroundController( BackgroundController );
            base.Start();
        }

        protected override string GameInitName
	    {
	        get
            {
                return "TW_M4_V1_RECORDER";
            }
	    }

        protected override void SetBonusGameAudio()
        {
            // The cast assumes the registered audio manager is a TWAudioManager, and
            // twFreeSpinProperties must already be set by a feature reply.
            TWAudioManager _AudioManager = AudioManager.Get() as TWAudioManager;
            _AudioManager.SetWeather( TWWeathers.GetWeather( twFreeSpinProperties.SelectedWeather ) );
            base.SetBonusGameAudio();
        }

        protected override void ApplyAnticipationBehaviours( List<int> lnAnticipation )
        {
            // Holds one flag per reel column; a flag is true when that reel's result holds a
            // SCATTER symbol.
            bool[] ScatterSoundLogic = new bool[reelPlayer.Reels.Columns];
            // Sorting puts the reels in ascending order, so the i-th anticipating reel gets
            // multiplier i + 1. For example, reels {4, 3} become {3, 4} with multipliers 1 and 2,
            // which gives reel 4 the later stop.
            lnAnticipation.Sort();
            byte i = 0;

            for ( i = 0; i < ScatterSoundLogic.Length; i++ )
                ScatterSoundLogic[i] = false;
            
            for( i = 0; i < lnAnticipation.Count; i++ )
            {
                ApplyBaseAnticipationHelper( ReelPlayer.Reels, lnAnticipation[i], i + 1 );
            }

            // Scatter flags are computed only when some reel anticipates, so otherwise every flag
            // stays false.
            if ( lnAnticipation.Count > 0 )
            {
                if ( M_bIsFreeSpin )
                {
                    // During free spins the current spin's summary sits at M_iFreeSpinsPlayed - 1,
                    // because DoFreeSpinLogic has already raised the count.
                    for( i = 0; i < freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels.Length; i++ )
                        ScatterSoundLogic[i] = CheckIsNeedScatterSound( freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels[i] );
                }
                else
                {
                    for( i = 0; i < lastSpinResult.SpinResult.Reels.Length; i++ )
                        ScatterSoundLogic[i] = CheckIsNeedScatterSound( lastSpinResult.SpinResult.Reels[i] );
                }
            }

            // The scatter flags go to the reel set before the base method adds its anticipation
            // behaviours.
            twReelPlayer.SetAnticipationReelData( ScatterSoundLogic );
            base.ApplyAnticipationBehaviours( lnAnticipation );
        }

        private bool CheckIsNeedScatterSound( Reel r )
        {
            for( byte i = 0; i < r.Symbols.Length; i++ )
            {
                // Compares against an exact, case-sensitive symbol name.
                if( r.Symbols[i].Symbol.Equals( "SCATTER" ) )
                    return true;
            }
            return false;
        }

        protected override void ApplyParticleAnticipationHelper( Genesis.Presentation.Reels.ScrollingReelSet reels, int nReelIndex, int nMultiplier, string sAnticipateSound )
        {
            // A missing reel set or an out-of-range reel index adds no behaviour.
            if ( null == reels || null == reels.Reels || reels.Reels.Count <= nReelIndex )
                return;
            
            Genesis.Presentation.Reels.Reel reel = reels.Reels[ nReelIndex ];
            // Each anticipating reel stops later by one anticipation period per multiplier step.
            // For example, with a stop delay of 1.0, multiplier 2 and 0.5 per reel, the stop falls
            // at 2.0, the effect starts at 1.6 and it plays for 0.8.
            float fStoptime = reels.StopDelays[ nReelIndex ] + ( nMultiplier * AnticipationTimePerReel );
            
            TWAnticipationBehaviour behaviour = reel.AddBehaviour< TWAnticipationBehaviour >();
            behaviour.AnticipationPrefab = AnticipationPrefab;
            behaviour.AnticipateSound = sAnticipateSound;
            behaviour.PlayTime = AnticipationTimePerReel + 0.3f;
            behaviour.StartTime = fStoptime - AnticipationTimePerReel + 0.1f;
            behaviour.NewScrollSpeed = AnticipationSpeed * reels.SpinSpeeds[ nReelIndex ];
            behaviour.NewStopDelay = fStoptime;
            behaviour.AnticipateSound = mc_sAnticipateAudioTrigger;
        }

        protected override void OnReelSpinFinished( object sender, ReelSetSpinCompleteEvent e )
        {
            // The handler detaches at once, so a later spin must subscribe again.
            reelPlayer.Reels.SpinComplete -= OnReelSpinFinished;
            long lWinnings = 0;

            M_State = EState.eWinPresentation;
            lWinnings = lastSpinResult.SpinResult.TotalWin;
            if ( lWinnings > 0 )
            {
                // On a win, the win cycle and the win coroutine start before the balance is
                // updated. Without a win, the balance is updated and autospin is tried.
                SetupValuesAndStartWinCycle( lWinnings );                
                MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
            }
            else
            {
                MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
                // The state returns to eBet only when no autospin started.
                if ( !PlayAutoSpin() )
                {
                    M_State = EState.eBet;
                    if( UISlotMachine != null )
                    {
                        UISlotMachine.SetPlayerCanSpin( false );
                    }
                }
            }
        }

        private void SetupValuesAndStartWinCycle( long win )
        {
            if ( UISlotMachine != null )
            {
                // A bonus-triggering base spin disables only the spin button, because the feature
                // selector is about to open.
                if ( !IsBaseSpinTriggeredBonus() )
                {
                    UISlotMachine.SetPlayerCanSpin( false );
                }
                else
                {
                    //There is not FreeSpin when lucky_trigger anticipating.
                    UISlotMachine.SetIsBtnSpinEnable( false );
                }
            }

            // OnCycleComplete removes this subscription, so exactly one handler runs per cycle.
            reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
            StartWinCycle( win, TotalBetMoney );
            Coroutine tmp = StartCoroutine( OnResultWin( 0, win, false ) );
        }

        protected override void StartLineWin()
        {
            // Only scatter wins with a positive prize are shown in the win cycle, taken from the
            // current free spin summary or from the base spin result.
            if ( M_bIsFreeSpin )
            {
                StandardSpinSummary x = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1];
                List<ScatterWin> sw = new List<ScatterWin>();
                for ( int i = 0; i < x.ScatterWins.Length; i++ )
                {
                    if ( x.ScatterWins[i].Prize > 0 )
                    {
                        sw.Add( x.ScatterWins[i] );
                    }
                }
                reelPlayer.WinCycle.SetWins( x.LineWins, sw.ToArray() );
            }
            else
            {
                List<ScatterWin> sw = new List<ScatterWin>();
                for ( int i = 0; i < lastSpinResult.SpinResult.ScatterWins.Length; i++ )
                {
                    if ( lastSpinResult.SpinResult.ScatterWins[i].Prize > 0 )
                    {
                        sw.Add( lastSpinResult.SpinResult.ScatterWins[i] );
                    }
                }
                reelPlayer.WinCycle.SetWins( lastSpinResult.SpinResult.ReelWins, sw.ToArray() );
            }
            reelPlayer.WinCycle.StartWincycle();
        }

        protected override void OnCycleComplete( object sender, EventArgs e )
        {
            // Both SetupValuesAndStartWinCycle and FreeSpinWinOrNextRound subscribe this handler,
            // so it unsubscribes first.
            reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;

            if ( M_bIsFreeSpin )
            {
                // While free spins remain, the next one starts. When PlayFreeSpin returns false
                // and the state is still eFreeSpin, nothing more is done here.
                if ( M_lFreeSpinCount > 0 )
                {
                    if ( !PlayFreeSpin( false ) )
                    {
                        if ( M_State == EState.eFreeSpin )
                        {
                            return;
                        }

                        M_State = EState.eBet;

                        if( UISlotMachine != null )
                        {
                            UISlotMachine.SetPlayerCanSpin( true );
                        }
                        
                        return;
                    }
                }
                else
                {
                    // With no free spins left, the bonus ends.
                    StopFreeSpins();
                }
            }
            else
            {
                //如果有LUCKY_TRIGGER且滿足機率才出現
                //在轉輪動畫結束後不可以再按下SPIN，因為靜待抽選
                //送抽選消息結束後才能再按下SPIN產生下一個輪轉
                if ( IsBaseSpinTriggeredBonus() )
                {
                    // A triggering base spin stops the win cycle and sets eFreeSpinIntro, which
                    // also blocks standing up, and then opens the selector.
                    StopWinCycle();
                    M_State = EState.eFreeSpinIntro;
                    if( UISlotMachine != null )
                    {
                        UISlotMachine.SetIsBtnSpinEnable( false );
                    }

                    StartBonusSelector();
                }
                else if ( !PlayAutoSpin() )
                {
                    M_State = EState.eBet;
                    if( UISlotMachine != null )
                    {
                        UISlotMachine.SetPlayerCanSpin( false );
                    }
                }
            }


        }

        /// <summary>
        /// A bonus counts as triggered when any base scatter win has more than two of a kind, so
        /// three scatters trigger it and two do not. Free spin results are never checked here.
        /// </summary>
        private bool IsBaseSpinTriggeredBonus()
        {
            bool IsTriggeredBonus = false;
            if ( lastSpinResult.SpinResult.ScatterWins != null )
            {
                if ( lastSpinResult.SpinResult.ScatterWins.Length > 0 )
                {
                    for( int i = 0; i < lastSpinResult.SpinResult.ScatterWins.Length; i++ )
                    {
                        if ( lastSpinResult.SpinResult.ScatterWins[i].OfKind > 2 )
                        {
                            IsTriggeredBonus = true;
                            break;
                        }
                    }
                }
            }
            return IsTriggeredBonus;
        }

        private void StartBonusSelector()
        {
            FeatureSelector.OpenSelector();
        }

        /// <summary>
        /// Called with the chosen item index. The choice is sent as "Day" plus that index, so index
        /// 2 sends "Day2".
        /// </summary>
        public void OnSendFeatureRequest( byte itemIdx )
        {
            // The response handler is attached before the request is sent, so a fast reply is not
            // missed.
            EvsaVoClient.Instance.spinCompleted += OnReceiveFeatureDataComplete;
            FeatureRunRequest x = new FeatureRunRequest();
            x.Order = lastSpinResult.SpinResult.State.Order;
            x.CurrentReels = lastSpinResult.SpinResult.Reels;
            x.SpinRequest = CreateSpinRequest();
            x.FeatureToPlay = new CanPlayFeatureMessage();
            x.FeatureToPlay.Parent = 1;
            // Uses the key of the first playable feature in the last base spin state.
            x.FeatureToPlay.Key = lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures[0].Key;
            x.FeatureToPlay.FeatureRunner = "com.genesis.m4.ext.tw.v1.SelectWeatherRunner";
            // Builds a one-element choice array.
            x.FeatureToPlay.PlayerChoices = new string[1]{ "Day" + itemIdx };
            // Dev and DQ targets use the dev feature call; every other target uses the live one.
            if ( Environment.Instance.Target == EnvironmentField.Target.Dev
                || Environment.Instance.Target == EnvironmentField.Target.DQ
                )
            {
                EvsaVoClient.Instance.InvokeFeatureDev( x );
            }
            else
            {
                EvsaVoClient.Instance.InvokeFeature( x );
            }
        }

        protected override SpinRequest CreateSpinRequest()
        {
            // Once a result exists, the request reuses the spin request key that the server
            // returned with that result.
            SpinRequest s = base.CreateSpinRequest();
            if ( lastSpinResult != null )
            {
                s.Key = lastSpinResult.SpinResult.State.SpinRequestKey;
            }
            return s;
        }

        private void OnReceiveFeatureDataComplete( object sender, SpinResponseEvent e )
        {
            // The handler detaches first, so it reacts only to the one reply to its own request.
            EvsaVoClient.Instance.spinCompleted -= OnReceiveFeatureDataComplete;
            SpinResponseEvent spinResponse = e as SpinResponseEvent;
            // The feature reply replaces the base spin result, so later code reads bonus data from
            // it.
            lastSpinResult = spinResponse.response;
            SetFreeSpinBonusData();
            // Shows the selected day, the free spin count, the multiplier and the five day values
            // in the selector.
            FeatureSelector.SetResultItem( twFreeSpinProperties.SelectedDay, twFreeSpinProperties.FreeSpins, twFreeSpinProperties.Multiplier,
                new string[5]{ twFreeSpinProperties.Day0, twFreeSpinProperties.Day1, twFreeSpinProperties.Day2, twFreeSpinProperties.Day3, twFreeSpinProperties.Day4 } );
        }

        protected override void SetFreeSpinBonusData()
        {
            // Reads the free spin data from the first bonus entry only, and runs InitProperties
            // before the data is used.
            twFreeSpinProperties = lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<TWFreeSpinProperties>();
            twFreeSpinProperties.InitProperties();
            freeSpinBonus = twFreeSpinProperties;
            // Resets the counters so the free spin run starts at zero played.
            M_lFreeSpinCount = freeSpinBonus.FreeSpins;
            M_iFreeSpinsPlayed = 0;
        }

        public void StartBonusFeature()
        {
            SetFreeGameBackground();
            if ( UISlotMachine != null )
            {
                // Shows the counter as "remaining/total". For example, 8 remaining with 0 played
                // gives "8/8".
                UISlotMachine.SetFreeSpinCounter( M_lFreeSpinCount + "/" + ( (long)( M_lFreeSpinCount + M_iFreeSpinsPlayed ) ), true, false );
            }
            OnTransitionToBonus( this, new System.EventArgs() );
        }

        protected override void SetBaseGameBackground()
        {
            if ( twReelPlayer != null )
            {
                // Setting eUnKnow puts the reels back in their base state; the reel player also
                // clears locked wilds when leaving snow.
                twReelPlayer.SetWeather( TWWeathers.E_Weather.eUnKnow );
            }

            if ( BackgroundController != null )
            {
                BackgroundController.SetBaseGame();
            }
        }

        protected override void SetFreeGameBackground()
        {
            // The selected weather drives the background, the multiplier flag and the per-reel
            // weather effects.
            TWWeathers.E_Weather wea = TWWeathers.GetWeather( twFreeSpinProperties.SelectedWeather );

            if ( BackgroundController != null )
            {
                BackgroundController.SetBonusGame( wea );
                BackgroundController.SetMulitiplierFlag( twFreeSpinProperties.Multiplier );
            }

            if ( twReelPlayer != null )
            {
                twReelPlayer.SetWeather( wea );
            }
        }

        protected override void DoFreeSpinLogic()
        {
            if ( UISlotMachine != null )
            {
                UISlotMachine.SetIsBtnSpinEnable( false );
            }

            // Stops any running coroutines and the win cycle before the spin starts.
            StopAllCoroutines();
            StopWinCycle();
            M_State = EState.eFreeSpin;
            M_bIsFreeSpin = true;
            SpinReels();

            // Each reel stops one position before its first result symbol's ReelPosition. The loop
            // length comes from the base result's reel count, while the symbols come from the free
            // spin summary.
            for ( int i = 0; i < lastSpinResult.SpinResult.Reels.Length; i++ )
            {
                Reel freeReelResult = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].Reels[i];
                reelStopPositions[i] = freeReelResult.Symbols [0].ReelPosition - 1;
            }


            // A retrigger is added before the decrement below. For example, with 3 spins left and
            // a retrigger of 5, the count becomes 8 and then 7.
            long reTriggerAmount = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].RetriggerAmount;
            if ( reTriggerAmount > 0 )
            {
                M_lFreeSpinCount += reTriggerAmount;
            }

            // From here on, this spin's summary is at index M_iFreeSpinsPlayed - 1.
            M_iFreeSpinsPlayed++;
            M_lFreeSpinCount--;
            reelPlayer.Reels.SpinComplete += OnFreeSpinReelSpinFinished;
            Coroutine x = StartCoroutine( "FreeSpinStopDelay" );
            Coroutine y = StartCoroutine( "ReelStopDelay" );
        }

        protected override void OnQuickStop()
        {
            // The reel set gets the server symbols before the base stop logic runs, so the reels
            // land on the real result.
            updateReelSymbols();
            base.OnQuickStop();
        }

        protected override void OnStop()
        {
            updateReelSymbols();
            base.OnStop();
        }

        private void updateReelSymbols()
        {
            if ( twReelSet == null )
            {
                return;
            }
            // Chooses the current free spin summary or the base result to match the spin being
            // stopped.
            if ( M_bIsFreeSpin )
            {
                StandardSpinSummary x = twFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1];
                twReelSet.SetSymbols( x.Reels );
            }
            else
            {
                twReelSet.SetSymbols( lastSpinResult.SpinResult.Reels );
            }
        }

        private void OnFreeSpinReelSpinFinished( object sender, ReelSetSpinCompleteEvent e )
        {
            reelPlayer.Reels.SpinComplete -= OnFreeSpinReelSpinFinished;
            // Ignores completion once free spins have ended.
            if ( !M_bIsFreeSpin )
            {
                return;
            }
            
            if( UISlotMachine != null )
            {
                // For example, after 6 spins with 4 left, the counter reads "4/10".
                UISlotMachine.SetFreeSpinCounter( M_lFreeSpinCount + "/" + ( (long)( M_lFreeSpinCount + M_iFreeSpinsPlayed ) ), true, false );
                UISlotMachine.SetIsBtnSpinEnable( false );
            }


            // Picks this spin's weather data. Each weather branch leads to FreeSpinWinOrNextRound,
            // either directly or from its completion event.
            TWSpinSummary subSummary = twFreeSpinProperties.subSpinSummary[M_iFreeSpinsPlayed - 1];
            switch ( TWWeathers.GetWeather( twFreeSpinProperties.SelectedWeather ) )
            {
                case TWWeathers.E_Weather.eRaining:
                    StartRainingDay( subSummary );
                    break;
                case TWWeathers.E_Weather.eSnowing:
                    StartSnowingDay( subSummary );
                    break;
                case TWWeathers.E_Weather.eSunny:
                    StartSunnyDay();
                    break;
                case TWWeathers.E_Weather.eWindy:
                    StartWindyDay( subSummary );
                    break;
            }
        }

        private void FreeSpinWinOrNextRound()
        {
            M_State = EState.eFreeSpinWinPresentation;
            long thisWin = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound;
            // A retrigger shows its added spin count in a dialog before the win check.
            if ( freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].CausedRetrigger )
            {
                dialogMessage.ShowDialogMessage( E_DialogStatus.FreeSpinRetriggerNotify, freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount.ToString() );
            }
            if ( thisWin > 0 )
            {
                M_State = EState.eFreeSpinWinPresentation;
                reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
                StartWinCycle( thisWin, TotalBetMoney );
                Coroutine tmp = StartCoroutine( OnResultWin( 0, thisWin, false ) );
                // The shown balance removes all bonus winnings and adds back only those paid so
                // far. For example, a balance of 1500, a bonus total of 300 and 120 won so far
                // give 1320.
                long balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                long tWin = 0;
                for ( int i = 0; i < M_iFreeSpinsPlayed; i++ )
                {
                    tWin += freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
                }
                balance += tWin;
                MyInfo.Instance.Balance = balance;

                if ( UISlotMachine != null )
                {
                    UISlotMachine.SetBounsCurrentWin( tWin.ToString(), true );

                    if ( M_lFreeSpinCount > 0 )
                    {
                        UISlotMachine.SetPlayerCanSpin( true );
                    }
                    else
                    {
                        UISlotMachine.SetIsBtnSpinEnable( false );
                    }
                }
            }
            else
            {
                // With no win, the next free spin is tried. If none starts, the final balance is
                // shown and the bonus ends.
                if ( PlayFreeSpin( false ) )
                {
                    if ( UISlotMachine != null )
                    {
                        if ( M_lFreeSpinCount > 0 )
                        {
                            UISlotMachine.SetPlayerCanSpin( true );
                        }
                        else
                        {
                            UISlotMachine.SetIsBtnSpinEnable( false );
                        }
                    }
                    return;
                }
                MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
                if ( UISlotMachine != null )
                {
                    UISlotMachine.SetIsBtnSpinEnable( false );
                }
                StopFreeSpins();
            }
        }

        protected override void StopFreeSpins()
        {
            // Runs the base bonus ending first, then plays the outro cue if an audio manager
            // exists.
            base.StopFreeSpins();
            AudioManager Audio = AudioManager.Get();
            if ( null != Audio )
            {
                Audio.Play( "TW.BonusOutro" );
            }
        }

        /// <summary>
        /// Determines whether this instance is enable player stand up the specified GSN.
        /// </summary>
        /// <returns><c>true</c> if this instance is enable player stand up the specified GSN; otherwise, <c>false</c>.</returns>
        /// <param name="GSN">GSN.</param>
        public override bool IsEnablePlayerStandUp( long GSN )
        {
            // Standing up is refused while the feature selector is open.
            if ( M_State == EState.eFreeSpinIntro)
            {
                return false;
            }
            return base.IsEnablePlayerStandUp( GSN );
        }

        private void StartRainingDay( TWSpinSummary summary )
        {
            // When there are no symbols to replace, the result is shown at once.
            if ( !SetRandomWild( summary.SymbolsToReplace ) )
            {
                FreeSpinWinOrNextRound();
            }
        }

        private bool SetRandomWild( Reel[] SymbolsToReplace )
        {
            // Maps a reel index to the flat cell indices of its "Replace" symbols, in ascending
            // reel order.
            SortedList<int, List<int>> Replace = new SortedList<int, List<int>>();
            for ( int i = 0; i < SymbolsToReplace.Length; i++ )
            {
                List<int> indexList = new List<int>();
                for ( int j = 0; j < SymbolsToReplace[i].Symbols.Length; j++ )
                {
                    if ( SymbolsToReplace[i].Symbols[j].Symbol.Equals( "Replace" ) )
                    {
                        // The flat index is reel times its symbol count plus row. For example,
                        // reel 2 of a 3-row set at row 1 gives 7.
                        indexList.Add( i * SymbolsToReplace[i].Symbols.Length + j );
                    }
                }
                // Reels with no "Replace" symbols are left out of the map.
                if ( indexList.Count > 0 )
                {
                    Replace.Add( i, indexList );
                }
            }

            if ( Replace.Count > 0 )
            {
                // The result waits for ReplaceWildComplete only when something is replaced.
                twReelPlayer.ReplaceWildComplete += OnRandomWildFinished;
                twReelPlayer.StartReplaceWild( Replace );
                return true;
            }
            return false;
        }

        private void OnRandomWildFinished( object sender, EventArgs e )
        {
            twReelPlayer.ReplaceWildComplete -= OnRandomWildFinished;
            FreeSpinWinOrNextRound();
        }

        private void StartSnowingDay( TWSpinSummary summary )
        {
            if ( !SetLockWild( summary.WildsThisRun ) )
            {
                FreeSpinWinOrNextRound();
            }
        }

        private bool SetLockWild( Reel[] wildsThisRun )
        {
            // A null or empty wild list locks nothing, and the result is shown at once.
            if ( wildsThisRun != null )
            {
                if ( wildsThisRun.Length > 0 )
                {
                    List<int> wilds = new List<int>();
                    for ( int j = 0; j < wildsThisRun.Length; j++ )
                    {
                        for ( int k = 0; k < wildsThisRun[j].Symbols.Length; k++ )
                        {
                            if ( wildsThisRun[j].Symbols[k].Symbol.Equals( "WILD" ) )
                            {
                                // Uses the same flat index as SetRandomWild.
                                wilds.Add( j * wildsThisRun[j].Symbols.Length + k );
                            }
                        }
                    }
                    if ( wilds.Count > 0 )
                    {
                        twReelPlayer.LockWildComplete += OnLockWildFinished;
                        twReelPlayer.OnLockWild( wilds );
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        private void OnLockWildFinished( object sender, EventArgs e )
        {
            twReelPlayer.LockWildComplete -= OnLockWildFinished;
            FreeSpinWinOrNextRound();
        }

        private void StartSunnyDay()
        {
            FreeSpinWinOrNextRound();
        }

        private void StartWindyDay( TWSpinSummary summary )
        {
            if ( !SetSlideWild( summary.Reels ) )
            {
                FreeSpinWinOrNextRound();
            }
        }

        private bool SetSlideWild( Reel[] resultReel )
        {
            // Builds one slide per reel that has a wild, based on where its wilds sit.
            List<ReelSlideProperties> slideProperties = new List<ReelSlideProperties>();
            for ( int i = 0; i < resultReel.Length; i++ )
            {
                int moveCount = 0;
                int newPos = -1;
                long startPos = -1;
                int WildNum = 0;
                for ( int j = 0; j < resultReel[i].Symbols.Length; j++ )
                {
                    ReelSymbol rs = resultReel[i].Symbols[j];
                    if ( rs.Symbol.Equals( "WILD" ) )
                    {
                        if ( newPos == -1 )
                        {
                            // The first wild sets the slide distance. On a 3-row reel, a wild at
                            // row 0 or row 2 moves 2 and a wild at row 1 moves 1.
                            moveCount = ( j == 0 || j == resultReel[i].Symbols.Length - 1 ) ? resultReel[i].Symbols.Length - 1 : 1;
                        }
                        // newPos ends at the last wild's row.
                        newPos = j;
                        WildNum++;
                        // A reel that is wild in every row does not slide.
                        if ( WildNum >= resultReel[i].Symbols.Length )
                        {
                            newPos = -1;
                            moveCount = 0;
                        }
                    }
                }
                if ( moveCount > 0 )
                {
                    // A last wild on the bottom row slides up; any other row slides down. The
                    // start argument is startPos offset by moveCount.
                    if ( newPos == twReelSet.NumRows - 1 )
                    {
                        slideProperties.Add( new ReelSlideProperties( i, (int)( startPos - moveCount ), moveCount, ReelSlideProperties.E_SlideType.eUp ) );
                    }
                    else
                    {
                        slideProperties.Add( new ReelSlideProperties( i, (int)( startPos + moveCount ), moveCount, ReelSlideProperties.E_SlideType.eDown ) );
                    }
                }
            }
            if ( slideProperties.Count > 0 )
            {
                // Starts the background feature before the slide, and waits for ReelsSlideComplete
                // only when a slide is queued.
                BackgroundController.StartFeature( null, null );
                twReelPlayer.ReelsSlideComplete += OnReelsSlideFinished;
                twReelPlayer.OnReelSlide( slideProperties );
                return true;
            }
            return false;
        }

        private void OnReelsSlideFinished( object sender, EventArgs e )
        {
            twReelPlayer.ReelsSlideComplete -= OnReelsSlideFinished;
            FreeSpinWinOrNextRound();
        }
        #region debug
        void OnGUI()
        {
        }
        #endregion
    }
}
