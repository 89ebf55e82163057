/// <summary>
/// Slot machine.
/// </summary>

using System.Collections;
using System.Collections.Generic;
using EVDALIX.Games.E0;
using UnityEngine;
using UnityEngine.UI;

namespace EVDALIX.Games.E0
{
	//게임의 일관성을 유지시켜준다.
	//게임에서 쓰이는 변수나 값들은 서로 틀리지만, 처리 로직이나 게임흐름의 방식이 서로 연관을 가질수 있도록한다.
	/// <summary>
	/// Slot machine.
	/// </summary>
	public partial class SlotMachine : GameMain
	{
		//릴 시작
		IEnumerator ReelMove(MeshRenderer meshRenderer, float Speed, float moveCount, int myNumber, bool isRespin, float startDelay)
		{
			// One scroll step moves the texture by 1/moveCount, and rate is the last offset before
			// the strip repeats. With moveCount 4 a step is 0.25 and rate is 0.75, so a step that
			// lands on 0.75 wraps back to 0.
			float rate = 1.0f - (1.0f / moveCount);
			float rollingSpeed = Speed;
			// The target is measured from the current offset, so the reel keeps its position from
			// earlier runs instead of restarting at 0.
			float endPos = (1.0f / moveCount) + meshRenderer.sharedMaterial.mainTextureOffset.y;
			float curPos = meshRenderer.sharedMaterial.mainTextureOffset.y;
			float time = Time.time;
			bool reelStart = true;

			// This is the idle time between two scroll steps. It is reset to 6 after every step
			// and only shortened when a pause starts mid-step.
			float overTime = 6.0f;
			bool preGamePause = gamePause;
			// time was captured before this delay, so the first pause check counts the delay as
			// elapsed time.
			yield return new WaitForSeconds(startDelay);

			// Endless loop: the coroutine never ends by itself and runs until it is stopped from
			// outside, ticking every 0.01 s.
			for (; ; )
			{
				if (reelStart)
				{
					if (!gamePause)
					{
						if (preGamePause != gamePause)
						{
							preGamePause = gamePause;
						}
						// curPos advances by a fixed amount per tick, not per second, so scroll
						// speed depends on the 0.01 s wait and the frame rate.
						curPos += rollingSpeed;
					}
					else
					{
						if (preGamePause != gamePause)
						{
							// On the first paused tick, the time since `time` was last set is
							// taken off the 6 s idle time. Later paused ticks keep moving `time`
							// forward so the pause is not counted.
							overTime = 6.0f - (Time.time - time);
							preGamePause = gamePause;
						}
						time = Time.time;
					}
					// The clamp to endPos keeps the step from overshooting when Speed does not
					// divide 1/moveCount evenly.
					if (curPos >= endPos)
					{
						curPos = endPos;
						meshRenderer.sharedMaterial.mainTextureOffset = new Vector2(meshRenderer.sharedMaterial.mainTextureOffset.x, curPos);
						// This check reads the offset just written, so the wrap to 0 happens in
						// the same tick the strip reaches its last frame.
						if (meshRenderer.sharedMaterial.mainTextureOffset.y >= rate)
						{
							meshRenderer.sharedMaterial.mainTextureOffset = new Vector2(meshRenderer.sharedMaterial.mainTextureOffset.x, 0.0f);
						}
						reelStart = false;
						time = Time.time;
					}
					else
					{
						meshRenderer.sharedMaterial.mainTextureOffset = new Vector2(meshRenderer.sharedMaterial.mainTextureOffset.x, curPos);
					}
				}
				else
				{
					// The idle phase ignores gamePause, so the wait between steps keeps counting
					// while the game is paused.
					float check = Time.time - time;
					if (check > overTime)
					{
						reelStart = true;
						rollingSpeed = Speed;
						// The next step is rebuilt from the offset actually on the material, which
						// is 0 after a wrap.
						endPos = (1.0f / moveCount) + meshRenderer.sharedMaterial.mainTextureOffset.y;
						curPos = meshRenderer.sharedMaterial.mainTextureOffset.y;
						overTime = 6.0f;
					}
				}
				yield return new WaitForSeconds(0.01f);
			}
		}

