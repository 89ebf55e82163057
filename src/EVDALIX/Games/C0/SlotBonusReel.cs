/*
 * Drives one bonus reel made of card panels. Reset loads its spin speed and spin count from the
 * machine for its reel index. Play(delay) sets the count to 0 and, after the delay, queues the
 * start and spin clips. Each OnUpdateReel1 call counts one turn until MaxSpinCount is reached,
 * then queues the stop clip and writes the spin result into the middle panel. OnStop1 and OnStop2
 * stop the sounds and the wave, then report the stop to the bonus reel player, which counts
 * stopped reels across all reels.
 */
using UnityEngine;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.C0
{
	[AddComponentMenu("EVDALIX/SLOTS/C0/C000/Bonus Reel")]
	public class SlotBonusReel : UIBaseWidget
	{
		/// <summary>
		/// Holds the cards of one panel. The code reads panels[1] as the middle panel.
		/// </summary>
		[System.Serializable]
		public class CardPanel
		{
			public SlotBonusCard[] cards;
		}

		[SerializeField]
		protected int reelIndex = -1;
		[SerializeField]
		protected CardPanel[] panels;

		[SerializeField]
		protected AnimationClip spinStartAniClip;
		[SerializeField]
		protected AnimationClip spinStopAniClip;
		[SerializeField]
		protected AnimationClip spinAniClip;
		[SerializeField]
		protected Animation waveAni;

		/// <summary>
		/// Stays -1 until Reset copies the machine's per-reel spin count into it.
		/// </summary>
		protected int maxSpinCount = -1;
		/// <summary>
		/// -1 after Reset means idle, and 0 means a spin has been requested. Each OnUpdateReel1
		/// call adds one.
		/// </summary>
		protected int currentSpinCount = -1;
		protected float currentSpinSpeed = 1f;

		// --------------------------------------------------------------------- 
		// MonoBehaviour methods
		// --------------------------------------------------------------------- 

		protected override void Awake()
		{
			base.Awake();

			// These checks only report errors through Error. Awake does not return early, so the
			// rest of the component still runs with the bad setup.
			if(panels == null || panels.Length <= 0)
				Error(MethodInfo.GetCurrentMethod().Name + " > [Panels] must not be empty");
			if(reelIndex < 0)
				Error(MethodInfo.GetCurrentMethod().Name + " > [Reel Index] must greater than or equal to 0");
			if(spinStartAniClip == null)
				Error(MethodInfo.GetCurrentMethod().Name + " > [Spin Start Ani Clip] must not be empty");
			if(spinStopAniClip == null)
				Error(MethodInfo.GetCurrentMethod().Name + " > [Spin Stop Ani Clip] must not be empty");
			if(spinAniClip == null)
				Error(MethodInfo.GetCurrentMethod().Name + " > [Spin Ani Clip] must not be empty");
		}

		// --------------------------------------------------------------------- 
		// Property
		// --------------------------------------------------------------------- 

		protected SlotLogic Logic
		{
			get { return UIBaseLayout<SlotLogic>.Instance; }
		}

		protected SlotMachine Machine
		{
			get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
		}

		public int MaxSpinCount
		{
			get { return maxSpinCount; }
			set { maxSpinCount = value; }
		}

		public int CurrentSpinCount
		{
			get { return currentSpinCount; }
			set { currentSpinCount = value; }
		}

		public float CurrentSpinSpeed
		{
			get { return currentSpinSpeed; }
			set { currentSpinSpeed = value; }
		}

		public int ReelIndex
		{
			get { return reelIndex; }
		}

		public int CardCount
		{
			// Counts only the middle panel's cards, and needs at least two panels.
			get { return panels[1].cards.Length; }
		}

		public SlotBonusCard VisibleCard
		{
			// The card at index 2 of the middle panel is the one UpdateResult sets to the spin
			// result. It is also the card that the player compares with the main reels.
			get { return panels[1].cards[2]; }
		}

		// --------------------------------------------------------------------- 
		// Update methods
		// --------------------------------------------------------------------- 

		public void Reset()
		{
			// 카운트 초기화
			CurrentSpinCount = -1;
			// Reads the speed and the per-reel spin count again on every reset, so changes on the
			// machine apply to the next spin.
			CurrentSpinSpeed = Machine.CollectSymbolSpinSpeed;
			MaxSpinCount = Machine.CollectSymbolSpinCount[reelIndex];
			// 모든 릴을 초기화
			for(int idx_reel = 0; idx_reel < panels.Length; idx_reel++)
			{
				// 릴 패널을 초기화
				SlotBonusReel.CardPanel panel = panels[idx_reel];
				for(int idx_card = 0; idx_card < panel.cards.Length; idx_card++)
				{
					// 릴 심볼을 초기화
					panel.cards[idx_card].Reset();
				}
			}
			// 애니메이션을 초기화
			GetComponent<Animation>().Stop();
			// Stopping the reel's own Animation drops any clips still queued, so a reset in the
			// middle of a spin leaves nothing to play on.
			if(waveAni != null) waveAni.Stop();
		}

		public bool IsPlay()
		{
			// The count check covers the delay between Play(delay) and the Invoke firing, when no
			// clip is playing yet but the reel still counts as busy.
			return CurrentSpinCount == 0 || GetComponent<Animation>().isPlaying == true;
		}

		// 스핀을 (Delay 초 이후에) 플레이를 시작함
		public void Play(float delay)
		{
			// A negative delay does nothing, so the count stays as it was and the reel does not
			// count as playing.
			if(delay < 0)
				return;

			// 카운트 초기화
			CurrentSpinCount = 0;

			// Invoke finds the method by name, so it calls the parameterless Play overload below.
			Invoke("Play", delay);
		}

		// 스핀을 플레이를 시작함
		protected void Play()
		{
			// The start clip is queued first and the spin clip after it, both at CurrentSpinSpeed.
			// The spin clip then repeats through OnUpdateReel1.
			GetComponent<Animation>().PlayQueued(spinStartAniClip.name).speed = CurrentSpinSpeed;
			GetComponent<Animation>().PlayQueued(spinAniClip.name).speed = CurrentSpinSpeed;
			// 파도 애니메이션을 재생
			if(waveAni != null)
			{
				bool result = waveAni.Play("REELPLAYER.Reel.Wave.Start");
				// The clip name ends with the reel index, so reel 2 plays "REELPLAYER.Reel.Wave.2"
				// after the shared start clip.
				waveAni.PlayQueued("REELPLAYER.Reel.Wave." + ReelIndex.ToString());
			}
		}

		// 무작위로 보여줌
		public void UpdateRandom()
		{
			for(int idx_panel = 0; idx_panel < panels.Length; idx_panel++)
			{
				// Randomizes every panel, not only the middle one.
				UpdateRandom(idx_panel);
			}
		}

		// 무작위로 보여줌 (0)
		protected void OnUpdateReel0()
		{
			// Randomizes only its own panel. Unlike OnUpdateReel1, it does not change the spin
			// count.
			UpdateRandom(0);
		}

		// 무작위로 보여줌 (1)
		protected void OnUpdateReel1()
		{
			// 카운트 증가
			CurrentSpinCount++;

			// 랜덤 심볼 적용
			if(CurrentSpinCount < MaxSpinCount)
			{
				// While turns remain, it queues one more spin clip at the current speed. For
				// example, with MaxSpinCount 3 and a count of 0 after Play, calls 1 and 2 queue
				// spins and call 3 stops the reel.
				GetComponent<Animation>().PlayQueued(spinAniClip.name).speed = CurrentSpinSpeed;

				UpdateRandom(1);
			}
			// 결과 심볼 적용
			else
			{
				// The stop clip uses the machine's separate stop speed, not CurrentSpinSpeed.
				GetComponent<Animation>().PlayQueued(spinStopAniClip.name).speed = Machine.CollectSymbolSpinStopSpeed;

				UpdateResult();
			}
		}

		// 무작위로 보여줌 (2)
		protected void OnUpdateReel2()
		{
			UpdateRandom(2);
		}

		// 무작위로 보여줌 (Panel Index)
		protected void UpdateRandom(int panelIndex)
		{
			// Sorting with a comparer that returns -1 or 1 at random scrambles the order of the
			// list.
			List<int> symbols = Logic.CollectionSymbols;
			symbols.Sort((x, y) => UnityEngine.Random.Range(0f, 1f) < 0.5f ? -1 : 1);

			// 랜덤 심볼 적용
			SlotBonusCard[] cards = panels[panelIndex].cards;
			for(int idx_card = 0; idx_card < cards.Length; idx_card++)
			{
				// Cards are filled by index from Logic.CollectionSymbols, so the panel must not
				// have more cards than that list has entries.
				cards[idx_card].Kind = Logic.CollectionSymbols[idx_card];
			}
		}

		// 결과를 보여줌
		public void UpdateResult()
		{
			// Only the middle panel gets the result. The outer panels keep their last random
			// symbols.
			SlotBonusCard[] cards = panels[1].cards;

			// 스핀 결과 심볼 할당
			int symbol = Logic.SpinResult.SymbolsToCollect[reelIndex];
			cards[2].Kind = symbol;
			// Moves the result symbol to list position 2 so that the loop below writes the same
			// symbol back into cards[2]. For example, [5,7,9,3] with result 3 becomes [5,7,9] and
			// then [5,7,3,9]. Remove drops only the first match, and a symbol not in the list is
			// simply inserted, which makes the list longer.
			Logic.CollectionSymbols.Remove(symbol);
			Logic.CollectionSymbols.Insert(2, symbol);

			// 수집 결과 심볼 할당
			for(int idx_card = 0; idx_card < cards.Length; idx_card++)
			{
				cards[idx_card].Kind = Logic.CollectionSymbols[idx_card];
			}
		}

		// 스핀을 멈추려고 하는 동안 처리하는 부분
		protected IEnumerator OnStop1()
		{
			SoundSystem soundSystem = SingletonNetwork<SoundSystem>.Instance;
			// The stop sound plays on every reel, but only the reel with the last index, ReelCount
			// - 1, ends the shared spin loop in the player.
			AudioSource source = soundSystem.PlaySoundEFX(Machine.CollectSymbolSpinStopSound);

			// 스핀 사운드 중지
			if(reelIndex == Logic.ReelCount - 1)
				Machine.BonusGame.BonusReelPlayer.PlaySpinSound(false);

			// 파도 애니메이션
			if(waveAni != null)
				waveAni.Stop();

			yield return null;
		}

		// 스핀을 완전하게 멈추는 부분
		protected IEnumerator OnStop2()
		{
			// Reports this reel to the player, which counts it toward the total of stopped reels.
			Machine.BonusGame.BonusReelPlayer.OnStopReel(this);

			yield return null;
		}
	}
}
