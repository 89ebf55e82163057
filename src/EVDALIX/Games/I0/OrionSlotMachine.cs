/*
 * Drives a slot machine variant whose free spins can slide reels to pull in stacked wilds, and
 * switches a roof logo and top label between a free spin message and a five-of-a-kind message.
 * After a base game spin, it presents the line win without the bonus win, or moves on to free
 * spins, auto spin or the bet state. After a free spin, it checks for five of a kind, converts
 * "Replace" cells into slide requests for OrionSlotMachineReelPlayer, and presents that spin's win
 * once the slides finish, or at once if there are none. Free spin data comes from
 * SetFreeSpinBonusData, which must run first. Each summary is read at index M_iFreeSpinsPlayed -
 * 1, so that counter must already include the current spin.
 */
using EVDALIX.DataPool;
using Genesis.Audio;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Reels.Events;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I003/SlotMachine")]
    public class OrionSlotMachine : SlotMachine
    {
        [SerializeField]
        private UISprite LogoRoofTop;
        [SerializeField]
        private UILabel labelTopMessage;

        private OrionFreeSpinProperties orionFreeSpinProperties;
        /// <summary>
        /// Slide requests for the current free spin; the list is reused and cleared at the start of
        /// each StackWildReplacement.
        /// </summary>
        List<ORION.OrionReelSlideProperties> orionReelSlideProperties;

        protected override void Awake()
        {
            // The list is created before base.Awake runs. Base initialization holds a lock on the
            // OrionSlotMachine type object, so Awake calls from several instances on different
            // threads would run it one at a time.
            orionReelSlideProperties = new List<ORION.OrionReelSlideProperties>();
            lock (typeof(OrionSlotMachine))
            {
                base.Awake();
            }
        }

        protected override string GameInitName
        {
            get { return "ORION_M4_V2"; }
        }

        /// <summary>
        /// Only the first BonusData entry is read, so a bonus with no entries fails here. The
        /// result goes both to orionFreeSpinProperties, which supplies wild positions and reels,
        /// and to the base freeSpinBonus, which supplies the win and retrigger figures read in
        /// OnFreeSpinSlideFinished.
        /// </summary>
        protected override void SetFreeSpinBonusData()
        {
            // Grab the bonus properties.
            orionFreeSpinProperties = lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<OrionFreeSpinProperties>();
            orionFreeSpinProperties.InitProperties();
            freeSpinBonus = orionFreeSpinProperties;
        }

        protected override void MakeBaseGameReady()
        {
            HideTopMessage();
            base.MakeBaseGameReady();
        }

        /// <summary>
        /// A free spin switches the top area to the free spin text. A base spin restores the logo
        /// and plays base reel music. Both then hand off to the base spin.
        /// </summary>
        public override void OnClickSpin()
        {
            if (M_bIsFreeSpin)
            {
                ShowFreeSpinMessage();
            }
            else
            {
                HideTopMessage();
                AudioManager musicManager = AudioManager.Get();
                if (null != musicManager)
                    musicManager.Play("Music.ReelSpinBase");
            }
            base.OnClickSpin();
        }

        protected override void DoFreeSpinLogic()
        {
            ShowFreeSpinMessage();
            base.DoFreeSpinLogic();
        }

        protected override void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
        {
            // Unsubscribing first means this handler runs once per spin, however many times the
            // reels raise SpinComplete.
            reelPlayer.Reels.SpinComplete -= new System.EventHandler<ReelSetSpinCompleteEvent>(OnReelSpinFinished);

            bool bPlayLineWinSound = false;
            long freeSpinWinAmount = 0;

            if (M_bIsFreeSpin)
            {
                //Stacked Wild Second Time
                if (UISlotMachine != null)
                {
                    // Shows M_lFreeSpinCount over that count plus the spins played, so 3 and 5
                    // give "3/8". Spin is locked until the slide and win presentation finish.
                    UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed), true, false);
                    UISlotMachine.SetIsBtnSpinEnable(false);
                }
                CheckFiveOfKind(orionFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].LineWins);
                // Win presentation for a free spin does not happen here. It continues in
                // OnFreeSpinSlideFinished, either after the reel slides or directly when no cell
                // needs replacing.
                StackWildReplacement(orionFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].WildPositions, orionFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels);
            }
            else
            {
                M_State = SlotMachine.EState.eWinPresentation;
                // The base game presents only the line win, so any bonus win is subtracted. For
                // example, a TotalWin of 500 with a TotalBonusWinThisRound of 200 leaves 300.
                freeSpinWinAmount = lastSpinResult.SpinResult.TotalWin;

                CheckFiveOfKind(lastSpinResult.SpinResult.ReelWins);

                // free spin check
                if (lastSpinResult.SpinResult.Bonus != null)
                {
                    freeSpinWinAmount -= lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound;
                    // A triggered bonus forces the win cycle even when the remaining line win is
                    // zero, so the trigger is always presented.
                    bPlayLineWinSound = true;
                    if (UISlotMachine != null)
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    ShowFreeSpinMessage();
                }
                else if (UISlotMachine != null) //转圈过程中Spin按钮遮罩不让点，等转圈完了之后更新数据再放开Spin按钮
                    UISlotMachine.SetPlayerCanSpin(false);

                if ((freeSpinWinAmount > 0) || bPlayLineWinSound)
                {
                    reelPlayer.WinCycle.CycleComplete += new System.EventHandler<System.EventArgs>(OnCycleComplete);
                    StartWinCycle(freeSpinWinAmount, BetMoneyPerLine * BetLineCount);
                    Coroutine cw = StartCoroutine(OnResultWin(0, freeSpinWinAmount));
                    // The balance shown leaves out all bonus wins. During free spins they are
                    // added back one spin at a time by OnFreeSpinSlideFinished.
                    MyInfo.Instance.Balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                }
                else
                {
                    // With no win, a free spin that can start right away takes over and the state
                    // is left as it is. Otherwise the balance is synced to the server value, and
                    // the machine returns to eBet unless an auto spin starts.
                    if (PlayFreeSpin(true))
                    {
                        if (UISlotMachine != null)
                        {
                            if (M_lFreeSpinCount > 0)
                                UISlotMachine.SetPlayerCanSpin(true);
                            else
                                UISlotMachine.SetIsBtnSpinEnable(false);
                        }

                        return;
                    }

                    MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
                    if (!PlayAutoSpin())
                    {
                        M_State = SlotMachine.EState.eBet;
                        if (UISlotMachine != null)
                            UISlotMachine.SetPlayerCanSpin(false);
                    }
                }
            }
        }

        /// <summary>
        /// When CheckIfShowFiveOfKind reports a hit, the roof logo is hidden and the label shows
        /// the localized five-of-a-kind text. Otherwise nothing changes, and the label keeps its
        /// previous text.
        /// </summary>
        void CheckFiveOfKind(PaylineData[] lineWin)
        {
            if (CheckIfShowFiveOfKind(lineWin))
            {
                if (LogoRoofTop != null)
                    LogoRoofTop.enabled = false;

                if (labelTopMessage != null)
                {
                    labelTopMessage.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.FiveOfKind");
                    labelTopMessage.enabled = true;
                }
            }
        }

        /// <summary>
        /// Only the logo is re-enabled here; the label's text and enabled flag are left unchanged.
        /// </summary>
        void HideTopMessage()
        {
            if (LogoRoofTop != null && !LogoRoofTop.enabled)
                LogoRoofTop.enabled = true;
        }

        void ShowFreeSpinMessage()
        {
            if (LogoRoofTop != null && LogoRoofTop.enabled)
                LogoRoofTop.enabled = false;

            if (labelTopMessage != null)
            {
                labelTopMessage.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.FreeSpins");
            }
        }

        /// <summary>
        /// For each reel index i, this counts the "Replace" cells in wildPositions[i], keeping the
        /// row of the last one and the strip position of resultReel[i] at that row, so both arrays
        /// must be aligned by reel. It returns true when slides were started and completion is
        /// asynchronous. It returns false after running OnFreeSpinSlideFinished synchronously.
        /// </summary>
        bool StackWildReplacement(Genesis.M4.BusinessLogic.Reel[] wildPositions, Reel[] resultReel)
        {
            OrionSlotMachineReelPlayer orionReelPlayer = (OrionSlotMachineReelPlayer)reelPlayer;

            int replaceCount = 0;
            int replaceRow = -1;
            long replaceId = -1;

            orionReelSlideProperties.Clear();

            for (int i = 0; i < wildPositions.Length; i++)
            {
                replaceCount = 0;
                for (int j = 0; j < wildPositions[i].Symbols.Length; j++)
                {
                    if (wildPositions[i].Symbols[j].Symbol.Equals("Replace"))
                    {
                        replaceCount++;
                        replaceRow = j;
                        replaceId = resultReel[i].Symbols[j].ReelPosition;
                    }
                }
                if (replaceCount > 0)
                {
                    // If the last Replace cell is in the bottom row, the reel slides down from
                    // that position minus the count; otherwise it slides up from the position plus
                    // the count. With 3 rows and Replace in rows 1 and 2 at position 40, this
                    // gives down, start 38, count 2. A single Replace in row 0 at position 10
                    // gives up, start 11, count 1.
                    if (replaceRow == orionReelPlayer.Reels.NumRows - 1)
                        orionReelSlideProperties.Add(new ORION.OrionReelSlideProperties(i, (int)(replaceId - replaceCount), replaceCount, ORION.E_SlideType.eDown));
                    else
                        orionReelSlideProperties.Add(new ORION.OrionReelSlideProperties(i, (int)(replaceId + replaceCount), replaceCount, ORION.E_SlideType.eUp));

                }
            }

            if (orionReelSlideProperties.Count > 0)
            {
                // The handler is subscribed before any slide starts, so the completion raised by
                // the reel player is received.
                orionReelPlayer.ReelsSlideComplete += new System.EventHandler<System.EventArgs>(OnReelsSlideFinished);
                orionReelPlayer.OnReelSlide(orionReelSlideProperties);
                return true;
            }
            else
            {
                OnFreeSpinSlideFinished();
                return false;
            }
        }

        private void OnReelsSlideFinished(object sender, System.EventArgs e)
        {
            OrionSlotMachineReelPlayer orionReelPlayer = (OrionSlotMachineReelPlayer)reelPlayer;
            // Unsubscribing keeps one slide batch from finishing a later free spin as well.
            orionReelPlayer.ReelsSlideComplete -= OnReelsSlideFinished;

            OnFreeSpinSlideFinished();
        }

        private void OnFreeSpinSlideFinished()
        {
            // Without bonus data there is nothing to present, so the machine goes straight back to
            // eBet.
            M_State = SlotMachine.EState.eFreeSpinWinPresentation;
            if (freeSpinBonus == null)
            {
                M_State = SlotMachine.EState.eBet;
                return;
            }

            bool bPlayLineWinSound = false;
            long freeSpinWinAmount = 0;

            freeSpinWinAmount = (long)freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound;
            // A retrigger counts as a reason to run the win cycle even when this spin won nothing.
            bPlayLineWinSound = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount > 0 ? true : false;

            if ((freeSpinWinAmount > 0) || bPlayLineWinSound)
            {
                reelPlayer.WinCycle.CycleComplete += new System.EventHandler<System.EventArgs>(OnCycleComplete);
                StartWinCycle(freeSpinWinAmount, BetMoneyPerLine * BetLineCount);
                Coroutine cw = StartCoroutine(OnResultWin(0, freeSpinWinAmount));

                if (M_bIsFreeSpin)
                {
                    if (bPlayLineWinSound)
                        dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify, freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount.ToString());

                    // Balance is the server balance minus all bonus wins, plus the wins of the
                    // free spins played so far. With CurrentBalance 10000, TotalBonusWins 900 and
                    // summaries of 100, 0 and 250 after three spins, it shows 9100 + 350 = 9450.
                    long wonAmount = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                    long totalfreeSpinWonAmount = 0;

                    for (int i = 0; i < M_iFreeSpinsPlayed; i++)
                        totalfreeSpinWonAmount += (long)freeSpinBonus.SpinSummaries[i].TotalWonThisRound;

                    wonAmount += totalfreeSpinWonAmount;

                    MyInfo.Instance.Balance = wonAmount;

                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetBounsCurrentWin(totalfreeSpinWonAmount.ToString(), true);
                        if (M_lFreeSpinCount > 0)
                            UISlotMachine.SetPlayerCanSpin(true);
                        else
                            UISlotMachine.SetIsBtnSpinEnable(false);
                    }
                }
            }
            else
            {
                // With no win and no retrigger, the next free spin starts if possible. Otherwise
                // the balance is synced and, still in free spin mode, the free spin sequence is
                // stopped with Spin locked.
                if (PlayFreeSpin(true))
                {
                    if (UISlotMachine != null)
                    {
                        if (M_lFreeSpinCount > 0)
                            UISlotMachine.SetPlayerCanSpin(true);
                        else
                            UISlotMachine.SetIsBtnSpinEnable(false);
                    }

                    return;
                }

                MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
                if (M_bIsFreeSpin)
                {
                    if (UISlotMachine != null)
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    StopFreeSpins();
                }
            }
        }
    }
}
