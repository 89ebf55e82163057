/*
 * Drives the row of slot reels for one machine. Awake checks and numbers the reels, PlaySpin
 * starts every reel with a staggered delay, and OnPlaySpin sets how many turns each reel makes
 * once a result is known. Each reel stop calls OnStopReel. When scatter or bonus cards near a
 * paying count, the later reels spin longer and fever effects and sounds start. The last stop
 * clears the effects and hands control back to the machine. Counts come from the shared SlotLogic
 * singleton, and two audio source fields hold the looping spin and fever sounds so they can be
 * stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.A0
{
	[AddComponentMenu("EVDALIX/SLOTS/A0/A000/Reel Player")]
	public class SlotReelPlayer : UIBaseWidget
	{
		#region variable

		[SerializeField]
		protected SlotReel[] reels;

		[SerializeField]
		protected SlotLine[] lines;

		[SerializeField]
		protected GameObject prefabCard;

		[SerializeField]
		protected GameObject[] prefabCardAnimation;

		[SerializeField]
		protected float cardIdleIntervalMin;

		[SerializeField]
		protected float cardIdleIntervalMax;

		[SerializeField]
		protected float cardIdleFadeOutTime;

		[SerializeField]
		protected GameObject[] prefabCardIdleAnimation;
		
		[SerializeField]
		protected Animation introFx;

		[SerializeField]
		protected Animator characterFx;

		[SerializeField]
		protected Animation scatterFeverFx;
		
		[SerializeField]
		protected Animation bonusFeverFx;
		
		[SerializeField]
		protected Animation backgroundFeverFx;

		public int FeverSoundIndex
		{
			get;
			set;
		}

		public int StoppedReelCount
		{
			get;
			set;
		}

		protected AudioSource spinPlayer;

		protected AudioSource feverWheelSoundPlayer;

		#endregion
		
		#region accessor

		public SlotReel[] Reels
		{
			get { return reels; }
		}

		public SlotLine[] Lines
		{
			get { return lines; }
		}

		public GameObject PrefabCard
		{
			get { return prefabCard; }
		}

		public float CardIdleIntervalMin
		{
			get { return cardIdleIntervalMin; }
		}

		public float CardIdleIntervalMax
		{
			get { return cardIdleIntervalMax; }
		}

		public float CardIdleFadeOutTime
		{
			get { return cardIdleFadeOutTime; }
		}

		public GameObject[] PrefabCardAnimation
		{
			get { return prefabCardAnimation; }
		}
		
		public GameObject[] PrefabCardIdleAnimation
		{
			get { return prefabCardIdleAnimation; }
		}

		public Animator CharacterFx
		{
			get { return characterFx; }
		}

		public Animation ScatterFeverFx
		{
			get { return scatterFeverFx; }
		}
		
		public Animation BonusFeverFx
		{
			get { return bonusFeverFx; }
		}
		
		public Animation BackgroundFeverFx
		{
			get { return backgroundFeverFx; }
		}
		
		public Animation IntroFx
		{
			get { return introFx; }
		}

		protected SlotLogic Logic
		{
			get { return SlotLogic.Instance; }
		}

		protected SlotMachine Machine
		{
			get { return GameMain.Instance as SlotMachine; }
		}

		protected SlotGRC Server
		{
			get { return SlotGRC.Instance; }
		}

		#endregion

		#region collaboration - awake, initialize

		protected override void Awake()
		{
			base.Awake();
			
			if (reels == null || reels.Length < 1)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Reels] must not be empty");
			}

			// Each reel learns its position here, and OnStopReel(int) later uses ReelIndex to find
			// the reels after it.
			for (int i=0; i<reels.Length; i++)
			{
				reels[i].ReelIndex = i;
			}

			if (lines == null || lines.Length < 1)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Lines] must not be empty");
			}

			if (prefabCard == null)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Prefab Card] must not be empty");
			}
		}

		/// <summary>
		/// The loops run to Logic.LineCount and Logic.ReelCount rather than the array lengths, so
		/// those counts must not exceed the serialized arrays. FeverSoundIndex returns to 0 so each
		/// spin starts again from the first fever sound.
		/// </summary>
		public void Reset()
		{
			StoppedReelCount = 0;
			FeverSoundIndex = 0;

			for (int i=0; i<Logic.LineCount; i++)
			{
				Lines[i].Reset();
			}

			for (int i=0; i<Logic.ReelCount; i++)
			{
				Reels[i].Reset();
			}

			CommonTools.SetActive(ScatterFeverFx, false);
			CommonTools.SetActive(BonusFeverFx, false);

			StopSounds();
		}

		protected void OnDestroy()
		{
			// Releases any looping spin or fever sound so it does not keep playing after the
			// widget is gone.
			StopSounds();
		}

		protected void StopSounds()
		{
			PlayFeverSound(false);
			PlaySpinSound(false);
		}

		#endregion
		
		#region update
		
		public void UpdateRandom()
		{
			for (int i=0; i<Reels.Length; i++)
			{
				Reels[i].UpdateRandom();
			}
			
		}

		public void UpdateResult()
		{
			for (int i=0; i<Reels.Length; i++)
			{
				Reels[i].UpdateResult();
			}
		}

		#endregion

		#region update - reel action
		
		public IEnumerator ShowIntro()
		{
			SoundSystem.Instance.PlaySoundEFX(Machine.IntroSound);

			PlayCharacter("Intro");

			if (IntroFx != null)
			{
				IntroFx.Play("REELPLAYER.Intro");
				// The wait covers the whole intro clip plus Machine.IntroDelay before any card
				// intro starts.
				yield return new WaitForSeconds(IntroFx.GetClip("REELPLAYER.Intro").length + Machine.IntroDelay);
			}
			
			SlotCard[,] visibleCards = FindVisibleCards ();
			float waitSec = 0;
			
			for (int y=0; y<Logic.RowCount; y++)
			{
				for (int x=0; x<Logic.ReelCount; x++)
				{
					// Cards start row by row, left to right, with IntroCardDelay between each. The
					// longest card duration is kept and waited for after the last card starts. For
					// example, 3 rows × 5 reels at 0.1s is 1.5s of staggering plus that longest
					// duration.
					waitSec = Mathf.Max(waitSec, visibleCards[y,x].ShowIntro());
					yield return new WaitForSeconds(Machine.IntroCardDelay);
				}
			}
			
			yield return new WaitForSeconds(waitSec);

			for (int i=0; i<Reels.Length; i++)
			{
				Reels[i].ShowIdleAnimation();
			}
		}

		public void Show()
		{
			PlayCharacter("Intro");

			if (IntroFx != null)
			{
				IntroFx.Play("REELPLAYER.Show");
			}
		}
		
		public SlotCard[,] FindVisibleCards()
		{
			// The grid is indexed [row, reel], so each reel's column of visible cards is copied in
			// sideways. Each reel must have at least RowCount visible cards.
			SlotCard[,] visibleCards = new SlotCard[Logic.RowCount, Logic.ReelCount];
			
			for (int i=0; i<Logic.ReelCount; i++)
			{
				SlotCard[] cards = Reels[i].VisibleCards;
				for (int j=0; j<Logic.RowCount; j++)
				{
					visibleCards[j,i] = cards[j];
				}
			}
			
			return visibleCards;
		}
		
		public bool IsPlayReels()
		{
			for (int i=0; i<Logic.ReelCount; i++)
			{
				if (Reels[i].IsPlay())
				{
					return true;
				}
			}
			
			return false;
		}

		public void PlaySpinSound(bool play)
		{
			// The current source is stopped first, so a second call with true restarts the loop
			// instead of stacking two copies.
			if (spinPlayer != null)
			{
				SoundSystem.Instance.StopSoundEFX(spinPlayer);
				spinPlayer = null;
			}

			if (play)
			{
				spinPlayer = SoundSystem.Instance.PlaySoundEFX(Machine.SpinSound, 0.0f, true, false, false);
			}
		}

		public void StopSpin()
		{
			for (int i=0; i<Logic.ReelCount; i++)
			{
				Reels[i].Stop();
			}

			SoundSystem.Instance.PlaySoundEFX(Machine.SpinStopSound);
		}

		public void PlaySpin()
		{
			PlaySpinSound(true);

			if (Machine.FreeSpinState (Machine.State))
			{
				PlayCharacter("FreeSpin");
			}
			else
			{
				PlayCharacter("Spin");
			}

			for (int i=0; i<Logic.ReelCount; i++)
			{
				// Reel i starts after SpinDelay × i, so with a delay of 0.2 reel 2 starts at 0.4s.
				// The int.MaxValue count keeps the reels turning until OnPlaySpin gives them a
				// limit.
				Reels[i].Play(Machine.SpinDelay * i, Machine.CurrentSpinSpeed, int.MaxValue);
			}
		}

		public void OnPlaySpin()
		{
			// The target stays ahead of reel 0. With SpinCount 10 and reel 0 already at 12 turns,
			// the target becomes 13.
			int spinCount = (Reels[0].CurrentSpinCount >= Machine.SpinCount) ? Reels[0].CurrentSpinCount + 1 : Machine.SpinCount;
					
			for (int i=0; i<Logic.ReelCount; i++)
			{
				bool scatter = (Logic.ScatterCount(i) >= Logic.PayCount(10) - 1);
				bool bonus = (Logic.BonusCount(i) >= Logic.PayCount(11) - 1);

				// A reel where the scatter or bonus count already reaches one below its pay count
				// keeps the int.MaxValue limit. The stop of the reel before it then sets its real
				// count in OnStopReel(int).
				Reels[i].Play(-1f, -1f, (scatter || bonus) ? int.MaxValue : spinCount);
			}
		}

		public void OnStopReel(SlotReel reel)
		{
			// When the count reaches ReelCount it is set back to 0 before OnResult, ready for the
			// next spin. Earlier stops end the spin sound and may run the fever check for this
			// reel.
			StoppedReelCount++;

			if (StoppedReelCount >= Logic.ReelCount)
			{
				StoppedReelCount = 0;
				OnResult();
			}
			else
			{
				PlaySpinSound(false);

				if (!reel.IsStop())
				{
					OnStopReel(reel.ReelIndex);
				}
			}
		}

		protected void OnStopReel(int reelIndex)
		{
			// Example: with ReelCount 5, PayCount(10) of 3 and reelIndex 1, a scatterCount of 2
			// meets 3 - 1, so the scatter fever starts.
			int scatterCount = Logic.ScatterCount(reelIndex + 1);
			int bonusCount = Logic.BonusCount(reelIndex + 1);

			bool scatter = (scatterCount >= Logic.PayCount(10) - 1);
			bool bonus = (bonusCount >= Logic.PayCount(11) - 1);

			// Every visible matching card on the reels already stopped (0 through reelIndex) is
			// told the current count.
			for (int i=0; i<=reelIndex; i++)
			{
				SlotCard[] visibleCards = Reels[i].VisibleCards;
				
				foreach (SlotCard card in visibleCards)
				{
					if (scatter && card.Kind == 10)
					{
						card.ScatterFever(scatterCount);
					}
					
					if (bonus && card.Kind == 11)
					{
						card.BonusFever(bonusCount);
					}
				}
			}

			if (scatter)
			{
				for (int i=reelIndex + 1; i<Logic.ReelCount; i++)
				{
					// Continuing the example, reels 2 to 4 spin faster by 2 / 4 - 0.4 = 0.1. Reel
					// 2 gets its current turns + 3, while reels 3 and 4 keep spinning without a
					// limit until the next stop sets one.
					Reels[i].Play(-1f, Reels[i].CurrentSpinSpeed + ((float)scatterCount / (float)(Logic.ReelCount - 1) - 0.4f), (i == reelIndex + 1) ? Reels[i].CurrentSpinCount + scatterCount + 1 : int.MaxValue);
				}

				ShowBackgroundFever(true);
				ShowScatterFever(true, reelIndex + 1);
				
				// The vibration and sound play only when this reel raised the count over the
				// previous index. FeverSoundIndex grows with each such event, so FeverMadeSound
				// needs an entry for each one in a spin.
				if (Logic.ScatterCount(reelIndex) < scatterCount)
				{
					SingletonNetwork<Vibration>.Instance.Vibrate(100, 1);

					SoundSystem.Instance.PlaySoundEFX(Machine.FeverMadeSound[FeverSoundIndex++]);
				}
			}

			if (bonus)
			{
				for (int i=reelIndex + 1; i<Logic.ReelCount; i++)
				{
					Reels[i].Play(-1f, Reels[i].CurrentSpinSpeed + ((float)bonusCount / (float)(Logic.ReelCount - 1) - 0.4f), (i == reelIndex + 1) ? Reels[i].CurrentSpinCount + bonusCount + 1 : int.MaxValue);
				}
				
				ShowBackgroundFever(true);
				ShowBonusFever(true, reelIndex + 1);
				
				if (Logic.BonusCount(reelIndex) < bonusCount)
				{
					SingletonNetwork<Vibration>.Instance.Vibrate(100, 1);

					SoundSystem.Instance.PlaySoundEFX(Machine.FeverMadeSound[FeverSoundIndex++]);
				}
			}
		}
		
		protected void OnResult()
		{
			// Fever effects close before the machine shows the result, so the result appears
			// without them.
			ShowBonusFever(false, -1);
			ShowScatterFever(false, -1);
			ShowBackgroundFever(false);

			Machine.OnResult(SlotMachine.PlayMode.Playing);
		}

		#endregion

		#region collaboration - show fever, play combination

		/// <summary>
		/// index picks the reel whose x position the effect moves to. On show, Stop clears any
		/// running clip so Open and then Run queue from the start.
		/// </summary>
		public void ShowScatterFever(bool show, int index)
		{
			if (ScatterFeverFx == null)
			{
				return;
			}

			if (show)
			{
				ScatterFeverFx.gameObject.SetActive(true);
				ScatterFeverFx.transform.localPosition = new Vector3(Reels[index].transform.localPosition.x, ScatterFeverFx.transform.localPosition.y, ScatterFeverFx.transform.localPosition.z);

				ScatterFeverFx.Stop();
				ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Open");
				ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Run");

				PlayFeverSound(true);
			}
			else
			{
				if (ScatterFeverFx.gameObject.activeSelf)
				{
					ScatterFeverFx.Play("REELPLAYER.Fever.Close");

					// Scatter and bonus share one fever sound, so hiding either one stops it for
					// both.
					PlayFeverSound(false);
				
					// Fever marks stay on the cards only when the logic reports the scatter as
					// made.
					if (!Logic.IsMadeScatter())
					{
						for (int i=0; i<Logic.ReelCount; i++)
						{
							SlotCard[] visibleCards = Reels[i].VisibleCards;
							
							foreach (SlotCard card in visibleCards)
							{
								if (card.Kind == 10)
								{
									card.StopFever();
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Works like ShowScatterFever, but for kind-11 cards and the bonus effect.
		/// </summary>
		public void ShowBonusFever(bool show, int index)
		{
			if (BonusFeverFx == null)
			{
				return;
			}
			
			if (show)
			{
				BonusFeverFx.gameObject.SetActive(true);
				BonusFeverFx.transform.localPosition = new Vector3(Reels[index].transform.localPosition.x, BonusFeverFx.transform.localPosition.y, BonusFeverFx.transform.localPosition.z);
				
				BonusFeverFx.Stop();
				BonusFeverFx.PlayQueued("REELPLAYER.Fever.Open");
				BonusFeverFx.PlayQueued("REELPLAYER.Fever.Run");

				PlayFeverSound(true);
			}
			else
			{
				if (BonusFeverFx.gameObject.activeSelf)
				{
					BonusFeverFx.Play("REELPLAYER.Fever.Close");

					PlayFeverSound(false);
				
					if (!Logic.IsMadeBonus())
					{
						for (int i=0; i<Logic.ReelCount; i++)
						{
							SlotCard[] visibleCards = Reels[i].VisibleCards;
							
							foreach (SlotCard card in visibleCards)
							{
								if (card.Kind == 11)
								{
									card.StopFever();
								}
							}
						}
					}
				}
			}
		}

		public void ShowBackgroundFever(bool show)
		{
			if (BackgroundFeverFx == null)
			{
				return;
			}

			if (show)
			{
				// Show only changes the background while the normal clip plays, so repeated calls
				// during one spin do not restart the fever. Hide only acts while the fever Run
				// clip plays.
				if (BackgroundFeverFx.IsPlaying("REELPLAYER.BG.Normal"))
				{
					BackgroundFeverFx.Stop();
					BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Open");
					BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Run");
				}
			}
			else
			{
				if (BackgroundFeverFx.IsPlaying("REELPLAYER.BG.Fever.Run"))
				{
					BackgroundFeverFx.Stop();

					BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Close");
					BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Normal");
				}
			}
		}

		public void PlayFeverSound(bool play)
		{
			if (play)
			{
				// Only one looping fever source exists at a time, so a second show reuses the
				// sound already playing.
				if (feverWheelSoundPlayer == null)
				{
					feverWheelSoundPlayer = SoundSystem.Instance.PlaySoundEFX(Machine.FeverWheelSound, 0.0f, true, true);
				}
			}
			else
			{
				if (feverWheelSoundPlayer != null)
				{
					SoundSystem.Instance.StopSoundEFX(feverWheelSoundPlayer);
					feverWheelSoundPlayer = null;
				}
			}
		}

public float ActivatePayLine(SlotCard[,] resultCards)
		{
			float waitSec = 0.0f;
			
			for (int i=0; i<Logic.ResultRank.Count; i++)
			{
				SlotLogic.RankInfo info = Logic.ResultRank[i];
				
				if (info.rank != SlotLogic.Rank.Line)
				{
					continue;
				}
				
				for (int j=0; j<info.count; j++)
				{
					resultCards[Logic.LineRule[info.line, j], j].Activate();
				}

				waitSec = Lines[info.line].Activate();
			}

			// The result is the duration from the last line activated, not the longest one. It
			// falls back to 0.1s when no line gave a positive time.
			return (waitSec > 0.0f) ? waitSec : 0.1f;
		}

		public void ShowPayLine(bool show)
		{
			for (int i=0; i<Logic.LineCount; i++)
			{
				// Only the first BetLineCount lines are shown, and every other line is reset.
				if (show && i < Machine.BetLineCount)
				{
					float height = Lines[i].Show(true);
				}
				else
				{
					Lines[i].Reset();
				}
			}
		}

		public void PlayCharacter(string action)
		{
			if (CharacterFx != null)
			{
				// The object is activated before the trigger is set so its Animator can act on it.
				CharacterFx.gameObject.SetActive(true);
				CharacterFx.SetTrigger(action);
			}
		}

		#endregion
	}
}