		//릴 시작
		IEnumerator ReelMove2(MeshRenderer meshRenderer, float Speed, float moveCount, int myNumber, bool isRespin, float startDelay)
		{
			// Same stepping scheme as ReelMove, but the strip rests 0.02 above zero and the wrap
			// limit depends on the game type.
			float rate = 0.0f;
			float rollingSpeed = Speed;
			float reduceShakeHeight = 0.02f;
			float endPos = (1.0f / moveCount) + reduceShakeHeight;
			float curPos = reduceShakeHeight;
			float time = Time.time;
			bool reelStart = true;


			float overTime = 6.0f;
			bool preGamePause = gamePause;
			yield return new WaitForSeconds(startDelay);
			for (; ; )
			{
				// curNumber is a class field shared with other code, so its value before this tick
				// is kept to detect a change of mode.
				int preCurNumber = curNumber;
				switch (curGameType)
				{
					case gameType.Fire:
					case gameType.RandomFire:
					case gameType.Match:
						// Fire, RandomFire and Match reserve the last two frames of the strip.
						// With moveCount 10 the wrap limit is 0.8 here and 0.9 otherwise.
						rate = 1.0f - (1.0f / moveCount) * 2.0f;
						curNumber = 1;
						break;
					default:
						rate = 1.0f - (1.0f / moveCount);
						curNumber = 0;
						break;
				}

				// Textures are swapped only when entering a mode with curNumber above 0. Going
				// back to 0 leaves the current textures in place.
				if (preCurNumber != curNumber && curNumber > 0)
				{
					meshRenderer.sharedMaterial.mainTexture = reelMaxTable[curNumber];
					payTableLeftUp.sharedMaterial.mainTexture = reelTable1[curNumber];
					payTableLeftDown.sharedMaterial.mainTexture = reelTable2[curNumber];
				}

				if (reelStart)
				{
					if (!gamePause)
					{
						if (preGamePause != gamePause)
						{
							preGamePause = gamePause;
						}
						curPos += rollingSpeed;
					}
					else
					{
						if (preGamePause != gamePause)
						{
							overTime = 6.0f - (Time.time - time);
							preGamePause = gamePause;
						}
						time = Time.time;
					}
					if (curPos >= endPos)
					{
						curPos = endPos;
						meshRenderer.sharedMaterial.mainTextureOffset = new Vector2(meshRenderer.sharedMaterial.mainTextureOffset.x, curPos);
						if (meshRenderer.sharedMaterial.mainTextureOffset.y >= rate)
						{
							// The wrap goes to 0.02 instead of 0 so that the rest position matches
							// the starting offset of this variant.
							meshRenderer.sharedMaterial.mainTextureOffset = new Vector2(meshRenderer.sharedMaterial.mainTextureOffset.x, 0.02f);
						}
						reelStart = false;
						time = Time.time;
					}
					else
					{
						meshRenderer.sharedMaterial.mainTextureOffset = new Vector2(meshRenderer.sharedMaterial.mainTextureOffset.x, curPos);
					}
				}
				else
				{
					float check = Time.time - time;
					if (check > overTime)
					{
						reelStart = true;
						rollingSpeed = Speed;
						// The next step starts from the live offset, which becomes the new base
						// for endPos.
						reduceShakeHeight = meshRenderer.sharedMaterial.mainTextureOffset.y;
						endPos = (1.0f / moveCount) + reduceShakeHeight;
						curPos = reduceShakeHeight;
						overTime = 6.0f;
					}
				}
				yield return new WaitForSeconds(0.01f);
			}
		}

