/*
 * Runs the slot machine's win and bonus effects as Unity coroutines: blinking the match symbols
 * line by line, counting a win amount up on screen, scrolling three match reels to their stop
 * positions, and spinning the bonus wheel. Blinking swaps each symbol's texture by shifting its
 * matchPayEffectData entry by materialList[0].Length, so a value at or above that length marks the
 * alternate picture and subtracting the length restores the base one. MadeSybolEffectCopy steps
 * the shared field endMatchTable through its stages and finally calls invoke_continuePlay.
 * MoneyCount, MoneyPlusCopy and MatchReelSpin feed setGetMoney or schedule Continue_Reel_Play
 * through Invoke.
 */
using System.Collections;
using System.Collections.Generic;
using EVDALIX.Tools;
using GAF.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace EVDALIX.Games.E0
{
	public partial class SlotMachine : GameMain
	{
		IEnumerator MadeSybolEffectCopy(float startDelay, bool useTwingcle)
		{
			// Local copy of onSide that decides which reels blink this tick; stages 1 to 3 narrow
			// it to one line and stage 4 restores it from onSide.
			bool[] PayLine_OnSide = new bool[3]
				{
					onSide[0],
					onSide[1],
					onSide[2]
				};
			float PayLine_start = Time.time;
			// endMatchTable stages: 0 is promoted to 1, 1 to 3 blink the line of reel 0, 1 or 2, 4
			// blinks all on lines together, and endLine finishes the effect.
			int endLine = 5;        //반짝이는거 체크썸 5이면 안함

			bool legend = false;

			// Starts at 1 so it is already 0 on the first tick. Setting it to 2 after the match
			// sound means two decrements must pass before the sound can play again.
			int soundCount = 1;

			yield return new WaitForSeconds(startDelay);

			while (true)
			{
				float runTime = Time.time;
				float runCheck = runTime - PayLine_start;
				// PayLine_start is taken before the startDelay wait, so the first check includes
				// that delay. The threshold is 4 seconds while endMatchTable is 0 and 1.5 seconds
				// otherwise.
				float showTime = 1.5f;
				if (endMatchTable == 0)
				{
					showTime = 4f;
				}

				//최대 4초

				if (runCheck > showTime)
				{
					endMatchTable++;

					// If no line is on, stage 1 jumps straight to endLine so the loop finishes on
					// this tick.
					if (endMatchTable == 1 && onSide[0] == false &&
					    onSide[1] == false &&
					    onSide[2] == false)
					{
						endMatchTable = endLine;
					}

					PayLine_start = runTime;

					for (int i = 0; i < reelTotalNum; i++)
					{
						// Before the next stage starts, every symbol is put back on its base
						// picture. For example, with a length of 10, the value 13 shows picture 3
						// and stores 3.
						if (matchPayEffectData[i] >= materialList[0].Length)
						{
							legend = false;
							
							matchSymbol[i * 4].GetComponent<MeshRenderer>().material.mainTexture = GetPicture(
								matchPayEffectData[i] -
								materialList[0].Length);
							matchPayEffectData[i] -= materialList[0].Length;
						}
					}

					for (int i = 0; i < reelTotalNum; i++)
					{
						madeSybolEffectMatch(i, false);
					}
				}

				// Highlights only the reel of the current single-line stage, using the legend
				// value left by the previous tick's toggle.
				if (endMatchTable >= 1 && endMatchTable <= 3)
				{
					madeSybolEffectMatch(endMatchTable - 1, legend);
				}

				if (endMatchTable == 0)
				{
					endMatchTable = 1;
				}

				// Each stage whose onSide entry is false falls through to the next one within the
				// same tick. With onSide {false, true, false}, stage 1 becomes stage 2 and only
				// reel 1 blinks.
				if (endMatchTable == 1)
				{
					if (onSide[0])
					{
						PayLine_OnSide[0] = true;
						PayLine_OnSide[1] = false;
						PayLine_OnSide[2] = false;
					}
					else
					{
						endMatchTable = 2;
					}
				}
				if (endMatchTable == 2)
				{
					if (onSide[1])
					{
						PayLine_OnSide[0] = false;
						PayLine_OnSide[1] = true;
						PayLine_OnSide[2] = false;
					}
					else
					{
						endMatchTable = 3;
					}
				}
				if (endMatchTable == 3)
				{
					if (onSide[2])
					{
						PayLine_OnSide[0] = false;
						PayLine_OnSide[1] = false;
						PayLine_OnSide[2] = true;
					}
					else
					{
						// Clears every reel's highlight before stage 4 lights them all.
						endMatchTable = 4;
						for (int i = 0; i < reelTotalNum; i++)
						{
							madeSybolEffectMatch(i, false);
						}
					}
				}
				if (endMatchTable == 4)
				{
					PayLine_OnSide[0] = onSide[0];
					PayLine_OnSide[1] = onSide[1];
					PayLine_OnSide[2] = onSide[2];
					for (int i = 0; i < reelTotalNum; i++)
					{
						madeSybolEffectMatch(i, !legend);
					}
				}

				if (soundCount > 0)
				{
					soundCount -= 1;
				}

				for (int i = 0; i < reelTotalNum; i++)
				{
					// Reels in focus flip between base and alternate pictures on each tick. legend
					// becomes true after a flip to the alternate picture and false after a flip
					// back. Reels out of focus, and every reel when useTwingcle is false, are only
					// returned to base.
					if (useTwingcle)
					{
						if (PayLine_OnSide[i])
						{
							// A negative entry means the reel has no symbol to blink, so it is
							// skipped.
							if (!(matchPayEffectData[i] <= -1))
							{
								if (matchPayEffectData[i] >= materialList[0].Length)
								{
									legend = false;
									
									matchSymbol[i * 4].GetComponent<MeshRenderer>().material.mainTexture =
										GetPicture(matchPayEffectData[i] - materialList[0].Length);
									matchPayEffectData[i] -= materialList[0].Length;
								}
								else
								{
									legend = true;
									matchSymbol[i * 4].GetComponent<MeshRenderer>().material.mainTexture =
										GetPicture(matchPayEffectData[i] + materialList[0].Length);
									matchPayEffectData[i] += materialList[0].Length;
									if (soundCount == 0)
									{
										SoundSystem.Instance.PlaySoundEFX(matchMadeSound);
										soundCount = 2;
									}
								}
							}
						}
						else
						{
							if (matchPayEffectData[i] >= materialList[0].Length)
							{
								legend = false;
								
								matchSymbol[i * 4].GetComponent<MeshRenderer>().material.mainTexture =
									GetPicture(matchPayEffectData[i] - materialList[0].Length);
								matchPayEffectData[i] -= materialList[0].Length;
							}
						}
					}
					else
					{
						if (matchPayEffectData[i] >= materialList[0].Length)
						{
							legend = false;
							
							matchSymbol[i * 4].GetComponent<MeshRenderer>().material.mainTexture =
								GetPicture(matchPayEffectData[i] - materialList[0].Length);
							matchPayEffectData[i] -= materialList[0].Length;
						}
					}
				}

				if (endMatchTable == endLine)
				{
					for (int i = 0; i < reelTotalNum; i++)
					{
						madeSybolEffectMatch(i, false);
					}

					// Setting endMatchTable to -1 before the textures are restored and play
					// continues marks the effect as finished.
					endMatchTable = -1;
					for (int i = 0; i < reelTotalNum; i++)
					{
						if (matchPayEffectData[i] >= materialList[0].Length)
						{
							legend = false;
							
							matchSymbol[i * 4].GetComponent<MeshRenderer>().material.mainTexture =
								GetPicture(matchPayEffectData[i] - materialList[0].Length);
							matchPayEffectData[i] -= materialList[0].Length;
						}
					}

					invoke_continuePlay(continueReelDelay);
					yield break;
				}
				else
				{
					// twingcleTime is the tick length, so it also sets the blink rate.
					yield return new WaitForSeconds(twingcleTime);
				}
			}
		}

		//숫자 쌓이게 하는거
		IEnumerator MoneyPlusCopy(long thisTurnGetMoney, float startDelay)
		{
			// startTime is set before the wait, so elapsed time includes startDelay. A delay of 1
			// second or more makes the first tick jump straight to the full amount.
			startTime = Time.time;
			float totalStartTime = 1f;

			yield return new WaitForSeconds(startDelay);

			AudioSource source = SoundSystem.Instance.PlaySoundEFX(coinSound, 0, true);

			float time;

			long tmpMoney = 0;

			while (true)
			{
				time = Time.time - startTime;
				// Linear count over one second: for an amount of 1000, 0.5 seconds in gives 500.
				tmpMoney = (long) (thisTurnGetMoney * (time / totalStartTime));
				if (time >= totalStartTime)
				{
					tmpMoney = thisTurnGetMoney;
					setGetMoney(tmpMoney);
					// The looping coin sound stops at the same moment the final amount is shown.
					SoundSystem.Instance.StopSoundEFX(source);
					break;
				}
				else
				{
					if (tmpMoney >= thisTurnGetMoney)
					{
						tmpMoney = thisTurnGetMoney;
					}

					setGetMoney(tmpMoney);
				}

				yield return new WaitForSeconds(0.05f);
			}

			inGameMoneyCount_ = null;
		}

		//숫자 쌓이는거
		IEnumerator MoneyCount(long thisTurnGetMoney, bool textKind, bool noBigwin, bool isTotalWin, float startDelay)
		{
			string viewMoney = "0";
			float totalStartTime = 5f;
			long tmpMoney = 0;

			startTime = Time.time;
			// Stays true while the number counts up. It is cleared after the loop on every path.
			gamePause = true;

			float speed = 0f;
			float countTime = 2.5f;

			speed = 0.003f;

			yield return new WaitForSeconds(startDelay);

			if (textKind)
			{
				normalWinEffect.gameObject.SetActive(true);
			}

			AudioSource source = null;
			AudioSource totwingSource =
				SoundSystem.Instance.PlaySoundEFX(totalWinSound, 0, false);

			// Win-to-bet ratio in whole multiples: a bet of 100 and a win of 800 give 8, which is
			// under 10, so the looping coin sound plays.
			int compareMoney = (int) (thisTurnGetMoney / SlotInfo.TotalBettingMoney);

			if (compareMoney < 10 ||
			    (fireModeCount > 0 && curGameType != gameType.RandomFire) ||
			    curGameType == gameType.JackPot || noBigwin == true)
			{
				source = SoundSystem.Instance.PlaySoundEFX(coinSound, 0, true);
			}

			long deltaMoney = (long) ((float) thisTurnGetMoney * speed);

			float time;

			while (true)
			{
				time = Time.time - startTime;
				tmpMoney = (long) (thisTurnGetMoney * (time / totalStartTime));
				// A true endWinEffect cuts the count short and jumps to the final amount.
				if (endWinEffect == true || time >= totalStartTime)
				{
					tmpMoney = thisTurnGetMoney;
					if (isTotalWin)
					{
						string str = CommonTools.MoneyFormat(
							tmpMoney, MoneyCurrency.None,
							MoneyType.FullMoney, true, false, false, true);
						viewMoney = str.ToString();

						if (textKind)
						{
							totalWinMoneyEffect.gameObject.SetActive(isTotalWin);
							normalWinMoneyEffect.text = viewMoney;
						}
						else
						{
							jackpotWinMoneyEffect.text = viewMoney;
						}

						// A total win keeps the final number on screen for 2 seconds, then hides
						// normalWinEffect.
						yield return new WaitForSeconds(2f);

						normalWinEffect.gameObject.SetActive(false);
					}
					else
					{
						string str = CommonTools.MoneyFormat(
							tmpMoney,
							MoneyCurrency.None,
							MoneyType.FullMoney, true, false, false, true);
						viewMoney = str.ToString();

						// The other branch schedules hideFreeSpinCount after countTime of 2.5
						// seconds and resets endWinEffect.
						Invoke("hideFreeSpinCount", countTime);
						endWinEffect = false;
					}

					break;
				}

				else
				{
					if (tmpMoney >= thisTurnGetMoney)
					{
						tmpMoney = thisTurnGetMoney;
					}

					string str = CommonTools.MoneyFormat(
						tmpMoney,
						MoneyCurrency.None,
						MoneyType.FullMoney, true, false, false, true);
					viewMoney = str.ToString();
				}

				if (textKind)
				{
					totalWinMoneyEffect.gameObject.SetActive(isTotalWin);
					normalWinMoneyEffect.text = viewMoney;
				}
				else
				{
					jackpotWinMoneyEffect.text = viewMoney;
				}

				yield return new WaitForSeconds(0.05f);
			}

			// Only when SetWinMoney returns false does this coroutine schedule the next spin
			// itself.
			if (!SetWinMoney(thisTurnGetMoney, true, noBigwin))
			{
				float getCons = 0f;
				getCons = continueReelDelay;

				// A total win in Match mode adds 2 seconds and calls OnPayLineNormal at 1.3
				// seconds. In Fire mode it adds 1 second and calls it at 0.3 seconds. Both cases
				// then return to Normal.
				if (isTotalWin)
				{
					if (curGameType == gameType.Match)
					{
						getCons = continueReelDelay + 2.0f;
						Invoke("OnPayLineNormal", 1.3f);
					}
					else if (curGameType == gameType.Fire)
					{
						getCons = continueReelDelay + 1.0f;
						Invoke("OnPayLineNormal", 0.3f);
					}

					curGameType = gameType.Normal;
				}

				// Example: continueReelDelay of 1 with a Match total win gives 1 + 2 + 4 = 7
				// seconds before setDelayIsReelPlay and Continue_Reel_Play both run.
				if (reelPlayCount == 1 || respinCheck > -1)
				{
					getCons = getCons + 4.0f;
					Invoke("setDelayIsReelPlay", getCons);

					Invoke("Continue_Reel_Play", getCons);
				}
				else
				{
					SetIsReelPlay(false);
				}

				gamePause = false;
			}

			if (textKind)
			{
				normalWinMoneyEffect.text = viewMoney;
			}
			else
			{
				jackpotWinMoneyEffect.text = viewMoney;
			}

			gamePause = false;
			//실제 숫자 처리

			setGetMoney(tmpMoney);
			// After the loop, tmpMoney always equals thisTurnGetMoney.
			bonusCount = 0;

			if (source != null)
			{
				SoundSystem.Instance.StopSoundEFX(source);
			}
		}

		//매치 릴 회전 연출
		IEnumerator MatchReelSpin(float startDelay)
		{
			float resetOffset = -0.145f;
			float[] nextResetY = new float[3];
			// Each reel owns four of the twelve symbols, indices i*4 to i*4+3. prevSymbol holds
			// the symbol last placed on top and nextSymbol the one to move next.
			int[] nextSymbol = new int[] {1, 5, 9};
			int[] prevSymbol = new int[] {0, 4, 8};
			float[] progress = new float[3];
			float moveY = 1.805f;
			float moveZ = 0.201f;
			float startY = 0.075f;
			float startZ = -0.328f;
			// Start heights are spaced 0.165 apart, the same gap the recycling step uses.
			float[] symbolY = new float[]
			{
				3.316f, 2.821f, 2.986f, 3.151f,
				3.316f, 2.821f, 2.986f, 3.151f,
				3.316f, 2.821f, 2.986f, 3.151f
			};

			parent[0].localPosition = new Vector3(-0.042f, 0.075f, -0.328f);
			parent[1].localPosition = new Vector3(-0.085f, 0.075f, -0.328f);
			parent[2].localPosition = new Vector3(-0.111f, 0.075f, -0.328f);

			for (int i = 0; i < symbolY.Length; i++)
			{
				matchSymbol[i].SetActive(true);
				matchSymbol[i].transform.localPosition = new Vector3(
					matchSymbol[i].transform.localPosition.x,
					symbolY[i],
					matchSymbol[i].transform.localPosition.z);
			}

			for (int i = 0; i < reelTotalNum; i++)
			{
				nextResetY[i] = resetOffset + parent[i].localPosition.y;
			}

			yield return new WaitForSeconds(startDelay);

			SoundSystem.Instance.PlaySoundEFX(matchSpin);

			for (int i = 0; i < matchSymbol.Length; i++)
			{
				// While moving, symbols use the GetPicture overload with a true flag. Each reel
				// switches back to the plain call once it stops.
				matchSymbol[i].GetComponent<MeshRenderer>().material.mainTexture =
					GetPicture(matchSymbolBackup[i], true);
			}

			while (true)
			{
				for (int i = 0; i < reelTotalNum; i++)
				{
					parent[i].localPosition = new Vector3(
						parent[i].localPosition.x,
						startY - moveY * progress[i],
						startZ - moveZ * progress[i]);
				}

				// Shared speed for all three reels, eased by reel 0's progress: 0.036 at the
				// start, shrinking linearly to the 0.015 floor. For example, progress 0.5 gives
				// 0.018.
				float step = 0.036f * (1f - progress[0]);
				if (step <= 0.015f)
				{
					step = 0.015f;
				}

				// Stop heights get lower from reel to reel, so reel 0 stops first at progress of
				// about 1.36, reel 1 at about 1.72 and reel 2 at about 2.09. The loop ends only
				// when reel 2 stops.
				if (parent[0].localPosition.y > -2.381581f)
				{
					progress[0] += step;
				}
				else
				{
					parent[0].localPosition = new Vector3(parent[0].localPosition.x, -2.381581f,
						parent[0].localPosition.z);
					for (int i = 0; i < 4; i++)
					{
						matchSymbol[i].GetComponent<MeshRenderer>().material.mainTexture =
							GetPicture(matchSymbolBackup[i]);
					}

					matchGold[0].gameObject.SetActive(true);
				}

				if (parent[1].localPosition.y > -3.037716f)
				{
					progress[1] += step;
				}
				else
				{
					parent[1].localPosition = new Vector3(parent[1].localPosition.x, -3.037716f,
						parent[1].localPosition.z);
					for (int i = 0; i < 4; i++)
					{
						matchSymbol[i + 4].GetComponent<MeshRenderer>().material.mainTexture =
							GetPicture(matchSymbolBackup[i + 4]);
					}

					matchGold[1].gameObject.SetActive(true);
				}

				if (parent[2].localPosition.y <= -3.693851f)
				{
					parent[2].localPosition = new Vector3(parent[2].localPosition.x, -3.693851f,
						parent[2].localPosition.z);
					for (int i = 0; i < 4; i++)
					{
						matchSymbol[i + 8].GetComponent<MeshRenderer>().material.mainTexture =
							GetPicture(matchSymbolBackup[i + 8]);
					}

					SoundSystem.Instance.PlaySoundEFX(matchStop);
					matchGold[2].gameObject.SetActive(true);
					// Play resumes 1.5 seconds after the last reel stops.
					Invoke("Continue_Reel_Play", 1.5f);
					break;
				}
				else
				{
					progress[2] += step;

					for (int i = 0; i < reelTotalNum; i++)
					{
						// Each time a reel drops another 0.145, its next symbol moves to 0.165
						// above the last placed one, cycling within the reel's four. For reel 1
						// the order is 5, 6, 7, 4, 5 and so on.
						if (parent[i].localPosition.y <= nextResetY[i])
						{
							matchSymbol[nextSymbol[i]].transform.localPosition = new Vector3(
								matchSymbol[nextSymbol[i]].transform.localPosition.x,
								0.165f + matchSymbol[prevSymbol[i]].transform.localPosition.y,
								matchSymbol[nextSymbol[i]].transform.localPosition.z);
							prevSymbol[i] = nextSymbol[i];
							nextSymbol[i]++;
							if (nextSymbol[i] >= (i + 1) * 4)
							{
								nextSymbol[i] = i * 4;
							}

							nextResetY[i] = resetOffset + parent[i].localPosition.y;
						}
					}

					yield return new WaitForSeconds(0.007f);
				}
			}
		}

		//보너스 휠 회전
		IEnumerator WheelSpin(float startDelay)
		{
			// Each step of moveCount is 40 degrees. With rollingCount 3 and wheelResultNum 2, the
			// target is 1080 + 7 × 40 = 1360.
			int moveCount = 9 - wheelResultNum;
			Vector3 startAngle = Wheel.transform.localEulerAngles;
			float targetAngle = rollingCount * 360f + moveCount * 40f;
			// wheelDummy's local x is the tweened value. It is reset to 10 before UseTween is
			// started toward targetAngle + 10.
			wheelDummy.transform.localPosition = new Vector3(10f, wheelDummy.transform.localPosition.y,
				wheelDummy.transform.localPosition.z);

			yield return new WaitForSeconds(startDelay);

			SoundSystem.Instance.PlaySoundEFX(bonuswheelSpin, 1f);
			StartCoroutine(UseTween(1, 1f, wheelDummy, targetAngle + 10f, 5f, Vector3.zero,
				LeanTweenType.notUsed));

			while (true)
			{
				// The dummy's x is mapped to the wheel's x rotation as 360 minus x. The loop ends
				// once x reaches targetAngle.
				wheel.transform.localEulerAngles = new Vector3(360f - wheelDummy.transform.localPosition.x,
					startAngle.y, startAngle.z);
				if (wheelDummy.transform.localPosition.x >= targetAngle)
				{
					break;
				}

				yield return new WaitForSeconds(0.01f);
			}
		}
	}
}
