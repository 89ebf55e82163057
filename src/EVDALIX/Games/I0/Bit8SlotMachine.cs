/*
 * Runs a slot game's end-of-spin flow. After the reels stop it shows the base wins, then either
 * starts a pick-feature free-spin bonus or plays a chain of cascades: marked symbols are shot and
 * show their prizes, reels slide, and any new line wins are shown. Each stage is an event or
 * coroutine whose completion handler unsubscribes itself and starts the next one.
 * currentCascadeId, the asteroid and slide countdowns and iCurrentFeatureIdx are the shared cursor
 * through the chain. OnCycleComplete is where every stage returns, and it chooses between free
 * spins, the next cascade, autospin or betting.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using EVDALIX.Games.I0.I016;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;
using Genesis.Presentation.Reels.Behaviours;
using Genesis.M4.BusinessLogic;
using EVDALIX.DataPool;
using GAF;
using Genesis.Presentation.Symbols.Flexible;
using Genesis.Audio;
using EVDALIX.Tools;
using Reel = Genesis.Presentation.Reels.Reel;
namespace EVDALIX.Games.I0
{
	#region SlotMachine
	[AddComponentMenu("EVDALIX/SLOTS/I0/I016/SlotMachine")]
	public class Bit8SlotMachine : SlotMachine
	{
		[SerializeField]
		Bit8BackgroundController bitBackgroundController;
		/// <summary>
		/// Cascade data for the round. SetFreeSpinBonusData sets it from bonus entry 0, and
		/// StopFreeSpins replaces it with the entry at iCurrentFeatureIdx. startCascadeFeature and
		/// OnCycleComplete read its CascadeSummaries.
		/// </summary>
		Bit8FeatureProperties bitFeatureProperties;
		/// <summary>
		/// Index into the spin's BonusData. It is reset to 0 each time the reels stop and raised to
		/// 1 once every cascade has been shown, after which OnCycleComplete checks entry 1 for a
		/// pick feature or ends the round.
		/// </summary>
		uint iCurrentFeatureIdx = 0;
		/// <summary>
		/// Countdowns into AsteroidList and slideDataList. Each starts at its list's count and is
		/// decremented before use, so items run from the last added back to index 0, and a value of
		/// 0 in a completion handler means all are done.
		/// </summary>
		int currentAsteroidId = 0;
		/// <summary>
		/// Cascade being played, or -1 before the first one. OnReelSpinFinished reads a value of 0
		/// after its direct OnCycleComplete call to learn that cascade 0 has already started and
		/// set the balance.
		/// </summary>
		int currentCascadeId = -1;
		int currentSlideReelId = -1;
		List<Asteroid> AsteroidList = new List<Asteroid>();
		List<Bit8SlideData> slideDataList = new List<Bit8SlideData>();
		bool bPickfeature = false;
		[SerializeField]
		Bit8BonusGame bonus;
		/// <summary>
		/// True from StartFreeSpins until StopFreeSpins; while set, IsEnablePlayerStandUp refuses.
		/// </summary>
		bool Isbit8BonusGame = false;
		[SerializeField]
		Bit8AniticipationController AntiAnimControl;
		/// <summary>
		/// Null when no reel player is set or it is not a Bit8SlotMachineReelPlayer, because the as
		/// cast yields null.
		/// </summary>
		Bit8SlotMachineReelPlayer bitReelPlayer
		{
			get
			{
				if (reelPlayer != null)
					return reelPlayer as Bit8SlotMachineReelPlayer;
				else
					return null;
			}
		}

		#region OverrideVirtualFunction
		protected override string GameInitName
		{
			get { return  "M4-0062"; }
		}
		/// <summary>
		/// Clears the big-win and win-cycle display left from the previous spin before the base
		/// spin starts.
		/// </summary>
		protected override void OnSpin()
		{
			bigWin.StopBigWin();
			StopWinCycle();
			base.OnSpin();
		}

		/// <summary>
		/// Splits the result into what is shown now and the bonus part: the bonus round's own win
		/// is taken out of TotalWin, so only base wins feed the win cycle. For example, a TotalWin
		/// of 500 with 400 from the bonus leaves 100 to show.
		/// </summary>
		protected override void OnReelSpinFinished( object sender, ReelSetSpinCompleteEvent e )
		{
			CancelReelSpinCompleteEvent();
			
			long TotalWin = 0;
			bool isBonusGame = false;
			iCurrentFeatureIdx = 0;
			M_State = EState.eWinPresentation;
			TotalWin = lastSpinResult.SpinResult.TotalWin;

			if(lastSpinResult.SpinResult.Bonus != null)
			{
				TotalWin -= lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound;
				isBonusGame = true;
				if(UISlotMachine != null)
					UISlotMachine.SetIsBtnSpinEnable(false);
			}else
			{
				if(UISlotMachine != null)
					UISlotMachine.SetPlayerCanSpin(false);
			}

			if(TotalWin > 0 || isBonusGame)
			{
				currentCascadeId = -1;
				
				reelPlayer.WinCycle.CycleComplete += OnCycleComplete;

				// Bonus is only dereferenced when TotalWin is not positive, which in this branch
				// means a bonus exists. With no base win and a non-pick bonus there is no win
				// cycle to wait for, so OnCycleComplete is called directly and the first cascade
				// starts at once.
				if(TotalWin > 0 || lastSpinResult.SpinResult.Bonus.BonusData[iCurrentFeatureIdx].BonusType.Equals("Pick Feature"))
				{
					StartWinCycle( TotalWin, TotalBetMoney );
					Coroutine doOnResultWin = StartCoroutine(OnResultWin( 0f, TotalWin, false ));
				}
				else
				{
					OnCycleComplete(this, EventArgs.Empty);
				}	

				// A value of 0 means the direct OnCycleComplete call already started cascade 0,
				// whose startCascadeFeature set the balance. Otherwise the balance shown leaves
				// out bonus winnings until they are presented.
				if(currentCascadeId != 0)
				{
					MyInfo.Instance.Balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
				}
			}
			else
			{
				MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
				
				if(PlayAutoSpin() == false)
				{
					M_State = EState.eBet;
					if(UISlotMachine != null)
						UISlotMachine.SetPlayerCanSpin(false);
				}
			}
		}

		/// <summary>
		/// Reached after the base win cycle, after each cascade's line-win cycle, and through
		/// direct or recursive calls. Unsubscribing first keeps a later cycle from calling it a
		/// second time.
		/// </summary>
		protected override void OnCycleComplete( object sender, EventArgs e )
		{
			reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;
			
			bool isBonusRound = (null != lastSpinResult.SpinResult.Bonus);
			
			if (isBonusRound)
			{
				if(lastSpinResult.SpinResult.Bonus.BonusData[0].BonusType.Equals("Pick Feature"))
				{
					M_State = EState.eFreeSpinIntro;
					
					if(UISlotMachine != null)
						UISlotMachine.SetIsBtnSpinEnable(false);
					bonus.SetFreeSpinBonusData(lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<Bit8FeatureProperties>());
					bonus.OnBonusGameComplete += OnBonusGameCompleteCallback;
					StartFreeSpins();
				}else
				{		
					// When the first entry is not a pick feature, a pick feature can only follow
					// as entry 1. It is found here once iCurrentFeatureIdx has reached 1 after the
					// cascades.
					if(lastSpinResult.SpinResult.Bonus.BonusData.Length > 1)
					{
						if(lastSpinResult.SpinResult.Bonus.BonusData[iCurrentFeatureIdx].BonusType.Equals("Pick Feature"))
						{
							M_State = EState.eFreeSpinIntro;
							
							if(UISlotMachine != null)
								UISlotMachine.SetIsBtnSpinEnable(false);
							bonus.SetFreeSpinBonusData(lastSpinResult.SpinResult.Bonus.BonusData[iCurrentFeatureIdx].Properties.PopulateArtifact<Bit8FeatureProperties>());
							bonus.OnBonusGameComplete += OnBonusGameCompleteCallback;
							StartFreeSpins();
							return;
						}
					}
		
					// Entry 1 is not a pick feature, so the feature sequence is over and control
					// returns to autospin or betting.
					if(iCurrentFeatureIdx == 1)
					{
						if (PlayAutoSpin() == false)
						{
							M_State = EState.eBet;
							if(UISlotMachine != null)
								UISlotMachine.SetPlayerCanSpin(false);
						}
					}
					else if ((currentCascadeId + 1 ) < bitFeatureProperties.CascadeSummaries.Length)
					{
						StopWinCycle();
						currentCascadeId++;
						startCascadeFeature(currentCascadeId);
					}else 
					{
						// All cascades are shown, so the code moves to the next bonus entry and
						// re-enters. For BonusData of [cascade, pick] the re-entry starts free
						// spins. For [cascade] alone it reaches the iCurrentFeatureIdx == 1 branch
						// and ends the round, so the recursion goes at most one level deep.
						currentCascadeId = -1;
						
						iCurrentFeatureIdx++;
						OnCycleComplete(this, EventArgs.Empty);
					}
				}
				return;
			}

			if (PlayAutoSpin() == false)
			{
				M_State = EState.eBet;
				
				if(UISlotMachine != null)
					UISlotMachine.SetPlayerCanSpin(false);
			}
		}
		#endregion


		/// <summary>
		/// Builds the animation plan for one cascade and fires the first asteroid. Reels are
		/// scanned from last to first, and each reel's symbols from the highest index down to 0.
		/// Each Replace symbol becomes an Asteroid that takes the next CreditPrizes entry in scan
		/// order, so there must be at least as many prizes as Replace symbols.
		/// </summary>
		private void startCascadeFeature(int cascadeId)
		{
			AsteroidList.Clear();
			slideDataList.Clear();
			
			//to record some information for animation
			for(int i = bitFeatureProperties.CascadeSummaries[cascadeId].SymbolsToReplace.Length - 1; i > -1; i--)
			{
				Bit8SlideData slideData = new Bit8SlideData(i);
				int startSignIdx = -1;
				for(int j = (bitFeatureProperties.CascadeSummaries[cascadeId].SymbolsToReplace[i].Symbols.Length - 1); j > -1; j--)
				{
					if(bitFeatureProperties.CascadeSummaries[cascadeId].SymbolsToReplace[i].Symbols[j].Symbol == "Replace")
					{
						AsteroidList.Add(new Asteroid(i, j, bitFeatureProperties.CascadeSummaries[cascadeId].CreditPrizes[AsteroidList.Count]));
						slideData.colsToMove ++;
						if (startSignIdx < 0)
							startSignIdx = j;
					}
					
					// From the first replaced position found down to index 0, every cascaded
					// symbol name is collected. For a reel with Replace at positions 1 and 3 of 0
					// to 3, colsToMove becomes 2 and newSymbolName holds the cascaded names at 3,
					// 2, 1 and 0.
					if(startSignIdx != -1)
						slideData.newSymbolName.Add(bitFeatureProperties.CascadeSummaries[cascadeId].CascadedReels[i].Symbols[j].Symbol);
				}
				// A reel with no Replace symbol gets no slide entry.
				if(startSignIdx != -1)
					slideDataList.Add(slideData);
			}
			currentAsteroidId = AsteroidList.Count;
			currentSlideReelId = slideDataList.Count;
			
			//pre-counting the win and balance
			long currentWin = (lastSpinResult.SpinResult.TotalScatterWins + lastSpinResult.SpinResult.TotalLineWins);
			long confirmedWin = lastSpinResult.SpinResult.TotalWin - lastSpinResult.SpinResult.TotalBonusWins;
			long confirmedBalance = currentWin + lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalWin;
			for(int i = 0; i < cascadeId + 1; i++)
			{
				for(int j = 0; j < bitFeatureProperties.CascadeSummaries[i].CreditPrizes.Length; j++)
				{
					confirmedWin += bitFeatureProperties.CascadeSummaries[i].CreditPrizes[j];
					confirmedBalance +=  bitFeatureProperties.CascadeSummaries[i].CreditPrizes[j];
				}
				// The line wins of the cascades before this one were paid when they were shown.
				if(i < cascadeId && bitFeatureProperties.CascadeSummaries[i].ReelWins != null)
				{
					foreach(PaylineData win in bitFeatureProperties.CascadeSummaries[i].ReelWins)
						confirmedBalance += win.Prize;
				}
			}	
			updateMoney(confirmedWin, confirmedBalance);
			
			AsteroidShootingEvent();
		}
		
		
		/// <summary>
		/// Expects at least one asteroid left, because the counter is decremented before indexing.
		/// The completion callback unsubscribes itself, so each shot advances the chain once.
		/// </summary>
		private void AsteroidShootingEvent()
		{
			currentAsteroidId -- ;
			int currentId = currentAsteroidId;
			AsteroidsSound ("Bonus.Laser");
			bitBackgroundController.LaserGun(AsteroidList[currentId].reel, AsteroidList[currentId].pos);
			bitReelPlayer.ShootingAsteroid(AsteroidList[currentId].reel, AsteroidList[currentId].pos, AsteroidList[currentId].prize);
			bitReelPlayer.OnAsteroidComplete += OnAsteroidCompleteCallback;
		}
		
		/// <summary>
		/// Restarts the named sound from the beginning if it is already playing, and does nothing
		/// when there is no AudioManager.
		/// </summary>
		private void AsteroidsSound( string audioName )
		{
			AudioManager audioMgr = AudioManager.Get();
		    if (null != audioMgr)
		    {
		        if (audioMgr.IsPlaying( audioName ))
		            audioMgr.StopSound( audioName );            
		
		        audioMgr.Play( audioName );
		    }
		}
		
		/// <summary>
		/// Chains the shots one after another. When the countdown reaches 0, every prize pop-up is
		/// closed and the reel slides begin.
		/// </summary>
		private void OnAsteroidCompleteCallback(object sender, EventArgs e)
		{
			bitReelPlayer.OnAsteroidComplete -= OnAsteroidCompleteCallback;
			
			if(currentAsteroidId == 0){
				startReelSlideEvent();
			}else
			{
				AsteroidShootingEvent();
			}
		}
		
		private void startReelSlideEvent()
		{
			foreach(Asteroid ast in AsteroidList)
			{
				bitReelPlayer.closePopUpPrize(ast.reel, ast.pos);
			}
			ReelSlideEvent();
		}
		
		/// <summary>
		/// Same countdown pattern as the shots, over slideDataList. The reel index comes from the
		/// slide data, not from the list position.
		/// </summary>
		private void ReelSlideEvent()
		{
			currentSlideReelId -- ;
			
			bitReelPlayer.SlideReelEvent(slideDataList[currentSlideReelId].reelId, slideDataList[currentSlideReelId]);
			bitReelPlayer.OnReelSlideComplete += OnReelSlideCompleteCallback;
		}
		
		private void OnReelSlideCompleteCallback(object sender, EventArgs e)
		{
			bitReelPlayer.OnReelSlideComplete -= OnReelSlideCompleteCallback;
			if(currentSlideReelId == 0)
			{
				EndOfCascadeFeature(currentCascadeId, AsteroidList);
			}else
			{
				ReelSlideEvent();
			}
		}
		
		/// <summary>
		/// Shows this cascade's line wins if it has any, and the win cycle started by
		/// featureLineWin then returns control through OnCycleComplete. Otherwise it moves to the
		/// next cascade or the next bonus entry, the same way OnCycleComplete does.
		/// </summary>
		private void EndOfCascadeFeature(int cascadeId, List<Asteroid> AsteroidList)
		{
			bool bLineWin = false;
			
			if(bitFeatureProperties.CascadeSummaries[cascadeId].ReelWins != null)
			{
				if(bitFeatureProperties.CascadeSummaries[cascadeId].ReelWins.Length != 0)
					bLineWin = true;
			}
			
			if(bLineWin)
			{
				Coroutine waitForsomeTime = StartCoroutine(featureLineWin(cascadeId));
			}else if((currentCascadeId + 1) < bitFeatureProperties.CascadeSummaries.Length)
			{
				StopWinCycle();
				currentCascadeId++;
				startCascadeFeature(currentCascadeId);
			}else
			{
				currentCascadeId = -1;
				
				iCurrentFeatureIdx++;
				OnCycleComplete(this, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Pays and shows one cascade's line wins after a half-second pause. Adding TotalLineWin to
		/// the current balance supplies the amount startCascadeFeature left out; prizes of 40 and
		/// 60 raise the balance by 100. When a big win starts, the win cycle waits for its delay
		/// first.
		/// </summary>
		IEnumerator featureLineWin(int cascadeId)
		{
			yield return new WaitForSeconds(0.5f);
			PaylineData[] WinLines = bitFeatureProperties.CascadeSummaries[cascadeId].ReelWins;
			
			if (reelPlayer != null)
			{
				reelPlayer.WinCycle.CycleComplete += OnCycleComplete;

				reelPlayer.WinCycle.SetWins(WinLines, null);

				long TotalLineWin = 0;
				foreach(PaylineData win in WinLines){
					TotalLineWin += win.Prize;
				}

				updateMoney(TotalLineWin , TotalLineWin + MyInfo.Instance.Balance);

				//禁止点击SPIN按钮
				UISlotMachine.SetPlayerCanSpin(false);
				Bit8BigWinController qBigWin;
				if( bigWin.StartBigWin( TotalLineWin, TotalBetMoney ) )
				{
					qBigWin = bigWin as Bit8BigWinController;
					float waitTime = qBigWin.GetBigWinDelay();
					yield return new WaitForSeconds( waitTime );
				}
				reelPlayer.WinCycle.StartWincycle();
			}			
		}
		
		/// <summary>
		/// Starts the win ticker coroutine for newPrize and sets the balance immediately.
		/// </summary>
		void updateMoney(long newPrize, long balance)
		{
			Coroutine updateMoney = StartCoroutine(OnResultWin( 0f, newPrize, false ));
			MyInfo.Instance.Balance = balance;
			
		}
		
		
		#region FreeSpinModify
		/// <summary>
		/// Reads bonus entry 0 as the cascade properties and also exposes them as freeSpinBonus,
		/// whose FreeSpins count StartFreeSpins shows.
		/// </summary>
		protected override void SetFreeSpinBonusData()
		{
			bitFeatureProperties = lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<Bit8FeatureProperties>();
			freeSpinBonus = bitFeatureProperties;
		}
		
		/// <summary>
		/// Shows the free-spin notice; MakeFreeSpinReady runs on the dialog's scene transition.
		/// </summary>
		protected override void StartFreeSpins()
		{
			Isbit8BonusGame = true;
			if( dialogMessage != null )
			{
				dialogMessage.OnSencetransitionCallback += this.MakeFreeSpinReady;
				dialogMessage.ShowDialogMessage( E_DialogStatus.GetFreeSpinNotify, freeSpinBonus.FreeSpins.ToString() );
			}
			SetBonusGameAudio();
		}
		
		void OnBonusGameCompleteCallback( object sender, EventArgs e )
		{
			bonus.OnBonusGameComplete -= OnBonusGameCompleteCallback;
			if(UISlotMachine != null)
				UISlotMachine.SetIsBtnSpinEnable(false);
			StopFreeSpins();
		}
		
		/// <summary>
		/// Totals the free-spin rounds of the entry at iCurrentFeatureIdx and applies its
		/// multiplier: rounds winning 100 and 200 with a multiplier of 3 give 900. The balance
		/// jumps to the server's final balance, and the base game returns on the dialog's
		/// transition.
		/// </summary>
		protected override void StopFreeSpins()
		{
			Isbit8BonusGame = false;
			
			bitFeatureProperties = new Bit8FeatureProperties();
			bitFeatureProperties = lastSpinResult.SpinResult.Bonus.BonusData[iCurrentFeatureIdx].Properties.PopulateArtifact<Bit8FeatureProperties>();
			long freeSpinWin = 0;
			
			for( int i = 0; i < bitFeatureProperties.Rounds.Length; i++ )
			{
				freeSpinWin += bitFeatureProperties.Rounds[i].TotalWonThisRound;
			}
			freeSpinWin *= bitFeatureProperties.Multiplier;
			
			MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
			
			if( dialogMessage != null )
			{
				dialogMessage.OnBtnClecked += StopingFreeSpins;
				dialogMessage.OnSencetransitionCallback += this.MakeBaseGameReady;
				string total = CommonTools.MoneyFormat(freeSpinWin, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
				dialogMessage.ShowDialogMessage( E_DialogStatus.FreeSpinResultNotify, total );
			}
		}
		
		protected override void SetBaseGameBackground()
		{
			bitBackgroundController.SetBaseGame();
		}
		
		protected override void SetFreeGameBackground()
		{
			bitBackgroundController.SetBounsGame();
		}
		/// <summary>
		/// Each Make...Ready handler unsubscribes itself first, so one dialog transition triggers
		/// it once. Entering free spins resets the win ticker to 0 and hides the base UI and the
		/// reel texture.
		/// </summary>
		protected override void MakeFreeSpinReady()
		{
			if( dialogMessage != null )
				dialogMessage.OnSencetransitionCallback -= this.MakeFreeSpinReady;
			reelPlayer.WinCycle.StopWinCycle();
			PlayResultWinTicker( "RESULT.Win.Ticker", 0, true );
			if(UISlotMachine != null)
				UISlotMachine.gameObject.SetActive(false);
			bitReelPlayer.IsShowingReel(false);
			SetFreeGameBackground();
		}
		
		protected override void MakeBaseGameReady()
		{
			if( dialogMessage != null )
				dialogMessage.OnSencetransitionCallback -= this.MakeBaseGameReady;
			if(UISlotMachine != null)
				UISlotMachine.gameObject.SetActive(true);
			bitReelPlayer.IsShowingReel(true);
			StopWinCycle();
			SetBaseGameBackground();
		}
		
		/// <summary>
		/// Refuses while the bonus flag is set, the base class refuses, free spins are running, or
		/// the state is free-spin idle.
		/// </summary>
		public override bool IsEnablePlayerStandUp( Int64 GSN )
		{
			if(Isbit8BonusGame)
			{
				return false;
			}
			if( !base.IsEnablePlayerStandUp( GSN ) )
			{
				return false;
			}
			
			//if on freespin, user can't stand up & can't exit
			if( M_bIsFreeSpin || M_State == EState.eFreeSpinIdle  ) 
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Set only when the first anticipation reel index is above 1; in any other case it keeps
		/// its earlier value.
		/// </summary>
		int FirstAnticipationReel = 0;
		
		protected override void ApplyAnticipationBehaviours(List<int> lnAnticipation )
		{
			if(lnAnticipation.Count > 0)
			{
				if(lnAnticipation[0] > 1)
					FirstAnticipationReel = lnAnticipation[0];
			}
			base.ApplyAnticipationBehaviours(lnAnticipation);
		}
		
		/// <summary>
		/// Tags the reel with a Bit8AnticipationBehaviour whose stat picks the effect: the last
		/// reel gets endReel and the others get midReel. When this reel is FirstAnticipationReel,
		/// the reel before it is also tagged firstReel.
		/// </summary>
		protected override void ApplyParticleAnticipationHelper(ScrollingReelSet reels, int nReelIndex, int nMultiplier, string sAnticipateSound)
		{
			
			if ((null == reels) || (null == reels.Reels) || (reels.Reels.Count <= nReelIndex))
				return;
			
			Reel reel = reels.Reels[nReelIndex];
			Bit8AnticipationBehaviour antiBehaviourCurrentReel = reel.AddBehaviour<Bit8AnticipationBehaviour>();

			
			if(nReelIndex == FirstAnticipationReel){
				Reel fistAntiReel = reels.Reels[nReelIndex - 1];
				Bit8AnticipationBehaviour antiBehaviourFirstAntiReel = fistAntiReel.AddBehaviour<Bit8AnticipationBehaviour>();	
				if(nReelIndex == reels.Reels.Count - 1)
				{
					antiBehaviourFirstAntiReel.setAntiStat(Bit8AnticipationBehaviour.EAnticipateStat.firstReel, bitBackgroundController, nReelIndex-1, AntiAnimControl);
					antiBehaviourCurrentReel.setAntiStat(Bit8AnticipationBehaviour.EAnticipateStat.endReel, bitBackgroundController, nReelIndex, AntiAnimControl);
				}else
				{
					antiBehaviourFirstAntiReel.setAntiStat(Bit8AnticipationBehaviour.EAnticipateStat.firstReel, bitBackgroundController, nReelIndex-1, AntiAnimControl);
					antiBehaviourCurrentReel.setAntiStat(Bit8AnticipationBehaviour.EAnticipateStat.midReel, bitBackgroundController, nReelIndex, AntiAnimControl);
				}
			}else
			{
				if(nReelIndex == reels.Reels.Count - 1)
				{
					antiBehaviourCurrentReel.setAntiStat(Bit8AnticipationBehaviour.EAnticipateStat.endReel, bitBackgroundController, nReelIndex, AntiAnimControl);
				}else
				{
					antiBehaviourCurrentReel.setAntiStat(Bit8AnticipationBehaviour.EAnticipateStat.midReel, bitBackgroundController, nReelIndex, AntiAnimControl);
				}
			}
			// The stop delay grows by nMultiplier steps of AnticipationTimePerReel. For example, a
			// delay of 1.0, a multiplier of 2 and 0.5 per step give 2.0.
			float newStopDelay = reels.StopDelays[nReelIndex] + nMultiplier * AnticipationTimePerReel;
			
			antiBehaviourCurrentReel.NewScrollSpeed = AnticipationSpeed * reels.SpinSpeeds[nReelIndex];
			antiBehaviourCurrentReel.NewStopDelay = newStopDelay;
		}
		
		
		#endregion
	}
	/// <summary>
	/// Record of one shot: reel index, row position and credit prize.
	/// </summary>
	public class Asteroid{
		public int reel;
		public int pos;
		public long prize;
		public Asteroid(int _reel, int _pos, long _prize)
		{
			reel = _reel;
			pos = _pos;
			prize = _prize;
		}
	}
	/// <summary>
	/// Relays the reel set's asteroid and slide completions to the slot machine. Each request
	/// subscribes to the reel set, and the callback unsubscribes before raising its own event, so
	/// one request yields one notification.
	/// </summary>
	public class Bit8SlotMachineReelPlayer : SlotReelPlayer
	{
		[SerializeField]
		UITexture reelTexture;
		public EventHandler<EventArgs> OnReelSlideComplete;
		public EventHandler<EventArgs> OnAsteroidComplete;

		Bit8ScrollingReelSet bitReelSet
		{
			get
			{
				if (Reels != null)
					return Reels as Bit8ScrollingReelSet;
				else
					return null;
			}
		}

		public void IsShowingReel(bool isShow)
		{
			reelTexture.enabled = isShow;
		}

		public void ShootingAsteroid(int reel, int pos, long prize)
		{
			bitReelSet.ShootingAsteroid(reel, pos, prize);
			bitReelSet.OnAsteroidComplete += OnAsteroidCompleteCallback;
		}

		public void closePopUpPrize(int reel, int pos)
		{
			bitReelSet.closePopUpPrize(reel, pos);
		}

		private void OnAsteroidCompleteCallback(object sender, EventArgs e)
		{
			bitReelSet.OnAsteroidComplete -= OnAsteroidCompleteCallback;
			if (null != OnAsteroidComplete)
			{
				OnAsteroidComplete(this, EventArgs.Empty);
			}
		}

		public void SlideReelEvent(int reel, Bit8SlideData slideData)
		{
			bitReelSet.SlideReelEvent(reel, slideData);
			bitReelSet.OnReelSlideComplete += OnReelSlideCompleteCallback;
		}

		private void OnReelSlideCompleteCallback(object sender, EventArgs e)
		{
			bitReelSet.OnReelSlideComplete -= OnReelSlideCompleteCallback;
			if (null != OnReelSlideComplete)
			{
				OnReelSlideComplete(this, EventArgs.Empty);
			}
		}
	}
	#endregion
}