		//기본 rainbow 핸들링 코드
		IEnumerator ReelMove1(GameObject obj,float rollingSpeed, float moveCount,int myNumber,bool isRespin, float startDelay)
		{
			// This yields a single frame and then continues. It delays the start rather than
			// cancelling it.
			if (isReelPlay && fireModeCount <= 1)
			{
				yield return 0;
			}

			float moveLength = 0.0f;
			bool endThrowingBlur = false;
			int r = 5;
			bool rainH = false;
			bool isRespinSymbol = false;
			bool isTwingkleRespinStart = false;
			bool isRealEndBlur = false;
			bool isMoveStop = false;

			float changeOffsetSpeed = 1.0f;
			float rainbowSpeed = 120.0f;

			// myNumber is 1-based, and every per-reel array is indexed with myNumber - 1.
			// endEffect holds the amplitude of the settling bounce used after the reel stops.
			endEffect[myNumber - 1] = overValue;
			rollSpinCount[myNumber - 1] = reelSpinCount;
			
			realSpeed[myNumber - 1] = rollingSpeed;

			addRadian[myNumber - 1] = 0.0f;
			// Reels whose symbolNum is 1 rest at a 10 degree offset instead of 0. addRadian
			// records that offset.
			if (symbolNum[myNumber - 1] == 1)
			{
				addRadian[myNumber - 1] = 10;
			}


			// If the reel is not sitting near a 120 degree boundary, the spin counter starts at 10
			// to account for that offset.
			if (obj.transform.localEulerAngles.z % rainbowSpeed >= 5.0f)
			{
				moveLength = 10.0f;
			}

			if (curGameType == gameType.ReadyRandomFire || curGameType == gameType.RandomFire)
			{
				// RandomFire modes spin four times as many turns before stopping.
				rollSpinCount[myNumber - 1] *= 4.0f;
			}

			// Called after the spin count and offsets for this reel are set, so its result
			// reflects them.
			SetReelFinal(myNumber - 1);

			// Capping the decay factor below 1 makes the bounce in the settle phase shrink every
			// tick, so it always ends.
			reduceSpeedRate = Mathf.Min(0.99f, reduceSpeedRate);
			// Later reels get a larger one-off correction. With timeInterval 0.2, reel 3 gets
			// 10*0.2*2 = 4, while reel 1 always gets 1.
			changeOffsetSpeed = Mathf.Max(1.0f, 10.0f * timeInterval * (myNumber - 1));

			yield return new WaitForSeconds(startDelay);

			if (isRespin)
			{
				//이펙트 끈후에 변경해준다.
				for (int i = 0; i < textureData[myNumber - 1].Length; i++)
				{
					// Symbol 5 is replaced with a random 0 to 4 before a respin, so that symbol
					// cannot reappear on a respun reel from old data.
					if (textureData[myNumber - 1][i] == 5)
					{
						textureData[myNumber - 1][i] = UnityEngine.Random.Range(0, 5);
					}
				}
				reelLightOnOffGroup(myNumber - 1, false);
				Respin_Reel_Reset();
				if (symbolNum[myNumber - 1] == 1)
				{
					addRadian[myNumber - 1] = 10.0f;
				}
				else
				{
					addRadian[myNumber - 1] = 0.0f;
				}
				// Only the last reel starts respin mode and turns on the flashing for the whole
				// respin.
				if (myNumber-1 == reelTotalNum - 1)
				{
					isStartRespin = true;
					isRespinSymbol = true;
					SetReelSpeed(rollingSpeed, isRespin, myNumber - 1);
				}

			}
			else if (myNumber - 1 == 0)
			{
				// Only the first reel resets the shared reel state, so the reset happens once per
				// spin, not once per reel.
				Reel_Reset();
				if (curGameType == gameType.RandomFire || curGameType == gameType.Fire || curGameType == gameType.Match)
				{
					SetRandomFireMode(true);
				}
			}

			// The looping spin sound is shared by all reels. It is created only if no other reel
			// has started it.
			if (reelPlayBGMSource == null)
			{
				reelPlayBGMSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(reelspin, 0, true, false, false, 1.0f, 1.0f);
			}

			bool isnormal = true;
			// isnormal becomes false when the calls above left this reel's realSpeed below the
			// passed speed. It selects which picture set GetPicture returns.
			if (realSpeed[myNumber - 1] < rollingSpeed)
			{
				isnormal = false;
			}

			// Inner cells are textured now. Cells 0, 1 and the last cell are swapped later, once
			// the reel has turned far enough to hide them.
			for (int i = 2; i < materialList[myNumber - 1].Length - 1; i++)
			{
				materialList[myNumber - 1][i].mainTexture = GetPicture(textureData[myNumber - 1][i], isnormal);
			}
			reelLightOnOffGroup(myNumber - 1, false);

			for (; ; )
			{
				if (!gamePause)
				{
					if (isRespinSymbol)
					{
						// r counts 5 down to -1, so the respin highlight toggles every 6 ticks,
						// about 0.14 s at the 23 ms tick.
						r--;
						if (r < 0)
						{
							r = 5;
							rainH = !rainH;
							twingkleRespin(rainH);
						}
					}

					// Runs once per spin after 60 degrees of travel. Setting changeOffsetSpeed to
					// 0 at the end keeps it from running again.
					if (changeOffsetSpeed > 0.0f && moveLength >= 60.0f)
					{
						if (!isRespin)
						{
							if (changeOffsetSpeed > 1.0f)
							{
								// Non-respin reels step back by the per-reel correction once,
								// which shifts when each reel lands.
								obj.transform.localEulerAngles = new Vector3(obj.transform.localEulerAngles.x, obj.transform.localEulerAngles.y, obj.transform.localEulerAngles.z - changeOffsetSpeed);
								moveLength -= changeOffsetSpeed;
							}
						}
						int[] z = new int[] { 0, 1, materialList[myNumber - 1].Length - 1 };
						for (int i = 0; i < z.Length; i++)
						{
							materialList[myNumber - 1][z[i]].mainTexture = GetPicture(textureData[myNumber - 1][z[i]], isnormal);
						}
						changeOffsetSpeed = 0.0f;
					}

					// Spin phase: moveLength is the absolute angle. Each step is clamped so it
					// never passes totalRotation. For example, at 715 of 720 with speed 12 the
					// step becomes 5.
					if (moveLength < totalRotation[myNumber - 1] && !isMoveStop)
					{
						float realSpeedTemp = realSpeed[myNumber - 1];

						if (moveLength + realSpeedTemp > totalRotation[myNumber - 1])
						{
							realSpeedTemp = totalRotation[myNumber - 1] - moveLength;
						}

						moveLength += realSpeedTemp;

						obj.transform.localEulerAngles = new Vector3(obj.transform.localEulerAngles.x, obj.transform.localEulerAngles.y, moveLength);

						// Switching StartRandomFire to RandomFire on the first movement means the
						// mode change happens once, in whichever reel moves first.
						if (curGameType == gameType.StartRandomFire)
						{
							curGameType = gameType.RandomFire;
							SetRandomFireMode(true);
						}

						if (debugReelSpin)
						{
							reelPlayEffect = -1;
						}

						// This extends the spin: doubled speed, six times the spin count and a
						// doubled bounce. It runs on every tick while reelPlayEffect stays 0, and
						// only the last reel sets it to 1.
						if (reelPlayEffect == 0)
						{
							isRespin = false;
							moveLength += Mathf.Max(1.0f, 10.0f * timeInterval * (myNumber - 1));
							changeOffsetSpeed = 0.0f;
							addRadian[myNumber - 1] = 0.0f;

							realSpeed[myNumber - 1] = (rollingSpeed * 2.0f);



							rollSpinCount[myNumber - 1] = reelSpinCount * 6.0f;
							endEffect[myNumber - 1] = (overValue * 2);
							if (symbolNum[myNumber - 1] == 1)
							{
								addRadian[myNumber - 1] = 10.0f;
							}
							SetReelFinal(myNumber - 1);

							if (myNumber == reelTotalNum)
							{
								SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(allReelSpin, 0, false, false, false, 1.0f, 1.0f);
								reelPlayEffect = 1;
								for (int i = 0; i < reelTotalNum; i++)
								{
									// The flashing is staggered 0.1 s per reel.
									Invoke("OnTwingkle", 0.1f * i);
								}
							}
						}
						else if (reelPlayEffect < 0 && isTwingkleOn && !isRespin && isRespinActionStart && !isTwingkleRespinStart)
						{
							if (myNumber == reelTotalNum)
							{
								moveLength = 0.0f;
								addRadian[myNumber - 1] = 0.0f;
								if (symbolNum[myNumber - 1] == 1)
								{
									addRadian[myNumber - 1] = 10;
								}
								if (obj.transform.localEulerAngles.z % rainbowSpeed >= 5.0f)
								{
									moveLength = 10.0f;
								}
								SetReelSpeed(rollingSpeed, isRespin, myNumber - 1);

								bool isnormal2 = true;
								if (realSpeed[myNumber - 1] < rollingSpeed)
								{
									isnormal2 = false;
								}
								for (int i = 0; i < materialList[myNumber - 1].Length; i++)
								{
									materialList[myNumber - 1][i].mainTexture = GetPicture(textureData[myNumber - 1][i], isnormal2);
								}
								changeOffsetSpeed = 0.0f;
								isRespinSymbol = true;
								isTwingkleRespinStart = true;
								curGameType = gameType.Normal;
							}
						}

						float left = totalRotation[myNumber - 1] - moveLength;
						if (left < 90 && !endThrowingBlur)
						{
							endThrowingBlur = true;
						}
						// Reaching the full rotation ends the spin phase. isMoveStop keeps the
						// reel in the settle branch from now on, even if moveLength drops back
						// below totalRotation while bouncing.
						if (moveLength >= totalRotation[myNumber - 1])
						{
							isMoveStop = true;
							bool isJackpot = false;
							// Bonus symbols are checked in the top cell of every reel, and also in
							// the bottom cell when a reel's symbolNum is 2.
							int[] bonusCk = new int[] { 0, materialList[0].Length - 1 };

							//하나의 릴이 정지하면 사운드를 출력 합니다.
							for (int i = 0; i < reelTotalNum; i++)
							{
								if (textureData[i][bonusCk[0]] == 5)
								{
									isJackpot = true;
									bonusData[i] = true;
								}

								if (symbolNum[i] == 2 && textureData[i][bonusCk[1]] == 5)
								{
									isJackpot = true;
									bonusData[i] = true;
								}
							}

							// The bonus sound only plays when every reel up to and including this
							// one holds a bonus. One miss falls back to the normal stop sound.
							if (isJackpot)
							{
								for (int i = 0; i < myNumber; i++)
								{
									if (!bonusData[i])
									{
										isJackpot = false;
										break;
									}
								}
							}
							if (!isJackpot)
							{
								SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(reelstop, 0, false, false, false, 1.0f, 1.0f);
							}
							else if (reelPlayEffect == -1 || (reelPlayEffect > -1 && myNumber == reelTotalNum))
							{
								// This assumes at least three reels, since bonusData[0..2] are
								// read directly.
								if (myNumber == reelTotalNum && bonusData[0] && bonusData[1] && bonusData[2])
								{
									SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(bonusStop2, 0, false, false, false, 1.0f, 1.0f);
								}
								//1번릴 혹은 2번 릴이 보너스일때 사운드
								else if ((bonusData[myNumber - 1] && myNumber == 1) || (myNumber > 1 && bonusData[myNumber - 2] && bonusData[myNumber - 1]))
								{
									SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(bonusStop1, 0, false, false, false, 1.0f, 1.0f);
								}
								else
								{
									AudioSource bgm2 = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(reelstop, 0, false, false, false, 1.0f, 1.0f);
								}
							}

							if (myNumber == reelTotalNum)
							{
								isTwingkleOn = false;
								OffTwingkle();

								if (reelPlayEffect == 0)
								{
									reelPlayEffect = 1;
								}
							}
							else if (reelPlayEffect == 1)
							{
								isTwingkleOn = false;
								OffTwingkle();
							}

							// The shared spin sound is stopped by the third or later reel to stop,
							// or by any respin reel. The reference is cleared so the next spin can
							// create a new one.
							if ((reelPlayBGMSource != null && (myNumber - 1) >= 2) || 
								(reelPlayBGMSource != null && isRespin))
							{
								SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(reelPlayBGMSource, false);
								reelPlayBGMSource = null;
								if (curGameType == gameType.RandomFire || curGameType == gameType.Fire || curGameType == gameType.Match)
								{
									SetRandomFireMode(false);
								}
							}
						}
					}
					else
					{
						// Settle phase: blur and lights are switched once per reel.
						if (!isRealEndBlur)
						{
							exitBlur(myNumber - 1);
							reelLightOnOffGroup(myNumber - 1, true);
							isRealEndBlur = true;
						}

						//이펙트 끝나는 시점에...
						if (myNumber == reelTotalNum-1)
						{
							isRespinActionStart = true;
							if (curGameType == gameType.Normal && isTwingkleOn)
							{
								for (int i = 0; i < reelTotalNum; i++)
								{
									Invoke("OnTwingkle", 0.1f * i);
								}
							}
						}

						if (moveLength != targetRotation[myNumber - 1] && endEffect[myNumber - 1] > 0)
						{
							if (endEffect[myNumber - 1] > 0)
							{
								// The bounce amplitude shrinks geometrically. With endEffect 8 and
								// a rate of 0.9 it drops to 0.3 or less after 32 ticks, about 0.74
								// s.
								endEffect[myNumber - 1] *= reduceSpeedRate;

								if (endEffect[myNumber - 1] <= 0.3f)
								{
									endEffect[myNumber - 1] = 0.0f;
									// Once the bounce is small, the reel snaps to its target, and
									// the visible angle is set to the rest angle of 10 or 0.
									moveLength = targetRotation[myNumber - 1];

									if (symbolNum[myNumber - 1] == 1)
									{
										obj.transform.localEulerAngles = new Vector3(obj.transform.localEulerAngles.x, obj.transform.localEulerAngles.y, 10.0f);
									}
									else
									{
										obj.transform.localEulerAngles = new Vector3(obj.transform.localEulerAngles.x, obj.transform.localEulerAngles.y, 0.0f);
									}
								}
								else
								{
									// Each tick moves toward the target by the current amplitude
									// and may overshoot, which makes the reel rock back and forth
									// while the amplitude decays.
									if (moveLength > targetRotation[myNumber - 1])
									{
										moveLength -= endEffect[myNumber - 1];
									}
									else
									{
										moveLength += endEffect[myNumber - 1];
									}
									obj.transform.localEulerAngles = new Vector3(obj.transform.localEulerAngles.x, obj.transform.localEulerAngles.y, moveLength);
								}
							}
						}
						else
						{
							{
								if (curGameType == gameType.Match)
								{
									// Match mode: a pay entry at or past the strip length is
									// folded back by one strip length before comparing. With a
									// length of 7, entry 9 compares as symbol 2.
									int mismatch = -1;
									for (int i = 0; i < reelTotalNum; i++)
									{
										int value = resultValue[i][myNumber - 1];
										for (int j = 0; j < reelTotalNum; j++)
										{
											int payIndex = matchPayData[j];
											if (payIndex >= materialList[0].Length)
											{
												payIndex = payIndex - materialList[0].Length;
											}

											if (payIndex == value)
											{
												onSide[j] = true;
											}
										}
									}

									if (myNumber == reelTotalNum)
									{
										// On the last reel, the effect table is rebuilt from all
										// results. Each pay slot is set to -1 and then filled by
										// the first result equal to it, with no folding here.
										int k = 0;
										// 아래는 기존 시스템을 수용하기 위한 코드.
										k = 0;
										while (k < matchPayEffectData.Length)
										{
											matchPayEffectData[k] = mismatch;
											++k;
										}

										k = 0;
										while (k < reelTotalNum)
										{
											int l = 0;
											while (l < reelTotalNum)
											{
												curSymbol[k] = resultValue[k][l];
												if (curSymbol[k] > mismatch)
												{
													int m = 0;
													while (m < reelTotalNum)
													{
														if (curSymbol[k] == matchPayData[m] && matchPayEffectData[m] <= -1)
														{
															matchPayEffectData[m] = curSymbol[k];
														}
														++m;
													}
												}
												++l;
											}
											++k;
										}

										endMatchTable = 1;
										// endMatchTable is set before the match display coroutine
										// starts.
										StartCoroutine(ViewMadeMatch(true, 0));
									}
								}

								if (myNumber >= reelTotalNum)
								{
									isRespinSymbol = false;
									r = 5;
									rainH = false;
									twingkleRespin(rainH);
								}

								bool isSpecialGame = false;
								// The special game needs bonuses on the first three reels, which
								// matches the bonus sound check above.
								if (bonusData[0] && bonusData[1] && bonusData[2])
								{
									isSpecialGame = true;
								}

								// In Respin mode, results are judged only by a reel running as a
								// respin. The reel-play flag stays on when a special game follows.
								if (curGameType == gameType.Respin)
								{
									if (isRespin)
									{
										Judge_Result(isRespin, isSpecialGame);
										curGameType = gameType.Normal;
										if(isSpecialGame == false) SetIsReelPlay(false);

										isTwingkleOn = false;
									}
								}
								else
								{
									{
										// RandomFire continues with no extra delay, and other fire
										// modes wait 2 s on top of continueReelDelay.
										float delayCk = 2.0f;
										if (curGameType == gameType.RandomFire)
										{
											delayCk = 0.0f;
										}

										//2번릴 멈추면 리스핀을 시작해준다.
										if (myNumber - 1 >= 2)
										{
											if (curGameType == gameType.Fire || curGameType == gameType.RandomFire)
											{
												if (fireModeCount > 0)
												{
													invoke_continuePlay(continueReelDelay + delayCk);
												}
											}
										}

										// The result is judged once, by the reel whose number
										// equals the reel count in materialList.
										if (myNumber == materialList.Length)
										{
											Judge_Result(isRespin, isSpecialGame);
										}
									}
								}
							}


							// The break ends this reel's coroutine. All shared state for the spin
							// must already be updated at this point.
							break;
						}
					}
				}
				yield return new WaitForSeconds(23.0f * 0.001f);
			}
		}

