/*
 * Runs the reel area of the slot screen: it spins and stops the reels, builds up scatter and bonus
 * fever effects as reels land, lights pay lines and drives the character animator and the looping
 * sounds. A spin goes through PlaySpin, where every reel spins without limit, then OnPlaySpin,
 * where the reels get a stop count. Each reel then reports back through OnStopReel until the last
 * one calls OnResult and hands over to the machine. StoppedReelCount and FeverSoundIndex carry
 * state through one spin and are cleared by Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Random = UnityEngine.Random;
using UnityEngine;

using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.D0
{
	[AddComponentMenu("EVDALIX/SLOTS/D0/D000/Reel Player")]
	public class SlotReelPlayer : UIBaseWidget
	{
		[SerializeField] protected SlotReel[] reels;
		[SerializeField] protected SlotLine[] lines;

		[SerializeField] protected GameObject prefabCard;
		[SerializeField] protected GameObject[] prefabCardAnimation;
		[SerializeField] protected float cardIdleIntervalMin;
		[SerializeField] protected float cardIdleIntervalMax;
		[SerializeField] protected float cardIdleFadeOutTime;
		[SerializeField] protected GameObject[] prefabCardIdleAnimation;

		[SerializeField] protected Animation introFx;
		[SerializeField] protected Animator characterFx;
		[SerializeField] protected Animation scatterFeverFx;
		[SerializeField] protected Animation bonusFeverFx;
		[SerializeField] protected Animation backgroundFeverFx;

		protected AudioSource spinPlayer;
		protected AudioSource feverWheelSoundPlayer;

		[SerializeField] protected bool feverSoundLoop = true;
		[SerializeField] protected bool feverSoundFadeIn = true;

		public int FeverSoundIndex { get; set; }
		public int StoppedReelCount { get; set; }

		public SlotReel[] Reels { get { return reels; } }
		public SlotLine[] Lines { get { return lines; } }
		public GameObject PrefabCard { get { return prefabCard; } }
		public float CardIdleIntervalMin { get { return cardIdleIntervalMin; } }
		public float CardIdleIntervalMax { get { return cardIdleIntervalMax; } }
		public float CardIdleFadeOutTime { get { return cardIdleFadeOutTime; } }
		public GameObject[] PrefabCardAnimation { get { return prefabCardAnimation; } }
		public GameObject[] PrefabCardIdleAnimation { get { return prefabCardIdleAnimation; } }
		public Animator CharacterFx { get { return characterFx; } }
		public Animation ScatterFeverFx { get { return scatterFeverFx; } }
		public Animation BonusFeverFx { get { return bonusFeverFx; } }
		public Animation BackgroundFeverFx { get { return backgroundFeverFx; } }
		public Animation IntroFx { get { return introFx; } }

		protected SlotLogic Logic { get { return SlotLogic.Instance; } }
		protected SlotMachine Machine { get { return GameMain.Instance as SlotMachine; } }
		protected SlotGRC Server { get { return SlotGRC.Instance; } }

		protected override void Awake()
		{
			base.Awake();

			if (reels == null || reels.Length == 0)
				Error(MethodInfo.GetCurrentMethod().Name + " > [Reels] must not be empty");
			
			// Reel indices come from array order, and OnStopReel(int) and the fever effects rely
			// on them.
			for(int n = 0; n<reels.Length; n++)
				reels[n].ReelIndex = n;
			
			if (lines == null || lines.Length == 0)
				Error(MethodInfo.GetCurrentMethod().Name + " > [Lines] must not be empty");

			if (prefabCard == null)
				Error(MethodInfo.GetCurrentMethod().Name + " > [Prefab Card] must not be empty");
		}

		public void Reset()
		{
			// The loops use Logic's counts, so Lines and Reels must hold at least LineCount and
			// ReelCount entries.
			StoppedReelCount = 0;
			FeverSoundIndex = 0;

			for (int n = 0; n < Logic.LineCount; n++)
				Lines[n].Reset();
			
			for (int n = 0; n < Logic.ReelCount; n++)
				Reels[n].Reset();

			CommonTools.SetActive(ScatterFeverFx, false);
			CommonTools.SetActive(BonusFeverFx, false);

			StopSounds();
		}
		
		protected void OnDestroy()
		{
			StopSounds();
		}
		
		protected void StopSounds()
		{
			// Passing false with index 0 only ends a looping fever sound; see PlayFeverSound.
			PlayFeverSound(false, 0);
			PlaySpinSound(false);
		}

		public void UpdateRandom()
		{
			for (int n = 0; n < Reels.Length; n++)
				Reels[n].UpdateRandom();
		}

		public void UpdateResult()
		{
			for (int n = 0; n < Reels.Length; n++)
				Reels[n].UpdateResult();
		}

		public IEnumerator ShowIntro()
		{
			SoundSystem.Instance.PlaySoundEFX(Machine.IntroSound, 0, false);
			PlayCharacter("Intro");

			// Without IntroFx the card intros start at once.
			if (IntroFx != null)
			{
				IntroFx.Play("REELPLAYER.Intro");
				yield return new WaitForSeconds(IntroFx.GetClip("REELPLAYER.Intro").length + Machine.IntroDelay);
			}

			SlotCard[,] visibleCards = FindVisibleCards();
			float maxTime = 0;

			// Cards start one at a time, row by row and left to right, with IntroCardDelay after
			// each; the wait below then covers the longest intro time any card returned.
			for (int n = 0; n < Logic.RowCount; n++)
				for (int m = 0; m < Logic.ReelCount; m++)
				{
					maxTime = Mathf.Max(maxTime, visibleCards[n, m].ShowIntro());
					yield return new WaitForSeconds(Machine.IntroCardDelay);
				}

			yield return new WaitForSeconds(maxTime);

			for (int n = 0; n < Reels.Length; n++)
				Reels[n].ShowIdleAnimation();
		}

		public void Show()
		{
			PlayCharacter("Intro");

			if (IntroFx != null)
				IntroFx.Play("REELPLAYER.Show");
		}

		public SlotCard[,] FindVisibleCards()
		{
			// The result is indexed [row, reel], the transpose of each reel's VisibleCards; for
			// example cards[1, 3] is the second visible card of the fourth reel.
			SlotCard[,] cards = new SlotCard[Logic.RowCount, Logic.ReelCount];

			for (int n = 0; n < Logic.ReelCount; n++)
			{
				SlotCard[] c = Reels[n].VisibleCards;

				for (int m = 0; m < Logic.RowCount; m++)
					cards[m, n] = c[m];
			}

			return cards;
		}

		public bool IsPlayReels()
		{
			for (int n = 0; n < Logic.ReelCount; n++)
				if (Reels[n].IsPlay())
					return true;

			return false;
		}

		public void PlaySpinSound(bool play)
		{
			// Any running spin loop is stopped first, so repeated calls never stack two loops.
			if (spinPlayer != null)
			{
				SoundSystem.Instance.StopSoundEFX(spinPlayer, false);
				spinPlayer = null;
			}

			if (play)
				spinPlayer = SoundSystem.Instance.PlaySoundEFX(Machine.SpinSound, 0, true);
		}
		
		public void StopSpin()
		{
			for (int n = 0; n < Logic.ReelCount; n++)
				Reels[n].Stop();

			AudioSource source = SoundSystem.Instance.PlaySoundEFX(Machine.SpinStopSound);
		}

		public void PlaySpin()
		{
			PlaySpinSound(true);
			
			if (Machine.FreeSpinState(Machine.State))
				PlayCharacter("FreeSpin");
			else
				PlayCharacter("Spin");

			// Each reel starts SpinDelay after the one before it, so with SpinDelay 0.1 reel 3
			// starts after 0.3. The int.MaxValue spin count keeps it spinning until OnPlaySpin
			// sets a limit.
			for (int n = 0; n < Logic.ReelCount; n++)
				Reels[n].Play(Machine.SpinDelay * n, Machine.CurrentSpinSpeed, int.MaxValue);
		}

		public void OnPlaySpin()
		{
			// Non-fever reels share one stop count: Machine.SpinCount, or one past reel 0's
			// current count if reel 0 has already reached it; SpinCount 10 with reel 0 at 12 gives
			// 13.
			int stopCount = (Reels[0].CurrentSpinCount >= Machine.SpinCount) ? Reels[0].CurrentSpinCount + 1 : Machine.SpinCount;

			for (int n = 0; n < Logic.ReelCount; n++)
			{
				// A reel is in fever when Logic's scatter or bonus count for it is one short of
				// the pay count, such as 2 when 3 pay. Such reels keep int.MaxValue until
				// OnStopReel(int) gives them a limit.
				bool isScatterFever = Logic.ScatterCount(n) >= Logic.PayCount(SlotLogic.Rank.Scatter) - 1;
				bool isBonusFever = Logic.BonusCount(n) >= Logic.PayCount(SlotLogic.Rank.Bonus) - 1;

				Reels[n].Play(isScatterFever || isBonusFever ? (float)-1 : (float)-1, (float)-1,
					            (isScatterFever || isBonusFever) ? int.MaxValue : stopCount);
			}
		}

		public void OnStopReel(SlotReel reel)
		{
			// Reels that stop before the last one end the spin loop sound and run the fever check
			// for the next reel. The last one resets the counter and calls OnResult.
			StoppedReelCount++;

			if (StoppedReelCount < Logic.ReelCount)
			{
				PlaySpinSound(false);
				
				if (reel.IsStop() == false)
					OnStopReel(reel.ReelIndex);
			}
			else
			{
				StoppedReelCount = 0;
				OnResult();
			}
		}

		protected void OnStopReel(int reelIndex)
		{
			// Counts are read at reelIndex + 1, the next reel still spinning, and compared with
			// the pay count minus one.
			int scCnt = Logic.ScatterCount(reelIndex + 1), bsCnt = Logic.BonusCount(reelIndex + 1);
			bool isScatterFever = scCnt >= Logic.PayCount(SlotLogic.Rank.Scatter) - 1,
					isBonusFever = bsCnt >= Logic.PayCount(SlotLogic.Rank.Bonus) - 1;

			// Visible scatter or bonus cards on the stopped reels, 0 through reelIndex, are told
			// the current count.
			for (int n = 0; n <= reelIndex; n++)
			{
				SlotCard[] cards = Reels[n].VisibleCards;

				foreach (SlotCard card in cards)
				{
					if (isScatterFever)
						if (card.Kind == SlotLogic.Rank.Scatter)
							card.ScatterFever(scCnt);

					if (isBonusFever)
						if (card.Kind == SlotLogic.Rank.Bonus)
							card.BonusFever(bsCnt);
				}
			}

			if (isScatterFever)
			{
				// The remaining reels speed up by count / (ReelCount - 1) - 0.4; with 5 reels and
				// 2 scatters that is 2 / 4 - 0.4 = 0.1. Only the next reel gets a limit, count + 1
				// spins past its current count, and later reels keep spinning until their own
				// turn.
				for (int n = reelIndex + 1; n < Logic.ReelCount; n++)
					Reels[n].Play(-1,
						Reels[n].CurrentSpinSpeed + ((float)scCnt / (float)(Logic.ReelCount - 1) - 0.4f),
						n == reelIndex + 1 ? Reels[n].CurrentSpinCount + scCnt + 1 : int.MaxValue);

				ShowBackgroundFever(true);
				ShowScatterFever(true, reelIndex + 1);

				// Vibration and a fever-made sound happen only when the count at reelIndex + 1 is
				// higher than at reelIndex. FeverSoundIndex moves one step per sound and is
				// cleared only in Reset.
				if (Logic.ScatterCount(reelIndex) < scCnt)
				{
					SingletonNetwork<Vibration>.Instance.Vibrate(100, 1);
					SoundSystem.Instance.PlaySoundEFX(Machine.FeverMadeSound[FeverSoundIndex++]);
				}
			}

			// When both fevers hold, this pass replays the remaining reels after the scatter pass,
			// so its speeds and limits are the ones that stay.
			if (isBonusFever)
			{
				for (int n = reelIndex + 1; n < Logic.ReelCount; n++)
					Reels[n].Play(-1,
						Reels[n].CurrentSpinSpeed + ((float)bsCnt / (float)(Logic.ReelCount - 1) - 0.4f),
						n == reelIndex + 1 ? Reels[n].CurrentSpinCount + bsCnt + 1 : int.MaxValue);

				ShowBackgroundFever(true);
				ShowBonusFever(true, reelIndex + 1);
				
				if (Logic.BonusCount(reelIndex) < bsCnt)
				{
					SingletonNetwork<Vibration>.Instance.Vibrate(100, 1);
					SoundSystem.Instance.PlaySoundEFX(Machine.FeverMadeSound[FeverSoundIndex++]);
				}
			}
		}

		protected void OnResult()
		{
			// Fever effects are closed before the machine receives the result.
			ShowBonusFever(false, -1);
			ShowScatterFever(false, -1);
			ShowBackgroundFever(false);

			Machine.OnResult(SlotMachine.PlayMode.Playing);
		}

		public void ShowScatterFever(bool show, int index)
		{
			if (ScatterFeverFx == null)
				return;

			if (show)
			{
				CommonTools.SetActive(ScatterFeverFx, true);
				// The effect moves to the x position of the reel it marks and keeps its own y and
				// z.
				ScatterFeverFx.transform.localPosition = new UnityEngine.Vector3(Reels[index].transform.localPosition.x, ScatterFeverFx.transform.localPosition.y, ScatterFeverFx.transform.localPosition.z);

				// Stopping before queuing makes Open run from the start, with Run after it.
				ScatterFeverFx.Stop();
				ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Open");
				ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Run");
				// The wheel sound index is the count minus (pay count - 1): with pay count 3, a
				// count of 2 selects 0 and a count of 3 selects 1.
				PlayFeverSound(true, Logic.ScatterCount(index) - Logic.PayCount(SlotLogic.Rank.Scatter) + 1);
			}
			else if (ScatterFeverFx.gameObject.activeSelf)
			{
				// This runs only while the effect is active. Scatter cards keep their fever look
				// when Logic reports a scatter win.
				ScatterFeverFx.Play("REELPLAYER.Fever.Close");
				PlayFeverSound(false, 0);

				if (Logic.IsMadeScatter() == false)
					for (int n = 0; n < Logic.ReelCount; n++)
					{
						foreach (SlotCard card in Reels[n].VisibleCards)
							if (card.Kind == SlotLogic.Rank.Scatter)
								card.StopFever();
					}
			}
		}

		public void ShowBonusFever(bool show, int index)
		{
			if (BonusFeverFx == null)
				return;

			if (show)
			{
				BonusFeverFx.gameObject.SetActive(true);
				CommonTools.SetActive(BonusFeverFx, true);
				BonusFeverFx.transform.localPosition = new UnityEngine.Vector3(Reels[index].transform.localPosition.x, BonusFeverFx.transform.localPosition.y, BonusFeverFx.transform.localPosition.z);
				BonusFeverFx.Stop();
				BonusFeverFx.PlayQueued("REELPLAYER.Fever.Open");
				BonusFeverFx.PlayQueued("REELPLAYER.Fever.Run");
				// Same index rule as the scatter effect, using bonus counts.
				PlayFeverSound(true, Logic.BonusCount(index) - Logic.PayCount(SlotLogic.Rank.Bonus) + 1);
			}
			else if (BonusFeverFx.gameObject.activeSelf)
			{
				BonusFeverFx.Play("REELPLAYER.Fever.Close");
				PlayFeverSound(false, 0);

				// Bonus cards keep their fever look when Logic reports a bonus win.
				if (Logic.IsMadeBonus() == false)
					for (int n = 0; n < Logic.ReelCount; n++)
					{
						foreach (SlotCard card in Reels[n].VisibleCards)
							if (card.Kind == SlotLogic.Rank.Bonus)
								card.StopFever();
					}
			}
		}

		public void ShowBackgroundFever(bool show)
		{
			if (BackgroundFeverFx == null)
				return;

			if (show)
			{
				// It only switches from the normal loop into fever and from the fever run back, so
				// repeated calls in the same state do nothing.
				if (BackgroundFeverFx.IsPlaying("REELPLAYER.BG.Normal"))
				{
					BackgroundFeverFx.Stop();
					BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Open");
					BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Run");
				}
			}
			else
				if (BackgroundFeverFx.IsPlaying("REELPLAYER.BG.Fever.Run"))
				{
					BackgroundFeverFx.Stop();
					BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Close");
					BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Normal");
				}
		}

		public void PlayFeverSound(bool play, int wheelSoundIndex = 0)
		{
			if (play)
			{
				// With looping on, the previous wheel sound stops before a new one starts. With
				// looping off, the stop branch below leaves sounds playing.
				if (feverSoundLoop && feverWheelSoundPlayer != null)
				{
					SoundSystem.Instance.StopSoundEFX(feverWheelSoundPlayer, true);
					feverWheelSoundPlayer = null;
				}

				if (Machine.FeverWheelSound != null)
					if (wheelSoundIndex < Machine.FeverWheelSound.Length)
						feverWheelSoundPlayer = SoundSystem.Instance.PlaySoundEFX(Machine.FeverWheelSound[wheelSoundIndex], 0, feverSoundLoop, feverSoundFadeIn);
			}
			else
				if (feverSoundLoop)
				{
					if (feverWheelSoundPlayer != null)
					{
						SoundSystem.Instance.StopSoundEFX(feverWheelSoundPlayer, false);
						feverWheelSoundPlayer = null;
					}
				}
		}

		public float ActivatePayLine(SlotCard[,] resultCards)
		{
			float time = 0;

			for (int n = 0; n < Logic.ResultRank.Count; n++)
			{
				SlotLogic.RankInfo iInfo = Logic.ResultRank[n];

				if (iInfo.rank == SlotLogic.Rank.Line)
				{
					// For each line win, the card on that line is activated on the first count
					// reels, and LineRule[line, reel] gives the row.
					for (int a = 0; a < iInfo.count; a++)
						resultCards[Logic.LineRule[iInfo.line, a], a].Activate();

					time = Lines[iInfo.line].Activate();
				}
			}

			// Returns the time of the last line activated, or 0.1 when that time is not positive.
			return time > 0 ? time : 0.1f;
		}

		public void ShowPayLine(bool show)
		{
			for (int n = 0; n < Logic.LineCount; n++)
			{
				// Only lines below BetLineCount are shown, and the rest are reset.
				if (show && n < Machine.BetLineCount)
					Lines[n].Show(true);
				else
					Lines[n].Reset();
			}
		}

		public void PlayCharacter(string action)
		{
			if (CharacterFx != null)
			{
				// The character object is activated before the trigger is set.
				CharacterFx.gameObject.SetActive(true);
				CharacterFx.SetTrigger(action);
			}
		}
	}
}
