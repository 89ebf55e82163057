/*
 * Runs one gumball-themed slot game on top of the shared SlotMachine: it sends spin requests,
 * turns spin responses into a picked gumball feature, plays the gumball machine animation,
 * reshapes reels or wins for that feature, and then runs the win cycle and the free-spin loop.
 * OnSpinComplete and DoFreeSpinLogic both set eBonus and call HandleBonus, which stores the typed
 * feature data in GumballBonusData for StartSpinFinishedProcedure and StartLineWin to read later.
 * The two flags GumballAnimIsPlaying and SpinIsFinished let whichever finishes last, the reel stop
 * or the gumball animation, start the win presentation. In free spins, M_iFreeSpinsPlayed is
 * incremented before the reels stop, so later code reads the current summary at index
 * M_iFreeSpinsPlayed - 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Genesis.M4.Web.Data;
using Genesis.M4.Events;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Wincycle;
using Genesis.Presentation.Reels.Events;
using Genesis.Audio;

namespace EVDALIX.Games.I0.I011
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I011/SlotMachine")]
	public class GumballSlotMachine : SlotMachine
	{

        // uniqueID setting
        protected override string GameInitName { get { return "GUMBALL_M4_V1_RECORDER"; } }
        /// <summary>
        /// Set only by a spin response that carries no reels.
        /// </summary>
        private GumballSpinResponse gumballSpinResponse;
        /// <summary>
        /// Maps the first playable feature's FeatureRunner to its first player choice. It is
        /// rebuilt on every completed spin.
        /// </summary>
        public Dictionary<string, string> stateData;
        private BonusData GumballBonusData { get; set; }

        /// <summary>
        /// Scene component that plays the gumball pick, keeps the gumballs-left count and switches
        /// between base and free-spin looks.
        /// </summary>
        public GumballMachineController gumballMachineAnimation;
        private GumballFreeSpinProperties gumballFreeSpinBonus;

        /// <summary>
        /// The feature picked for the current spin, parsed by name from the server's string. Every
        /// later branch switches on it.
        /// </summary>
        private BonusState eBonus;

        /// <summary>
        /// True from HandleBonus until OnGumballFinished runs. Together with SpinIsFinished it
        /// decides which callback starts StartSpinFinishedProcedure.
        /// </summary>
        private bool GumballAnimIsPlaying = false;
        /// <summary>
        /// False while reels are spinning, and true once OnReelSpinFinished has run.
        /// </summary>
        private bool SpinIsFinished = true;

        [SerializeField]
        private string mc_sAnticipateAudioTrigger = "Music.Anticipate";

        [SerializeField]
        private UISprite creditAnimSprite = null;

        [SerializeField]
        private UISprite creditAnimSpriteMultiNum = null;

        [SerializeField]
        private SlotBackgroundController backgroundController = null;

        /// <summary>
        /// Saved spin result that OnInit reads to restore the gumball count and the bet.
        /// </summary>
        public GumballSpinResult gumballLastSpinResult = null;

        #region private stuffs form SlotMachine
        private OrderResponse order;
        private List<CanPlayFeatureMessage> features;
        private SpinRequestKeyResponse key;
        #endregion

        /// <summary>
        /// Null when the shared instance is some other SlotMachine subtype.
        /// </summary>
        public static GumballSlotMachine gumballSlotMachine
        {
            get { return ms_oInstance as GumballSlotMachine; }
        }

        /// <summary>
        /// The as cast also gives null when the reel player is not the gumball subtype.
        /// </summary>
        private GumballSlotMachineReelPlayer gbReelPlayer
        {
            get 
            {
                if(null == reelPlayer)
                {
                    return null;
                }
                return reelPlayer as GumballSlotMachineReelPlayer;
            }
        }

        public EState GumballState
        {
            get { return M_State; }
        }

        /// <summary>
        /// Tells the gumball machine a spin has started, and clears SpinIsFinished only for a
        /// normal spin, before the base class starts it.
        /// </summary>
        protected override void OnSpin()
        {
            gumballMachineAnimation.SetSpin();
            if (EState.eSpin == M_State)
            {
                SpinIsFinished = false;
            }
            base.OnSpin();
        }

        /// <summary>
        /// Builds a GumballSpinResponse when the spin result has no reels. Its picked gumball name
        /// becomes eBonus, and a nested bonus, if there is one, goes to HandleBonus. The new
        /// response replaces e.response, so the base class and lastSpinResult see the gumball
        /// response.
        /// </summary>
        protected override void OnSpinComplete(object sender, SpinResponseEvent e)
        {
            if (e.response.SpinResult.Reels == null)
            {
                gumballSpinResponse = e.response.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<GumballSpinResponse>();
                gumballSpinResponse.state = e.response.SpinResult.State;
                // Enum.Parse throws if the server's name matches no BonusState member.
                eBonus = (BonusState)Enum.Parse(typeof(BonusState), gumballSpinResponse.PickedGumball);
                if (e.response.SpinResult.Bonus.BonusData[0].NestedBonuses != null)
                {
                    HandleBonus(e.response.SpinResult.Bonus.BonusData[0].NestedBonuses[0]);
                }
                else
                {
                    HandleBonus(null);
                }

                gumballSpinResponse.InitProperties(e.response.Currency, e.response.CurrentBalance, e.response.SpinResult);
                e.response = gumballSpinResponse;
            }
            else
            {
            }

            stateData = new Dictionary<string, string>();
            // Reads index 0 of PlayableFeatures and PlayerChoices, so both lists need at least one
            // entry here.
            stateData.Add(e.response.SpinResult.State.PlayableFeatures.PlayableFeatures[0].FeatureRunner, e.response.SpinResult.State.PlayableFeatures.PlayableFeatures[0].PlayerChoices[0]);

            base.OnSpinComplete(sender, e);


        }

        public bool getFreeGameStatus()
        {
            return this.M_bIsFreeSpin;
        }

        /// <summary>
        /// Turns the feature data into its typed class. A base-game bonus is parsed from its
        /// Properties, while a free-spin bonus comes from the summary already typed and is only
        /// cast. FREE_GAMES keeps whatever GumballBonusData held before. Then it starts the gumball
        /// animation with that data.
        /// </summary>
        private void HandleBonus(BonusData bonus)
        {

            switch (eBonus)
            {
                case BonusState.RANDOM_MULTIPLIER:
                    if (this.M_bIsFreeSpin != true)
                    {
                        GumballBonusData = bonus.Properties.PopulateArtifact<GumballMultiplierBonusData>();

                    }
                    else
                    {
                        GumballBonusData = (GumballMultiplierBonusData)bonus;
                    }
                    break;
                case BonusState.LARGE_CREDIT_PRIZE:
                    if (this.M_bIsFreeSpin != true)
                    {
                        GumballBonusData = bonus.Properties.PopulateArtifact<GumballCreditPrizeBonusData>();
                    }
                    else
                    {
                        GumballBonusData = (GumballCreditPrizeBonusData)bonus;
                    }
                    break;
                case BonusState.RANDOM_WILDS:
                    if (this.M_bIsFreeSpin != true)
                    {
                        GumballBonusData = bonus.Properties.PopulateArtifact<GumballAddedWildsBonusData>();
                    }
                    else
                    {
                        GumballBonusData = (GumballAddedWildsBonusData)bonus;
                    }
                    break;
                case BonusState.RANDOM_SYMBOL_UPGRADE:
                    if (this.M_bIsFreeSpin != true)
                    {
                        GumballBonusData = bonus.Properties.PopulateArtifact<GumballSymbolUpgradeBonusData>();
                    }
                    else
                    {
                        GumballBonusData = (GumballSymbolUpgradeBonusData)bonus;
                    }
                    break;
                case BonusState.FREE_GAMES:
                    break;
            }
            GumballAnimIsPlaying = true;

            // OnGumballFinished removes itself on its first call, so each HandleBonus call adds
            // one handler that runs once.
            gumballMachineAnimation.GumballFinished += new EventHandler<EventArgs>(OnGumballFinished);
            gumballMachineAnimation.PlayAnimation(eBonus, GumballBonusData);
            // The gumballs-left counter comes from gumballSpinResponse, so it is updated only in
            // the base game.
            if (this.M_bIsFreeSpin != true)
            {
                gumballMachineAnimation.UpdateGumballsLeftNumber(gumballSpinResponse.GumballsLeft.ToString());
            }
           
        }

        /// <summary>
        /// spin after setting some free spin data to gumballFreeSpinBonus
        /// </summary>
        protected override void SetFreeSpinBonusData()
        {

            // Parses the first bonus of the last spin into free-spin properties. Both
            // gumballFreeSpinBonus and the base freeSpinBonus then hold this object, so FeatureWon
            // and bonusData per summary stay reachable through the gumball type.
            gumballFreeSpinBonus = lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<GumballFreeSpinProperties>();
            gumballFreeSpinBonus.InitProperties();
            freeSpinBonus = gumballFreeSpinBonus;

        }


        public override void OnClickSpin()
        {
            base.OnClickSpin();
        }

        /// <summary>
        /// Subscribes to the client's spin result, starts the ReelStopDelay coroutine and sends the
        /// request. If the demo controller has an active gaff, it goes through the gumball client's
        /// injected development spin instead. Both paths report success.
        /// </summary>
        protected override bool DoSpinRequest()
        {
            EvsaVoClient.Instance.spinCompleted += new EventHandler<SpinResponseEvent>(this.OnSpinComplete);

            Coroutine stopdelay = this.StartCoroutine("ReelStopDelay");
            bIsWaitResultTimeout = false;
            SpinResponse response = null;


            if (null != demoController)
            {
                debugGaff = demoController.RemoveActiveGaff();
            }

            if (null != response)
            {
                this.OnSpinComplete(this, new SpinResponseEvent(response));
                return true;
            }


            SpinRequest spinRequest = CreateSpinRequest();

            // A demo button's gaff goes with the spin as its player choice (GumballEvsaVoClient.demoType).
            if (null != debugGaff)
            {
                ((GumballEvsaVoClient)EvsaVoClient.Instance).OverridenInjectedSpin(CreateDevelopmentSpinRequest(spinRequest));
                return true;
            }
            EvsaVoClient.Instance.Spin(spinRequest);
            return true;
        }

        /// <summary>
        /// The gumball machine leaves free-spin mode before the base class ends free spins, and
        /// returns to its base-game look afterwards.
        /// </summary>
        protected override void StopFreeSpins()
        {
            gumballMachineAnimation.SetFreeSpinState(false);
            base.StopFreeSpins();
            gumballMachineAnimation.returnBaseGame();
        }

        /// <summary>
        /// If the reels have already stopped, the animation finishing is the last event, so it
        /// starts the win presentation.
        /// </summary>
        private void OnGumballFinished(object sender, EventArgs e)
        {
            gumballMachineAnimation.GumballFinished -= OnGumballFinished;
            if (true == SpinIsFinished && true == GumballAnimIsPlaying)
            {
                StartSpinFinishedProcedure();
            }

            GumballAnimIsPlaying = false;
        }

        /// <summary>
        /// If the animation has already finished, or never started, while the spin was still
        /// running, the reel stop is the last event and starts the win presentation. SpinIsFinished
        /// is set only after this check.
        /// </summary>
        protected override void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
        {
            CancelReelSpinCompleteEvent();
            UISlotMachine.SetIsBtnSpinEnable(false);
            if (false == GumballAnimIsPlaying && false == SpinIsFinished)
            {
                StartSpinFinishedProcedure();
            }

            SpinIsFinished = true;
        }

        /// <summary>
        /// Works out the round's win and whether a bonus was triggered, then sends them to the
        /// handler for eBonus. Each handler ends in ShowWinCycle.
        /// </summary>
        private void StartSpinFinishedProcedure()
        {

            Int64 nWin = 0;
            bool bTriggerBonus = false;

            if (this.M_bIsFreeSpin == true)
            {
                if (UISlotMachine != null)
                {
                    // Shows remaining over total. For example, 5 left with 3 played gives "5/8".
                    UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount.ToString() + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed).ToString(), true, false);
                }

                M_State = EState.eFreeSpinWinPresentation;
                // Reads the summary at M_iFreeSpinsPlayed - 1, because DoFreeSpinLogic already
                // moved the counter past the current spin.
                nWin = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound;
                bTriggerBonus = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].CausedRetrigger;
            }
            else
            {
                M_State = EState.eWinPresentation;
                nWin = lastSpinResult.SpinResult.TotalWin;
                if (lastSpinResult.SpinResult.Bonus != null)
                {
                    // The bonus part is taken off the base win. For example, a TotalWin of 500
                    // with 200 from the bonus leaves 300 for this win cycle.
                    nWin -= lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound;
                    bTriggerBonus = true;
                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    }
                }
            }
            switch (eBonus)
            {
                case BonusState.LARGE_CREDIT_PRIZE:
                    GumballCreditPrizeBonusData CreditBonusData = (GumballCreditPrizeBonusData)GumballBonusData;

                    // A credit prize of zero skips the prize animation and goes straight to the
                    // win cycle.
                    if (CreditBonusData.Prize > 0)
                    {
                        OnCreditPrize(CreditBonusData, nWin, bTriggerBonus);
                    }
                    else
                    {
                        ShowWinCycle(nWin, bTriggerBonus);
                    }

                    break;
                case BonusState.RANDOM_MULTIPLIER:
                    GumballMultiplierBonusData MultiplierBonusData = (GumballMultiplierBonusData)GumballBonusData;
                    OnMultiplier(MultiplierBonusData, nWin, bTriggerBonus);
                    break;
                case BonusState.RANDOM_WILDS:
                    GumballAddedWildsBonusData AddedWildsBonusData = (GumballAddedWildsBonusData)GumballBonusData;
                    OnRandomWilds(AddedWildsBonusData, nWin, bTriggerBonus);
                    break;
                case BonusState.RANDOM_SYMBOL_UPGRADE:
                    GumballSymbolUpgradeBonusData SymbolUpdateBonusData = (GumballSymbolUpgradeBonusData)GumballBonusData;
                    OnSymbolUpdate(SymbolUpdateBonusData, nWin, bTriggerBonus);
                    break;
                case BonusState.FREE_GAMES:
                    ShowWinCycle(nWin, bTriggerBonus);
                    break;
                case BonusState.BLANK:
                    ShowWinCycle(nWin, bTriggerBonus);
                    break;
            }

        }

        /// <summary>
        /// Maps the target symbol name to a reel sprite index, for example "Q" gives 7. Every cell
        /// in the 5 by 3 grid marked "Replace" is changed to that sprite. If any cell changed, the
        /// upgrade sound plays and the win cycle waits 3.5 seconds. Otherwise it waits 0 seconds.
        /// </summary>
        private void OnSymbolUpdate(GumballSymbolUpgradeBonusData SymbolUpdateBonusData, Int64 nWin, bool bTriggerBonus)
        {
            GumballSlotMachineReelPlayer gmm = reelPlayer as GumballSlotMachineReelPlayer;
            float nSec = 0.0f;
            int nType = 0;
            // A name that matches no case keeps nType at 0, the same index as "WILD".
            switch (SymbolUpdateBonusData.SymbolToChangeTo)
            {
                case "WILD":
                    nType = 0;
                    break;
                case "PIC1":
                    nType = 1;
                    break;
                case "PIC2":
                    nType = 2;
                    break;
                case "PIC3":
                    nType = 3;
                    break;
                case "PIC4":
                    nType = 4;
                    break;
                case "A":
                    nType = 5;
                    break;
                case "K":
                    nType = 6;
                    break;
                case "Q":
                    nType = 7;
                    break;
                case "J":
                    nType = 8;
                    break;
                case "T":
                    nType = 9;
                    break;
                case "N":
                    nType = 10;
                    break;
                case "SCATTER":
                    nType = 11;
                    break;
            }
            for (int reel = 0; reel < 5; ++reel)
            {
                for (int pos = 0; pos < 3; ++pos)
                {
                    if (SymbolUpdateBonusData.ReplacedConfiguration[reel].Symbols[pos].Symbol.Equals("Replace"))
                    {
                        gmm.changeSymbolsByBonus(reel, pos, nType);
                        nSec = 3.5f;
                    }
                }
            }

            if (nSec > 0)
            {
                AudioManager audioManager = AudioManager.Get();

                if (null != audioManager)
                {
                    // The sound is stopped first so it starts again from the beginning.
                    if (true == audioManager.IsPlaying("GumballMachine.UpgradeSymbol"))
                    {
                        audioManager.StopSound("GumballMachine.UpgradeSymbol");
                    }

                    audioManager.Play("GumballMachine.UpgradeSymbol");
                }
            }
            Coroutine ShowWinCycleAfterTimeRunner = StartCoroutine(ShowWinCycleAfterTime(nSec, nWin, bTriggerBonus));
        }

        /// <summary>
        /// Same grid walk as OnSymbolUpdate, but every cell marked "Replace" becomes sprite 0, the
        /// index OnSymbolUpdate gives to "WILD".
        /// </summary>
        private void OnRandomWilds(GumballAddedWildsBonusData AddedWildsBonusData, Int64 nWin, bool bTriggerBonus)
        {
            float nSec = 0.0f;
            GumballSlotMachineReelPlayer gmm = reelPlayer as GumballSlotMachineReelPlayer;
            for (int reel = 0; reel < 5; ++reel)
            {
                for (int pos = 0; pos < 3; ++pos)
                {
                    if (AddedWildsBonusData.SymbolsToReplace[reel].Symbols[pos].Symbol.Equals("Replace"))
                    {
                        gmm.changeSymbolsByBonus(reel, pos, 0);
                        nSec = 3.5f;
                    }
                }
            }

            if (nSec > 0)
            {
                AudioManager audioManager = AudioManager.Get();

                if (null != audioManager)
                {
                    if (true == audioManager.IsPlaying("GumballMachine.UpgradeSymbol"))
                    {
                        audioManager.StopSound("GumballMachine.UpgradeSymbol");
                    }

                    audioManager.Play("GumballMachine.UpgradeSymbol");
                }
            }

            StartCoroutine(ShowWinCycleAfterTime(nSec, nWin, bTriggerBonus));
        }

        /// <summary>
        /// Shows the golden ball sprite with a multiplier label such as "X 3". It puts the gumball
        /// win cycle into multiplier mode and starts the win cycle with no delay.
        /// </summary>
        private void OnMultiplier(GumballMultiplierBonusData MultiplierBonusData, Int64 nWin, bool bTriggerBonus)
        {
            float nSec = 0.0f;

            creditAnimSprite.spriteName = "MultiplierGoldenBall";
            creditAnimSpriteMultiNum.enabled = true;
            creditAnimSpriteMultiNum.spriteName = "X " + MultiplierBonusData.Multiplier.ToString();

            GumballWincycleController wincycleController = reelPlayer.WinCycle as GumballWincycleController;
            wincycleController.turnOnIsMultiplier();

            Coroutine ShowWinCycleAfterTimeRunner = StartCoroutine(ShowWinCycleAfterTime(nSec, nWin, bTriggerBonus));
        }

        /// <summary>
        /// Adds the credit prize to the front of the current scatter wins so the win cycle shows
        /// it. For example, 2 existing scatter wins become an array of 3, with the prize at index 0
        /// and the old wins at 1 and 2. The new array is stored back into the free-spin summary or
        /// the last spin result, and the win cycle starts 1 second later.
        /// </summary>
        private void OnCreditPrize(GumballCreditPrizeBonusData CreditBonusData, Int64 nWin, bool bTriggerBonus)
        {
            float nSec = 1.0f;

            creditAnimSprite.spriteName = "LargeCreditPrize";
            creditAnimSpriteMultiNum.enabled = false;

            int scLengh = 0;
            if (M_bIsFreeSpin)
            {
                scLengh = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins.Length + 1;
            }
            else
            {
                scLengh = lastSpinResult.SpinResult.ScatterWins.Length + 1;
            }
            ScatterWin[] scNewArray = new ScatterWin[scLengh];
            scNewArray[0] = new ScatterWin();
            scNewArray[0].Symbol = "CreditPrize";
            scNewArray[0].Prize = CreditBonusData.Prize;

            if (M_bIsFreeSpin)
            {
                for (int i = 1; i < scNewArray.Length; ++i)
                {
                    scNewArray[i] = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins[i - 1];
                }
                freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins = scNewArray;
            }
            else
            {
                for (int i = 1; i < scNewArray.Length; ++i)
                {
                    scNewArray[i] = lastSpinResult.SpinResult.ScatterWins[i - 1];
                }
                lastSpinResult.SpinResult.ScatterWins = scNewArray;
            }

            StartCoroutine(ShowWinCycleAfterTime(nSec, nWin, bTriggerBonus));
        }

        /// <summary>
        /// Waits the given number of seconds before running the win cycle, so reel changes and
        /// sounds can play first.
        /// </summary>
        IEnumerator ShowWinCycleAfterTime(float sec, Int64 nWin, bool bTriggerBonus)
        {
            yield return new WaitForSeconds(sec);
            ShowWinCycle(nWin, bTriggerBonus);
        }

        /// <summary>
        /// Unless a bonus was triggered, it locks spinning, except on the last free spin. With a
        /// win or a bonus, it starts the win cycle and updates the balance. With neither, it moves
        /// on to the next free spin, ends free spins, starts an auto spin or goes back to betting.
        /// </summary>
        private void ShowWinCycle(Int64 nWin, bool bTriggerBonus)
        {
            if (UISlotMachine != null)
            {
                if (false == bTriggerBonus)
                {
                    if (M_bIsFreeSpin)
                    {
                        if (M_iFreeSpinsPlayed != freeSpinBonus.SpinSummaries.Length)
                        {
                            UISlotMachine.SetPlayerCanSpin(false);
                        }
                    }
                    else
                    {
                        UISlotMachine.SetPlayerCanSpin(false);
                    }
                }
            }
            if (nWin > 0 || bTriggerBonus == true)
            {
                // OnCycleComplete removes this handler, so it is added once per win cycle.
                reelPlayer.WinCycle.CycleComplete += this.OnCycleComplete;
                StartWinCycle(nWin, TotalBetMoney);

                // wait for Wincycle finish
                Coroutine ResultRunner = StartCoroutine(OnResultWin(0.0f, nWin, false));

                if (M_bIsFreeSpin)
                {
                    // show retrigger message
                    if (bTriggerBonus)
                    {
                        if (dialogMessage != null)
                        {
                            dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify, "8");
                        }
                    }

                    // The free-spin balance is the final balance minus all bonus wins, plus the
                    // wins of the spins played so far. For example, 1000 - 300 + (50 + 20) = 770.
                    Int64 iTotalWin = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                    Int64 iAccurateWin = 0;

                    for (int i = 0; i < M_iFreeSpinsPlayed; ++i)
                    {
                        iAccurateWin += freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
                    }

                    iTotalWin += iAccurateWin;

                    EVDALIX.DataPool.MyInfo.Instance.Balance = iTotalWin;

                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetBounsCurrentWin(iAccurateWin.ToString(), true);
                        if (M_lFreeSpinCount > 0)
                        {
                            UISlotMachine.SetPlayerCanSpin(true);
                        }
                        else
                        {
                            UISlotMachine.SetIsBtnSpinEnable(false);
                        }
                    }
                }
                else
                {
                    if (bTriggerBonus)
                    {
                        // While the bonus is still to be presented, its winnings are held back
                        // from the shown balance.
                        EVDALIX.DataPool.MyInfo.Instance.Balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                    }
                    else
                    {
                        EVDALIX.DataPool.MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
                    }
                }
            }
            else
            {
                // PlayFreeSpin(true) returns false when no further free spin is started, which
                // leads to the balance update and ending below.
                if (PlayFreeSpin(true))
                {
                    if (UISlotMachine != null)
                    {
                        if (M_lFreeSpinCount > 0)
                        {
                            UISlotMachine.SetPlayerCanSpin(true);
                        }
                        else
                        {
                            UISlotMachine.SetIsBtnSpinEnable(false);
                        }
                    }

                }
                else
                {
                    EVDALIX.DataPool.MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
                    if (M_bIsFreeSpin)
                    {
                        if (UISlotMachine != null)
                        {
                            UISlotMachine.SetIsBtnSpinEnable(false);
                        }
                        StopFreeSpins();
                    }
                    else
                    {
                        if (false == PlayAutoSpin())
                        {
                            M_State = EState.eBet;
                            if (UISlotMachine != null)
                            {
                                UISlotMachine.SetPlayerCanSpin(false);
                            }
                        }
                    }
                }
            }
        }

        private void WinOrNextRound()
        {
        }


        /// <summary>
        /// Plays one free spin from the precomputed free-spin summaries. It stops running
        /// coroutines and the win cycle, clears SpinIsFinished so OnReelSpinFinished can start the
        /// presentation, and spins the reels. It then loads the stop positions, retrigger count and
        /// feature for the summary at the current index, and only then moves the counters.
        /// </summary>
        protected override void DoFreeSpinLogic()
        {
            if (UISlotMachine != null)
            {
                UISlotMachine.SetIsBtnSpinEnable(false);
            }
            StopAllCoroutines();
            StopWinCycle();

            SpinIsFinished = false;

            M_State = EState.eFreeSpin;
            M_bIsFreeSpin = true;
            SpinReels();
            // The loop count comes from the last spin's reel count, but the positions come from
            // the free-spin summary. Server positions are 1-based, so a ReelPosition of 12 becomes
            // stop 11.
            for (int i = 0; i < lastSpinResult.SpinResult.Reels.Length; i++)
            {
                Genesis.M4.BusinessLogic.Reel reel = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].Reels[i];
                reelStopPositions[i] = reel.Symbols[0].ReelPosition - 1;
            }
            Int64 retrigger = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].RetriggerAmount;
            if (retrigger > 0)
            {
                M_lFreeSpinCount += retrigger;
            }
            eBonus = (BonusState)Enum.Parse(typeof(BonusState), gumballFreeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].FeatureWon);

            HandleBonus(gumballFreeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].bonusData);


            // From here on the current spin is at M_iFreeSpinsPlayed - 1 in every summary lookup.
            M_iFreeSpinsPlayed++;
            M_lFreeSpinCount--;
            SetReelSpinCompleteEvent();
            Coroutine fsdelay = StartCoroutine("FreeSpinStopDelay");
            Coroutine rdelay = StartCoroutine("ReelStopDelay");
        }
        /// <summary>
        /// Normally stops on the server's reelStopPositions. Only with a demo controller, a pending
        /// gaff and demoType "DEV:REELS|" do the reels stop on the gaff, and the gaff is then
        /// cleared so the next stop uses real positions.
        /// </summary>
        protected override void OnStop()
        {
            if (null != demoController)
            {   // DEV ONLY DEBUG: gaff request for reelSymbols
                if (debugGaff != null)
                {
                    if (((GumballEvsaVoClient)EvsaVoClient.Instance).demoType == "DEV:REELS|")
                    {
                        reelPlayer.Reels.DevStop(debugGaff);
                        debugGaff = null;
                    }
                    else
                        reelPlayer.Reels.Stop(reelStopPositions);
                }
                else
                    reelPlayer.Reels.Stop(reelStopPositions);
            }
            else
                reelPlayer.Reels.Stop(reelStopPositions);
        }
        /// <summary>
        /// Quick-stop version of OnStop, with the same gaff rule.
        /// </summary>
        protected override void OnQuickStop()
        {
            if (null != demoController)
            {// DEV ONLY DEBUG: gaff request for reelSymbols
                if (debugGaff != null)
                {
                    if (((GumballEvsaVoClient)EvsaVoClient.Instance).demoType == "DEV:REELS|")
                    {
                        reelPlayer.Reels.DevQuickStop(debugGaff);
                        debugGaff = null;
                    }
                    else
                        reelPlayer.Reels.QuickStop(reelStopPositions);
                }
                else
                    reelPlayer.Reels.QuickStop(reelStopPositions);
            }
            else
                reelPlayer.Reels.QuickStop(reelStopPositions);

        }

        /// <summary>
        /// Wild and symbol-upgrade features take line wins from the feature's PaylineData, because
        /// the changed symbols alter the lines. Every other feature uses the spin's own line wins.
        /// Scatters always come from the free-spin summary or the last spin result.
        /// </summary>
        protected override void StartLineWin()
        {
            if (this.M_bIsFreeSpin == true)
            {
                switch (eBonus)
                {
                case BonusState.RANDOM_WILDS:
                    GumballAddedWildsBonusData addedWilds = (GumballAddedWildsBonusData)GumballBonusData;
                    // Wins come from the added-wilds payline data, while scatters come from the
                    // current free spin summary.
                    reelPlayer.WinCycle.SetWins(addedWilds.PaylineData, freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins);
                    break;
                case BonusState.RANDOM_SYMBOL_UPGRADE:
                    GumballSymbolUpgradeBonusData symbolUpgrade = (GumballSymbolUpgradeBonusData)GumballBonusData;
                    reelPlayer.WinCycle.SetWins(symbolUpgrade.PaylineData, freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins);
                    break;
                default:
                    StandardSpinSummary spinSummary = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1];
                    reelPlayer.WinCycle.SetWins(spinSummary.LineWins, spinSummary.ScatterWins);
                    break;
                }
            }
            else
            {
                switch (eBonus)
                {
                // The base game mirrors the free-spin branch, with scatters taken from the last
                // spin result.
                case BonusState.RANDOM_WILDS:
                    GumballAddedWildsBonusData addedWilds = (GumballAddedWildsBonusData)GumballBonusData;
                    reelPlayer.WinCycle.SetWins(addedWilds.PaylineData, lastSpinResult.SpinResult.ScatterWins);
                    break;
                case BonusState.RANDOM_SYMBOL_UPGRADE:
                    GumballSymbolUpgradeBonusData symbolUpgrade = (GumballSymbolUpgradeBonusData)GumballBonusData;
                    reelPlayer.WinCycle.SetWins(symbolUpgrade.PaylineData, lastSpinResult.SpinResult.ScatterWins);
                    break;
                default:
                    reelPlayer.WinCycle.SetWins(lastSpinResult.SpinResult.ReelWins,lastSpinResult.SpinResult.ScatterWins);
                    break;
                }
            }
            reelPlayer.WinCycle.StartWincycle();
        }
        /// <summary>
        /// Runs once per win cycle. In free spins it plays the next spin or ends free spins when
        /// none are left. In the base game, a bonus leads into the free-spin intro, and otherwise
        /// an auto spin or a return to betting.
        /// </summary>
        protected override void OnCycleComplete(object sender, EventArgs e)
        {
            reelPlayer.WinCycle.CycleComplete -= this.OnCycleComplete;

            if (M_bIsFreeSpin)
            {
                // finish free game
                if (M_lFreeSpinCount > 0)
                {
                    if (!PlayFreeSpin(false))
                    {
                        // When the state is still eFreeSpin, the state and spin button are left as
                        // they are.
                        if (M_State == EState.eFreeSpin)
                        {
                            return;
                        }
                        M_State = EState.eBet;
                        if (UISlotMachine != null)
                        {
                            UISlotMachine.SetPlayerCanSpin(true);
                        }
                    }
                }
                else
                {
                    StopFreeSpins();
                }
            }
            else
            {
                if (lastSpinResult.SpinResult.Bonus != null)
                {
                    M_State = EState.eFreeSpinIntro;
                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    }
                    StopWinCycle();
                    StartFreeSpins();
                }
                else
                {
                    if (PlayAutoSpin() == false)
                    {
                        M_State = EState.eBet;
                        if (UISlotMachine != null)
                        {
                            UISlotMachine.SetPlayerCanSpin(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The game's own background changes before the base class handler runs.
        /// </summary>
        protected override void SetBaseGameBackground()
        {
            backgroundController.SetBaseGame();
            base.SetBaseGameBackground();
        }
        protected override void SetFreeGameBackground()
        {
            backgroundController.SetBounsGame();
            base.SetFreeGameBackground();
        }
        /// <summary>
        /// After the base init, it restores the gumballs-left count, line count and bet per line
        /// from the saved last spin result. It returns early when there is none.
        /// </summary>
        protected override void OnInit(object sender, InitEvent e)
        {
            base.OnInit(sender, e);
            if(null  == gumballLastSpinResult)
            {
                return;
            }

            // Reads the first bonus's properties, so a saved result needs at least one bonus entry
            // here.
            GumballSpinResponse spinResponse = gumballLastSpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<GumballSpinResponse>();

            gumballMachineAnimation.UpdateGumballsLeftNumber(spinResponse.GumballsLeft.ToString());
            BetLineCount = (int)gumballLastSpinResult.StateContainer.SpinRequest.Lines;
            BetMoneyPerLine = (int)gumballLastSpinResult.StateContainer.SpinRequest.Bet;
        }
	}
}