		IEnumerator quakeAction(GameObject obj, int myNumber, float startDelay)
		{
			float quakeSpeed = this.quakeSpeed;
			float effectApplyTime = 0.0f;
			// The first swing target is between 1.5 and 2 times quaketargetRotation. Later targets
			// fall between 1 and 2 times it.
			float effectTargetRotation = quaketargetRotation + UnityEngine.Random.Range(quaketargetRotation / 2.0f, quaketargetRotation);
			float standingTime = 0.0f;
			float quakeTimeInv = quakecurTime;
			float keepAngle = 0.0f;

			// The starting angle is stored so the reel can be put back exactly once the shake
			// ends.
			keepAngle = obj.transform.localEulerAngles.z;
			int reelNum = myNumber - 1;
			bool turnOverPlus = false;

			yield return new WaitForSeconds(startDelay);
			SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(reelShake, 0, false, false, false, 1.0f, 1.0f);
			OnTwingkleRespin();

			for (; ; )
			{
				if (!gamePause)
				{
					if (!turnOverPlus)
					{
						// effectApplyTime tracks the net swing, and the direction flips when it
						// passes the target on each side.
						effectApplyTime = effectApplyTime + quakeSpeed;
						obj.transform.localEulerAngles = new Vector3(obj.transform.localEulerAngles.x, obj.transform.localEulerAngles.y, obj.transform.localEulerAngles.z + quakeSpeed);
						if (effectTargetRotation < effectApplyTime)
						{
							turnOverPlus = true;
							effectTargetRotation = quaketargetRotation + UnityEngine.Random.Range(0.0f, quaketargetRotation);
						}
					}
					else
					{
						effectApplyTime = effectApplyTime - quakeSpeed;
						obj.transform.localEulerAngles = new Vector3(obj.transform.localEulerAngles.x, obj.transform.localEulerAngles.y, obj.transform.localEulerAngles.z - quakeSpeed);
						if ((-effectTargetRotation) >= effectApplyTime)
						{
							effectTargetRotation = quaketargetRotation + UnityEngine.Random.Range(0.0f, quaketargetRotation);
							turnOverPlus = false;
						}
					}

					// Adding the wait interval per unpaused tick makes standingTime roughly the
					// shake time without pauses.
					standingTime = standingTime + quakeTimeInv;

					if (standingTime > quakeoutDoorTime)
					{
						obj.transform.localEulerAngles = new Vector3(obj.transform.localEulerAngles.x, obj.transform.localEulerAngles.y, keepAngle);

						// A negative respinCheck means no respin: play resumes, except in Match
						// mode, and the flashing is switched off after quakeToReel.
						if (respinCheck <= -1)
						{
							if (reelPlayCount > 0 || fireModeCount >= 0)
							{
								if(curGameType != gameType.Match) Invoke("Continue_Reel_Play", continueReelDelay);
							}
							curGameType = gameType.Normal;
							Invoke("OffTwingkle", quakeToReel);
							SetIsReelPlay(false);
						}
						else
						{
							int result2 = 0;
							// Cells 1 to reelDataNum-3 are counted. With reelDataNum 5 that is
							// cells 1 and 2. The count becomes this reel's symbolNum for the
							// respin.
							for (int i = 1; i < reelDataNum-2; i++)
							{
								if (respinData[i] > symbolList.None) result2++;
							}

							symbolNum[reelNum] = result2;
							SetIsReelPlay(true);
							//리스핀 데이터가 나와서 정지할 경우
							StartCoroutine(doMoveReelPlay(obj, spinSpeed, quakeToReel, reelNum + 1, true));
						}
						break;
					}
				}
				yield return new WaitForSeconds(quakeTimeInv);
			}
		}

		IEnumerator moveJackPotParticle()
		{
			for (; ; )
			{
				// Each step adds one smoothed frame delta divided by 25, not the 0.05 s waited. At
				// 60 fps this is about 0.0133 per second.
				moveLong += Time.smoothDeltaTime / 25.0f;

				if (moveLong > 0.5f)
				{
					// Subtracting 0.5 keeps the offset between 0 and 0.5, so the scroll wraps
					// every half texture width.
					moveLong -= 0.5f;
				}
				jackPotMessagemat.mainTextureOffset = new Vector2(moveLong, 0);

				yield return new WaitForSeconds(0.05f);
			}
		}
	}
}
