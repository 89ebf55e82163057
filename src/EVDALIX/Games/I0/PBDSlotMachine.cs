/*
 * Handles each spin response for this slot game, then drives what is shown after the reels stop.
 * When the response carries bonus data, OnSpinComplete replaces the result's reels, line wins and
 * totals with those from PBDBonusProperties and sets the reel stop positions from them.
 * OnReelSpinFinished then picks one of three paths: a plain line-win cycle, a win cycle delayed by
 * two seconds for a bonus with no "PIC" symbols, or the shooting feature when "PIC" symbols are
 * present. The win-cycle and shooting callbacks finish with a result dialog, then auto spin or the
 * bet state. lastSpinResult, pbdBonusProperties, wildpos and the bonus flag are shared by all of
 * these steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Genesis.M4.Events;
using Genesis.M4.Web.Client;
using Genesis.Presentation;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;
using Genesis.Presentation.Symbols;
using Genesis.Audio;
using EVDALIX.DataPool;
using EVDALIX.UI;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I015/SlotMachine")]
    public class PBDSlotMachine : SlotMachine
    {
        /// <summary>
        /// Chooses what showBonusDialog reports: Pinata shows TotalBonusWins plus TotalZombiePrize
        /// and restores base-game audio, while noPinata waits one extra second and shows
        /// TotalBonusWins alone.
        /// </summary>
        private enum eBonus
        {
            Pinata,
            noPinata
        }

	    /// <summary>
	    /// Parsed from the first bonus data entry in OnSpinComplete and only reassigned when a
	    /// response carries bonus data; the win, balance and prize code after the reels stop reads
	    /// it.
	    /// </summary>
	    private PBDBonusProperties pbdBonusProperties;

	    /// <summary>
	    /// Set in OnReelSpinFinished when TotalZombiePrize is above zero and not cleared by OnSpin,
	    /// so it still blocks standing up while the next spin runs.
	    /// </summary>
	    private bool isBouns = false;
	    private bool M_isBouns
	    {
		    get { return isBouns; }
		    set { isBouns = value; }
	    }

	    /// <summary>
	    /// Row index on reel index 2 where the WILD was found by showWildDroped; bonus effects use
	    /// this row and the row above it.
	    /// </summary>
	    private int wildpos;

	    [SerializeField]
	    private Animator winBg;

	    /// <summary>
	    /// Set once the result dialog is shown, so the next OnSpin knows to close it.
	    /// </summary>
	    private bool bShowBonusResult = false;
        /// <summary>
        /// Null when reelPlayer is not a PBDSlotMachineReelPlayer, because of the as cast.
        /// </summary>
        protected PBDSlotMachineReelPlayer pbdReelPlayer{
            get{ return reelPlayer != null ? reelPlayer as PBDSlotMachineReelPlayer : null; }
        }

        protected override string GameInitName { get { return "M4-0058"; } }

        protected override void OnSpinComplete(object sender, SpinResponseEvent e)
        {
            if (UISlotMachine != null)
                UISlotMachine.SetPlayerStop();
			
        	// Unsubscribes straight away, so each subscription handles a single response.
        	EvsaVoClient.Instance.spinCompleted -= OnSpinComplete;

			lastSpinResult = null;
			lastSpinResult = e.response;
		
			 if ( lastSpinResult.SpinResult.Bonus != null
				&& lastSpinResult.SpinResult.Bonus.BonusData != null
				&& lastSpinResult.SpinResult.Bonus.BonusData.Length > 0 )
			{
				pbdBonusProperties = lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<PBDBonusProperties>();
				pbdBonusProperties.InitProperties();
				
				lastSpinResult.SpinResult.Reels 	   = pbdBonusProperties.TxReels;
				lastSpinResult.SpinResult.ReelWins 	   = pbdBonusProperties.TxPaylines;
				lastSpinResult.SpinResult.TotalLineWins= pbdBonusProperties.TotalLineWins;

				// Example: a response TotalBonusWins of 500 and a property TotalBonusWins of 200
				// leave 300.
				lastSpinResult.SpinResult.TotalBonusWins -= pbdBonusProperties.TotalBonusWins;

				// Reads Reels[2] after the replacement above, so the wild is searched for in the
				// bonus reels.
				if( pbdBonusProperties.TotalZombiePrize > 0 )
					showWildDroped();
				
				for(int i=0;i<lastSpinResult.SpinResult.Reels.Length;i++)
				{
					Genesis.M4.BusinessLogic.Reel reel = lastSpinResult.SpinResult.Reels[i];
					// Shifts the first symbol's position down by one, e.g. ReelPosition 7 becomes
					// stop position 6; only bonus responses set the stop positions here.
					reelStopPositions[i] = reel.Symbols[0].ReelPosition - 1;
				}
			 }

			M_State = EState.eSpin;
			reelPlayer.Reels.SpinComplete += OnReelSpinFinished;

			// If the result arrived after the wait timed out, the reels are stopped at once
			// instead of waiting for a stop request.
			if(bIsWaitResultTimeout)
			{
				StopAllReels();
			}
        }


		protected override void OnQuickStop()
		{
			// Pushes the result reels, including any bonus replacement, to the reel set before the
			// base stop runs.
			updateReelSymbols();
			base.OnQuickStop();
		}

		protected override void OnStop()
		{
			// Same symbol push as in OnQuickStop, for the normal stop path.
			updateReelSymbols();
			base.OnStop();
		}

		private void updateReelSymbols()
		{
			if( pbdReelPlayer != null )
				pbdReelPlayer.SetSymbols( lastSpinResult.SpinResult.Reels );
		}

        protected override void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
        {
            CancelReelSpinCompleteEvent();
			long nWin = 0;

			nWin = pbdBonusProperties.TotalLineWins;

			// Disabling the spin button below keeps the player from spinning while a bonus is
			// being presented.
			M_isBouns = pbdBonusProperties.TotalZombiePrize > 0 ? true : false;

            if(UISlotMachine != null)
                UISlotMachine.SetIsBtnSpinEnable(!M_isBouns);

			M_State = EState.eWinPresentation;

			if(M_isBouns)
			{
				// Bonus with no "PIC" symbols: restarts the appear music and plays the cuss effect
				// on the wild row. Example: line wins 0 and zombie prize 300 give a shown win of
				// 300.
				if(pinatas().Count == 0)
				{
					AudioManager audioMgr = AudioManager.Get();
					if(null != audioMgr)
					{
						if (audioMgr.IsPlaying("Music.Bonus.Appear"))
						{
							audioMgr.StopSound("Music.Bonus.Appear");
						}

						audioMgr.Play("Music.Bonus.Appear");
					}
					
					PBDScrollingReelSet reelSet = reelPlayer.Reels as PBDScrollingReelSet;
					reelSet.BonusEffect(eBonusEffect.cuss, 2, wildpos);
					
					if(nWin <=0)
						nWin = pbdBonusProperties.TotalZombiePrize;
				}
			}
				

			if(nWin > 0)
			{
				winBg.Play("LampWin",0,0f);

				// A bonus with no "PIC" symbols waits two seconds so the bonus effect can play
				// before the win cycle.
				if( M_isBouns && pinatas().Count == 0)
				{
					StartCoroutine(bonusShowDelay(nWin));
				}
				else
				{
					reelPlayer.WinCycle.CycleComplete += OnCycleComplete;

					StartWinCycle( nWin, TotalBetMoney );

					StartCoroutine( OnResultWin( 0, nWin) );

					// The zombie prize is held back from the shown balance, e.g. 10,000 minus 300
					// shows 9,700, until OnCycleComplete or OnBonusWinMoney sets the full balance.
					MyInfo.Instance.Balance = lastSpinResult.CurrentBalance - pbdBonusProperties.TotalZombiePrize;
				}
			}
			else
			{
				MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;

				if( M_isBouns)
				{
					// With "PIC" symbols and no line win, the shooting feature starts without a
					// win cycle and the bet state is skipped.
					if(pinatas().Count > 0)
					{
						winBg.Play("LampWin",0,0f);

						StartShootingFeature();
					
						return;
					}
				}

				if(PlayAutoSpin() == false)
				{
					M_State = EState.eBet;
			        if(UISlotMachine != null)
						UISlotMachine.SetPlayerCanSpin(false);
				}
			}
		}

		/// <summary>
		/// Runs the same steps as the immediate win branch, after a two-second delay.
		/// </summary>
		private IEnumerator bonusShowDelay(long nWin)
		{
			yield return new WaitForSeconds(2);

			reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
			
			StartWinCycle( nWin, TotalBetMoney );
			
			StartCoroutine( OnResultWin( 0, nWin) );
			
			MyInfo.Instance.Balance = lastSpinResult.CurrentBalance - pbdBonusProperties.TotalZombiePrize;
		}
		
		
		/// <summary>
        /// reelPlayer의 연출이 종료된 후 stop 상태로 변경합니다.
        /// </summary>
        protected override void OnCycleComplete(object sender, EventArgs e)
		{
			reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;

			// After the line-win cycle, a bonus with "PIC" symbols moves on to the shooting
			// feature; a bonus without them plays Bomb on the row above the wild and cuss on the
			// wild row, then ticks up TotalBonusWins and shows the noPinata dialog.
			if( M_isBouns)
			{
				if(pinatas().Count > 0)
				{
					StartShootingFeature();
           
					return;
				}
			}

			if( M_isBouns)
			{
				StopWinCycle();
				PBDScrollingReelSet reelSet = reelPlayer.Reels as PBDScrollingReelSet;
				reelSet.BonusEffect(eBonusEffect.Bomb, 2, wildpos - 1);
				reelSet.BonusEffect(eBonusEffect.cuss, 2, wildpos);

				PlayResultWinTicker( "RESULT.Win.Ticker", lastSpinResult.SpinResult.TotalBonusWins, true );
				
				MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;

				StartCoroutine(showBonusDialog(eBonus.noPinata));
			}
			else if(PlayAutoSpin() == false)
			{
				M_State = EState.eBet;
			
		        if(UISlotMachine != null)
					UISlotMachine.SetPlayerCanSpin(false);
			}
        }

		private IEnumerator showBonusDialog(eBonus status)
		{
			if(status == eBonus.noPinata)
			{
				yield return new WaitForSeconds(1);

                dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinResultNotify, (lastSpinResult.SpinResult.TotalBonusWins).ToString("N0"));
                bShowBonusResult = true;
			}
			else
			{
                dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinResultNotify, (lastSpinResult.SpinResult.TotalBonusWins + pbdBonusProperties.TotalZombiePrize).ToString("N0"));
                bShowBonusResult = true;
			}

			// Keeps the dialog up for 1.5 seconds before auto spin or the return to betting.
			yield return new WaitForSeconds(1.5f);

			if(status == eBonus.Pinata)
				SetBaseGameAudio();

			if(PlayAutoSpin() == false)
			{
				M_State = EState.eBet;
			
				if(UISlotMachine != null)
					UISlotMachine.SetPlayerCanSpin(false);
			}
		}
		
		/// <summary>
		/// Scans rows 0 to 2 of reel index 2 for "WILD". The last match wins and row 1 is the
		/// default: WILD in rows 0 and 2 gives 2.
		/// </summary>
		private void showWildDroped()
		{
			int pos = 1;

            for (int a = 0; a < 3; a++)
            {
                if(lastSpinResult.SpinResult.Reels[2].Symbols[a].Symbol.Contains("WILD"))
                    pos = a;
            }

			PBDScrollingReelSet reelSet = reelPlayer.Reels as PBDScrollingReelSet;
			reelSet.AddWildBomb(pos);
			wildpos = pos;

		}

		/// <summary>
		/// Rebuilt from lastSpinResult on every call. It scans 5 reels by 3 rows for "PIC", with
		/// Key as the symbol index col and Value as the reel index raw. "PIC" at reel 3, symbol 1
		/// gives (1, 3).
		/// </summary>
		private List<KeyValuePair<int, int>> pinatas()
		{
            List<KeyValuePair<int, int>> pinatasData = new List<KeyValuePair<int, int>>();

			for(int raw = 0; raw < 5;raw++)
			{			
				for(int col =0; col < 3; col++)
				{
					if(lastSpinResult.SpinResult.Reels[raw].Symbols[col].Symbol.Contains("PIC"))
                        pinatasData.Add(new KeyValuePair<int, int>( col, raw));
				}
			}

            return pinatasData;
		}

        

		/// <summary>
		/// Copies ZombieHeadPrizes in order; an empty array gives an empty list.
		/// </summary>
		private List<float> pinataPrize()
		{
			List<float> prizedatas = new List<float>();
			
			for( int col = 0;pbdBonusProperties.ZombieHeadPrizes.Length > col;col++)
				prizedatas.Add(pbdBonusProperties.ZombieHeadPrizes[col]);

            return prizedatas;
		}

		private void setWildIdle(bool isIdle, int pos)
		{
			PBDScrollingReelSet reelSet = reelPlayer.Reels as PBDScrollingReelSet;
			reelSet.setWildStatusToIdle(isIdle, pos);
		}

		private void StartShootingFeature()
		{
			// Stops the win cycle and switches to bonus audio before the shooting starts; does
			// nothing further when the reel player is not the PBD type.
			StopWinCycle();
			SetBonusGameAudio();
				
			if(pbdReelPlayer != null)
			{
				pbdReelPlayer.OnShootingFeatureComplete += OnShootingFeatureComplete;
				pbdReelPlayer.OnBonusMoneyUpdate += OnBonusWinMoney;
                pbdReelPlayer.StartShootingFeature(pinatas(), wildpos, pinataPrize());
			}
		}

		/// <summary>
		/// Removes itself after one call. The ticker shows TotalBonusWins plus TotalZombiePrize,
		/// and the full balance is released here.
		/// </summary>
		private void OnBonusWinMoney( object sender, EventArgs e)
		{
			if(pbdReelPlayer!=null )
				pbdReelPlayer.OnBonusMoneyUpdate -= OnBonusWinMoney;

			PlayResultWinTicker( "RESULT.Win.Ticker", lastSpinResult.SpinResult.TotalBonusWins + pbdBonusProperties.TotalZombiePrize, true );
			
			MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
		}

		private void OnShootingFeatureComplete( object sender, EventArgs e)
		{
			if(pbdReelPlayer!=null )
				pbdReelPlayer.OnShootingFeatureComplete -= OnShootingFeatureComplete;

			// Puts the wild into its idle state, which the next OnSpin undoes.
			setWildIdle(true, wildpos);
			
			StartCoroutine(showBonusDialog(eBonus.Pinata));
		}

		protected override void OnSpin()
		{

			if(bShowBonusResult)
			{
				PBDSlotDialogMessage ssmsg = dialogMessage as PBDSlotDialogMessage;
				ssmsg.CloseMessage();
			}
				

			// Returns the lamp from its win animation to normal only if LampWin is the current
			// state.
			if(winBg.GetCurrentAnimatorStateInfo(0).IsName("LampWin"))
				winBg.Play("LampNormal",0,0f);

			if(M_isBouns)
				setWildIdle(false, wildpos);

            bigWin.StopBigWin();
			bShowBonusResult = false;
			base.OnSpin();
		}


        public bool CheckBonusStatus()
		{
			return M_isBouns;
		}

		/// <summary>
		/// Standing up is refused while the bonus flag from the last spin is set.
		/// </summary>
		public override bool IsEnablePlayerStandUp(long GSN)
		{
			if(M_isBouns == true)
				return false;

			return base.IsEnablePlayerStandUp(GSN);
		}
    }
}
