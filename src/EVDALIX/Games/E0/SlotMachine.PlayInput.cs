/*
 * Handles player input and the spin cycle of the slot machine. Mouse presses are raycast onto the
 * on-screen buttons and the lever and routed to Check_Button, which changes the bet, toggles
 * repeat play or arms a spin that Start_Reel_Play begins. Start_Reel_Play deducts the bet and
 * calls SendSpinAns for a paid spin; during free spins it instead replays reel data already stored
 * in eventReelData. After each spin, Continue_Reel_Play chains the next repeat or free spin, and
 * when free spins run out it restores the normal table. Wins go through SetWinMoney, and the end
 * handlers EndTotalWin and endBigWin reschedule Continue_Reel_Play with Invoke delays. Shared
 * fields reelPlayCount, fireModeCount, curGameType, isReelPlay and gamePause decide which path may
 * run.
 */
namespace EVDALIX.Games.E0
{
	
	using EVDALIX;
	using EVDALIX.DataPool;
	using EVDALIX.Tools;
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;

	public partial class SlotMachine : GameMain
	{
		/// <summary>
		/// 게임 재시작 함수
		/// 일반, 매치, 화이어, 랜덤화이어 
		/// </summary>
		protected void Continue_Reel_Play()
		{
			// winMoneyCount sets gamePause during a big win, so a queued Invoke of this method
			// cannot start a spin underneath the win effect.
			if( gamePause == true )
				return;

			// Wheel mode and respins run their own flow, so this method does nothing while either
			// is active.
			if (wheelMode == true || curGameType == gameType.Respin)
				return;

			// While a spin is still flagged as playing, only free-spin chaining (fireModeCount >
			// 0) may go on.
			if( isReelPlay == true && fireModeCount <= 0 )
				return;

			if( winEffect.gameObject.activeSelf == true )
				return;

			isStartRespin = false;
			Result_Reset();
			// A reelPlayCount of 1 keeps spins repeating. passChance true lets Start_Reel_Play run
			// even if isReelPlay is still set.
			if ( curGameType == gameType.Normal || curGameType == gameType.JackPot ) {
				if( reelPlayCount == 1 ) {
					Start_Reel_Play(true);
				}
				else {
					// With repeat play off, the counter is cleared and button 5 is swapped back
					// for button 0.
					reelPlayCount = 0;
					SetRandomFireMode(false);
					buttonList[5].SetActive(false);
					buttonList[0].SetActive(true);
				} //if

				// The normal BGM is restarted only if none is playing. The bonus BGM is stopped
				// and nulled first, so later checks see no bonus track.
				if( reelNormalBGMSource == null ) {
					SingletonNetwork<SoundSystem>.Instance.StopSoundBGM( bonusStartBGMSource, false );
					bonusStartBGMSource = null;
					SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(bgmChange, 0, false, false, false);
      				reelNormalBGMSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM( reelplayBgm, 0, true, false, false );
				}
			} //if
			else if ( curGameType == gameType.Match ) {
				// Match spins advance only while endMatchTable is -1; any other value makes this
				// branch do nothing.
				if( endMatchTable == -1 ) {
					// The decrement happens before indexing, so the spin index is
					// freeSpinCountFromServer - fireModeCount. For example, with 10 from the
					// server and fireModeCount 10, the calls read entries 1 through 9, and the
					// tenth call drops the count to 0 and ends the mode.
					fireModeCount--;
					if( fireModeCount > 0 ) {
						// Match copies just one multiplier, taken from row 0 of eventReelMultiData
						// at the spin index, into the same slot of curMultiple.
						curMultiple[freeSpinCountFromServer - fireModeCount] = eventReelMultiData[0][freeSpinCountFromServer - fireModeCount];
						// Copies the first reelDataNum symbols of each of the three reels for this
						// spin into the reelDebug arrays.
						for(int j = 0; j < reelDataNum; j++ ) {
							reelDebug1[j] = (symbolList)eventReelData[freeSpinCountFromServer - fireModeCount][0][j];
							reelDebug2[j] = (symbolList)eventReelData[freeSpinCountFromServer - fireModeCount][1][j];
							reelDebug3[j] = (symbolList)eventReelData[freeSpinCountFromServer - fireModeCount][2][j];
						} //for
						
						// For reels 0 to 2, this fills reelListArray with the symbol ids and sets
						// symbolNum to the count of non-negative symbols at interior positions.
						// The first and last positions are not counted: with length 5 and a -1 at
						// position 2, the count is 2. Any reel index without a case keeps
						// symbolNum 0.
						for( int i = 0; i < materialList.Length; i++ ) {
							int symbolCount = 0;
							symbolNum[i] = 0;
							switch(i) {
							case 0 :
								for(int j = 0; j < reelDebug1.Length; j++ ) {
									if( j > 0 && j < reelDebug1.Length - 1 && reelDebug1[j] > (symbolList)(-1) )
										symbolCount++;
									reelListArray[i][j] = (int)reelDebug1[j];
								} //for
								break;
							case 1 :
								for( int j = 0; j < reelDebug2.Length; j++ ) {
									if( j > 0 && j < reelDebug1.Length - 1 && reelDebug2[j] > (symbolList)(-1) )
										symbolCount++;
									reelListArray[i][j] = (int)reelDebug2[j];
								} //for
								break;
							case 2 :
								for( int j = 0; j < reelDebug3.Length; j++ ) {
									if( j > 0 && j < reelDebug1.Length - 1 && reelDebug3[j] > (symbolList)(-1) )
										symbolCount++;
									reelListArray[i][j] = (int)reelDebug3[j];
								} //for
								break;
							} //switch
							symbolNum[i] = symbolCount;
						} //for

						// fireModeCount is still positive here, so Start_Reel_Play skips the bet
						// deduction and SendSpinAns and only animates the reels.
						Start_Reel_Play(true);

						freeSpin.text = "FREESPINS";
						// Shows the spins left after this one; fireModeCount 9 is shown as 8.
						betMoney.text = "" + (fireModeCount - 1);
					} //if
					else {
						// Last Match spin: the counters are zeroed and the match UI is hidden. The
						// bet display and the default (index 0) pay-table textures are restored.
						freeSpinCountFromServer = 0;
						fireModeCount = 0;
						SetRandomFireMode(false);
						jackPotMoneyText.gameObject.SetActive(false);
						jackpotMessage.SetActive(true);
						matchTable.SetActive(false);
						Change_BetMoney();
						bgFireMode.SetActive(false);
						nopayLine.SetActive(false);
						randomFireBasicEffect.SetActive(false);

						freeSpin.text = "TOTAL BET";
						betMoney.text = CommonTools.MoneyFormat(curBetMoney, MoneyCurrency.None, MoneyType.FullMoney, true, false, true, true);
						reelAddSpark.SetActive(true);
						curReelAction = reelAction.EndMadeLine;
						ResetLineMadeEffect();
						payTableMaxPay.sharedMaterial.mainTexture = reelMaxTable[0];
						payTableLeftUp.sharedMaterial.mainTexture = reelTable1[0];
						payTableLeftDown.sharedMaterial.mainTexture = reelTable2[0];
						
						AudioSource sdrsource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(fireWork);
						// The total win is the larger of the accumulated fire-mode money and
						// totalMul times the per-line bet. For example, 5000 against 30 × 100 =
						// 3000 gives 5000. The accumulator is then set to -1 for the next run.
						totalMoney = Mathf.Max( totalFireModeMoney, totalMul * SlotInfo.BettingMoneyPerLine );
						// TotalWinPopup reads totalMoney when it fires 2 seconds later, so
						// totalMoney must be set before this call.
						Invoke("TotalWinPopup", 2f);
						totalFireModeMoney = -1;
						toNormal();
						
						if( reelNormalBGMSource == null ) {
							SingletonNetwork<SoundSystem>.Instance.StopSoundBGM( bonusStartBGMSource, false );
							bonusStartBGMSource = null;
							AudioSource efxsource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(bgmChange, 0, false, false, false);
      						reelNormalBGMSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM( reelplayBgm, 0, true, false, false );
						} //if
					} //else
				} //if
			} //else if
			else if ( curGameType == gameType.Fire ) {
				// Fire uses the same index scheme as Match but copies the whole multiplier row for
				// the spin into curMultiple.
				fireModeCount--;
				if( fireModeCount > 0 ) {
					for( int i = 0; i < eventReelMultiData[freeSpinCountFromServer - fireModeCount].Length; i++ ) {
						curMultiple[i] = eventReelMultiData[freeSpinCountFromServer - fireModeCount][i];
					}
					for(int j = 0; j < reelDataNum; j++ ) {
						reelDebug1[j] = (symbolList)eventReelData[freeSpinCountFromServer - fireModeCount][0][j];
						reelDebug2[j] = (symbolList)eventReelData[freeSpinCountFromServer - fireModeCount][1][j];
						reelDebug3[j] = (symbolList)eventReelData[freeSpinCountFromServer - fireModeCount][2][j];
					} //for
					
					for( int i = 0; i < materialList.Length; i++ ) {
						int symbolCount = 0;
						symbolNum[i] = 0;
						switch(i) {
						case 0 :
							for(int j = 0; j < reelDebug1.Length; j++ ) {
								if( j > 0 && j < reelDebug1.Length - 1 && reelDebug1[j] > (symbolList)(-1) )
									symbolCount++;
								reelListArray[i][j] = (int)reelDebug1[j];
							} //for
							break;
						case 1 :
							for( int j = 0; j < reelDebug2.Length; j++ ) {
								if( j > 0 && j < reelDebug1.Length - 1 && reelDebug2[j] > (symbolList)(-1) )
									symbolCount++;
								reelListArray[i][j] = (int)reelDebug2[j];
							} //for
							break;
						case 2 :
							for( int j = 0; j < reelDebug3.Length; j++ ) {
								if( j > 0 && j < reelDebug1.Length - 1 && reelDebug3[j] > (symbolList)(-1) )
									symbolCount++;
								reelListArray[i][j] = (int)reelDebug3[j];
							} //for
							break;
						} //switch
						symbolNum[i] = symbolCount;
					} //for

					Start_Reel_Play(true);
					
					freeSpin.text = "FREESPINS";
					betMoney.text = "" + (fireModeCount - 1);
				} //if
				else {
					freeSpinCountFromServer = 0;
					fireModeCount = 0;
					SetRandomFireMode(false);
					// Fire's ending hides every added pay line rather than the match table; the
					// rest of the wrap-up matches the Match ending.
					for (int i = 0; i < addPayLine.Length; i++) {
						addPayLine[i].SetActive(false);
					}
					bgFireMode.SetActive(false);
					randomFireBasicEffect.SetActive(false);

					freeSpin.text = "TOTAL BET";
					betMoney.text = CommonTools.MoneyFormat(curBetMoney, MoneyCurrency.None, MoneyType.FullMoney, true, false, true, true);
					reelAddSpark.SetActive(true);
					curReelAction = reelAction.EndMadeLine;
					ResetLineMadeEffect();
					payTableMaxPay.sharedMaterial.mainTexture = reelMaxTable[0];
					payTableLeftUp.sharedMaterial.mainTexture = reelTable1[0];
					payTableLeftDown.sharedMaterial.mainTexture = reelTable2[0];
					
					AudioSource sdrsource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(fireWork);
					totalMoney = Mathf.Max( totalFireModeMoney, totalMul * SlotInfo.BettingMoneyPerLine );
					Invoke("TotalWinPopup", 2f);
					totalFireModeMoney = -1;
					toNormal();
					
					if( reelNormalBGMSource == null ) {
						SingletonNetwork<SoundSystem>.Instance.StopSoundBGM( bonusStartBGMSource, false );
						bonusStartBGMSource = null;
						AudioSource efxsource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(bgmChange, 0, false, false, false);
      					reelNormalBGMSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM( reelplayBgm, 0, true, false, false );
					} //if
				} //else
			} //else if
			else if ( curGameType == gameType.RandomFire ) {
				// RandomFire uses randomFireCount as the base for the spin index in place of
				// freeSpinCountFromServer.
				fireModeCount --;
				if ( fireModeCount > 0 ) {
					for( int i = 0; i < eventReelMultiData[randomFireCount - fireModeCount].Length; i++ ) {
						curMultiple[i] = eventReelMultiData[randomFireCount - fireModeCount][i];
					} //for
					for (int j = 0; j < reelDataNum; j++) {
						reelDebug1[j] = (symbolList)eventReelData[randomFireCount - fireModeCount][0][j];
						reelDebug2[j] = (symbolList)eventReelData[randomFireCount - fireModeCount][1][j];
						reelDebug3[j] = (symbolList)eventReelData[randomFireCount - fireModeCount][2][j];
					} //for
					
					for( int i = 0; i < materialList.Length; i++ ) {
						int symbolCount = 0;
						symbolNum[i] = 0;
						switch(i) {
						case 0 :
							for(int j = 0; j < reelDebug1.Length; j++ ) {
								if( j > 0 && j < reelDebug1.Length - 1 && reelDebug1[j] > (symbolList)(-1) )
									symbolCount++;
								reelListArray[i][j] = (int)reelDebug1[j];
							} //for
							break;
						case 1 :
							for( int j = 0; j < reelDebug2.Length; j++ ) {
								if( j > 0 && j < reelDebug1.Length - 1 && reelDebug2[j] > (symbolList)(-1) )
									symbolCount++;
								reelListArray[i][j] = (int)reelDebug2[j];
							} //for
							break;
						case 2 :
							for( int j = 0; j < reelDebug3.Length; j++ ) {
								if(  j > 0 && j < reelDebug1.Length - 1 && reelDebug3[j] > (symbolList)(-1) )
									symbolCount++;
								reelListArray[i][j] = (int)reelDebug3[j];
							} //for
							break;
						} //switch
						symbolNum[i] = symbolCount;
					} //for

					if (fireModeCount == 0) {
						fireModeCount = -1;
					}
					// With curGameType RandomFire and free spins left, Start_Reel_Play schedules
					// OneMoreSpin and holds the reel motion for 3.5 seconds.
					Start_Reel_Play(true);
				} //if
				else {
					// RandomFire ends without a total-win popup. The type returns to Normal at
					// once, and End_Reel_Effect restores the table 1.5 seconds later.
					curReelAction = reelAction.EndMadeLine;
					ResetLineMadeEffect();
					curGameType = gameType.Normal;
					randomFireCount = 0;
					fireModeCount = 0;
					SetRandomFireMode(false);
					Invoke("End_Reel_Effect", 1.5f);
				} //else
			} //else if
		} //Continue_Reel_Play()
		
