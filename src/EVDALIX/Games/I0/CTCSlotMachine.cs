/*
 * Runs one slot game on top of the shared SlotMachine flow, from start-up through each spin, its
 * bonus and the return to the base game. At start-up it asks for the last spin, which restores the
 * chicken positions and the previous bet, and then sets up line betting and the reels. On each
 * spin the server response, or a canned demo response, is unpacked. Its first bonus entry holds
 * the base-game chicken data. Its optional second entry picks BonusState and feeds
 * ctcFreeSpinProperties, which free spins, the wheel and the pick game then read. Most steps run
 * from one-shot event handlers that unsubscribe themselves on entry, so the order is: reels stop,
 * chicken crossing or wild slide, win cycle, then the next spin or the bonus dialogs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EVDALIX;
using EVDALIX.DataPool;
using Genesis.M4;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.M4.Events;
using Genesis.M4.Web.Client;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Behaviours;
using Genesis.Presentation.Reels.Events;
using EVDALIX.Tools;

using UnityEngine;

using EVDALIX.Games.I0.I018;

using Reel = Genesis.M4.BusinessLogic.Reel;
using Genesis.Demo;
using Genesis.Demo.NGUI;
using Genesis.Audio;

namespace EVDALIX.Games.I0
{
	/// <summary>
	/// Game-specific machine that adds the chicken crossing, stacked-wild slides during free spins,
	/// wheel and pick bonuses, and crosswalk-based reel anticipation to the base SlotMachine.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/I0/I018/SlotMachine")]
	public class CTCSlotMachine : SlotMachine
	{
		/// <summary>
		/// Hidden while a five-of-kind or free-spin message is shown, and turned back on by
		/// HideTopMessage when the game returns to base play.
		/// </summary>
		[SerializeField] UISprite LogoRoofTop;
		[SerializeField] UILabel labelTopMessage;
		/// <summary>
		/// Parsed from the second bonus entry of the triggering spin. Its SpinSummaries are read at
		/// index M_iFreeSpinsPlayed-1, so that counter must be at least 1 whenever they are read.
		/// </summary>
		private CTCFreeSpinProperties ctcFreeSpinProperties;
		/// <summary>
		/// Reused buffer of per-reel slide requests; StackWildReplacement clears it before filling
		/// it for each free spin.
		/// </summary>
		private List<ReelSlideProperties> ctcReelSlideProperties;
		/// <summary>
		/// Base-game data from the first bonus entry; its chicken positions and feature multipliers
		/// go to the chicken controller once the reels stop.
		/// </summary>
		private CTCBaseGameProperties lastSpinProperties;
		[SerializeField] CTCChickenController ChickenCtl;
		[SerializeField] CTCScrollingReelSet CTCReels;
		[SerializeField] CTCBackgroundController BGController;
		[SerializeField] CTCBonusWheel BonusWheel;
		[SerializeField] CTCBonusPick BonusPick;
		/// <summary>
		/// Set in OnSpinComplete from the second bonus entry's type, read by StartFreeSpins and
		/// MakeBaseGameReady, and reset to none by CTCBonusReturnBaseGame.
		/// </summary>
		BonusType BonusState = BonusType.none;
		/// <summary>
		/// Bet of the last spin, taken from the last-spin response; when it is nonzero it overrides
		/// the default per-line bet, but only if ResultChickenPos has run before InitCTCLineGame.
		/// </summary>
		long InitBetMoney = 0;
		/// <summary>
		/// Starts as three zeros, which ResultChickenPos uses as the chicken positions when the
		/// last-spin response carries no chicken data.
		/// </summary>
		private long[] LastChickenPositions = new long[3];
		private long[] NextChickenPositions = new long[3];
		/// <summary>
		/// Returns null when no reel player is set or when it is not the game-specific player type.
		/// </summary>
		protected CTCSlotMachineReelPlayer ctcSlotMachineReelPlayer
		{
			get
			{
				if( reelPlayer != null )
				{
					return reelPlayer as CTCSlotMachineReelPlayer;
				}
				return null;
			}
		}

		/// <summary>
		/// The list is created before base.Awake so that it exists for any later call. Locking on
		/// the type lets only one instance of this class run base.Awake at a time.
		/// </summary>
		protected override void Awake()
		{
			ctcReelSlideProperties = new List<ReelSlideProperties>();
			lock (typeof(CTCSlotMachine))
			{
				base.Awake ();
			}
		}
		
		protected override string GameInitName
		{
			get
			{
				return "M4-0060";
			}
		}

		/// <summary>
		/// Source of canned JSON spin responses, one per demo type, used by SetDemoResult.
		/// </summary>
		[SerializeField] CTCDemoSpinResult demo;
		/// <summary>
		/// Taken from the demo controller in DoSpinRequest and cleared in OnSpin and
		/// MakeBaseGameReady, so a demo type covers only one spin.
		/// </summary>
		CTCDemoType _currentDemoType = CTCDemoType.none;

		/// <summary>
		/// Replaces the default start-up. The two handlers are attached before RequestLastSpin so
		/// that neither response can arrive unheard.
		/// </summary>
		protected override void OnInit(object sender, InitEvent e)
		{	
			((CTCEvsaVoClient)EvsaVoClient.Instance).lastSpinReceived += ResultChickenPos;
			((CTCEvsaVoClient)EvsaVoClient.Instance).gameInit += OnCTCGameInit;
			((CTCEvsaVoClient)EvsaVoClient.Instance).RequestLastSpin();	
		}

		/// <summary>
		/// One-shot handler that restores the previous game state. The body is used only if it
		/// mentions "chicken" and has a bonus with at least one entry; otherwise the chickens are
		/// placed from LastChickenPositions.
		/// </summary>
		public void ResultChickenPos(object sender, PostEventArgs e)
		{
			((CTCEvsaVoClient)EvsaVoClient.Instance).lastSpinReceived -= ResultChickenPos;
			if (e.Data != null && e.Data.Contains("chicken")
				&& JsonRestClient.FromJsonString<CTCSpinResult>(e.Data).Bonus != null
				&& JsonRestClient.FromJsonString<CTCSpinResult>(e.Data).Bonus.BonusData.Length>0)
			{
				lastSpinProperties = JsonRestClient.FromJsonString<CTCSpinResult>(e.Data).Bonus.BonusData[0].Properties.PopulateArtifact<CTCBaseGameProperties>();
				ChickenCtl.ChickenPosInit(lastSpinProperties.ChickenPositions);
				LastChickenPositions = lastSpinProperties.ChickenPositions;
				CTCSpinResult NextSpinReslut =  JsonRestClient.FromJsonString<CTCSpinResult>(e.Data);
				InitBetMoney =NextSpinReslut.StateContainer.SpinRequest.Bet;
			}
			else
			{
				ChickenCtl.ChickenPosInit(LastChickenPositions);
			}
		}

		/// <summary>
		/// A null response logs an error and leaves the machine in its current state. Otherwise it
		/// sets the balance and the line game, builds the reels, keeps the spin button disabled and
		/// enters eBet.
		/// </summary>
		private void OnCTCGameInit(object sender, InitEvent e)
		{
			if(e.response == null)
			{
				Error(MethodInfo.GetCurrentMethod().Name + " > Could not init game");
				return;
			}

			MyInfo.Instance.Balance = e.response.Balance;
			// The as-cast yields null if the game artifact is of another type.
			SimpleGameArtifact ga = e.response.Game as SimpleGameArtifact;

			Logic.CurrentGameType = E_GameType.eLine;
			InitCTCLineGame(ga);

			reelPlayer.InitReels(ga);

			if( UISlotMachine != null )
			{
				UISlotMachine.SetMaxBetLabel( CommonTools.MoneyFormat( Logic.MaxBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false, true, true ) );
				UISlotMachine.SetPlayerCanSpin( false );
			}
			
			M_State = EState.eBet;
		}

		/// <summary>
		/// The valid bets are the BetMultipliers values cast to int and sorted ascending. If the
		/// default bet is not among them, the smallest one is used. Example: values 5, 1 and 10
		/// with default 3 give [1, 5, 10] and a bet of 1. A nonzero InitBetMoney then replaces the
		/// bet, even if it is not in the list.
		/// </summary>
		private void InitCTCLineGame(SimpleGameArtifact ga)
		{
			BetMoneyPerLine = (int)ga.Config.DefaultBet;
			BetLineCount = ga.Lines.NumberOfLines;
			Logic.LineCount = ga.Lines.NumberOfLines;

			List<int> ValidList = new List<int>();
			foreach(KeyValuePair<double, double> kv in ga.Config.BetMultipliers)
			{
				ValidList.Add((int)kv.Value);
				ValidList.Sort();
			}
			
			Logic.ValidBets = ValidList;
			
			if(ValidList.Contains(BetMoneyPerLine) == false)
			{
				if(ValidList.Count > 0)
				{
					BetMoneyPerLine = ValidList[0];
				}
			}
			if(InitBetMoney !=0)
			{
				BetMoneyPerLine = (int)InitBetMoney;
			}
		}

		/// <summary>
		/// Detaches the start-up handler, so later init responses no longer reconfigure the game.
		/// It then parses the second bonus entry, initializes it and publishes it as freeSpinBonus
		/// for the base class and updateReelSymbols.
		/// </summary>
		protected override void SetFreeSpinBonusData()
		{
			((CTCEvsaVoClient)EvsaVoClient.Instance).gameInit -= OnCTCGameInit;
			ctcFreeSpinProperties = lastSpinResult.SpinResult.Bonus.BonusData[1].Properties.PopulateArtifact<CTCFreeSpinProperties>();
			ctcFreeSpinProperties.InitProperties();

			freeSpinBonus = ctcFreeSpinProperties;
		}
		
		/// <summary>
		/// Runs both as a dialog transition callback and through ReturnFromCTCExtraBonus, and
		/// detaches itself from the dialog so that it fires once. CTCBonusReturnBaseGame must stay
		/// last, because it resets BonusState, which the two FreeGame checks above still read.
		/// </summary>
		protected override void MakeBaseGameReady( )
		{
			_currentDemoType = CTCDemoType.none;

			if(BonusState == BonusType.FreeGame)
			{
				ChickenCtl.startBaseGame();	
			}
			HideTopMessage();

			if(BonusState == BonusType.FreeGame)
			{
				CTCReels.ToggleBonus(false);
			}

			if( dialogMessage != null )
			{
				dialogMessage.OnSencetransitionCallback -= this.MakeBaseGameReady;
			}
			
			M_bIsFreeSpin = false;
			
			if( UISlotMachine != null )
			{
				UISlotMachine.SetBaseSpinUI();
				
				UISlotMachine.SetFreeSpinCounter( string.Empty, false, false );
				UISlotMachine.SetBounsCurrentWin( string.Empty, false );
			}
			
			StopWinCycle();

			CTCBonusReturnBaseGame(BonusState);
		}		

		/// <summary>
		/// The summary index M_iFreeSpinsPlayed-1 assumes base.DoFreeSpinLogic has already counted
		/// the current free spin.
		/// </summary>
		protected override void DoFreeSpinLogic()
		{						
			ShowFreeSpinMessage();
			base.DoFreeSpinLogic();
			checkFreeGameWildPosition(ctcFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].Reels);
		}

		/// <summary>
		/// OnSpinComplete is attached before the request goes out. The demo controller hands over
		/// its gaff and demo type once, because the Remove calls take them out of the controller.
		/// </summary>
		protected override bool DoSpinRequest()
		{
			EvsaVoClient.Instance.spinCompleted += OnSpinComplete;
			
			StartCoroutine( "ReelStopDelay" );
			
			bIsWaitResultTimeout = false;
			SpinResponse response = null;  
			
			if (null != demoController)
			{				
				debugGaff = demoController.RemoveActiveGaff();
				CTCNGUIDemoController _ctcdemo = demoController as CTCNGUIDemoController;
				_currentDemoType = _ctcdemo.RemoveDemoType();
			}

			if (response != null)
			{
				OnSpinComplete(this, new SpinResponseEvent(response));
				return true;
			}

			SpinRequest request = CreateSpinRequest();
			
			EvsaVoClient.Instance.Spin(request);
			return true;
		}
		
		/// <summary>
		/// One-shot response handler. It reads the first bonus entry without a check, so every
		/// response must carry one. When a demo gaff is active, the received result is replaced by
		/// canned demo data, and only the chicken positions of the real response are kept.
		/// </summary>
		protected override void OnSpinComplete(object sender, SpinResponseEvent e)
		{			
			if( UISlotMachine != null )
			{				
				UISlotMachine.SetPlayerStop();
			}

			EvsaVoClient.Instance.spinCompleted -= OnSpinComplete;
			lastSpinResult = null;
			NextChickenPositions = e.response.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<CTCBaseGameProperties>().ChickenPositions;
			if (null != debugGaff)
			{
				CTCBaseGameProperties debugProperty = e.response.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<CTCBaseGameProperties>();
				ChickenCtl.SetPosBeforeDemo(debugProperty.ChickenPositions);
				SetDemoResult();
			}else
			{
				lastSpinResult = e.response;
			}

			// Stop positions are zero-based; for example, a top symbol at ReelPosition 12 gives a
			// stop position of 11.
			for( int i = 0; i < lastSpinResult.SpinResult.Reels.Length; ++i )
			{
				Reel reel = lastSpinResult.SpinResult.Reels[ i ];
				reelStopPositions[ i ] = reel.Symbols[ 0 ].ReelPosition - 1;
			}

			if(lastSpinResult.SpinResult.Bonus!=null && lastSpinResult.SpinResult.Bonus.BonusData != null
				&& lastSpinResult.SpinResult.Bonus.BonusData.Length > 0)
			{
				// Moves the line wins out of the bonus totals. Example: if TotalBonusWins is 500
				// and the base data reports line wins of 200, then TotalLineWins becomes 200,
				// TotalBonusWins 300, and TotalBonusWinThisRound also drops by 200.
				if(lastSpinResult.SpinResult.Bonus.BonusData[0].BonusType.Equals("Crosstown-Base"))
				{
					CTCBaseGameProperties baseGameProperties = lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<CTCBaseGameProperties>();
					lastSpinResult.SpinResult.ReelWins = baseGameProperties.ReelWins;
					lastSpinResult.SpinResult.TotalLineWins = baseGameProperties.TotalLineWins;
					lastSpinResult.SpinResult.TotalBonusWins -= baseGameProperties.TotalLineWins;
					lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound -= lastSpinResult.SpinResult.TotalLineWins;

					lastSpinProperties = baseGameProperties;

					if(lastSpinResult.SpinResult.Bonus.BonusData.Length > 1)
					{
						// The free-game type is matched with Contains and the wheel type with
						// Equals. Only the free game sets the spin count and resets
						// M_iFreeSpinsPlayed to zero.
						CTCFreeSpinProperties bonusData = lastSpinResult.SpinResult.Bonus.BonusData[1].Properties.PopulateArtifact<CTCFreeSpinProperties>();
						if(lastSpinResult.SpinResult.Bonus.BonusData[1].BonusType.Contains("StandardSpinFeature"))
						{	
							BonusState = BonusType.FreeGame;						
							SetFreeSpinBonusData();
							M_lFreeSpinCount = bonusData.SpinSummaries.Length;
							M_iFreeSpinsPlayed = 0;							
						}else if(lastSpinResult.SpinResult.Bonus.BonusData[1].BonusType.Equals("Hard-Boiled-Bonus"))
						{
							BonusState = BonusType.WheelGame;
							SetCTCBonusGameData();
						}else if(lastSpinResult.SpinResult.Bonus.BonusData[1].BonusType.Contains("Chicken-Caesar-Bonus"))
						{
							BonusState = BonusType.PickGame;
							SetCTCBonusGameData();
						}
					}else 
					{
						// Without a second entry there is no real bonus, so Bonus is cleared; the
						// later checks treat a null Bonus as no bonus.
						lastSpinResult.SpinResult.Bonus = null;
					}
				}
			}

			M_State = M_bIsFreeSpin ? EState.eFreeSpin : EState.eSpin;
			reelPlayer.Reels.SpinComplete += OnReelSpinFinished;

			// If the wait for the result timed out before it arrived, the reels are stopped at
			// once.
			if( bIsWaitResultTimeout )
			{				
				StopAllReels();
			}
		}
		
		/// <summary>
		/// Any demo type without its own case, including none, falls back to the free-game data.
		/// </summary>
		private void SetDemoResult()
		{
			switch(_currentDemoType)
			{
			case CTCDemoType.FreeGame : 
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.FreeGameData());
				break;
			case CTCDemoType.WheelGame : 
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.WheelGameData());
				break;
			case CTCDemoType.PickGame : 
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.PickGameData());
				break;
			case CTCDemoType.Pic1 : 
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.Pic1());
				break;
			case CTCDemoType.Pic2 :
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.Pic2());
				break;
			case CTCDemoType.Pic3 :
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.Pic3());
				break;
			case CTCDemoType.Pic4 :
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.Pic4());
				break;
			case CTCDemoType.A :
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.SymbolA());
				break;
			case CTCDemoType.K :
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.SymbolK());
				break;
			case CTCDemoType.Q :
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.SymbolQ());
				break;
			case CTCDemoType.J :
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.SymbolJ());
				break;
			case CTCDemoType.T :
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.SymbolT());
				break;
			case CTCDemoType.N :
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.SymbolN());
				break;
			default :
				lastSpinResult = CTCJsonRestClient.CTCFromJsonString<SpinResponse>(demo.FreeGameData());
				break;
			}
		}

		/// <summary>
		/// True only for the picture and letter demo types; none, FreeGame, WheelGame and PickGame
		/// return false.
		/// </summary>
		private bool isLinewinDemo()
		{
			if((_currentDemoType == CTCDemoType.Pic1)
			   ||(_currentDemoType == CTCDemoType.Pic2)
			   ||(_currentDemoType == CTCDemoType.Pic3)
			   ||(_currentDemoType == CTCDemoType.Pic4)
			   ||(_currentDemoType == CTCDemoType.A)
			   ||(_currentDemoType == CTCDemoType.K)
			   ||(_currentDemoType == CTCDemoType.Q)
			   ||(_currentDemoType == CTCDemoType.J)
			   ||(_currentDemoType == CTCDemoType.T)
			   ||(_currentDemoType == CTCDemoType.N)
			  )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// The line-win demo handling must come before _currentDemoType is cleared, since
		/// isLinewinDemo reads it. While the reels are spinning, a second press slams them. In
		/// eSpin a pending gaff is used for one dev slam and then dropped. In any other state a new
		/// spin starts, and the balance is debited only for paid spins.
		/// </summary>
		protected override void OnSpin()
		{
			if(isLinewinDemo())
			{
				updateChickenPosFromDemo();
				UpdateLastChickenPositions(true);
			}

			_currentDemoType = CTCDemoType.none;

			// During free spins the reel symbols must be set before the slam so the reels stop on
			// the summary's symbols.
			if (M_bIsFreeSpin) updateReelSymbols();
			CancelInvoke();
			
			switch( M_State )
			{
			case EState.eFreeSpin:
			{
				M_State = EState.eFreeSpinSlam;
				reelPlayer.Reels.Slam( reelStopPositions );
				break;
			}

			case EState.eSpin:
			{
				M_State = EState.eSlam;

				bool bDevSlam = false;

				if (null != demoController && null != debugGaff)
				{
					bDevSlam = true;
					reelPlayer.Reels.DevSlam(debugGaff);
					debugGaff = null;
				}

				if (!bDevSlam)
				{
					reelPlayer.Reels.Slam(reelStopPositions);
				}

				break;
			}
			
			default:
			{
				if( M_bIsFreeSpin || M_State == EState.eFreeSpinIdle )
				{
					if( PlaySpin() )
					{
						if( !M_bIsFreeSpin )
						{
							MyInfo.Instance.Balance -= TotalBetMoney;
							SpinLog();
						}
					}
				}
				else if( !NotEnoughMoney( TotalBetMoney ) )
				{
					if( PlaySpin() )
					{
						if( !M_bIsFreeSpin )
						{
							MyInfo.Instance.Balance -= TotalBetMoney;
							SpinLog();
						}
					}
				}
				else
				{
					// With too little money the pending demo gaff and type are discarded and auto
					// spin is stopped.
					if (null != demoController)
					{
						debugGaff = demoController.RemoveActiveGaff();
						CTCNGUIDemoController _ctcdemo = demoController as CTCNGUIDemoController;
						_ctcdemo.SetDemoType(CTCDemoType.none);
					}
					debugGaff = null;
					AutoSpinCount = 0;
					UISlotMachine.SetPlayerCanSpin( false );
				}
				
				break;
			}
			}
		}
		
		protected override void OnStop()
		{
			updateReelSymbols();

			base.OnStop();
		}
		
		protected override void OnQuickStop()
		{
			updateReelSymbols();
			
			base.OnQuickStop();
		}

		/// <summary>
		/// Free spins show the current summary's reels, and base spins show the server reels.
		/// Nothing happens when CTCReels is not assigned.
		/// </summary>
		private void updateReelSymbols()
		{
			if(CTCReels == null) return;
			if (M_bIsFreeSpin)
			{								
				StandardSpinSummary ss = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed-1];
				CTCReels.SetSymbols(ss.Reels);
			}
			else
			{
				CTCReels.SetSymbols(lastSpinResult.SpinResult.Reels);
			}
			
		}

		/// <summary>
		/// A free spin continues with the stacked-wild slide, which ends in
		/// OnFreeSpinSlideFinished; a base spin continues with the chicken crossing, which ends in
		/// OnCrossFeatureComplete. The counter reads, for example, "7/10" when M_lFreeSpinCount is
		/// 7 and 3 spins have been played.
		/// </summary>
		protected override void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
		{
			reelPlayer.Reels.SpinComplete -= OnReelSpinFinished;

			if( UISlotMachine != null )
			{
				UISlotMachine.SetIsBtnSpinEnable( false );
			}

			if(M_bIsFreeSpin)
			{
			
				bool WildPosResult = StackWildReplacement(ctcFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].WildPositions, ctcFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].Reels);
				if( UISlotMachine != null )
				{
					UISlotMachine.SetFreeSpinCounter( M_lFreeSpinCount + "/" +( M_lFreeSpinCount + M_iFreeSpinsPlayed ), true, false);
				}
			}
			else
			{
				if(isLinewinDemo())
				{
					ChickenCtl.LastPosAfterDemoLinewin();
				}
				ChickenCtl.CrossComplete += OnCrossFeatureComplete;
				ChickenCtl.ChickenPosUpdate(lastSpinProperties.ChickenPositions, lastSpinProperties.FeatureMultipliers, _currentDemoType);
			}
		}

		/// <summary>
		/// With false the server's chicken positions are kept; with true, as when a bonus is
		/// pending, the controller's next positions are kept instead.
		/// </summary>
		private void UpdateLastChickenPositions(bool isBobus)
		{
			if(!isBobus)
			{
				LastChickenPositions = lastSpinProperties.ChickenPositions;
			}
			else
			{
				LastChickenPositions = ChickenCtl.GetNextChickenPosition();
			}

		}
		/// <summary>
		/// One-shot handler after the chicken crossing. The base-game win excludes the bonus share;
		/// for example, a TotalWin of 800 with a TotalBonusWinThisRound of 300 shows 500 in the win
		/// cycle.
		/// </summary>
		private void OnCrossFeatureComplete(object sender, EventArgs e)
		{
			ChickenCtl.CrossComplete -= OnCrossFeatureComplete;
			
			bool bFreeSpins = false;
			long WinAmount = 0;

			if(M_bIsFreeSpin)
			{
				M_State = EState.eFreeSpinWinPresentation;
				WinAmount = ctcFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].TotalWonThisRound;
				bFreeSpins = ctcFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].RetriggerAmount > 0;
				
				if( UISlotMachine != null )
				{
					UISlotMachine.SetFreeSpinCounter( M_lFreeSpinCount + "/" +( M_lFreeSpinCount + M_iFreeSpinsPlayed ), true, false);
					UISlotMachine.SetIsBtnSpinEnable( false );
				}

				CheckFiveOfKind(ctcFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].LineWins);
				bool WildPosResult = StackWildReplacement(ctcFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].WildPositions, ctcFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].Reels);
			}
			else
			{
				M_State = EState.eWinPresentation;
				WinAmount = lastSpinResult.SpinResult.TotalWin;	
				CheckFiveOfKind(lastSpinResult.SpinResult.ReelWins);

				if( lastSpinResult.SpinResult.Bonus != null )
				{
					WinAmount -= lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound;
					bFreeSpins = true;
					
					if( UISlotMachine != null ){
						UISlotMachine.SetIsBtnSpinEnable( false );
					}
					
					ShowFreeSpinMessage();
				}else
				{
					if( UISlotMachine != null )
					{
						UISlotMachine.SetPlayerCanSpin( false );
					}
				}
				UpdateLastChickenPositions(bFreeSpins);
			}
			if ((WinAmount > 0) || bFreeSpins)
			{
				if(null == debugGaff)
				{
					// The balance is shown without the bonus winnings that are still to be
					// presented; for example, CurrentBalance 1500 with TotalBonusWins 300 shows
					// 1200.
					MyInfo.Instance.Balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
				}else
				{
					if(isLinewinDemo())
					{
						// Demo amounts are scaled by integer division, so a win of 250 with a
						// total bet of 50 becomes 250/100*50 = 100.
						WinAmount = WinAmount/100 * TotalBetMoney;
						MyInfo.Instance.Balance = 10000 + (lastSpinResult.SpinResult.TotalLineWins/100) *TotalBetMoney;
						lastSpinResult.SpinResult.ReelWins[0].Prize = (lastSpinResult.SpinResult.ReelWins[0].Prize/100) * TotalBetMoney;
					}else
					{
						MyInfo.Instance.Balance = 10000 + lastSpinResult.SpinResult.Bonus.BonusData[0].TotalBonusWin;
					}	
				}
				
				reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
				StartWinCycle(WinAmount, BetMoneyPerLine * BetLineCount);
				
				Coroutine Winning = StartCoroutine(OnResultWin(0f, WinAmount, false));
			}
			else
			{
				// With no win, a free spin that starts here ends the handler. Otherwise the final
				// balance is set and play moves to auto spin or back to betting.
				if( PlayFreeSpin( true ) )
				{
					if( UISlotMachine != null )
					{
						if( M_lFreeSpinCount > 0 )
						{
							UISlotMachine.SetPlayerCanSpin(true);
						}
						else
						{
							UISlotMachine.SetIsBtnSpinEnable( false );
						}
					}
					return;
				}
				if(null == debugGaff)
				{
					MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
				}else
				{
					MyInfo.Instance.Balance = 10000;
				}

				if( !PlayAutoSpin() )
				{
					M_State = EState.eBet;
					
					if( UISlotMachine != null )
					{
						UISlotMachine.SetPlayerCanSpin( false );
					}
				}
			}

		}

		private void updateChickenPosFromDemo()
		{
			ChickenCtl.startBaseGame();
		}

		/// <summary>
		/// One-shot handler for the end of the win cycle. In free spins it starts the next spin or
		/// ends the feature; in the base game a pending bonus opens its intro, and otherwise play
		/// goes to auto spin or to eBet.
		/// </summary>
		protected override void OnCycleComplete(object sender, EventArgs e)
		{
			reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;
			
			if (M_bIsFreeSpin)
			{
				if( M_lFreeSpinCount > 0 )
				{
					if( !PlayFreeSpin( false ) )
					{
						// A failed PlayFreeSpin while the state is already eFreeSpin is not
						// treated as an error, so the handler just returns.
						if( M_State == EState.eFreeSpin )
						{
							return;
						}
			
						Warning(MethodInfo.GetCurrentMethod().Name + " > Can't start free spin");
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
					StopFreeSpins();
				}
			}
			else
			{
				bool bFreeSpins = null != lastSpinResult.SpinResult.Bonus;

				if( bFreeSpins )
				{
					M_State = EState.eFreeSpinIntro;
					
					if( UISlotMachine != null )
					{
						UISlotMachine.SetIsBtnSpinEnable( false );
					}
					
					StartFreeSpins();
				}
				else
				{
					if( !PlayAutoSpin() )
					{
						M_State = EState.eBet;
						
						if( UISlotMachine != null )
						{
							UISlotMachine.SetPlayerCanSpin( false );
						}
					}
				}
			}
		}

		/// <summary>
		/// Each bonus type passes its own index, 0, 1 or 2, both to the chicken controller and to
		/// the audio manager. Each also attaches a button handler and a transition callback to the
		/// dialog. When BonusState is none, only the win cycle is stopped.
		/// </summary>
		protected override void StartFreeSpins()
		{
			StopWinCycle();
			switch(BonusState)
			{
			case BonusType.FreeGame :
				ChickenCtl.startBonusGame(0);
				CTCReels.ToggleBonus(true);
				if( dialogMessage != null )
				{
					dialogMessage.OnBtnClecked += StartingFreeSpins;
					dialogMessage.OnSencetransitionCallback += MakeFreeSpinReady;
					CTCSlotDialogMessage dialogFree = dialogMessage as CTCSlotDialogMessage;
					dialogFree.ShowCTCBonusDialogMessage(BonusState, E_DialogStatus.GetFreeSpinNotify, freeSpinBonus.FreeSpins.ToString());
				}

				CTCAudioManager ctcaudioManagerFree = AudioManager.Get() as CTCAudioManager;
				if(null != ctcaudioManagerFree)
				{
					ctcaudioManagerFree.SetBonusType(0);
				}
				
				break;
			case BonusType.WheelGame :
				ChickenCtl.startBonusGame(1);
				if( dialogMessage != null )
				{
					dialogMessage.OnBtnClecked += WheelGameStarting;
					dialogMessage.OnSencetransitionCallback += MakeWheelFreeSpinReady;							
					CTCSlotDialogMessage dialogWheel = dialogMessage as CTCSlotDialogMessage;
					dialogWheel.ShowCTCBonusDialogMessage(BonusState, E_DialogStatus.GetFreeSpinNotify, "Hard Boiled game with multiplier!");
				}
				
				CTCAudioManager ctcaudioManagerWheel = AudioManager.Get() as CTCAudioManager;
				if(null != ctcaudioManagerWheel)
				{
					ctcaudioManagerWheel.SetBonusType(1);
				}
				
				break;
			case BonusType.PickGame :
				ChickenCtl.startBonusGame(2);
				if( dialogMessage != null )
				{
					dialogMessage.OnBtnClecked += PickGameStarting;
					dialogMessage.OnSencetransitionCallback +=  MakePickFreeSpinReady;											
					CTCSlotDialogMessage dialogPick = dialogMessage as CTCSlotDialogMessage;			
					dialogPick.ShowCTCBonusDialogMessage(BonusState, E_DialogStatus.GetFreeSpinNotify, "Chicken Caesar game with multiplier!");
				}
				
				CTCAudioManager ctcaudioManagerPick = AudioManager.Get() as CTCAudioManager;
				if(null != ctcaudioManagerPick)
				{
					ctcaudioManagerPick.SetBonusType(2);
				}
				
				break;
			}
		}

		/// <summary>
		/// Swaps the logo for the localized five-of-kind text when the line wins qualify.
		/// </summary>
		private void CheckFiveOfKind(PaylineData[] lineWin)
		{
			if(CheckIfShowFiveOfKind(lineWin))
			{
				if(LogoRoofTop != null)
				{
					LogoRoofTop.enabled = false;
				}
				if(labelTopMessage !=null)
				{
					labelTopMessage.text = SingletonNetwork<LocalizationSystem>.Instance.Localize( "SLOT.I0.FiveOfKind" );
					labelTopMessage.enabled = true;
				}
			}
		}

		/// <summary>
		/// Only turns the logo back on; the top label keeps its last text and enabled state.
		/// </summary>
		private void HideTopMessage()
		{
			if(LogoRoofTop != null)
			{
				if(LogoRoofTop.enabled == false)
				{
					LogoRoofTop.enabled = true;
				}
			}
		}

		/// <summary>
		/// Changes the label text but does not enable the label, so the text shows only if the
		/// label is already on.
		/// </summary>
		private void ShowFreeSpinMessage()
		{
			if(LogoRoofTop != null)
			{
				if(LogoRoofTop.enabled == true)
				{
					LogoRoofTop.enabled = false;
				}
			}
			if(labelTopMessage != null)
			{
				labelTopMessage.text = SingletonNetwork<LocalizationSystem>.Instance.Localize( "SLOT.I0.FreeSpins" );
			}
		}

		/// <summary>
		/// For each reel it finds the first and last WILD rows and the last non-wild row. Example
		/// with three rows: [WILD, WILD, A] has its non-wild symbol in the bottom row, so it calls
		/// SetStackWild(i, 1, true); [A, WILD, WILD] calls SetStackWild(i, 1, false). A reel that
		/// is all wild keeps a non-wild index of 0 and is anchored at its first wild.
		/// </summary>
		private void checkFreeGameWildPosition(Reel[] resultReel)
		{
			for(int i = 0; i < resultReel.Length; i++)
			{
				int FirstIndex = 0;
				int LastIndex = 0;
				int NormalSymbolIdx = 0;
				bool hasWild = false;

				for(int j = 0; j < resultReel[i].Symbols.Length; j++)
				{
					if(resultReel[i].Symbols[j].Symbol.Equals("WILD"))
					{
						if(hasWild == false)
						{
							FirstIndex = j;
						}
						hasWild = true;
						LastIndex = j;
					}else
					{
						NormalSymbolIdx = j;
					}
				}

				if(hasWild == true)
				{
					if(NormalSymbolIdx != ctcSlotMachineReelPlayer.Reels.NumRows-1)
					{
						CTCReels.SetStackWild(i, FirstIndex, false);
					}else
					{
						CTCReels.SetStackWild(i, LastIndex, true);
					}

				}
			}
		}

		/// <summary>
		/// Builds one slide for each reel that mixes wild and non-wild symbols; the count is the
		/// number of non-wild symbols. The pivot is the last non-wild symbol: if it sits in the
		/// bottom row the reel slides down, otherwise up. Example with three rows: [WILD, A, B]
		/// with B at ReelPosition 40 gives a slide down from 38 by 2. Returns false after finishing
		/// the spin synchronously when no reel needs a slide.
		/// </summary>
		private bool StackWildReplacement(Reel[] wildPositions, Reel[] resultReel)
		{
			int notWildCount = 0;
			int wildStartIdx = -1;
			long PivotPos = -1;

			ctcReelSlideProperties.Clear();


			for(int i = 0; i < resultReel.Length; i++)
			{
				notWildCount = 0;
				bool hasWild = false;
				
				for(int j = 0; j < resultReel[i].Symbols.Length; j++)
				{
					if(resultReel[i].Symbols[j].Symbol.Equals("WILD"))
					{
						hasWild = true;
						continue;
					}

					notWildCount++;
					wildStartIdx = j;
					PivotPos =  resultReel[i].Symbols[j].ReelPosition;
				}
				
				if(hasWild == false)
				{
					notWildCount = 0;
				}

				if(notWildCount > 0)
				{
					if(wildStartIdx == ctcSlotMachineReelPlayer.Reels.NumRows-1)
					{
						ctcReelSlideProperties.Add(new ReelSlideProperties(i,(int)PivotPos-notWildCount,notWildCount,ReelSlideProperties.E_SlideType.eDown));
					}else
					{
						ctcReelSlideProperties.Add(new ReelSlideProperties(i,(int)PivotPos+notWildCount,notWildCount,ReelSlideProperties.E_SlideType.eUp));
					}
				}
				
			}

			if(ctcReelSlideProperties.Count > 0)
			{
				ctcSlotMachineReelPlayer.ReelsSlideComplete += OnReelsSlideFinished;
				ctcSlotMachineReelPlayer.OnReelSlide(ctcReelSlideProperties);
				return true;
			}else
			{
				OnFreeSpinSlideFinished();
				return false;
			}

			
		}

		/// <summary>
		/// One-shot handler, so the next spin's slide does not call OnFreeSpinSlideFinished twice.
		/// </summary>
		private void OnReelsSlideFinished(object sender, EventArgs e)
		{
			ctcSlotMachineReelPlayer.ReelsSlideComplete -= OnReelsSlideFinished;
			OnFreeSpinSlideFinished();
		}

		/// <summary>
		/// Without freeSpinBonus the machine falls back to eBet. Otherwise the balance is the base
		/// balance without the bonus plus the free-spin wins so far. Example: CurrentBalance 2000,
		/// TotalBonusWins 600 and summary wins of 100, 0 and 200 after three spins give 1400 + 300
		/// = 1700.
		/// </summary>
		private void OnFreeSpinSlideFinished()
		{
			M_State = EState.eFreeSpinWinPresentation;
			if(freeSpinBonus == null)
			{
				M_State = EState.eBet;
				return;
			}
			bool bFreeSpins = false;
			long WinAmount = 0;
			WinAmount = ctcFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].TotalWonThisRound;
			
			bFreeSpins = ctcFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].RetriggerAmount > 0;
			
			if ((WinAmount > 0) || bFreeSpins)
			{
				reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
				StartWinCycle(WinAmount, BetMoneyPerLine * BetLineCount);
				
				Coroutine Winning = StartCoroutine(OnResultWin(0f, WinAmount, false));
				if( M_bIsFreeSpin )
				{
					if( bFreeSpins )
					{
						dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify, freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed-1].RetriggerAmount.ToString());
					}	

					// Show total bonus
					long iBalance = 0;
					if(null == debugGaff)
					{
						iBalance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
					}else
					{
						iBalance = 10000+lastSpinResult.SpinResult.Bonus.BonusData[0].TotalBonusWin;
					}

					long TotalBonusWinThisRound = 0;
					for(int i = 0; i<M_iFreeSpinsPlayed; i++)
					{
						TotalBonusWinThisRound += ctcFreeSpinProperties.SpinSummaries[i].TotalWonThisRound;
					}

					iBalance += TotalBonusWinThisRound;
					MyInfo.Instance.Balance = iBalance;

					if( UISlotMachine != null )
					{
						UISlotMachine.SetBounsCurrentWin( TotalBonusWinThisRound.ToString(), true );
						
						if( M_lFreeSpinCount > 0 )
						{
							UISlotMachine.SetPlayerCanSpin( true );
						}
						else
						{
							UISlotMachine.SetIsBtnSpinEnable( false );
						}
						
					}
				}
			}
			else
			{
				if( PlayFreeSpin( true ) )
				{
					if( UISlotMachine != null )
					{
						if( M_lFreeSpinCount > 0 )
						{
							UISlotMachine.SetPlayerCanSpin(true);
						}
						else
						{
							UISlotMachine.SetIsBtnSpinEnable( false );
						}
					}
					
					return;
				}
				if(null == debugGaff)
				{			
					MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
				}

				
				if( M_bIsFreeSpin )
				{
					if( UISlotMachine != null )
					{
						UISlotMachine.SetIsBtnSpinEnable( false );
					}
					
					StopFreeSpins();
				}
				
			}			
		}

		protected override void SetBaseGameBackground()
		{
			BGController.SetBaseGame();			
		}
		protected override void SetFreeGameBackground()
		{
			BGController.SetBounsGame();
		}

		/// <summary>
		/// Unlike SetFreeSpinBonusData, this neither calls InitProperties nor detaches the start-up
		/// handler.
		/// </summary>
		private void SetCTCBonusGameData()
		{
			ctcFreeSpinProperties = lastSpinResult.SpinResult.Bonus.BonusData[1].Properties.PopulateArtifact<CTCFreeSpinProperties>();
			freeSpinBonus = ctcFreeSpinProperties;
		}

		/// <summary>
		/// Transition callback that hides the slot UI and hands the free-spin properties to the
		/// wheel; the wheel's completion leads to StopWheelGame.
		/// </summary>
		protected virtual void MakeWheelFreeSpinReady()
		{
			if( dialogMessage != null )
			{							
				dialogMessage.OnSencetransitionCallback -= MakeWheelFreeSpinReady;
			}			
			StopWinCycle();

			if(UISlotMachine != null)
			{				
				UISlotMachine.gameObject.SetActive(false);
			}						
			SetFreeGameBackground();			
			
			SetBonusGameAudio();
			BonusWheel.OnWheelGameComplete += StopWheelGame;
			BonusWheel.StartWheelGame(ctcFreeSpinProperties);
		}

		/// <summary>
		/// One-shot dialog button handler that lets the wheel be played.
		/// </summary>
		private void WheelGameStarting(string objName, object eventData)
		{
			dialogMessage.OnBtnClecked -= WheelGameStarting;
			BonusWheel.WheelGameCanPlay();
		}
		
		/// <summary>
		/// Shows the total bonus win. The dialog button then closes the wheel, and the transition
		/// returns to the base game through ReturnFromCTCExtraBonus.
		/// </summary>
		private void StopWheelGame(object sender, EventArgs e)
		{
			BonusWheel.OnWheelGameComplete -= StopWheelGame;
			M_State = EState.eFreeSpinWinPresentation;
			
			if( dialogMessage != null )
			{
				dialogMessage.OnBtnClecked += StopingWheelGame;
				dialogMessage.OnSencetransitionCallback += ReturnFromCTCExtraBonus;
				
				string WinMoneyByText = CommonTools.MoneyFormat(lastSpinResult.SpinResult.TotalBonusWins, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
				dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinResultNotify, WinMoneyByText);
			}
		}
		
		private void StopingWheelGame(string objName, object eventData)
		{
			if( dialogMessage != null )
			{
				dialogMessage.OnBtnClecked -= StopingWheelGame;
			}
			BonusWheel.WheelGameClose();
			StopingFreeReelPlayer();
		}

		
		/// <summary>
		/// The free game and the default case play the win ticker, while the wheel and pick cases
		/// restore the slot UI with the spin button disabled. Clearing BonusState at the end ends
		/// the bonus for IsEnablePlayerStandUp and the next spin.
		/// </summary>
		private void CTCBonusReturnBaseGame(BonusType bType)
		{
			switch(bType)
			{
				case BonusType.FreeGame :					
					PlayResultWinTicker("RESULT.Win.Ticker", lastSpinResult.SpinResult.TotalBonusWins, true);
					SetBaseGameBackground();
				break;
				case BonusType.WheelGame:
					BonusWheel.WheelReturnBaseGame();
					if(UISlotMachine != null)
					{				
						UISlotMachine.gameObject.SetActive(true);
						UISlotMachine.SetIsBtnSpinEnable( false );
					}
					ChickenCtl.startBaseGame();
					SetBaseGameBackground();
				break;
				case BonusType.PickGame:
					BonusPick.PickReturnBaseGame();
					if(UISlotMachine != null)
					{				
						UISlotMachine.gameObject.SetActive(true);
						UISlotMachine.SetIsBtnSpinEnable( false );
					}
					ChickenCtl.startBaseGame();
					SetBaseGameBackground();
				break;
				default :
					PlayResultWinTicker("RESULT.Win.Ticker", lastSpinResult.SpinResult.TotalBonusWins, true);
					SetBaseGameBackground();
				break;
			}
			BonusState = BonusType.none;
		}

		/// <summary>
		/// Same sequence as the wheel path, but for the pick game, ending in StopPickGame.
		/// </summary>
		protected virtual void MakePickFreeSpinReady()
		{
			if( dialogMessage != null )
			{
				dialogMessage.OnSencetransitionCallback -= MakePickFreeSpinReady;
			}
			StopWinCycle();
			
			if(UISlotMachine != null)
			{
				UISlotMachine.gameObject.SetActive(false);
			}						
			SetFreeGameBackground();
			
			SetBonusGameAudio();
			BonusPick.OnPickGameComplete += StopPickGame;
			BonusPick.StartPickGame(ctcFreeSpinProperties);
		}

		private void PickGameStarting(string objName, object eventData)
		{
			dialogMessage.OnBtnClecked -= PickGameStarting;
			BonusPick.PickGameCanPlay();
		}
		
		private void StopPickGame(object sender, EventArgs e)
		{
			BonusPick.OnPickGameComplete -= StopPickGame;
			M_State = EState.eFreeSpinWinPresentation;
			
			if( dialogMessage != null )
			{
				dialogMessage.OnBtnClecked += StopingPickGame;
				dialogMessage.OnSencetransitionCallback += ReturnFromCTCExtraBonus;
				
				string WinMoneyByText = CommonTools.MoneyFormat(lastSpinResult.SpinResult.TotalBonusWins, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
				dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinResultNotify, WinMoneyByText);
			}

		}
		/// <summary>
		/// One-shot transition callback shared by the wheel and pick results.
		/// </summary>
		private void ReturnFromCTCExtraBonus()
		{
			dialogMessage.OnSencetransitionCallback -= ReturnFromCTCExtraBonus;
			MakeBaseGameReady();
		}
		private void StopingPickGame(string objName, object eventData)
		{
			if( dialogMessage != null )
			{
				dialogMessage.OnBtnClecked -= StopingPickGame;
			}
			BonusPick.PickGameClose();
			StopingFreeReelPlayer();
		}

		/// <summary>
		/// Only base spins are checked, so free spins give an empty list. A CROSSWALK symbol in row
		/// j of reel i anticipates if the previous reel had one in the same row that already
		/// counted, or if chicken j's current position equals i. Example: chicken 0 at position 2
		/// with crosswalks in row 0 of reels 2 and 3 adds 3 and then 4. The result lists reel
		/// numbers starting at 1.
		/// </summary>
		protected override List<int> GetAnticipation(Reel[] reels)
		{
			if (reels == null)
			{
				return null;
			}

			List<int> anticipation = new List<int>();

			int[] arrScatterPositions = new int[5];
			int[] arrScatterAccumulation = new int[5];
			for(int i = 0 ; i < reels.Length ; ++i)
			{
				Reel reel = reels[i];
				bool isAnticipation = false;
				long[] CurChickenPos = ChickenCtl.GetCurrentChickenPosition();
				// 이전 릴에 있는 Scatter 개수를 기반으로 현재 릴의 Accumulation 개수를 계산한다. 
				if(M_bIsFreeSpin == false)
				{
					for(int j = 0 ; j < reel.Symbols.Length ; ++j )
					{
						if(reel.Symbols[j].Symbol == "CROSSWALK")
						{
							arrScatterPositions[i] = j + 1;
							if(	i > 0 && arrScatterPositions[i-1] == arrScatterPositions[i] && arrScatterAccumulation[i-1] > 0)
							{	
								arrScatterAccumulation[i] = arrScatterAccumulation[i-1];
								isAnticipation = true;
							}
							else if(CurChickenPos[j] == i)
							{
								arrScatterAccumulation[i] = j + 1;
								isAnticipation = true;
							}
							else
							{
								arrScatterAccumulation[i] = 0;
							}
						}
					}
				}
				if( isAnticipation == true )
				{
					anticipation.Add( i + 1 );
				}
			}

			return anticipation;
		}
		/// <summary>
		/// Reel number 5 lights the last scatter instead of playing an anticipation. Because the
		/// list starts at 1 while i starts at 0, each listed reel delays the reel after it and
		/// every later reel. Example: [3, 4] gives multipliers 0, 0, 0, 1, 2 to reels 0 to 4, and
		/// each of the five reels gets a behaviour, even with a multiplier of 0.
		/// </summary>
		protected override void ApplyAnticipationBehaviours(List<int> lnAnticipation)
		{
			if(lnAnticipation.Count > 0)
			{
				foreach( int nReelIndex in lnAnticipation )
				{
					if( nReelIndex == 5 )
					{
						CTCReels.LightLastScatterOnReelStop();
					}
					else
					{
						CTCReels.AddAnticipationToPlay( nReelIndex );
					}
				}

				int nMultiplier = 0;

				// 블링크 시간 조절
				for(int i = 0 ; i < 5 ; i++)
				{
					if( lnAnticipation.Contains( i ) )
					{
						nMultiplier++;
					}
					ApplyBaseAnticipationHelper(reelPlayer.Reels, i, nMultiplier);
				}
			}
		}

		/// <summary>
		/// Example: a stop delay of 1.0 with multiplier 2 and an AnticipationTimePerReel of 0.5
		/// gives a new stop delay of 2.0; the scroll speed is the reel's spin speed times
		/// AnticipationSpeed.
		/// </summary>
		protected override void ApplyBaseAnticipationHelper(ScrollingReelSet reels, int nReelIndex, int nMultiplier)
		{
			ScrollingReel scrollingReel = reels.Reels[nReelIndex] as ScrollingReel;

			float delay = reels.StopDelays[nReelIndex] + (nMultiplier * AnticipationTimePerReel);

			AnticipationBehaviour newanticipation = scrollingReel.AddBehaviour<AnticipationBehaviour>();
			newanticipation.NewScrollSpeed = (AnticipationSpeed * reels.SpinSpeeds[nReelIndex]);
			newanticipation.NewStopDelay = delay;
		}

		/// <summary>
		/// Besides the base rules, it refuses during free spins, in free-spin idle, and while any
		/// bonus is still pending.
		/// </summary>
		public override bool IsEnablePlayerStandUp(long GSN) // true will AddPlayer
		{
			if(!base.IsEnablePlayerStandUp(GSN)) return false;

			//freeSpin is block
			if (M_bIsFreeSpin || M_State == EState.eFreeSpinIdle)
			{
				return false;
			}

			if(BonusState != BonusType.none)
				return false;

			return true;
		}
	}
}
