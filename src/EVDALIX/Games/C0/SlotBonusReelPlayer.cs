/*
 * Coordinates all the bonus reels of the bonus game. PlaySpin starts the looping spin sound and
 * the reels one after another, each delayed by its index. Every reel reports back through
 * OnStopReel(reel). StoppedReelCount counts the reports until it reaches ReelCount, then resets
 * and runs the final stop steps, which call the bonus game. Visible cards whose symbol matched a
 * main reel are flagged Collected in OnStopMainReel, and CollectSymbolMade and ResetSymbolMade
 * later act only on those cards. The two looping AudioSource handles are kept in fields so that a
 * later call can stop them.
 */
using UnityEngine;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.ELTATEC.SlotMachineC0;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.C0
{
	[AddComponentMenu("EVDALIX/SLOTS/C0/C000/Bonus Reel Player")]
	public class SlotBonusReelPlayer : UIBaseWidget
	{
		[SerializeField]
		protected SlotBonusReel[] reels;
		[SerializeField]
		protected Animation[] scatterFeverFxs;

		/// <summary>
		/// Handle of the looping spin sound. It is null when no loop is playing.
		/// </summary>
		protected AudioSource spinPlayer;
		/// <summary>
		/// Handle of the looping fever sound. Being non-null prevents a second copy from starting.
		/// </summary>
		protected AudioSource feverWheelSoundPlayer;

		// --------------------------------------------------------------------- 
		// MonoBehaviour methods
		// --------------------------------------------------------------------- 

		protected override void Awake()
		{
			base.Awake();

			if(reels == null || reels.Length <= 0)
				Error(MethodInfo.GetCurrentMethod().Name + " > [Reels] must not be empty");
		}

		// --------------------------------------------------------------------- 
		// Property
		// --------------------------------------------------------------------- 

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

		public SlotBonusReel[] Reels
		{
			get { return reels; }
		}

		public Animation[] ScatterFeverFxs
		{
			get { return scatterFeverFxs; }
		}

		protected SlotLogic Logic
		{
			get { return UIBaseLayout<SlotLogic>.Instance; }
		}

		protected SlotMachine Machine
		{
			get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
		}

		protected SlotGRC Server
		{
			get { return UIBaseLayout<SlotGRC>.Instance; }
		}

		// --------------------------------------------------------------------- 
		// Update methods
		// --------------------------------------------------------------------- 

		public void Reset()
		{
			// Zeroes the stop counter so a new spin starts counting from scratch.
			StoppedReelCount = 0;
			// Fever 사운드 초기화
			FeverSoundIndex = 0;
			// 릴 초기화
			for(int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++)
				Reels[reelIndex].Reset();
			// Fever 효과 초기화
			if(ScatterFeverFxs != null)
			{
				for(int fxIndex = 0; fxIndex < ScatterFeverFxs.Length; fxIndex++)
					CommonTools.SetActive(ScatterFeverFxs[fxIndex], false);
			}
			// 사운드 중지
			StopSounds();
		}

		protected void OnDestroy()
		{
			// 사운드 중지
			StopSounds();
		}

		// 피버, 무한회전과 관련된 사운드를 중지함
		protected void StopSounds()
		{
			// Also called from OnDestroy, so neither loop keeps playing after the player is gone.
			PlayFeverSound(false);
			PlaySpinSound(false);
		}

		// 무작위로 보여줌
		public void UpdateRandom()
		{
			// Loops over Reels.Length, unlike most methods here, which use Logic.ReelCount.
			for(int reelIndex = 0; reelIndex < Reels.Length; reelIndex++)
				Reels[reelIndex].UpdateRandom();
		}

		// 결과를 보여줌
		public void UpdateResult()
		{
			for(int reelIndex = 0; reelIndex < Reels.Length; reelIndex++)
				Reels[reelIndex].UpdateResult();
		}

		// 메인이 되는 릴의 정지 기능에 대하여 독립적으로 처리를 담당함
		public IEnumerator OnStopMainReel(int reelIndex)
		{
			// Finds the symbol at the stop position of the given main reel in the result's reel
			// table.
			int reelTableIndex = Logic.SpinResultReelTableIndex;
			int stopPosition = Logic.SpinResultReelIndices[reelIndex];
			int kind = Logic.ReelTables[reelTableIndex][reelIndex][stopPosition];

			bool matched = false;
			for(int reelIdx = 0; reelIdx < Logic.ReelCount; reelIdx++)
			{
				// Every bonus reel whose visible card shows that symbol is marked, so one main
				// symbol can collect on several bonus reels. Each match plays its own sound.
				if(Reels[reelIdx].VisibleCard.Kind == kind)
				{
					SoundSystem soundSystem = SingletonNetwork<SoundSystem>.Instance;
					AudioSource source = soundSystem.PlaySoundEFX(Machine.CollectSymbolShowSound);

					Reels[reelIdx].VisibleCard.Collected = true;
					float delay = Reels[reelIdx].VisibleCard.Select();
					// After Select, three more select animations are queued on the same card.
					Reels[reelIdx].VisibleCard.SelectQueued();
					Reels[reelIdx].VisibleCard.SelectQueued();
					Reels[reelIdx].VisibleCard.SelectQueued();
					matched = true;
				}
			}

			// It waits 1 second only when at least one card matched. Otherwise the coroutine ends
			// at once.
			if(matched)
				yield return new WaitForSeconds(1f);
		}

		// 수집 심볼 인테르 효과
		public IEnumerator CollectSymbolIntroEffect()
		{
			// 효과음 재생
			SoundSystem soundSystem = SingletonNetwork<SoundSystem>.Instance;
			// The fever effect is shown on every reel, kept for the machine's set show time, and
			// then closed again.
			AudioSource source = soundSystem.PlaySoundEFX(Machine.CollectSymbolShowSound);

			// Scatter Fever 표시
			for(int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++)
				ShowScatterFever(true, reelIndex);

			// 일정하게 대기
			yield return new WaitForSeconds(Machine.CollectSymbolShowEffectTime);

			// Scatter Fever 하지
			for(int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++)
				ShowScatterFever(false, reelIndex);
		}

		// Collect Symbol Madness
		public IEnumerator CollectSymbolMade()
		{
			// 프리게임 보상이 없으면 처리 하지 않음
			if(Logic.SpinResult.FreeSpins.Last().CollectionReward <= 0)
				yield break;

			// 처리 시작 여유
			yield return new WaitForSeconds(0.5f);

			// Goes through the bonus reels in order, handling one collected card at a time.
			for(int reelIdx = 0; reelIdx < Logic.ReelCount; reelIdx++)
			{
				// 주빈 심볼을 초기화
				for(int idx = 0; idx < Logic.ReelCount; idx++)
					Machine.ReelPlayer.Reels[idx].VisibleCard.Reset();

				if(Reels[reelIdx].VisibleCard.Collected == false)
					continue;

				// 릴 심볼 인테르 효과
				ShowScatterFever(true, reelIdx);
				// Shows the fever effect and the card's fever animation, then plays the hammer
				// sound and waits 0.7 seconds.
				Reels[reelIdx].VisibleCard.ScatterFever(2);
				// Hammer
				AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.CollectSymbolMadeSound);
				yield return new WaitForSeconds(0.7f);
				// 심볼 연출
				long money = 0;
				for(int idx = 0; idx < Logic.ReelCount; idx++)
				{
					int reelTableIndex = Logic.SpinResultReelTableIndex;
					int stopPosition = Logic.SpinResultReelIndices[idx];
					int kind = Logic.ReelTables[reelTableIndex][idx][stopPosition];
					// Each main reel whose stop symbol equals this card's kind adds the card's
					// Money once. For example, with Money 100 and 3 matching main reels, 300 is
					// sent to the ticker. Each match waits 0.6 seconds.
					if(kind == Reels[reelIdx].VisibleCard.Kind)
					{
						Machine.ReelPlayer.Reels[idx].VisibleCard.Select();
						Machine.ReelPlayer.Reels[idx].VisibleCard.SelectQueued();
						Machine.ReelPlayer.Reels[idx].VisibleCard.SelectQueued();
						Machine.ReelPlayer.Reels[idx].VisibleCard.SelectQueued();

						// 배당 사운드 재생
						source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.CollectSymbolMoneySound);

						yield return new WaitForSeconds(0.6f);

						money += Reels[reelIdx].VisibleCard.Money;
					}
				}
				// 배당 증가 애니메이션
				Machine.ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", money, SlotMachine.PlayMode.Playing);
				// 배당 증가 이후 효과 하지
				yield return new WaitForSeconds(1f);
			}

			// 주빈 심볼을 초기화
			for(int idx = 0; idx < Logic.ReelCount; idx++)
				Machine.ReelPlayer.Reels[idx].VisibleCard.Reset();
		}

		// 모든 릴에 대하여 심볼 정보를 초기화
		public void ResetSymbolMade()
		{
			// 등장 Scatter Fever 초기화
			for(int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++)
			{
				// Only collected cards close their fever effect and stop their fever animation.
				if(Reels[reelIndex].VisibleCard.Collected == false)
					continue;
				// 인테르 효과
				ShowScatterFever(false, reelIndex);
				// 정지 효과
				Reels[reelIndex].VisibleCard.StopFever();
			}
		}

		// 현재 보이는 카드들을 찾아냄
		public SlotBonusCard[] FindVisibleCards()
		{
			// The result has ReelCount entries, where entry i is reel i's middle visible card.
			SlotBonusCard[] cards = new SlotBonusCard[Logic.ReelCount];
			for(int reelIdx = 0; reelIdx < Logic.ReelCount; reelIdx++)
				cards[reelIdx] = Reels[reelIdx].VisibleCard;
			return cards;
		}

		// 릴 플레이가 진행중인지 확인
		public bool IsPlayReels()
		{
			// Returns true as soon as one reel is busy, meaning it is waiting on a delay or has a
			// clip playing.
			for(int reelIdx = 0; reelIdx < Logic.ReelCount; reelIdx++)
				if(Reels[reelIdx].IsPlay())
					return true;
			return false;
		}

		// 스핀 효과음을 플레이
		public void PlaySpinSound(bool play)
		{
			// 일정한 사운드를 중지
			if(spinPlayer != null)
			{
				// Any running loop is stopped first, so PlaySpinSound(true) restarts the loop
				// instead of layering a second one.
				SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(spinPlayer);
				spinPlayer = null;
			}
			// 일정한 사운드를 재생
			if(play)
			{
				spinPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.CollectSymbolSpinSound, Machine.SpinSoundDelay, true);
			}
		}

		// 스핀을 긴급 종료 함
		public void StopSpin()
		{
			// 가장 많이 스핀한 횟수를 구한다.
			int maxSpinCount = 0;
			// Takes the highest spin count across the reels, starting from 0. For example, counts
			// 2, 4, 3 all become 4, and reels at -1 become 0. Reels that were behind then reach
			// MaxSpinCount on fewer OnUpdateReel1 calls.
			for(int idx = 0; idx < Logic.ReelCount; idx++)
				maxSpinCount = Mathf.Max(Reels[idx].CurrentSpinCount, maxSpinCount);

			// 마장 많이 스핀한 릴 기준으로 릴 속도를 같게 해줌
			for(int idx = 0; idx < Logic.ReelCount; idx++)
				Reels[idx].CurrentSpinCount = maxSpinCount;
		}

		// 스핀을 (Delay 초 이후에) 플레이를 시작함
		public void PlaySpin(float delay)
		{
			// The spin sound starts at once, but the reels start with staggered delays. With a
			// delay of 0.2, reels start at 0, 0.2, 0.4 and so on.
			PlaySpinSound(true);
			for(int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++)
				Reels[reelIndex].Play(delay * reelIndex);
		}

		// 스핀 종료 이벤트
		public void OnStopReel(SlotBonusReel reel)
		{
			// With ReelCount 5, reports 1 to 4 call the per-reel hook. The 5th report resets the
			// counter and runs the final stop instead, so the last reel never reaches the hook.
			StoppedReelCount++;

			if(StoppedReelCount < Logic.ReelCount)
				OnStopReel(reel.ReelIndex);
			else
			{
				StoppedReelCount = 0;
				OnStopReel();
			}
		}

		// 스핀 종료 이벤트 (1 / 2)
		protected virtual void OnStopReel(int reelIndex)
		{
		}

		// 스핀 종료 이벤트 (2 / 2)
		protected void OnStopReel()
		{
			// Fever 사운드를 중지
			PlayFeverSound(false);
			// Scatter Fever 중지
			ShowScatterFever(false, Logic.ReelCount - 1);

			// Scatter Fever 중지
			for(int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++)
				Reels[reelIndex].VisibleCard.StopFever();

			// 보너스 게임의 스핀 정지 처리 호출
			Machine.BonusGame.OnStopReel();
		}

		// Scatter Fever 처리
		public void ShowScatterFever(bool show, int index)
		{
			// An index outside the effect array, or a null slot, is ignored without error.
			if(ScatterFeverFxs == null || index >= ScatterFeverFxs.Length || ScatterFeverFxs[index] == null)
				return;

			if(show)
			{
				// The object is turned on and reset, then Open and Run are queued, and the fever
				// loop sound starts.
				ScatterFeverFxs[index].gameObject.SetActive(true);
				ScatterFeverFxs[index].Stop();
				ScatterFeverFxs[index].PlayQueued("REELPLAYER.Fever.Open");
				ScatterFeverFxs[index].PlayQueued("REELPLAYER.Fever.Run");
				PlayFeverSound(true);
			}
			else if(ScatterFeverFxs[index].gameObject.activeSelf)
			{
				// Hiding plays the Close clip only if the object is active. The object itself
				// stays active.
				bool result = ScatterFeverFxs[index].Play("REELPLAYER.Fever.Close");
			}
		}

		// Fever 사운드를 플레이
		public void PlayFeverSound(bool play)
		{
			if(play)
			{
				// Starts the fever loop only if none is running, so repeated show calls do not
				// stack sounds.
				if(feverWheelSoundPlayer == null)
					feverWheelSoundPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.CollectSymbolFeverWheelSound, 0f, true, true);
			}
			else
			{
				if(feverWheelSoundPlayer != null)
				{
					SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(feverWheelSoundPlayer);
					feverWheelSoundPlayer = null;
				}
			}
		}
	}
}