		/// <summary>
		/// 토탈윈 출력
		/// </summary>
		protected void TotalWinPopup() {
			// Shows totalMoney in the total-win window; EndTotalWin hides it again and pays it
			// out.
			AudioSource adssource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(totalWinSound);
			totalWinScript.SetActive(true);
			totalWinScript.SetupUI(totalMoney, 1);
		}

		/// <summary>
		/// 배당 합 출력 끝
		/// </summary>
		public void EndTotalWin() {
			totalWinScript.SetActive(false);
			// The amount is credited first. If SetWinMoney returns true, the big-win effect has
			// taken over and endBigWin does the continuation, so nothing more happens here.
			setGetMoney(totalMoney);
			if ( SetWinMoney( totalMoney, true ) == false ) {
				// The delays are chosen from curGameType before it is reset. With
				// continueReelDelay 1, Match starts the next spin at 3 s, plus 4 s when play
				// continues, which gives 7 s; Fire gives 6 s.
				float nextGameStart = continueReelDelay;
				if (curGameType == gameType.Match ) {
					nextGameStart = continueReelDelay + 2f;
					Invoke("OnPayLineNormal", 1.3f);
				}
				else if ( curGameType == gameType.Fire ) {
					nextGameStart = continueReelDelay + 1f;
					Invoke("OnPayLineNormal", 0.3f);
				}
				curGameType = gameType.Normal;
				// Play continues for repeat play or a pending respin (respinCheck > -1). The
				// isReelPlay delay and the continuation fire at the same moment; otherwise the
				// machine is marked idle.
				if( reelPlayCount == 1 || respinCheck > -1 ) {
					nextGameStart += 4f;
					Invoke("setDelayIsReelPlay", nextGameStart);
					Invoke("Continue_Reel_Play", nextGameStart);
				} //if
				else {
					SetIsReelPlay(false);
				} //else
				Invoke("BgmChange",continueReelDelay);
				gamePause = false;
			} //if
		} //EndTotalWin()
		
