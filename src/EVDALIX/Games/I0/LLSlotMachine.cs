/*
 * Runs this game's spin flow on top of SlotMachine. A bonus round from the demo controller
 * replaces the server's, and free spin data is converted through LLFreeSpinProperties. After each
 * free spin, the reels it stopped on are compared with the spin's final reels, and the differing
 * cells go into m_diffData. Each cell is animated and then switched, one at a time:
 * OnSymbolTransitionAnimate leads to TransitioningSymbols, then OnReelSetSwitchSymbol to
 * SwitchingSymbol, which starts the next cell or calls OnFreeSpinChangeSymbolFinished. Win
 * presentation and the balance update happen only after that.
 */
using Genesis.Presentation.Reels;
using EVDALIX;
using EVDALIX.Games;
using System.Collections;
using Genesis;
using Genesis.Presentation.Symbols.GAF;
using Genesis.Audio;
using System;
using UnityEngine;
using System.Collections.Generic;
using Genesis.Presentation;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Reels.Events;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
using EVDALIX.DataPool;
using Reel = Genesis.M4.BusinessLogic.Reel;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I002/SlotMachine")]
    public class LLSlotMachine : SlotMachine
    {
        /// <summary>
        /// Set by SetFreeSpinBonusData or SetDemoFreeSpinBonusData, and read during free spins at
        /// index M_iFreeSpinsPlayed - 1.
        /// </summary>
        protected LLFreeSpinProperties llFreeSpinProperties;
        /// <summary>
        /// Queue of cells still to change during a free spin, keyed by flat cell index with the
        /// final symbol name as value; the sorting makes cells run in ascending index order.
        /// </summary>
        protected SortedList<long, string> m_diffData;

        #region Unity function
        protected override void Awake()
        {
            base.Awake();

            // Created here because OnReelSpinFinished clears it before each use.
            m_diffData = new SortedList<long, string>();
        }
        #endregion
        protected override string GameInitName
        {
            get
            {
                return "WHITE_BUFFALO_M4_GAME1_V1";
            }
        }

        /// <summary>
        /// 設定FreeSpin資訊
        /// </summary>
        protected override void SetFreeSpinBonusData()
        {
            // The demo button's bonus round carries no properties: its free spins are the demo controller's.
            if(null == lastSpinResult.SpinResult.Bonus.BonusData[ 0 ].Properties)
            {
                SetDemoFreeSpinBonusData();
                return;
            }
            // Only the first bonus data entry is read, and InitProperties must run before the
            // properties go to freeSpinBonus.
            llFreeSpinProperties = lastSpinResult.SpinResult.Bonus.BonusData[ 0 ].Properties.PopulateArtifact<LLFreeSpinProperties>();
            llFreeSpinProperties.InitProperties();

            freeSpinBonus = llFreeSpinProperties;
        }

        protected override void SetDemoFreeSpinBonusData()
        {
            // The cast requires demoController to be an LLDemoController.
            llFreeSpinProperties = ((LLDemoController)demoController).GetFreeSpinData();
            freeSpinBonus = llFreeSpinProperties;
        }

        /// <summary>
        /// A bonus round set by the demo button takes the answer's place, its win counted in the spin's.
        /// </summary>
        protected override void OnSpinComplete(object sender, SpinResponseEvent e)
        {
            LLDemoController llDemoController = demoController as LLDemoController;
            // If a demo controller has a bonus round waiting, it is taken here; otherwise the
            // server's answer is left alone.
            BonusRound demoBonusRound = (null != llDemoController) ? llDemoController.RemoveBonusRoundnData() : null;
            if(null != demoBonusRound)
            {
                e.response.SpinResult.Bonus = demoBonusRound;
                // The old bonus win is swapped for the demo one: with TotalWin 500, TotalBonusWins
                // 200 and a demo round of 800, TotalWin becomes 1100 and TotalBonusWins 800,
                // keeping the base win of 300.
                e.response.SpinResult.TotalWin += demoBonusRound.TotalBonusWinThisRound - e.response.SpinResult.TotalBonusWins;
                e.response.SpinResult.TotalBonusWins = demoBonusRound.TotalBonusWinThisRound;
            }
            base.OnSpinComplete(sender, e);
        }

        /// <summary>
        /// handle spinFinished event 原參數e: ReelSetSpinCompleteEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
        {
            // The handler detaches itself, so a spin's completion is handled once.
            reelPlayer.Reels.SpinComplete -= OnReelSpinFinished;

            bool hasBonusSummary = false;

            long totalWin = 0;

            if(M_bIsFreeSpin)
            {
                m_diffData.Clear();
                // The summary at M_iFreeSpinsPlayed - 1 is used, so the played count must already
                // include this spin.
                m_diffData = GetDiffBetweenStopReelAndFinialReel( llFreeSpinProperties.SpinSummaries[ M_iFreeSpinsPlayed -1 ].Reels  , llFreeSpinProperties.SpinSummaries[ M_iFreeSpinsPlayed - 1 ].TxReels );
                if(m_diffData != null  && m_diffData.Count > 0)
                {
                    // Spinning stays blocked while cells are changing.
                    if(UISlotMachine != null)
                        UISlotMachine.SetIsBtnSpinEnable( false );

                    var llSlotMachineReelPlayer = (LLSlotMachineReelPlayer)reelPlayer;
                    llSlotMachineReelPlayer.SymbolTransitionInBonus += TransitioningSymbols;
                    // Only the first cell is started here; the events chain through the rest.
                    llSlotMachineReelPlayer.OnSymbolTransitionAnimate( (int)m_diffData.Keys[0] , m_diffData.Values[0] );
                }
                else
                {
                    // With no changed cells, win presentation starts at once.
                    OnFreeSpinChangeSymbolFinished();
                }


            }
            else
            {

                M_State = EState.eWinPresentation;
                
                totalWin = lastSpinResult.SpinResult.TotalWin;

                var bonus = lastSpinResult.SpinResult.Bonus;
                if(bonus!=null)
                {
                    // The bonus win is taken out so only the base win is shown: a TotalWin of 1100
                    // with a bonus of 800 shows 300.
                    totalWin -= bonus.TotalBonusWinThisRound;
                    hasBonusSummary = true;

                    if(UISlotMachine != null)
                        UISlotMachine.SetIsBtnSpinEnable( false );
                }
                else
                {
                    if(UISlotMachine != null)
                        UISlotMachine.SetPlayerCanSpin( false);

                }
                


                // A bonus round enters the win cycle even when the base win is zero.
                if(totalWin > 0 || hasBonusSummary)
                {
                    reelPlayer.WinCycle.CycleComplete += OnCycleComplete;

                    StartWinCycle( totalWin, BetMoneyPerLine * BetLineCount );

                    Coroutine co = StartCoroutine( OnResultWin( 0, totalWin, false ) );

                    // The shown balance leaves out bonus wins, which
                    // OnFreeSpinChangeSymbolFinished adds back one spin at a time.
                    Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
      
                }
                else
                {
                    // A true result means the free spin flow has taken over, so the balance update
                    // below is skipped.
                    if(PlayFreeSpin( true ))
                    {
                        //有玩過Feature FreeSpin 後所有SpinFinished
                        if(UISlotMachine != null)
                        {
                            if(M_lFreeSpinCount > 0)
                                UISlotMachine.SetPlayerCanSpin( true );
                            else
                                UISlotMachine.SetIsBtnSpinEnable( false );
                        }
                        return;
                    }

                    Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;

                    // If auto spin does not start another spin, the machine goes back to betting.
                    if(!PlayAutoSpin())
                    {
                        M_State = EState.eBet;
                        if(UISlotMachine != null)
                            UISlotMachine.SetPlayerCanSpin( false);
                    }  
                }
            }
        }

        /// <summary>
        /// Both reel arrays must have the same shape. The key is reel times that reel's symbol
        /// count plus the row, so with 3 symbols per reel, reel 2 row 1 gives key 7. SortedList.Add
        /// throws on a repeated key.
        /// </summary>
        protected SortedList<long, string> GetDiffBetweenStopReelAndFinialReel(Reel[] stopReels, Reel[] finialReels)
        {
            SortedList<long , string> diffSymbol = new SortedList<long, string>();
            for(int i = 0 ; i < stopReels.Length; i++ )
            {
                for(int j = 0; j < stopReels[i].Symbols.Length; j++)
                {  
                    if( !stopReels[i].Symbols[j].Symbol.Equals( finialReels[i].Symbols[j].Symbol ))
                    {
                        int idx = i * stopReels[i].Symbols.Length + j;
                        diffSymbol.Add( idx  ,finialReels[i].Symbols[j].Symbol );
                    }
                }
            }

            return diffSymbol;

        }

        /// <summary>
        /// Runs when a cell's transition animation ends. It swaps its own subscription for
        /// SwitchingSymbol, removes the first cell from the queue, then switches that cell's
        /// symbol.
        /// </summary>
        protected void TransitioningSymbols(object sender, System.EventArgs e)
        {
            var llSlotMachineReelPlayer = (LLSlotMachineReelPlayer)reelPlayer;
            llSlotMachineReelPlayer.SymbolTransitionInBonus -= TransitioningSymbols;

            llSlotMachineReelPlayer.SymbolSwitchInBonus += SwitchingSymbol;

            int matrixKey = (int)m_diffData.Keys[0];
            string symbolName = m_diffData.Values[0];

            // The cell is removed before the switch, so SwitchingSymbol sees only the cells still
            // left.
            bool successDelete = m_diffData.Remove( matrixKey );
            llSlotMachineReelPlayer.OnReelSetSwitchSymbol( matrixKey , symbolName );
        }

        /// <summary>
        /// Runs when a cell's switch ends: it starts the next queued cell, or moves to win
        /// presentation when none are left.
        /// </summary>
        protected  void SwitchingSymbol(object sender , System.EventArgs e)
        {
            var llSlotMachineReelPlayer = (LLSlotMachineReelPlayer)reelPlayer;
            llSlotMachineReelPlayer.SymbolSwitchInBonus -= SwitchingSymbol;
            if(m_diffData != null && m_diffData.Count > 0)
            {
                llSlotMachineReelPlayer.SymbolTransitionInBonus += TransitioningSymbols;
                llSlotMachineReelPlayer.OnSymbolTransitionAnimate( (int)m_diffData.Keys[0] , m_diffData.Values[0] );
            }
            else
            {
                OnFreeSpinChangeSymbolFinished();
            }

        }

        protected void OnFreeSpinChangeSymbolFinished()
        {
            M_State = EState.eFreeSpinWinPresentation;
                    
            
            // Without free spin data, the machine returns to betting.
            if (freeSpinBonus == null)
            {
                M_State = EState.eBet;
                return;
            }
            bool hasBonusSummary = false;
            long winThisRound = 0;

                    
            winThisRound = (long)freeSpinBonus.SpinSummaries[ M_iFreeSpinsPlayed - 1 ].TotalWonThisRound ;
            // InitProperties sets RetriggerAmount above zero only for retriggering spins.
            hasBonusSummary = freeSpinBonus.SpinSummaries[ M_iFreeSpinsPlayed - 1 ].RetriggerAmount > 0;


            if(winThisRound > 0|| hasBonusSummary)
            {
                reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
                StartWinCycle(winThisRound, BetMoneyPerLine * BetLineCount);
                Coroutine co = StartCoroutine(OnResultWin(0, winThisRound, false));

                if (hasBonusSummary)
                {
                    dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify, freeSpinBonus.FreeSpins.ToString());
                }

                // The balance is rebuilt up to the current spin: CurrentBalance 10000,
                // TotalBonusWins 900 and spin wins of 100 and 200 give 9100 + 300 = 9400.
                long balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                long totalFreeSpinsWin = 0;
                for (int i = 0; i < M_iFreeSpinsPlayed; i++)
                {
                    totalFreeSpinsWin += (long)( freeSpinBonus.SpinSummaries[ i ].TotalWonThisRound );
                }
                balance += totalFreeSpinsWin;

                Singleton<MyInfo>.Instance.Balance = balance;
                if(UISlotMachine != null)
                {
                    UISlotMachine.SetBounsCurrentWin( totalFreeSpinsWin.ToString() , true);
                    if(M_lFreeSpinCount > 0)
                        UISlotMachine.SetPlayerCanSpin( true );
                    else
                        UISlotMachine.SetIsBtnSpinEnable( false );
                }
            }
            else
            {

                if(PlayFreeSpin( true))
                {
                    if(UISlotMachine != null)
                    {
                        if(M_lFreeSpinCount > 0)
                            UISlotMachine.SetPlayerCanSpin( true );
                        else
                            UISlotMachine.SetIsBtnSpinEnable( false );
                    }
                }
                else
                {
                    // With no win and no free spin taking over, the full balance is shown.
                    Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;


                    if(M_bIsFreeSpin)
                    {
                        if(UISlotMachine != null)
                            UISlotMachine.SetIsBtnSpinEnable( false );

                        // Free spins are stopped only if the machine is still in free spin mode.
                        StopFreeSpins();
                    }
                }
                
            }


            if(UISlotMachine != null)
            {
                // Shows the spins left over the total: 7 left with 3 played gives "7/10".
                UISlotMachine.SetFreeSpinCounter( M_lFreeSpinCount + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed), true, false );
            }
        }
    }
}
