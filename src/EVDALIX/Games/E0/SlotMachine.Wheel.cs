/*
 * Runs the bonus-wheel sequence of a slot game and the reel animation around it, plus helpers that
 * write symbol layouts into reelDebug1–3 and symbolNum and set useDebug. Reel_ToWheel sets
 * wheelMode, swaps the music and starts the wheelPlay coroutine after 2 s. wheelPlay slides and
 * spins the wheel, then schedules Wheel_ToCamera, Result_Wheel_Play and Wheel_ResultView, which
 * turn wheelResultNum into a game type and either pay a multiple of the bet or show a free-spin
 * popup. hideFreeSpinCount and Wheel_ToMachine then start match or fire spins and bring the camera
 * back. Most steps are chained through Invoke by method name, so renaming a method breaks its
 * timer without a compile error.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using EVDALIX.ELTATEC;
using Room = EVDALIX.ELTATEC.Room;

namespace EVDALIX.Games.E0
{
	public partial class SlotMachine : GameMain
	{
		/// <summary>
		/// Sets the brightness of every material on reel count, where 1.0 is full white and 0.3 is
		/// a dim gray. With switchOn false, each material whose textureData entry is 5 stays lit
		/// and the rest dim. With switchOn true, everything dims except index 0.
		/// </summary>
		protected void reelLightOnOffGroup(int count, bool switchOn)
		{
			float lightOff = 0.3f;
			float lightOn = 1.0f;

			if (switchOn == false)
			{
				for (int j = 0; j < materialList[count].Length; ++j)
				{
					if (textureData[count][j] != 5)
					{
						materialList[count][j].color = new Color(lightOff, lightOff, lightOff);
					}
					else
					{
						materialList[count][j].color = new Color(lightOn, lightOn, lightOn);
					}
				}
			}
			else
			{
				for (int j = 0; j < materialList[count].Length; ++j)
				{
					materialList[count][j].color = new Color(lightOff, lightOff, lightOff);
				}

				materialList[count][0].color = new Color(lightOn, lightOn, lightOn);

				// A second index is lit only for symbolNum 2. For example, a reel with four
				// materials and symbolNum 2 ends with indices 0 and 3 lit and 1 and 2 dim.
				if (symbolNum[count] == 2)
				{
					materialList[count][materialList[count].Length - 1].color = new Color(lightOn, lightOn, lightOn);
				}
			}
		}
		/// <summary>
		/// Lights or dims one material by reusing lightOff as the level: true raises it to 1.0, and
		/// false leaves it at 0.3.
		/// </summary>
		protected void reelLightOnOffPoint (int count, int j, bool switchOn)
		{
			float lightOff = 0.3f;

			if (switchOn == true)
			{
				lightOff = 1.0f;
			}
			materialList[count][j].color = new Color(lightOff, lightOff, lightOff);
		}


		// 휠 모드로 변경시키기
		protected void Reel_ToWheel()
		{
			// wheelMode makes a running matchReelPlay coroutine leave both of its loops on its
			// next pass. The flag stays set until SetWheelMode runs, 3.2 s after Wheel_ToMachine.
			bonusTime = true;
			wheelMode = true;

			// 카메라 워크 하기
			bool swap = cameraAnimation.Play (cameraAnimationClipName [1]);
			bool swap2 = lightAnimation.Play (lightAnimationClipName [1]);
			// Puts the wheel at x = 10. wheelPlay then moves it left frame by frame until its x is
			// at or below endOut.
			wheelDummy.transform.localPosition = new Vector3(10.0f, wheelDummy.transform.localPosition.y, wheelDummy.transform.localPosition.z);
			wheelIdleEffect.SetActive (true);

			// Reel_ToWheel and BgmChange pass the background track back and forth. Each acts only
			// when its own source reference is null, stops and clears the other one, then starts
			// its own, so repeated calls don't stack a second copy of the same track.
			if (bonusStartBGMSource == null)
			{
				SingletonNetwork<SoundSystem>.Instance.StopSoundBGM (reelNormalBGMSource, false);
				reelNormalBGMSource = null;
				bonusStartBGMSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM (bonuswheelBgm, 0f, true, false, false, 1f, 1f);
				AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (bonuswheelIntro, 0f, false, false, false, 1f, 1f);
			}

			// The wheel starts moving 2 s after the camera and light clips at index 1 begin.
			Invoke ("Start_Wheel_Play", 2.0f);
		}

		public void Wheel_ToMachine()
		{
			// Camera clip 2 takes the view back to the reels. wheelMode is cleared only 3.2 s
			// later, so until then matchReelPlay still exits when it checks the flag.
			bool swap = cameraAnimation.Play (cameraAnimationClipName [2]);
			AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (toMachine, 0.5f, false, false, false, 1f, 1f);
			Invoke ("SetWheelMode", 3.2f);
			// The music goes back to the reel track at 3.5 s only when no fire-mode spins remain.
			// While free spins are pending, the bonus track keeps playing.
			if (fireModeCount <= 0)
			{
				Invoke("BgmChange", 3.5f);
			}
			// A finished jackpot puts the game back to Normal at once, while Match and Fire keep
			// their type for the free spins.
			if (curGameType == gameType.JackPot)
			{
				curGameType = gameType.Normal;
			}
			// Reel play resumes by itself only for a single pending play with no fire-mode spins
			// left. Free spins are restarted from hideFreeSpinCount through matchPlay or
			// freespinFirePlay instead.
			if (reelPlayCount == 1 && fireModeCount <= 0)
			{
				Invoke ("Continue_Reel_Play", 3.5f);
			}
		}
		protected void SetWheelMode()
		{
			wheelMode = false;
		}

		protected void BgmChange()
		{
			// Acts only while no reel track is playing. This lets Wheel_ToMachine and
			// Wheel_ResultView both schedule it without starting the reel track twice.
			if (reelNormalBGMSource == null)
			{
				SingletonNetwork<SoundSystem>.Instance.StopSoundBGM (bonusStartBGMSource, false);
				bonusStartBGMSource = null;
				AudioSource soures = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (bgmChange, 0f, false, false, false, 1f, 1f);
				reelNormalBGMSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundBGM (reelplayBgm, 0f, true, false, false, 1f, 1f);
			}
		}

		protected void Wheel_ResultView()
		{
			// The fire screen overlay is shown for every result. The fire-mode background is added
			// only for types other than RandomFire and Normal.
			screenFire.SetActive (true);
			if (curGameType != gameType.RandomFire && curGameType != gameType.Normal)
			{
				bgFireMode.SetActive (true);
			}

			if (curGameType == gameType.Normal)
			{
				long winMoneyCount = 0;

				// For a normal wheel result, the next reel play is scheduled 10 s plus
				// continueReelDelay after the result appears.
				if (reelPlayCount == 1 || fireModeCount >= 0)
				{
					Invoke ("Continue_Reel_Play", 10f + continueReelDelay);

				}
				else if (fireModeCount <= 0)
				{
					Invoke ("BgmChange", 10f + continueReelDelay);
				}

				// wheelMulti is indexed by the position in normalWheelData that holds
				// wheelResultNum. For example, if that position is 2 and curBetMoney is 100, the
				// win is 100 × 10 = 1000. If no position matches, winMoneyCount stays 0 and
				// MoneyCount still runs with 0.
				int[] wheelMulti = new int[4]{5,2,10,5};
				int[] wheelJackPotWin = new int[1]{7};

				for (int i = 0; i < normalWheelData.Length; i++)
				{
					if (normalWheelData[i] == wheelResultNum)
					{
						winMoneyCount = curBetMoney * wheelMulti[i];
						break;
					}
				}

				// A result of 7 replaces any multiplier win with curBetMoney × jackPotMulti,
				// because this loop runs after the first one.
				for (int i = 0; i < wheelJackPotWin.Length; i++)
				{
					if (wheelJackPotWin[i] == wheelResultNum)
					{
						winMoneyCount = curBetMoney * jackPotMulti;
						break;
					}
				}
					
				// The wheel's win is counted by MoneyCount (SlotMachine.EffectCoroutines), which shows it, credits it and
				// then takes the camera back (hideFreeSpinCount); normalWinMoneyCount only counts.
				Coroutine normalWinCount = StartCoroutine (MoneyCount(winMoneyCount, true, true, false, 0f));
			}
			else if (curGameType == gameType.Match)
			{
				// Match, Fire and JackPot show their popup 2.5 s later through showFreeSpinCount.
				// The player's dismissal then goes through hideFreeSpinCount.
				Invoke ("showFreeSpinCount", 2.5f);
			}
			else if(curGameType == gameType.Fire)
			{
				Invoke ("showFreeSpinCount", 2.5f);
			}
			else if(curGameType == gameType.JackPot)
			{
				Invoke ("showFreeSpinCount", 2.5f);
			}
		}

		protected void Wheel_ToCamera()
		{
			// Clip index 0 returns the camera and lights from the wheel to the machine view. The
			// dragon's fire animation plays for every type except Normal.
			bool swap = cameraAnimation.Play (cameraAnimationClipName [0]);
			bool swap2 = lightAnimation.Play (lightAnimationClipName [0]);

			if(curGameType != gameType.Normal)
			{
				bool swap3 = dragonAnimation.Play ("Dragon_FireMode_01");
			}

			wheelObjectMadeEffect.SetActive (false);

			// Measured from the end of wheelPlay, this call runs at 1 s and Wheel_ResultView lands
			// at 3.5 s. Wheel_ResultView therefore reads the game type that Result_Wheel_Play set
			// at 1.8 s.
			Invoke ("Wheel_ResultView", 2.5f);
		}

		protected void showFreeSpinCount()
		{
			// The sound plays for every type. Only Match, Fire and JackPot also get a popup.
			AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (oneMoreSpinSound, 0f, false, false, false, 1f, 1f);

			if (curGameType == gameType.Match)
			{
				freeSpinCountObj.SetActive (true);
				bool swap = freeSpinAnimation.Play ("PopUp.Match.Show");
			}
			else if(curGameType == gameType.Fire)
			{
				freeSpinCountObj.SetActive (true);
				freeSpinAnimation.Play ("PopUp.Fire.Show");
			}
			else if(curGameType == gameType.JackPot)
			{
				// JackPot shows its own win panel and counts curBetMoney × jackPotMulti through
				// MoneyCount, instead of showing a free-spin popup.
				jackpotWin.SetActive (true);
				AudioSource source2 = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (jackPotWinSound, 0f, false, false, false, 1f, 1f);
				Coroutine normalWinCount = StartCoroutine (MoneyCount(curBetMoney * jackPotMulti, false, false, false, 0f));
			}
		}

		public void hideFreeSpinCount()
		{
			// Closes whichever popup showFreeSpinCount opened and starts the matching mode. Match
			// starts matchReelPlay with a 3.5 s start delay and also calls matchPlay at 3.5 s.
			// Fire starts freespinFirePlay at 3.2 s.
			if (curGameType == gameType.Match)
			{
				bool swap = freeSpinAnimation.Play ("PopUp.Match.Hide");
				payLineFire.SetActive (false);
				payLineNormal.SetActive (false);
				nopayLine.SetActive (true);
				Coroutine reelPlay = StartCoroutine(matchReelPlay(3.5f));
				Invoke ("matchPlay", 3.5f);
			}
			else if (curGameType == gameType.Fire)
			{
				freeSpinAnimation.Play ("PopUp.Fire.Hide");
				Invoke ("freespinFirePlay", 3.2f);
			}
			else
			{
				// Every type other than Match and Fire lands here, including Normal after its win
				// count. It clears the bonus counter and unpauses the game.
				normalWinEffect.gameObject.SetActive (false);
				bonusCount = 0;
				gamePause = false;
			}
			// JackPot stays on the wheel view at this point. Every other type hides the fire
			// overlay at 2.2 s and returns the camera through Wheel_ToMachine.
			if (curGameType != gameType.JackPot)
			{
				Invoke ("hideScreenFire", 2.2f);
				Wheel_ToMachine ();
			}
		}

		protected void hideScreenFire()
		{
			screenFire.SetActive (false);
		}

		protected void freespinFirePlay()
		{
			hideScreenFire ();
			payLineFire.SetActive (false);
			// Turning payLineNormal off and then on in the same call makes Unity run OnDisable and
			// then OnEnable on its components, which restarts them.
			payLineNormal.SetActive (false);
			payLineNormal.SetActive (true);
			// The fire pay line appears at 1.3 s, and its extra lines follow one by one from
			// viewPayLineFire. The next reel play waits winReelAddDelay plus continueReelDelay.
			Invoke ("viewfreespinFire", 1.3f);
			Invoke ("Continue_Reel_Play", winReelAddDelay + continueReelDelay);
			AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (bonusFirePayLine, 0f, false, false, false, 1f, 1f);
		}

		public void GoMachine()
		{
		}

		protected void viewfreespinFire()
		{
			if (payLineFire.activeSelf == false)
			{
				payLineFire.SetActive (true);
			}
				
			// The extra fire pay lines start 0.15 s after the main fire line is shown.
			Invoke ("viewPayLineFire", 0.15f);
		}

		protected void viewPayLineFire()
		{
			// Each call turns on the first inactive entry and schedules itself again 0.3 s later.
			// With three entries, they appear at 0.15, 0.45 and 0.75 s. The call at 1.05 s finds
			// none inactive and stops the chain.
			for (int i = 0; i < addPayLine.Length; i++)
			{
				if (addPayLine [i].activeSelf == false)
				{
					addPayLine[i].SetActive(true);
					Invoke ("viewPayLineFire", 0.3f);
					break;
				}
			}
		}

		/// <summary>
		/// Scrolls each reel's texture strip for the match free spin and decides per frame how long
		/// the stop delays are. It also schedules matchPlay or firePlay once, from reel 0. Reels
		/// run one after another: for reel i, the k loop below yields once per frame and moves the
		/// last material's texture offset by subReelSpeed. Many fields are shared with the rest of
		/// the class (nodelelay, NodelaySkipAble, NodelaySkipcount, skipReelDelay, somethingWin),
		/// so values set here carry into later spins.
		/// </summary>
		protected IEnumerator matchReelPlay(float startDelay)
		{
			bool effectsingle = false;
			bool effectdouble = false;
			bool nodelegate = false;
			float nodelayTime = 0.1f;
			bool nodelay = false;
			float normalDelay = 0.5f;
			float userDelay = startDelay;
			float normalreelDelay = 0.15f;
			bool usetemp = false;
			bool jackpottemp = false;
			bool tempstart = false;
			bool tempend = false;
			float subDelay = 3.3f;
			float fasttime = 1f;
			float fasttime2 = 0.2f;
			float fasttime3 = 0.5f;
			float usedelay;
			float reduceSpeed = 1.5f;
			float slowDelay = 1f;
			float reversDelay = 2f;
			float speedDelay = 1.8f;
			float speedMax = 0.3f;
			int playCount = 0;
			int playCountMax = 5;

			for (int i = 0; i < reelMax; i++)
			{
				// nodelelay picks the short 0.1 s step for this reel. When every reel has been
				// skipped (NodelaySkipcount equals reelMax), the stop spacing also drops to 0.1.
				if (nodelelay)
				{
					usedelay = nodelayTime;

					if (NodelaySkipcount == reelMax)
					{
						subDelay = 0.1f;
					}
				}
				else
				{
					usedelay = normalDelay;
				}

				for (int j = 0; j < reelDelay; j++)
				{
					// Setting i and j to their limits ends the j loop now and the i loop after the
					// yield below. The coroutine then falls through to the effect flags at its
					// end.
					if (wheelMode)
					{
						i = reelMax;
						j = reelDelay;

						continue;
					}
					//게임의 끝이 아닐때
					else if (gameEnd == false)
					{
						//1라인 릴 회전이 다 끝에 왔을 때 (정지시키고 새롭게 리스트 만들어서 끝까지 회전)

						if (j == reelDelay - (totalLine * 5) + 2)
						{
							// Only the single j value reelDelay - totalLine * 5 + 2 reaches this
							// block. Every other j passes without yielding, so apart from the k
							// loop the j loop costs no frames. While free spins remain and
							// skipping is allowed, it arms the fast stop with skipReelDelay 2 and
							// delays of 0.1.
							if (fireModeCount > 0)
							{
								if (NodelaySkipcount < reelMax && nodelay == false)
								{
									if (NodelaySkipAble)
									{
										nodelelay = true;
										skipReelDelay = 2f;
										startDelay = 0.1f;
										subDelay = 0.1f;
									}
								}
							}


							if (nodelelay)
							{

							}
							else
							{
								// On the last reel, a Match with one spin left and skipping not
								// allowed, or a single play with no free spins left, marks both
								// win effects. It then disables the skip button and schedules
								// Continue_Reel_Play 2.5 s later.
								if (reelMax - 1 == i)
								{
									if ((curGameType == gameType.Match && fireModeCount == 1 && NodelaySkipAble == false) || (reelPlayCount == 1 && fireModeCount <= 0))
									{

										useDebug = true;
										effectsingle = true;
										effectdouble = true;
										nodelelay = true;
										nodelegate = true;
										skipButtonEnable = false;
										NodelaySkipAble = false;
										tempend = true;

										if (nodelelay == false && usetemp == false)
										{
											tempend = false;

											if (fireModeCount >= 0)
											{
												Invoke("SetIsReelPlay", 10f);
											}
										}
										else if (fireModeCount >= 0)
										{
											Invoke("Continue_Reel_Play", 2.5f);
										}
									}
								}
								else
								{
									// Reels other than the last switch to the short delay. Reel 1
									// does so only for a skippable Fire spin, and it also shakes
									// the reels 0.1 s later.
									switch (i)
									{
										case 0:
											nodelelay = true;
											break;
										case 1:
											if (NodelaySkipAble && curGameType == gameType.Fire)
											{
												Invoke("showReelShake", 0.1f);
												nodelelay = true;
											}
											break;
										default:
											nodelelay = true;
											break;
									}
								}
							} //노딜레이가 실행된게 아니라면 실행

							// Runs reelDelay - totalLine * 5 frames for this reel. Each pass
							// yields once, so that count is how many frames the reel scrolls.
							for (int k = 0; k < reelDelay - (totalLine * 5); k++)
							{
								if (fireModeCount > 0)
								{
									if (NodelaySkipcount < reelMax)
									{
										if (NodelaySkipAble)
										{
											nodelelay = true;
											skipReelDelay = 2f;
											startDelay = 0.1f;

											if (subDelay > startDelay)
											{
												subDelay = Mathf.Max(0.1f, startDelay);
											}
										}
									}
								}

								// skipSpeed is cleared on every frame while playCount is at most
								// playCountMax (5). It takes effect only on a frame where the
								// nodelelay check below sets it again.
								if (playCount <= playCountMax)
								{
									skipSpeed = false;
								}

								// Fast stopping needs nodelelay plus a nonzero skipReelDelay.
								// Reels 0 and 2 shake during a skippable Match. Once every reel
								// has been skipped, skipSpeed is switched on only the first time.
								if (nodelelay && skipReelDelay != 0)
								{
									skipStop = true;

									if (NodelaySkipcount < reelMax)
									{
										switch (i)
										{
											case 0:
												if (NodelaySkipAble && curGameType == gameType.Match)
												{
													Invoke ("showReelShake", 0.1f);
												}
												break;
											case 2:
												if (NodelaySkipAble && curGameType == gameType.Match)
												{
													Invoke ("showReelShake", 0.1f);
												}
												break;
											default:
												break;
										}
									}
									else
									{
										if (skipSpeedStart == false)
										{
											skipSpeed = true;
										}

										skipSpeedStart = true;
									}
								}

								// While skipSpeed holds, skipReelDelay shrinks by skipDelay and
								// startDelay follows it. playCount moves from 0 to 2 on the first
								// such frame, which changes how later frames adjust the delays.
								if (skipSpeed)
								{
									skipReelDelay = skipReelDelay - skipDelay;
									startDelay = skipReelDelay;

									switch (playCount)
									{
										case 0:
											skipReelDelay = skipReelDelay - skipDelay;
											startDelay = startDelay - skipReelDelay;
											playCount = playCount + 2;
											break;
										case 3:
											skipReelDelay = skipReelDelay + (skipDelay / reduceSpeed);
											startDelay = startDelay - skipReelDelay;
											playCount = playCount + 2;
											break;
										default:
											skipReelDelay = slowDelay + (skipDelay / reduceSpeed);
											startDelay = startDelay - skipReelDelay;
											break;
									}
								}

								if (nodelelay == false && usetemp == false)
								{
									userDelay = normalDelay;
									usetemp = true;
								} //노딜레이가 발동하지 않았다면 1라인에서 노딜레이 캔슬을 하지 않았을때

								// While the last material's offset is at or below 0.6, the delays
								// for this reel are settled. A skip already used is consumed, and
								// reels 2 and later go back to the 2.2 s delay and re-enable
								// skipping at 0.3 s and 0.5 s.
								if (materialList[i] [materialList[i].Length - 1].mainTextureOffset.y <= 0.6f)
								{
									if (nodelay == false)
									{
										if (nodelelay)
										{
											if (NodelaySkipcount < reelMax)
											{
												if (skipButtonEnable)
												{
													if (NodelaySkipAble)
													{
														NodelaySkipAble = false;
														skipButtonEnable = false;
														NodelaySkipcount = 0;
													}
												}
											}

											userDelay = startDelay;

											switch (i)
											{
												case 1:
													if (NodelaySkipAble)
													{
														NodelaySkipAble = false;
														skipButtonEnable = false;	
													}
													break;
												case 2:
													if (NodelaySkipcount < reelMax)
													{
														skipReelDelay = 2.2f;
														nodelelay = false;
														startDelay = 0.3f;
														normalDelay = skipReelDelay;
														Invoke("SetSkipButtonEnable", 0.3f);
														Invoke("SetNodelaySkipAble", 0.5f);
													}
													break;
												default:
													skipReelDelay = 2.2f;
													nodelelay = false;
													startDelay = 0.3f;
													normalDelay = skipReelDelay;
													Invoke("SetSkipButtonEnable", 0.3f);
													Invoke("SetNodelaySkipAble", 0.5f);
													break;
											}
										}
										else
										{
											userDelay = normalDelay;
										}
									}
									else
									{
										userDelay = nodelayTime;
										// On the last reel with free spins left, skipReelDelay
										// counts down by 1 per frame, and the fast state resets
										// when it reaches 1. For example, from the 2 set above it
										// becomes 1 on the first frame, which triggers the reset.
										if (reelMax - 1 == i && skipReelDelay != 0 && fireModeCount > 0 && NodelaySkipcount < reelMax)
										{
											skipReelDelay = skipReelDelay - 1;

											if ((skipReelDelay - 1) == 0)
											{
												skipReelDelay = 1f;
												skipCount = 0;
												nodelelay = false;
												nodelay = false;
												startDelay = 0.3f;
												normalDelay = 1.5f;
												playCount = 0;
											}
										}
										else if (fireModeCount > 0 || NodelaySkipcount >= reelMax)
										{
											nodelay = false;
											skipSpeed = false;
											startDelay = 0.3f;
											normalDelay = normalreelDelay;
											nodelelay = false;
											skipCount = 0;
											skipReelDelay = 1f;
											playCount = 0;
										}
									}
								}

								if (j == reelDelay - (totalLine * 5) + 2)
								{
									if (reelMax - 1 != i && fireModeCount == 0)
									{
										nodelelay = true;
										nodelegate = true;
									}
								} //1라인 릴 회전이 다 끝에 왔을 때 (정지시키고 새롭게 리스트 만들어서 끝까지 회전)
								else
								{
									if (reelMax - 1 == i)
									{
										if ((reelPlayCount > 1 || curGameType != gameType.Normal) && tempend)
										{
											nodelegate = true;
											effectsingle = false;
											effectdouble = false;
											Invoke("removeEffect", 1.5f);
											nodelelay = false;
											skipCount = 0;
											skipReelDelay = 1f;
											playCount = 0;
										}
									}
								}

								// jackpottemp latches, so matchPlay or firePlay is scheduled at
								// most once per coroutine, and only from reel 0. With i = 0 the
								// 0.4 × i term is 0. For example, subDelay 3.3 with reelDelay 33
								// adds 0.1, and with userDelay 0.5 and skipReelDelay 1 the call
								// fires after 1.6 s.
								if (jackpottemp == false && nodelelay == false)
								{
									if (i == 0)
									{
										if (fireModeCount > 0)
										{
											switch (curGameType)
											{
												case gameType.Match:
													Invoke("matchPlay", (0.4f * i) + (subDelay / reelDelay) + userDelay + skipReelDelay);
													break;
												case gameType.Fire:
													Invoke("firePlay", (0.4f * i) + (subDelay / reelDelay) + userDelay + skipReelDelay);
													break;
												default:
													Invoke("firePlay", (0.4f * i) + (subDelay / reelDelay) + userDelay + skipReelDelay);
													break;
											}
										}
										else
										{
											Invoke("firePlay", (0.4f * i) + (subDelay / reelDelay) + userDelay + skipReelDelay);
										}
										jackpottemp = true;
									}
								}

								if (materialList[i] [materialList[i].Length - 1].mainTextureOffset.y >= 0.9f)
								{
									if (curGameType == gameType.Normal && hideMenu && somethingWin)
									{
										// For a hidden-menu Normal win, the menu delay grows with
										// j. For example, userDelay 0.5, subDelay / reelDelay 0.1,
										// j 10 and reelDelay 33 give (0.5 + 0.5 + 1) × 33 = 66.
										skipMenuDelay = (0.5f + userDelay + ((subDelay / reelDelay) * j)) * reelDelay;
									}

									if (reelMax - 1 != i)
									{
										somethingWin = false;
									}
									else
									{
										tempend = true;
									}
								}



								// Yields before moving the texture, so each k step is one rendered
								// frame.
								yield return null;

								materialList[i] [materialList[i].Length - 1].mainTextureOffset += new Vector2(0f, subReelSpeed);


								// When the last material's offset passes 1.0, every material's
								// texture moves down one slot and slot 0 takes the next texture
								// from endTextureData. The offsets are reset to m / 3 - 0.1, which
								// for four materials gives 0.9, 0.567, 0.233 and -0.1.
								if (materialList[i][materialList[i].Length - 1].mainTextureOffset.y >= 1.0f)
								{
									for (int m = materialList[i].Length - 1; m >= 0; m--)
									{
										materialList[i][m].mainTextureOffset = new Vector2(0f, (1.0f * m / 3f) - 0.1f);

										if (m != 0)
										{
											materialList[i][m].mainTexture = materialList[i][m - 1].mainTexture;
										}
										else
										{
											materialList[i][m].mainTexture = reelTextureList[endTextureData[i] [materialList[i].Length - 1].selectTexture];
											texturechange[i] [materialList[i].Length - 1] = endTextureData[i] [materialList[i].Length - 1].selectTexture;
											// A material named "background" takes the matching
											// texture from reelBGTextureList instead of
											// reelTextureList.
											if (materialList[i][m].name == "background")
											{
												materialList[i][m].mainTexture = reelBGTextureList[endTextureData[i] [materialList[i].Length - 1].selectTexture];
											}
										}
									}
								}


								// While not in fast mode and free spins remain, the delays are
								// shortened again on every frame. normalreelDelay halves each
								// time, for example 0.15, 0.075, 0.0375, while the Mathf.Max
								// floors keep startDelay, subDelay and skipReelDelay from reaching
								// zero.
								if (nodelelay == false)
								{
									if (fireModeCount == 0)
									{

									}
									else if (SlotInfo.BettingLineCount == 5)
									{
										startDelay = 0.1f;
										subDelay = Mathf.Max(0.1f, subDelay);
										normalreelDelay = normalreelDelay / 2;
										skipReelDelay = Mathf.Max(0.1f, skipReelDelay);
									}
									else if (curGameType == gameType.Match && fireModeCount == 1)
									{
										startDelay = Mathf.Max(0.1f, startDelay / 2);
										subDelay = Mathf.Max(0.05f, subDelay / 2);
										normalreelDelay = normalreelDelay / 2;
										skipReelDelay = Mathf.Max(0.1f, skipReelDelay - 0.5f);
									}

								}

							} //each reel delay
						}

					}
					//게임의 끝일 때
					else
					{
						// At game end the rest of this reel's j loop is skipped, and the next reel
						// is handled on the following frame.
						break;
					}
				}

				yield return null;
			} // reel list

			// effectdouble marks a win for the next checks of somethingWin. When neither effect
			// was marked, the effects are removed at once instead of through the 1.5 s Invoke.
			if (effectdouble)
			{
				somethingWin = true;
			}
			if (effectdouble == false && effectsingle == false)
			{
				removeEffect();
			}
		}

		/// <summary>
		/// Animates the bonus wheel in four phases: it slides in, rocks one way for wheelTotalRot
		/// frames, rocks back for 50 frames, spins down toward a target angle, then slides out.
		/// Each loop checks wheelPlayCanceled and breaks. A cancel skips the remaining phases, but
		/// the flag is still cleared and the follow-up calls are still scheduled.
		/// </summary>
		protected IEnumerator wheelPlay(float startDelay)
		{
			float dummyWheelStartRot = 0;
			float dummyWheelPlayRot = 360;
			float dummyWheelPlusRot = 0;

			float secondmove = 0f;

			float outSpeed = 0.5f;
			float normalWait = 1f;
			float inputSpeed = 2f;

			float useStartDelay = startDelay;



			int WheelMoveOutSpeed = 1;
			// Two independent random indices into normalWheelData. Their sum sets the spin target,
			// and WheelValue alone picks the material shown on wheelResult.
			int WheelValue = Random.Range (0, normalWheelData.Length);
			int WheelValue2 = Random.Range (0, normalWheelData.Length);
			// WheelMoveOutSpeed is 1, so the rocking amplitude is half of wheelOutDegree. For
			// example, 90 becomes 45.
			int outDegree = (WheelMoveOutSpeed == 0) ? wheelOutDegree : (WheelMoveOutSpeed == 1) ? (wheelOutDegree / 2) : (wheelOutDegree / 3);
			int wheelDegreedir = -1;
			float distance = 2.2f;

			yield return new WaitForSeconds (secondmove);

			// Moves left 6 units per second until x reaches endOut.
			while (wheelDummy.transform.localPosition.x > endOut)
			{
				if (wheelPlayCanceled)
				{
					break;
				}

				yield return null;

				wheelDummy.transform.localPosition -= new Vector3 ((Time.deltaTime * 6f), 0f, 0f);
			}

			float inputSpeedTemp = inputSpeed;

			for (int i = 0; i < wheelTotalRot; i++)
			{
				// inputSpeedTemp drops by 0.5 per frame and stops once it is no longer above 0.5,
				// going 2, 1.5, 1.0, 0.5. That leaves 0.5 as the starting speed of the final spin.
				if (inputSpeedTemp > 0.5f)
				{
					inputSpeedTemp -= 0.5f;
				}

				if (wheelPlayCanceled)
				{
					break;
				}

				yield return null;

				dummyWheelPlusRot += wheelDegreedir * (outDegree * Time.deltaTime);
				// Slerp at 0.5 shows the midpoint between the fixed start angle and the
				// accumulated angle, so the wheel visibly turns at half the accumulated rate.
				wheelDummy.transform.localRotation = Quaternion.Slerp (Quaternion.Euler (dummyWheelStartRot + wheelDegreedir * outDegree, 0f, 0f), Quaternion.Euler (dummyWheelPlusRot, 0f, 0f), 0.5f);
			}

			// Reverses the direction to +1 for the swing back and the final spin.
			wheelDegreedir *= -1;

			for (int i = 0; i < 50; i++)
			{
				if (wheelPlayCanceled)
				{
					break;
				}

				yield return null;

				dummyWheelPlusRot += wheelDegreedir * (outDegree * Time.deltaTime);
				wheelDummy.transform.localRotation = Quaternion.Slerp (Quaternion.Euler (dummyWheelStartRot + wheelDegreedir * outDegree, 0f, 0f), Quaternion.Euler (dummyWheelPlusRot, 0f, 0f), 0.5f);
			}

			// The target is 360° times (normalWheelData.Length - WheelValue - WheelValue2). For
			// example, length 4 with indices 1 and 0 gives 1080°. If the two indices add up to
			// more than the length, the target becomes negative.
			dummyWheelPlayRot = 360f * (normalWheelData.Length - (WheelValue + WheelValue2));
			wheelResult.GetComponent<MeshRenderer>().material = wheelChairTopMaterial[normalWheelData[WheelValue]];

			int endRot = 0;

			float reduceSpeed = 0.01f;


			// The spin stops when the angle passes the target. endRot stays 0 until then, so the i
			// > endRot + 30 test ends the spin at i = 31 at the latest, after snapping to a final
			// rotation.
			for (int i = 0; i < 300; i++)
			{
				if (wheelPlayCanceled)
				{
					break;
				}

				yield return null;

				dummyWheelPlusRot += wheelDegreedir * (inputSpeedTemp);

				if (inputSpeedTemp < 0)
				{
					if (dummyWheelPlusRot < (0 - dummyWheelPlayRot))
					{
						endRot = i;
						break;
					}
				}
				else if (inputSpeedTemp > 0)
				{
					if (dummyWheelPlusRot > dummyWheelPlayRot)
					{
						endRot = i;
						break;
					}
				}

				if (i > (endRot + 30))
				{
					wheelDummy.transform.rotation = Quaternion.Slerp (Quaternion.Euler (dummyWheelStartRot, dummyWheelPlayRot, 0f), Quaternion.Euler (wheelDegreedir * dummyWheelPlayRot, 0f, 0f), 0.5f);
					break;
				}

				// The speed eases from 2 toward 0 over 500 steps. At i = 30 it is 2 × (1 - 30/500)
				// = 1.88, so it never reaches zero within this loop.
				inputSpeedTemp = Mathf.Lerp (2f, 0f, (float)i / 500);
				wheelDummy.transform.rotation = Quaternion.Slerp (Quaternion.Euler (dummyWheelStartRot + wheelDegreedir * outDegree, 0f, 0f), Quaternion.Euler (dummyWheelPlusRot, 0f, 0f), 0.5f);
			}

			wheelbonusCount = 0;

			// Moves the wheel right 3 units per second until x reaches beforeIn, which is half the
			// speed of the slide-in.
			while (wheelDummy.transform.localPosition.x < beforeIn)
			{
				if (wheelPlayCanceled)
				{
					break;
				}
				yield return null;

				wheelDummy.transform.localPosition += new Vector3 ((Time.deltaTime * 3f), 0f, 0f);
			}

			if (wheelPlayCanceled)
			{
				wheelPlayCanceled = false;
			}
			// Measured from here, the idle effect hides at 0.5 s, the camera returns at 1 s and
			// the result is applied at 1.8 s.
			Invoke ("Hide_Wheel_Idle", 0.5f);
			Invoke ("Wheel_ToCamera", 1f);
			Invoke ("Result_Wheel_Play", 1.8f);
		}

		protected void Start_Wheel_Play()
		{
			// Started by name through Invoke from Reel_ToWheel, with a start delay of 0.
			Coroutine wPlay = StartCoroutine(wheelPlay(0));
		}

		protected void Result_Wheel_Play()
		{
			float soundStartDelay = 2.8f;

			// Maps the wheel result to a game type: 1, 3, 5 and 8 are Normal, 0 and 4 are Fire, 2
			// and 6 are Match, and 7 is JackPot. Any other value leaves curGameType unchanged.
			// Each case's sound starts 2.8 s later.
			switch(wheelResultNum)
			{
				case 1:
				case 3:
				case 5:
				case 8:
					curGameType = gameType.Normal;
					useDebug = false;
				AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(bonusNormalReel, soundStartDelay, false, false, false, 1f, 1f);
					break;
				case 0:
				case 4:
					curGameType = gameType.Fire;
					useDebug = false;
					// Fire and Match get one more spin than the server's free-spin count. For
					// example, 5 from the server gives fireModeCount 6.
					fireModeCount = freeSpinCountFromServer + 1;
					grayButton(true);
					// Copies the server reel layout into textureData. An entry of -1 keeps the
					// existing value.
					for (int i = 0; i < materialList.Length; i++)
					{
						for (int j = 0; j < reelListArray[i].Length; j++)
						{
							if (reelListArray[i][j] != -1)
							{
								textureData [i] [j] = reelListArray [i] [j];
							}
						}
					}
					AudioSource source1 = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(dragonAction, soundStartDelay, false, false, false, 1f, 1f);
					break;
				case 2:
				case 6:
					curGameType = gameType.Match;
					useDebug = false;
					fireModeCount = freeSpinCountFromServer + 1;
					grayButton(true);
					matchTable.SetActive (true);
					// Match clears both jackpot text fields before its table is shown.
					jackPotMoneyText.text = string.Empty;
					jackpotWinCountText.text = string.Empty;
					AudioSource source2 = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(dragonAction, soundStartDelay, false, false, false, 1f, 1f);
					break;
				case 7:
					curGameType = gameType.JackPot;
					AudioSource source3 = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(dragonAction, soundStartDelay, false, false, false, 1f, 1f);
					useDebug = false;
					// JackPot ends reel play here, because it stays on the wheel view and does not
					// go through Wheel_ToMachine.
					SetIsReelPlay(false);
					break;
			}
		}
		protected void setWheelChairs(int value, int j, bool active)
		{
			// The child name is value / 10 followed by "_chairs". For example, a value of 1000
			// looks up "100_chairs".
			string valueChange = string.Empty + value / 10 + "_chairs";
			wheelChairs [j].transform.FindChild (valueChange).gameObject.SetActive (active);
		}

		protected void setWheelValue()
		{
			// Splits wheelDebug into decimal digits and shows each digit's sprite on the chair
			// children, filling names from "100000000_chairs" downward. For example, wheelDebug
			// 345 sends digit 3 to "100000000_chairs", 4 to "10000000_chairs" and 5 to
			// "1000000_chairs". A value of 0 activates nothing.
			int[] wheelNumber = new int[9]{ 10, 100, 1000, 10000, 100000, 1000000, 10000000, 100000000, 1000000000 };
			int wheelArrCount = 0;

			for (int i = 0; i < wheelChairs.Length; i++)
			{
				int j = wheelNumber.Length - 1;
				for (int k = wheelNumber.Length - 1; k >= 0; k--)
				{
					string valueChange = string.Empty + wheelNumber[k] / 10 + "_chairs";
					// Each pass first turns off the child named for k. j never drops below k, so a
					// child that gets turned on was already visited and stays on.
					wheelChairs[i].transform.FindChild(valueChange).gameObject.SetActive(false);

					if (wheelDebug >= wheelNumber[k] / 10)
					{
						int wheelValue = 0;

						wheelValue = wheelDebug % (wheelNumber[k]);

						if (k > 0)
						{
							wheelArrCount = wheelValue / wheelNumber[k - 1];
						}
						else
						{
							wheelArrCount = wheelValue;
						}

						valueChange = string.Empty + wheelNumber[j] / 10 + "_chairs";
						wheelChairs[i].transform.FindChild(valueChange).gameObject.SetActive(true);
						wheelChairs[i].transform.FindChild(valueChange).GetComponent<SpriteRenderer>().sprite = wheelTextureList[wheelArrCount];
						j--;
					}
				}
			}
		}
			
		/// <summary>
		/// After startDelay, runs one LeanTween by type: 0 scales to zero and then calls offButton,
		/// 1 scales to one, 2, 3 and 5 fade alpha to the value to, and 4 moves the local y to
		/// toPos.y. Any other type does nothing.
		/// </summary>
		protected IEnumerator UseTween(int type, float startDelay, GameObject objMain, float to, float timeData, Vector3 toPos, LeanTweenType tweentype)
		{
			float setDelay = 0;
			float i = 0;

			yield return new WaitForSeconds(startDelay);

			switch (type)
			{
				case 0:
					LeanTween.scale (objMain, new Vector3 (0f, 0f, 0f), timeData).setEase (tweentype).setOnComplete(offButton);
					break;
				case 1:
					LeanTween.scale (objMain, new Vector3 (1f, 1f, 1f), timeData).setEase (tweentype);
					break;
				case 2:
					LeanTween.alpha (objMain, to, timeData).setEase (tweentype);
					break;
				case 3:
					LeanTween.alpha (objMain, to, timeData).setEase (tweentype);
					break;
				case 4:
					LeanTween.moveLocalY (objMain, toPos.y, timeData).setEase (tweentype);
					break;
				case 5:
					LeanTween.alpha (objMain, to, timeData).setEase (tweentype);
					break;
			}
		}
		public void OneMoreSpin()
		{
			AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (oneMoreSpinSound, 0f, false, false, false, 1f, 1f);
			oneMoreSpinObj.SetActive (true);
			bool swap = oneMoreAnimation.Play ("OneMoreSpin_Show");
			// The popup hides after 2 s. RandomFire skips the camera move that every other type
			// gets.
			Invoke ("offOneMoreSpin", 2f);

			if (curGameType != gameType.RandomFire)
			{
				StartCoroutine (CameraWork(0));
			}
		}

		protected void offOneMoreSpin()
		{
			bool swap = oneMoreAnimation.Play ("OneMoreSpin_Hide");
		}

		/// <summary>
		/// Freezes every camera and light clip listed in the name arrays, waits 2 s, then plays
		/// entry type. It waits until the camera clip's normalized time reaches 1, then rewinds
		/// both clips to the start.
		/// </summary>
		protected IEnumerator CameraWork(int type)
		{
			for (int i = 0; i < cameraAnimationName.Length; i++)
			{
				cameraAnimation[cameraAnimationName[i]].speed = 0;
				lightAnimation[lightAnimationName[i]].speed = 0;
			}

			float hidetime = 0f;
			float showtime = 0.8f;
			float delaytime = 2f;

			yield return new WaitForSeconds (delaytime);

			// Speed 1 / 0.8 = 1.25 plays the clip 1.25 times faster. For example, a 2 s clip
			// finishes in 1.6 s.
			cameraAnimation [cameraAnimationName [type]].speed = (1 / showtime);
			lightAnimation [lightAnimationName [type]].speed = (1 / showtime);

			while (cameraAnimation [cameraAnimationName[type]].normalizedTime < 1f)
			{
				yield return null;
			}

			cameraAnimation [cameraAnimationName [type]].normalizedTime = 0f;
			lightAnimation [lightAnimationName [type]].normalizedTime = 0f;
			cameraAnimation [cameraAnimationName [type]].speed = (1 / hidetime);
			lightAnimation [lightAnimationName [type]].speed = (1 / hidetime);
		}

		/// <summary>
		/// Builds a winning layout. It picks one of five row patterns, sets symbolNum from it, lets
		/// normalSpinLose fill the filler layout, then writes one group of three matching bars into
		/// the pattern's slots.
		/// </summary>
		protected void normalSpinWin(bool bonuswin = false)
		{
			// Groups of three entries, one per reel: {1,1,1}, {0,0,0}, {2,2,2}, {0,1,2} and
			// {2,1,0}. A 1 gives symbolNum 1, while 0 and 2 give symbolNum 2.
			int[] testlist1 = new int[]{1,1,1,0,0,0,2,2,2,0,1,2,2,1,0};

			symbolList[] test1 = new symbolList[9] {symbolList.One_Bar, symbolList.One_Bar, symbolList.One_Bar, symbolList.Two_Bar, symbolList.Two_Bar, symbolList.Two_Bar, symbolList.Three_Bar, symbolList.Three_Bar, symbolList.Three_Bar}; //1,2라인 당첨 리스트
			symbolList[] test2 = new symbolList[6] {symbolList.Three_Seven, symbolList.One_Bar, symbolList.Two_Bar, symbolList.One_Seven, symbolList.Three_Bar, symbolList.One_Seven}; //1,2라인 꽝(잭팟당첨) 리스트
			symbolList[] test4_2 = new symbolList[2] {symbolList.Three_Seven, symbolList.One_Seven}; //1,2라인 꽝(잭팟당첨) 리스트

			// The start of one group: 0, 3, 6, 9 or 12. Up to three reels read entries inside the
			// 15-entry table.
			int testpercent = UnityEngine.Random.Range (0, 5) * 3;

			for (int i = 0; i < reelTotalNum; i++)
			{
				if (testlist1 [testpercent + i] == 1)
				{
					symbolNum[i] = 1;
				}
				else
				{
					symbolNum[i] = 2;
				}
			}

			// usePart true keeps the symbolNum just set. The next write then overwrites only the
			// winning slots.
			normalSpinLose (true, bonuswin);

			int percent = 0;

			if (percent > 9500)
			{
				int testpercent2 = UnityEngine.Random.Range (0, 10);
				int testpercent3 = UnityEngine.Random.Range (0, test2.Length / 3) * 3;

				if (testpercent2 < 4)
				{
					testpercent3 = 0;
				}

				for (int i = 0; i < reelTotalNum; i++)
				{
					symbolList[] debug = new symbolList[5] { symbolList.None, symbolList.None, symbolList.None, symbolList.None, symbolList.None };
					switch (i)
					{
						case 0:
							debug = reelDebug1;
							break;
						case 1:
							debug = reelDebug2;
							break;
						case 2:
							debug = reelDebug3;
							break;
					}

					if (testpercent2 < 4)
					{
						if (i < test4_2.Length)
						{
							if (testlist1 [testpercent + i] == 1 || testlist1 [testpercent + i] == 0)
							{
								if (symbolNum [i] == 2)
								{
									debug [1] = test4_2 [testpercent3 + i];
								}
								else
								{
									debug [2] = test4_2 [testpercent3 + i];
								}
							}
							else
							{
								if (symbolNum [i] == 2)
								{
									debug [3] = test4_2 [testpercent3 + i];
								}
							}
						}
					}
					else
					{
						if (testlist1 [testpercent + i] == 1 || testlist1 [testpercent + i] == 0)
						{
							if (symbolNum [i] == 2)
							{
								debug [1] = test2 [testpercent3 + i];
							}
							else
							{
								debug [2] = test2 [testpercent3 + i];
							}
						}
						else
						{
							if (symbolNum [i] == 2)
							{
								debug [3] = test2 [testpercent3 + i];
							}
						}
					}
				}
			}
			else
			{
				// Picks offset 0, 3 or 6, which is three One_Bar, three Two_Bar or three
				// Three_Bar.
				int testpercent3 = UnityEngine.Random.Range (0, test1.Length / 3) * 3;

				for (int i = 0; i < reelTotalNum; i++)
				{
					symbolList[] debug = new symbolList[5] { symbolList.None, symbolList.None, symbolList.None, symbolList.None, symbolList.None };
					switch (i)
					{
						case 0:
							debug = reelDebug1;
							break;
						case 1:
							debug = reelDebug2;
							break;
						case 2:
							debug = reelDebug3;
							break;
					}

					// Traced for pattern {0,1,2}: reel 0 has value 0 and symbolNum 2, so the
					// symbol goes to slot 1. Reel 1 has value 1 and symbolNum 1, so it goes to
					// slot 2. Reel 2 has value 2, so it goes to slot 3. Reels past index 2 write
					// into the local array and are discarded.
					if (testlist1 [testpercent + i] == 1 || testlist1 [testpercent + i] == 0)
					{
						if (symbolNum [i] == 2)
						{
							debug [1] = test1 [testpercent3 + i];
						}
						else
						{
							debug [2] = test1 [testpercent3 + i];
						}
					}
					else
					{
						if (symbolNum [i] == 2)
						{
							debug [3] = test1 [testpercent3 + i];
						}
					}
				}
			}
		}

		/// <summary>
		/// Lays out three Bonus symbols along a random row pattern and picks the wheel result that
		/// the wheel will later apply.
		/// </summary>
		protected void goBonus()
		{
			int[] testlist1 = new int[]{1,1,1,0,0,0,2,2,2,0,1,2,2,1,0};

			symbolList[] test4 = new symbolList[3] {symbolList.Bonus, symbolList.Bonus, symbolList.Bonus}; //Bonus


			int testpercent = UnityEngine.Random.Range (0, 5) * 3;

			for (int i = 0; i < reelTotalNum; i++)
			{
				if (testlist1 [testpercent + i] == 1)
				{
					symbolNum[i] = 1;
				}
				else
				{
					symbolNum[i] = 2;
				}
			}

			normalSpinLose (true, true);


			int testpercent3 = 0;


			for (int i = 0; i < reelTotalNum; i++)
			{
				symbolList[] debug = new symbolList[5] { symbolList.None, symbolList.None, symbolList.None, symbolList.None, symbolList.None };
				switch (i)
				{
					case 0:
						debug = reelDebug1;
						break;
					case 1:
						debug = reelDebug2;
						break;
					case 2:
						debug = reelDebug3;
						break;
				}

				// Unlike normalSpinWin, a value of 0 or 1 always writes slot 1, whatever symbolNum
				// is.
				if (testlist1 [testpercent + i] == 1 || testlist1 [testpercent + i] == 0)
				{
					debug [1] = test4 [testpercent3 + i];
				}
				else
				{
					debug [3] = test4 [testpercent3 + i];
				}
			}


			// With n from 0 to 99: below 40 (40%) gives Normal results 1, 3, 5 or 8. From 40 to 69
			// (30%) gives Fire results 0 or 4. Exactly 70 (1%) gives jackpot 7. From 71 to 99
			// (29%) gives Match results 2 or 6.
			int n = UnityEngine.Random.Range (0, 100);
			if (n < 40)
			{
				int[] cycleArray = new int[4] {1,3,5,8};
				wheelResultNum = cycleArray [UnityEngine.Random.Range (0, cycleArray.Length)];
			}
			else  if (n >= 40 && n < 70)
			{
				int[] cycleArray = new int[2] {0,4};
				wheelResultNum = cycleArray [UnityEngine.Random.Range (0, cycleArray.Length)];
			}
			else  if (n >= 70 && n < 100)
			{
				if (n == 70)
				{
					int[] cycleArray = new int[1] {7};
					wheelResultNum = cycleArray [UnityEngine.Random.Range (0, cycleArray.Length)];
				}
				else
				{
					int[] cycleArray = new int[2] {2,6};
					wheelResultNum = cycleArray [UnityEngine.Random.Range (0, cycleArray.Length)];
				}
			}
		}

		/// <summary>
		/// Writes a fixed layout: reel 0 shows two slots and reels 1 and 2 show the middle slot.
		/// </summary>
		protected void normalRespin()
		{
			reelDebug1[1] = symbolList.Bonus;
			reelDebug1[2] = symbolList.None;
			reelDebug1[3] = symbolList.Three_Seven;

			reelDebug2[1] = symbolList.None;
			reelDebug2[2] = symbolList.Bonus;
			reelDebug2[2] = symbolList.None;
			reelDebug3[1] = symbolList.One_Seven;
			reelDebug3[2] = symbolList.None;
			reelDebug3[3] = symbolList.None;

			symbolNum[0] = 2;
			symbolNum[1] = 1;
			symbolNum[2] = 1;

			useDebug = true;
		}

		protected void normalRandomFire()
		{
			// Enters the ready state with 2, 3 or 4 fire spins, because the int Range excludes its
			// upper bound.
			curGameType = gameType.ReadyRandomFire;
			fireModeCount = UnityEngine.Random.Range (2, 5);
			SetIsReelPlay (true);

			for (int i = 0; i < reelTotalNum; i++)
			{
				// i == 1 picks reelDebug2 and i == 2 picks reelDebug3; otherwise reelDebug1 is
				// used.
				symbolList[] list = reelDebug1;
				if (i == 1)
				{
					list = reelDebug2;
				}
				else if (i == 2)
				{
					list = reelDebug3;
				}
				// Fills every slot except the first and last. For example, 20 textures in
				// reelTextureList give symbol values 0 to 8.
				for (int j = 1; j < (reelDebug1.Length - 1); j++)
				{
					list [j] = (symbolList)UnityEngine.Random.Range (0, (reelTextureList.Length / 2 - 1));
				}
			}

			useDebug = true;
		}

		public void ResultWinButton()
		{
			endWinEffect = true;
		}

		public void SetCompelResult(int dataCompel)
		{
			// Passes the forced-result code straight to slotTest.
			slotTest.SetTestEvent (dataCompel);
		}

		public void SetCompelString()
		{
			slotTest.ShowHideTestInputField ();
		}

		protected override void OnRcvQuestMissionInfoNtf(MemoryStream stream)
		{
			// Runs the base handling first, then pushes the quest panel to z = -20.3 while keeping
			// its x and y.
			base.OnRcvQuestMissionInfoNtf (stream);

			if (gameQuest != null)
			{
				gameQuest.transform.localPosition = new Vector3 (gameQuest.transform.localPosition.x, gameQuest.transform.localPosition.y, -20.3f);
			}
		}

		/// <summary>
		/// Ends reel play, restores the normal pay line, plays the intro sound and passes the click
		/// on to the jackpot UI.
		/// </summary>
		public void exitButtonClick()
		{
			SetIsReelPlay(false);
			payLineNormal.SetActive (true);
			AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (intro, 0f, false, false, false, 1f, 1f);
			jackPotUiScript.exitButtonClick ();
		}

		public void JackPotPopUp(int selectMoney)
		{
			int[] selectValue = jackPotUiScript.selectValueList;

			// selectMoney is 1-based into selectValueList, and 0 means the no-jackpot amount.
			// Either way it is converted through getBetMoney before the search.
			if (selectMoney == 0)
			{
				selectMoney = getBetMoney (jackPotUiScript.withoutJackPot, false);
			}
			else
			{
				selectMoney = getBetMoney (selectValue [selectMoney - 1], false);
			}

			AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (buttonClick, 0f, false, false, false, 1f, 1f);

			int i = 0;

			// Searches the betting steps for the one equal to the chosen amount. The loop bound
			// comes from getBetMoney(0, true), and a miss leaves i at that bound.
			for (i = 0; i < getBetMoney(0, true); i++)
			{
				if (getBetMoney (i) == selectMoney)
				{
					break;
				}
			}

			SlotInfo.CurrentBettingIndex = i;

			if (i >= getBetMoney (0, true))
			{
				i = 0;
			}

			// The total bet is the per-line step times the line count. For example, 100 × 5 lines
			// = 500.
			curBetMoney = getBetMoney (i) * SlotInfo.BettingLineCount;
			Change_BetMoney ();

			jackPotUiScript.gameObject.SetActive (false);
			SetIsReelPlay (false);
			payLineNormal.SetActive (true);
			AudioSource source2 = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(intro, 0f, false, false, false, 1f, 1f);
		}

		protected void setDelayIsReelPlay()
		{
			SetIsReelPlay (false);
		}

		/// <summary>
		/// Writes a layout to reelDebug1–3 and sets useDebug. symbolNum 1 puts symbol1 in the
		/// middle slot and random symbols 0–4 at both edges. symbolNum 2 puts two different symbols
		/// in slots 1 and 3. With usePart false, symbolNum is drawn again for each reel.
		/// </summary>
		protected void normalSpinLose(bool usePart = false, bool bonuswin = false)
		{
			symbolList[] finalSymbol1 = new symbolList[3] {symbolList.One_Seven, symbolList.Three_Seven, symbolList.Bonus};
			symbolList[] wingSymbol1 = new symbolList[5] {symbolList.One_Seven, symbolList.One_Bar, symbolList.Two_Bar, symbolList.Three_Bar, symbolList.Bonus};
			symbolList[] wingSymbol2 = new symbolList[4] {symbolList.Two_Bar, symbolList.One_Bar, symbolList.Two_Bar, symbolList.Three_Bar};

			// The int Range excludes its upper bound, so with three reels this is 1 or 2. A value
			// of 2 swaps the candidate lists of reels 0 and 2.
			int reelWingSelect = UnityEngine.Random.Range(1, reelTotalNum);

			for (int i = 0; i < reelTotalNum; i++)
			{
				if (usePart == false)
				{
					symbolNum[i] = UnityEngine.Random.Range(1, reelTotalNum);
				}

				symbolList[] debug = new symbolList[5] { symbolList.None, symbolList.None, symbolList.None, symbolList.None, symbolList.None };
				switch (i)
				{
					case 0:
						debug = reelDebug1;
						break;
					case 1:
						debug = reelDebug2;
						break;
					case 2:
						debug = reelDebug3;
						break;
				}

				symbolList symbol1 = symbolList.None;
				symbolList symbol2 = symbolList.None;
				int symbolCount = finalSymbol1.Length;

				switch(i)
				{
					case 0:
						symbolCount = finalSymbol1.Length;
						// Bonus is the last entry of finalSymbol1 and wingSymbol1, so lowering the
						// count removes it. For example, finalSymbol1 drops to One_Seven and
						// Three_Seven.
						if (bonuswin)
						{
							symbolCount--;
						}
						symbol1 = finalSymbol1[UnityEngine.Random.Range(0, symbolCount)];
						// Draws again until the two symbols differ. wingSymbol2 lists Two_Bar
						// twice, so a repeated draw of it is also retried.
						do{
							symbol2 = finalSymbol1[UnityEngine.Random.Range(0, symbolCount)];
						}while (symbol1 == symbol2);

						if (reelWingSelect == 2)
						{
							symbolCount = wingSymbol2.Length;
							symbol1 = wingSymbol2[UnityEngine.Random.Range(0, symbolCount)];
							do{
								symbol2 = wingSymbol2[UnityEngine.Random.Range(0, symbolCount)];
							}while (symbol1 == symbol2);
						}
						break;
					case 1:
						symbolCount = wingSymbol1.Length;
						if (bonuswin)
						{
							symbolCount--;
						}
						symbol1 = wingSymbol1[UnityEngine.Random.Range(0, symbolCount)];
						do{
							symbol2 = wingSymbol1[UnityEngine.Random.Range(0, symbolCount)];
						}while (symbol1 == symbol2);
						break;
					case 2:
						symbolCount = wingSymbol2.Length;
						symbol1 = wingSymbol2[UnityEngine.Random.Range(0, symbolCount)];
						do{
							symbol2 = wingSymbol2[UnityEngine.Random.Range(0, symbolCount)];
						}while (symbol1 == symbol2);

						if (reelWingSelect == 2)
						{
							symbolCount = finalSymbol1.Length;
							if (bonuswin)
							{
								symbolCount--;
							}
							symbol1 = finalSymbol1[UnityEngine.Random.Range(0, symbolCount)];
							do{
								symbol2 = finalSymbol1[UnityEngine.Random.Range(0, symbolCount)];
							}while (symbol1 == symbol2);
						}
						break;
				}

				if (symbolNum[i] == 1)
				{
					debug[0] = (symbolList)UnityEngine.Random.Range(0, 5);
					debug[1] = symbolList.None;
					debug[2] = symbol1;
					debug[3] = symbolList.None;
					debug[4] = (symbolList)UnityEngine.Random.Range(0, 5);

				}
				else
				{
					debug[0] = symbolList.None;
					debug[1] = symbol1;
					debug[2] = symbolList.None;
					debug[3] = symbol2;
					debug[4] = symbolList.None;

				}
			}

			useDebug = true;
		}

		public override void ShowPayTable()
		{
			base.ShowPayTable ();
			payTableScript.gameObject.SetActive (true);
		}

		public void ShowHideMenu()
		{
			// Flips hideMenu and sets every menu object to the opposite of it.
			hideMenu = !hideMenu;

			if (hideMenu)
			{
				for (int i = 0; i < hideMenuObj.Length; i++)
				{
					hideMenuObj [i].SetActive (false);
				}
			}
			else
			{
				for (int i = 0; i < hideMenuObj.Length; i++)
				{
					hideMenuObj [i].SetActive (true);
				}
			}
		}

		public override bool IsEnablePlayerStandUp (long GSN)
		{
			// The base check runs first. Standing up is also blocked during jackpot, match,
			// random-fire or fire play, while free spins or random-fire spins are pending, or once
			// bonusCount reaches 3.
			bool isEnableToStand = base.IsEnablePlayerStandUp(GSN);

			if (isEnableToStand == false)
				return false;

			if (curGameType == gameType.JackPot || curGameType == gameType.Match
				|| curGameType == gameType.RandomFire || curGameType == gameType.Fire
				|| freeSpinCountFromServer > 0 || randomFireCount > 0 || bonusCount >= 3)
				return false;

			return true;
		}
			
		public override bool OnKeyUpEscape()
		{
			// With neither popup open, Escape leaves the game. Otherwise it closes the jackpot
			// popup first, or else the pay table. It returns true in every case.
			if (jackPotUiScript.gameObject.activeSelf || payTableScript.gameObject.activeSelf)
			{

			}
			else
			{
				ExitGame (Room.EXIT_TYPE.RESERVE_EXIT, null);
				return true; 
			}

			if (jackPotUiScript.gameObject.activeSelf)
			{
				exitButtonClick ();
			}
			else if (payTableScript.gameObject.activeSelf)
			{
				payTableScript.OnClickClose ();
			}

			return true;
		}
	}
}