		/// <summary>
		/// 게임 끝 이펙트
		/// </summary>
		protected void End_Reel_Effect() {
			// Runs by Invoke after RandomFire ends: it restores normal visuals and marks the
			// machine idle. Repeat play restarts after 2.5 s only when no free spins remain.
			toNormal();
			reelAddSpark.SetActive(true);
			AudioSource ddsource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(fireWork);
			SetIsReelPlay(false);
			payTableMaxPay.sharedMaterial.mainTexture = reelMaxTable[0];
			payTableLeftUp.sharedMaterial.mainTexture = reelTable1[0];
			payTableLeftDown.sharedMaterial.mainTexture = reelTable2[0];
			randomFireBasicEffect.SetActive(false);
			
			if( reelPlayCount == 1 && fireModeCount <= 0 ) {
				Invoke("Continue_Reel_Play", 2.5f);
			}
		} //End_Reel_Effect()
		
		
		/// <summary>
		/// 마우스 왼쪽 버튼 업
		/// </summary>
		protected void Check_Mouse_LButton_Up()
		{
			// A release starts a spin only within 2 seconds of the press that Check_Button case 0
			// recorded in isSpinClick and isSpinClickTime.
			if( isSpinClick == true && Time.time - isSpinClickTime < 2f ) {
				Coroutine isCont = StartCoroutine(UseTween(2, 0f, buttonList[0], 0f, 0.01f, new Vector3(0f,0f,-0.01f), LeanTweenType.notUsed ));
				isSpinClick = false;
				// With reelPlayCount 0 this release starts a single spin. Otherwise it clears the
				// counter and swaps button 0 for button 5.
				if( reelPlayCount == 0 ) {
					Start_Reel_Play(false);
				} //if
				else {
					reelPlayCount = 0;
					buttonList[5].SetActive(true);
					buttonList[0].SetActive(false);
				} //else
			} //if
			
			//Leverup
			if( leverDrag == true ) {
				// A lever release spins only if the drag marked useLever, and not during repeat
				// play or free spins.
				leverDrag = false;
				if ( useLever == true ) {
					SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(leverDown);
					if( reelPlayCount != 1 && fireModeCount <= 0 ) {
						Start_Reel_Play(false);
					} //if
				} //if
				// A drag of more than 5 springs the lever back to leverXrot with an elastic ease;
				// dragRadian is then cleared for the next drag.
				if( dragRadian > 5f ) {
					SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(leverDown);
					StartCoroutine(UseTween(5, 0f, lever, 0f, 0.2f, new Vector3( leverXrot, lever.transform.localEulerAngles.y , lever.transform.localEulerAngles.z ), LeanTweenType.easeOutElastic ));
				} //if
				dragRadian = 0f;
			} //if
		} //Check_Mouse_LButton_Up()
		
		/// <summary>
		/// Set for 0.3 seconds after a button press, so one click cannot trigger a second button;
		/// resetPressButton clears it through Invoke.
		/// </summary>
		bool isPressButton = false;
		/// <summary>
		/// 버튼 클릭 이펙트 강제 초기화
		/// </summary>
		private void resetPressButton() {
			isPressButton = false;
		} //resetPressButton()
		
		
		/// <summary>
		/// 마우스 왼쪽 버튼 다운
		/// </summary>
		protected void Check_Mouse_LButton_Down()
		{
			// Clicks are ignored while the pay table window is open.
			if( payTableScript.gameObject.activeSelf == true ) {
				return;
			} //if
			
			Ray ray = cameraMng.ScreenPointToRay(Input.mousePosition); 
			RaycastHit hit;
			// Press offsets for the button tween; buttons 1 and 2 use the smaller offset.
			Vector3 pressButton = new Vector3( 0f, -0.022f, -0.01f);
			Vector3 pressButtonSmall = new Vector3( 0f, -0.011f, -0.008f);
			if( Physics.Raycast(ray,out hit) == true ) {
				for( int i = 0; i < buttonList.Length; i++ ) {
					if( isPressButton == true ) { //동시에 버튼 을 누르는 문제 방지
						break;
					} //if
					if( buttonList[i] == hit.transform.gameObject ) {
						// Button 0 is animated only while idle, but Check_Button still runs for
						// it, and Check_Button then applies its own isReelPlay check.
						if( i == 0 && isReelPlay == false ) {
							StartCoroutine(UseTween(2, 0f, buttonList[i], 0f, 0.01f, pressButton, LeanTweenType.notUsed ));
						} else if( i != 0 ) {
							if( i != 1 && i != 2 ) {
								Coroutine isCont = StartCoroutine(UseTween(3, 0f, buttonList[i], 0f, 0.01f, pressButton, LeanTweenType.notUsed ));
							} else {
								StartCoroutine(UseTween(3, 0f, buttonList[i], 0f, 0.01f, pressButtonSmall, LeanTweenType.notUsed ));
							} //else
						} //else if
						curSelectButton = buttonList[i];
						Check_Button(i);
						isPressButton = true;
						Invoke("resetPressButton", 0.3f);
						break; //for문 종료
					} //if
				} //for
				
				//lever
				if( lever == hit.transform.gameObject ) {
					// Pressing the lever starts a drag measured from the current mouse y. useLever
					// is cleared until the drag sets it, and 270 is the rest angle the lever
					// springs back to.
					leverDrag = true;
					useLever = false;
					leverXrot = 270f;
					leverLoc = Input.mousePosition.y;
				} //if
			} //if
		} //Check_Mouse_LButton_Down()
		
		
		/// <summary>
		/// 배팅금액 변경 함수(베팅 금액 , 잭팟 금액)
		/// </summary>
		protected void Change_BetMoney() {
			betMoney.text = CommonTools.MoneyFormat(curBetMoney, MoneyCurrency.None, MoneyType.FullMoney, true, false, true, true);
			
			setWheelChar();
			
			// The jackpot amount is shown only from a bet of 10000. It is curBetMoney times
			// jackPotMoney, for example 20000 × 50 = 1,000,000; smaller bets show the message
			// object instead.
			if( curBetMoney >= 10000L ) {
				jackPotMoneyText.gameObject.SetActive(true);
				jackpotMessage.SetActive(false);
				jackPotMoneyText.text = CommonTools.MoneyFormat(curBetMoney * jackPotMoney, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
			} else {
				jackPotMoneyText.gameObject.SetActive(false);
				jackpotMessage.SetActive(true);
			} //else
			jackpotWinCountText.text = "" + jackpotWinCount;
		} //Change_BetMoney()
		
		/// <summary>
		/// 게임 내 버튼 체크
		/// </summary>
		/// <param name="Press_Button">Press_Button.</param>
		protected void Check_Button (int Press_Button) 
		{
			// While a spin is flagged, only button 4 (pay table) and button 5 get through, and the
			// click sound plays only after this check.
			if( isReelPlay == true && Press_Button != 5 && Press_Button != 4 )
				return;
			AudioSource dfhsource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(buttonClick);

			switch(Press_Button) {
			case 5:
				// Button 5 stops repeat play and brings back button 0.
				reelPlayCount = 0;
				buttonList[5].SetActive(false);
				buttonList[0].SetActive(true);
				grayButton(true);
				break;
			case 0:
				// Button 0 only records the press; the spin starts on release in
				// Check_Mouse_LButton_Up.
				if( reelPlayCount != 1 && fireModeCount <= 0 ) {
					isSpinClick = true;
					isSpinClickTime = Time.time;
				} //if
				break;
			case 1:
				// Bet changes are refused while betting is locked, during repeat play or during
				// free spins.
				if( IsEnableChangeBet == false || reelPlayCount != 0 || fireModeCount > 0 )
					return;
				
				// getBetMoney(0, true) is used as the number of bet steps, so with 5 steps the
				// index stops at 4. The bet is the step value times BettingLineCount.
				if( SlotInfo.CurrentBettingIndex < getBetMoney(0, true) - 1 ) {
					SlotInfo.CurrentBettingIndex++;
					localBetPoint = SlotInfo.CurrentBettingIndex;
				} //if
				betButtonGray();
				curBetMoney = getBetMoney(SlotInfo.CurrentBettingIndex, false) * SlotInfo.BettingLineCount;
				Change_BetMoney();
				// Any running win count-up is stopped and the shown win is reset to 0 after a bet
				// change.
				if( inGameMoneyCount_ != null ) {
					StopCoroutine(inGameMoneyCount_);
				} //if
				setGetMoney(0);
				break;
			case 2:
				if( IsEnableChangeBet == false || reelPlayCount != 0 || fireModeCount > 0 )
					return;
				
				// Lowering stops at index 0.
				if( SlotInfo.CurrentBettingIndex > 0 ) {
					SlotInfo.CurrentBettingIndex--;
				} //if
				betButtonGray();
				curBetMoney = getBetMoney(SlotInfo.CurrentBettingIndex, false) * SlotInfo.BettingLineCount;
				Change_BetMoney();
				if( inGameMoneyCount_ != null ) {
					StopCoroutine(inGameMoneyCount_);
				} //if
				setGetMoney(0);
				break;
			case 3:
				if( IsEnableChangeBet == false || reelPlayCount != 0 || fireModeCount > 0 )
					return;
				
				SlotInfo.CurrentBettingIndex = getBetMoney(0, true) - 1;
				
				curBetMoney = getBetMoney(SlotInfo.CurrentBettingIndex, false) * SlotInfo.BettingLineCount;
				betButtonGray();
				Change_BetMoney();
				if( inGameMoneyCount_ != null ) {
					StopCoroutine(inGameMoneyCount_);
				} //if
				setGetMoney(0);
				
				// The max-bet notice and sound are throttled to once per second through
				// maxBetDelay, while the bet itself is raised on every press.
				float maxBetTime = Time.time - maxBetDelay;
				if( maxBetTime > 1f ) {
					OnClickMaxBetting();
					AudioSource afhsource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(maxBetSound);
					maxBetDelay = Time.time;
				} //if
				break;
			case 4:
				if( wheelMode == false ) {
					ShowPayTable();
				} //if
				break;
			} //switch
		} //Check_Button()

		public void OnClickMaxBetting()
		{
			// Only moves the bet index to the top step and shows the notice; curBetMoney is not
			// recomputed here.
			SlotInfo.CurrentBettingIndex = getBetMoney(0, true) - 1;
			ShowMaxbetNotice(true);
		}

		private void ShowMaxbetNotice(bool show)
		{
			if (show) {
				GameMaxbetNotice.Show(maxbetNoticePosition, maxbetNoticeContainer);
			}
			else {
				GameMaxbetNotice.Hide();
			}
		}
		
		/// <summary>
		/// 페이테이블 윈도우에 페이테이블 및 라인정보 설정
		/// </summary>
		public void SetupPayTable()
		{
			// The line rules must be built before they are handed to the pay table along with the
			// values 3 and 3.
			SlotInfo.SetLineRule();
			payTableScript.SetupUI();
			payTableScript.SetupLineRule(SlotInfo.lineRule, 3, 3);
		} //SetupPayTable()
		
		# region 게임 시작 함수
		/// <summary>
		/// 게임 시작 함수
		/// 체크는 잔액체크 , passChance는 계속 플레이 체크
		/// </summary>
		protected void Start_Reel_Play (bool passChance = false) 
		{
			// A second call during a spin is ignored unless the caller passes passChance to chain
			// spins.
			if( isReelPlay == true && passChance == false )
				return;
			for( int i = 0; i < reelTotalNum; i++ ) { //초기화
				bonusData[i] = false;
			} //for
			// Only paid spins (no free spins left) check and deduct the balance. On failure,
			// repeat play is cancelled and the button state is put back so buttons 0 and 5 are not
			// both shown.
			if( fireModeCount <= 0 ) {
				if(SetMyBetMoney(curBetMoney) == false) {
					SetIsReelPlay(false);
					if( reelPlayCount == 1 ) { //버튼이 2개 활성화 되는 문제 해결
						buttonList[5].SetActive(false);
						buttonList[0].SetActive(true);
					} //if
					reelPlayCount = 0;//오토 버튼이 활성화 되는 문제 해결
					grayButton (false);
					return;
				} //if
			} //if
			reelPlayEffect = -1;
			isRespinActionStart = false;
			isTwingkleOn = false;
			CancelInvoke("madeSymbolEffect");
			ingGameCount++;
			bonusCount = 0;
			// Each resultBackup row is reallocated with reelTotalNum entries; the first three
			// start at -1 and the rest at 0.
			for( int i = 0; i < resultBackup.Length; i++ ) {
				resultBackup[i] = new int[reelTotalNum]; //0~2
				resultBackup[i][0] = -1;
				resultBackup[i][1] = -1;
				resultBackup[i][2] = -1;
			} //for
			// A paid spin goes to SendSpinAns. A free spin animates each reel with doMoveReelPlay,
			// numbering the reels from 1 and holding them for delayReset seconds.
			if( fireModeCount <= 0 ) {
				SendSpinAns();//조건에 맞으면 서버에 요청 && 릴 멈추게 하기 && 임의로 포커스 시키는 함수
			}//if
			else {
				float delayReset = 0f;
				if ( curGameType == gameType.RandomFire && fireModeCount > 0 ) {
					curReelAction = reelAction.EndMadeLine;
					ResetLineMadeEffect();
					Invoke("OneMoreSpin", 1.5f);
					delayReset = 3.5f;
				} //if
				for( int i = 0; i < materialList.Length; i++ ) {
					StartCoroutine(doMoveReelPlay( reelList[i], spinSpeed, delayReset , i + 1)); //단순한 움직이는 기능
				} //for
			} //else
		} //Start_Reel_Play()
		#endregion
		
		/// <summary>
		/// 타입에 따라 배경별 트윈클 연출 제어
		/// </summary>
		/// <param name="onOff">If set to <c>true</c> on off.</param>
		protected void twingkleRespin( bool onOff ) {
			// Checks the first and last positions of each reel except the last, up to symbolNum[i]
			// of them. Texture index 5 is shown as index 11 when onOff is true and back as 5 when
			// it is false.
			int[] reelScatter = {0, ( materialList[0].Length - 1 )};
			for( int i = 0; i < reelTotalNum - 1; i++ ) {
				//현재 심볼 텍스쳐 정보를 임시저장
				for( int j = 0; j < symbolNum[i]; j++ ) {
					curSymbol[0] = textureData[i][reelScatter[j]];
					if( curSymbol[0] == 5 ) {
						int textNo = curSymbol[0];
						if( onOff == true )
							textNo = curSymbol[0] + 6;
						materialList[i][reelScatter[j]].mainTexture = GetPicture( textNo ); //이미지 로드
					} //if
				} //for
			} //for
		} //twingkle all reel
		
		/// <summary>
		/// 보너스 심볼에 따른 연출 속도 조절
		/// </summary>
		protected void SetReelSpeed( float rollingSpeed, bool isRespin, int number ) {
			float feverMode = 50f; //연출 확률(1/2)
			// Half the time the fever settings apply: six times reelSpinCount, double the
			// overshoot and double the speed. Otherwise slot 1 of the slow settings is used for
			// respins and slot 0 for other spins.
			if( UnityEngine.Random.Range(0, 100) < feverMode ) { //보너스 확률 체크
				rollSpinCount[number] = reelSpinCount * 6f;
				endEffect[number] = overValue * 2f;
				realSpeed[number] = rollingSpeed * 2f;
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(feverReelSpin);
			} else { //일반 이펙트
				if( isRespin == true ) {
					rollSpinCount[number] = slowSpincount[1];
					endEffect[number] = overValue;
					realSpeed[number] = slowSpinSpeed[1];
					SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(slowReelSpin);
				} //if
				else {
					realSpeed[number] = slowSpinSpeed[0];
					rollSpinCount[number] = slowSpincount[0];
					endEffect[number] = overValue;
					SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(slowReelSpin2);
				} //if
			} //else
			
			SetReelFinal(number);
		}
	
		
		protected void SetReelFinal(int number) {
    		float rotationInitValue = 120f;
    		// Each rollSpinCount step is 120 degrees. With 3 steps, endEffect 30 and addRadian 40,
    		// the total is 430 and the target is 400, so the reel overshoots by endEffect.
    		totalRotation[number] = rollSpinCount[number] * rotationInitValue + endEffect[number] + addRadian[number];
			targetRotation[number] = rollSpinCount[number] * rotationInitValue + addRadian[number] ;
		}

    	/// <summary>
		/// 당첨 체크 및 상황에 따라 연출
		/// </summary>
		protected bool SetWinMoney(long BetMoney, bool check = false, bool noBigWin = false )
		{
			// Integer division: a win of 25000 on a total bet of 2000 gives 12, which reaches the
			// big-win threshold of 10. The balance is updated before any effect starts.
			int Multiple =  (int)(BetMoney / SlotInfo.TotalBettingMoney); //배율 연산
			SetMyMoney(BetMoney);
			if( 10 <= Multiple ) {
				// Big wins during Match or Fire free spins, jackpot wins and noBigWin calls fall
				// through without the big-win effect.
				if( fireModeCount > 0 && curGameType != gameType.RandomFire ) {
				}
				else if ( curGameType != gameType.JackPot && noBigWin == false ) {
					// Queued continuations and BGM changes are cancelled, so the game waits for
					// endBigWin; true tells the caller that the big-win path has taken over.
					SetIsReelPlay(true);
					CancelInvoke("Continue_Reel_Play");
					CancelInvoke("BgmChange");
					winMoneyCount(BetMoney, Multiple);//메인 게임 종료 함수
					return true;
				} //else
			} //if
			
			// The machine is marked idle only when no free spins, full bonus set or respin is
			// pending.
			if( fireModeCount <= 0 && bonusCount < reelTotalNum && respinCheck < 0 ) {
				SetIsReelPlay(false);
			} //if
			return false;
		} //SetWinMoney()
		
		
		/// <summary>
		/// 잔액체크 후 BetMoney(배팅금액)을 잔액에서 차감
		/// </summary>
		protected bool SetMyBetMoney(long BetMoney)
		{
			// The balance is reduced only when NotEnoughMoney is false; the return value is true
			// exactly when the bet was deducted.
			bool notEnoughMoneyFlag = NotEnoughMoney(BetMoney);
			if( notEnoughMoneyFlag == false ) {
				Singleton<MyInfo>.Instance.Balance -= BetMoney;
				return !notEnoughMoneyFlag;
			} //if
			return !notEnoughMoneyFlag;
		} //SetMyBetMoney()
		
		
		/// <summary>
		/// 윈 머니(획득 금액) 재설정
		/// </summary>
		protected void SetMyMoney( long BetMoney )
		{
			// Any positive win replaces the balance with curGameGetMoney rather than adding
			// BetMoney to it.
			if( BetMoney > 0 ) {
				Singleton<MyInfo>.Instance.Balance = curGameGetMoney;
			} //if
		} //SetMyMoney()
		
		
		#region textCountFunc
		/// <summary>
		/// 획득금액 올라가는 함수
		/// 
		/// </summary>
		/// <param name="startDelay">Start delay.</param>
		/// <param name="thisTurnGetMoney">This turn get money.</param>
		protected IEnumerator inGameMoneyCount(float startDelay, long thisTurnGetMoney)
		{
			yield return new WaitForSeconds(startDelay);
			
			long startCount = getMyGetMoney;
			// Counts up in steps of one eighth of the target every 0.1 s. From 0 to 800 that is
			// 100 per step, 8 updates, with the last step clamped to the target.
			long moneyCount = thisTurnGetMoney / 8;
			float setStartDelay = 0.1f;
			
			while( startCount != thisTurnGetMoney ) {
				if( startCount + moneyCount < thisTurnGetMoney ) {
					startCount += moneyCount;
				} else {
					startCount = thisTurnGetMoney;
				} //else
				
				inGameMoney.text = CommonTools.MoneyFormat(startCount, MoneyCurrency.None, MoneyType.FullMoney, true, false, true, true);
				yield return new WaitForSeconds(setStartDelay);
			} //while
		} //inGameMoneyCount()
		
		
		/// <summary>
		/// 빅윈 조건 배율에 못미칠 경우 진행 하는 함수
		/// 
		/// </summary>
		/// <param name="startDelay">Start delay.</param>
		protected IEnumerator normalWinMoneyCount(float startDelay, bool textKind, long thisTurnGetMoney, bool noBigwin = false, bool isTotalWin = false)
		{
			yield return new WaitForSeconds(startDelay);
			
			// bigWinReset is scheduled 1.25 s in unless noBigwin is set.
			if( noBigwin == false ) {
				Invoke("bigWinReset", 1.25f); // 리셋이 안되는 문제 해결
			} //if
			
			bool isReplay = false;
			long startCount = getMyGetMoney;
			// The count-up adds an eighth of the amount to count (at least 1) per tick, and each
			// wait is 0.8 of the previous one: 0.2, 0.16, 0.128 seconds and so on.
			long moneyCount = Math.Max(1L, (thisTurnGetMoney - startCount) / 8);
			float setStartDelay = 0.2f;
			
			// The loop ends only on the pass after startCount has reached the target, when
			// moneyCount is set to 0.
			while( moneyCount != 0 ) {
				if( startCount < thisTurnGetMoney ) {
					startCount += moneyCount;
				} else {
					startCount = thisTurnGetMoney;
					moneyCount = 0;
				} //else
				
				// Clamps an overshoot; a step of 100 from 750 toward 800 gives 800.
				startCount = Math.Min(startCount, thisTurnGetMoney);
				if( startCount >= thisTurnGetMoney ) {
					if( textKind == true && isTotalWin == false) {
						SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(clip: totalWinSound);
						SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(totalSumSound);
					}
					isReplay = true;
					yield return new WaitForSeconds(setStartDelay);
					if( noBigwin == false ) {
						endWinCount = true;
					} //if
					if( inGameMoneyCount_ != null ) {
						StopCoroutine(inGameMoneyCount_);
					} //if
				} else {
					SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(tickingSound);
				} //else
				
				// The count and text kind are stored in fields instead of being written to a text
				// object here.
				normalCountValue = startCount;
				normalCountValueTextKind = textKind;
				yield return new WaitForSeconds(setStartDelay);
				setStartDelay *= 0.8f;
			} //while
		} //normalWinMoneyCount()
		#endregion
		
		/// <summary>
		/// 빅윈 출력
		/// </summary>
		/// <param name="thisTurnGetMoney">This turn get money.</param>
		/// <param name="Multiple">Multiple.</param>
		protected void winMoneyCount(long thisTurnGetMoney, int Multiple)
		{
			// gamePause makes Continue_Reel_Play return until endBigWin clears it.
			gamePause = true;
			endWinEffect = false;
			winEffect.SetupUI( (int)setBigWinState, thisTurnGetMoney );
		} //winMoneyCount
		
		public void startBigWin() {
			winEffect.PlayCoinSound();
		} //startBigWin()

		public void endBigWin() {
			winEffect.StopCoinSound();
			winEffect.gameObject.SetActive(false);
			// The same Match and Fire delays as EndTotalWin, without the extra 4 s; the type is
			// reset only for those two modes, so the JackPot check below still sees JackPot.
			float afterStartReelCountTime = continueReelDelay;
			if (curGameType == gameType.Match ) {
				afterStartReelCountTime = continueReelDelay + 2f;
				Invoke("OnPayLineNormal", 1.3f);				
			}
			else if ( curGameType == gameType.Fire ) {
				afterStartReelCountTime = continueReelDelay + 1f;
				Invoke("OnPayLineNormal", 0.3f);
			}
			if( curGameType == gameType.Fire || curGameType == gameType.Match ) {
				curGameType = gameType.Normal;
			} //if
			winEffect.gameObject.SetActive(false);
			gamePause = false;
			SetIsReelPlay(false);
			
			// With fireModeCount at zero or above the continuation is always queued;
			// Continue_Reel_Play's own checks decide whether a spin starts.
			if( reelPlayCount == 1 || fireModeCount >= 0 ) {
				Invoke("Continue_Reel_Play", afterStartReelCountTime);
			} //if
			
			if ( fireModeCount <= 0 ) {
				Invoke("BgmChange",1.5f);
			} //if
			if ( curGameType == gameType.JackPot ) {
				Invoke("hideScreenFire", 2.2f);
				bgFireMode.SetActive(false);
				jackpotWin.SetActive(false);
				// A pending jackpot count of 0 or more is applied once, and getMyJackpot is set
				// back to -1 so it is not applied again.
				if ( getMyJackpot >= 0 ) {
					jackpotWinCount = getMyJackpot;
					getMyJackpot = -1;
				}
				jackpotWinCountText.text = "" + jackpotWinCount;
				Wheel_ToMachine();
			} //if
		} //endBigWin()
		
		private void OnPayLineNormal() {
			// Toggling the object off and on restarts it, and the intro sound plays with it.
			payLineNormal.SetActive(false);
			payLineNormal.SetActive(true);
			AudioSource gdfsource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(intro);
		}
		
		/// <summary>
		/// 트위클 이펙트 활성화
		/// </summary>
		protected void OnTwingkle() {
			// Each call lights only the first inactive reel effect, so successive calls light the
			// reels in order.
			for (int i=0;i< reelTotalNum; i++) {
				if ( reelEffect[i].activeSelf == false ) {
					reelEffect[i].SetActive(true);
					break;
				} //if
			} //for
		} //OnTwingkle()
		
		
		/// <summary>
		/// 트위클 이펙트 비활성화
		/// </summary>
		protected void OffTwingkle() {
			for (int i=0;i< reelTotalNum; i++) {
				reelEffect[i].SetActive(false);
			} //for
		} //OffTwingkle()
		
		
		/// <summary>
		/// 리스핀 중 트위클 이펙트 활성화
		/// </summary>
		protected void OnTwingkleRespin() {
			// Only the last reel's effect stays on during a respin; all others are turned off.
			for (int i=0; i < reelTotalNum; i++) {
				if (i >= reelTotalNum - 1) {
					reelEffect[i].SetActive(true);
				} //if
				else {
					reelEffect[i].SetActive(false);
				} //else
			} //for
		} //OnTwingkleRespin()
		
		
		/// <summary>
		/// respin시 defocus 텍스쳐 변경
		/// </summary>
		protected void exitBlur(int obj) {
			// Puts back the stored texture for every position of one reel.
			for( int k = 0; k < materialList[obj].Length; k++ ) {
				materialList[obj][k].mainTexture = GetPicture (textureData[obj][k]);
			} //for
		} //exitBlur()
	} //class
} // namespace
