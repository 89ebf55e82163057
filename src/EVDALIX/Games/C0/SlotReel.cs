/*
 * Drives one reel column through a spin cycle. Play starts the spin clips after a delay, and
 * OnUpdateReel1 counts each loop, refilling the middle panel with random symbols until the loop
 * count reaches MaxSpinCount. It then queues the stop clip and lays the result symbols out with
 * UpdateResult. waitSpinAns holds the reel in the loop until OnPlaySpin delivers the count; Stop
 * can force an early stop. OnStop2 hands the finished reel to SlotReelPlayer.OnStopReel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.UI;

namespace EVDALIX.Games.C0
{
	/// <summary>
	/// Slot reel.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/C0/C000/Reel")]
	public class SlotReel : UIBaseWidget
	{
		/// <summary>
		/// Card panel.
		/// </summary>
		[Serializable]
		public class CardPanel
		{
			public SlotCard[] cards;
		}

		#region Property
		/// <summary>
		/// Added to the rest y position when the result symbol is EMPTY. With the default of -65, a
		/// reel resting at y 0 moves to y -65.
		/// </summary>
		[SerializeField]	protected float noneSymbolOffset = -65f;
		[SerializeField]	protected CardPanel[] panels;
		[SerializeField]	protected AnimationClip spinStartAniClip;
		[SerializeField]	protected AnimationClip spinStopAniClip;
		[SerializeField]	protected AnimationClip spinAniClip;
		[SerializeField]	protected Animation waveAni;

		protected int reelIndex = -1;
		protected int maxSpinCount = -1;
		/// <summary>
		/// Set to -1 by Reset and to 0 by Play(delay); IsPlay and IsStop test for 0 and 1.
		/// </summary>
		protected int currentSpinCount = -1;
		protected float currentSpinSpeed = 1f;
		protected Vector3 reelPos = Vector3.zero;
		/// <summary>
		/// True from the moment spinning starts until OnPlaySpin arrives. While it is true the reel
		/// keeps looping, and Stop does nothing.
		/// </summary>
		protected bool waitSpinAns = false;
		#endregion

		#region UnityEngine.MonoBehaviour
		protected override void Awake()
		{
			base.Awake();

			if(panels == null || panels.Length <= 0)	Error(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > [Panels] must not be empty");
			if(spinStartAniClip == null)	Error(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > [Spin Start Ani Clip] must not be empty");
			if(spinStopAniClip == null)	Error(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > [Spin Stop Ani Clip] must not be empty");
			if(spinAniClip == null)	Error(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > [Spin Ani Clip] must not be empty");

			reelPos = transform.localPosition;

			// Panel 1 is the one CardCount, VisibleCard and UpdateResult use, so at least two
			// panels are needed. Its cards start with random kinds from 0 to 6, since Random.Range
			// with ints excludes the upper bound.
			CardPanel panel = panels[1];

			foreach(SlotCard card in panel.cards)
			{
				card.Kind = UnityEngine.Random.Range(0, 7);
			}
		}
		#endregion
		#region Helper Property
		protected SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }
		protected SlotMachine Machine{ get{ return UIBaseLayout<GameMain>.Instance as SlotMachine; } }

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
			set { reelIndex = value; }
		}
		public int CardCount { get { return panels[1].cards.Length; } }
		public SlotCard VisibleCard
		{
			// The third card of panel 1, so that panel needs at least three cards.
			get { return panels[1].cards[2]; }
		}
		#endregion

		#region Function
		public void Reset()
		{
			// Cancels a delayed start left over from Play(delay), so it cannot begin spinning
			// after the reset.
			CancelInvoke("Play");
			waitSpinAns = false;
			CurrentSpinCount = -1;
			CurrentSpinSpeed = Machine.CurrentSpinSpeed;
			// Reads Machine.CurrentSpinCount by reelIndex, so ReelIndex must already be set.
			// SlotReelPlayer.Awake sets it.
			MaxSpinCount = Machine.CurrentSpinCount[reelIndex];

			for(int i = 0; i < panels.Length; i++)
			{
				var panel = panels[i];

				for(int p = 0; p < panel.cards.Length; p++)
				{
					panel.cards[p].Reset();
				}
			}

			GetComponent<Animation>().Stop();

			if(waveAni != null)	waveAni.Stop();
		}

		public bool IsPlay()
		{
			bool IS_PLAY = true;

			// Counts a reel as playing once Play(delay) has set the count to 0, even before its
			// delayed start runs, as well as while any clip plays.
			return CurrentSpinCount == 0 || GetComponent<Animation>().isPlaying == IS_PLAY;
		}

		public bool IsStop()
		{
			// This is exactly the state Stop leaves behind: both values are set to 0, then
			// OnUpdateReel1 raises the count to 1.
			return CurrentSpinCount == 1 && MaxSpinCount == 0;
		}

		public void Play(float delay)
		{
			// A negative delay does nothing. Setting the count to 0 makes IsPlay true during the
			// wait.
			if(delay >= 0)
			{
				CurrentSpinCount = 0;

				// The name resolves to the parameterless Play overload below.
				Invoke("Play", delay);
			}
		}

		protected void Play()
		{
			waitSpinAns = true;

			GetComponent<Animation>().PlayQueued(spinStartAniClip.name).speed = CurrentSpinSpeed;
			GetComponent<Animation>().PlayQueued(spinAniClip.name).speed = CurrentSpinSpeed;

			if(waveAni != null)
			{
				waveAni.Play("REELPLAYER.Reel.Wave.Start");
				var waveARS = waveAni.PlayQueued("REELPLAYER.Reel.Wave." + ReelIndex);
			}
		}

		public void Stop()
		{
			// Stop is ignored if the reel is not playing, was already stopped this way, or is
			// still waiting for OnPlaySpin.
			if(!IsPlay())	return;
			if(IsStop())	return;
			if(waitSpinAns)	return;

			CancelInvoke("Play");

			GetComponent<Animation>().Stop();

			// Setting the maximum to 0 makes the following OnUpdateReel1 call, which raises the
			// count to 1, take the stop branch at once.
			MaxSpinCount = 0;
			CurrentSpinCount = 0;

			OnUpdateReel1();
		}

		public void OnPlaySpin(int currentSpinCount)
		{
			waitSpinAns = false;

			CurrentSpinCount = currentSpinCount;
		}

		public void UpdateRandom()
		{
			for(int i = 0; i < panels.Length; i++)	UpdateRandom(i);
		}

		protected void OnUpdateReel0()
		{
			UpdateRandom(0);
		}

		protected void OnUpdateReel1()
		{
			// Each call counts one loop. The reel keeps spinning while the count is below
			// MaxSpinCount or an answer is pending. For example, with MaxSpinCount 5 the stop clip
			// is queued on the fifth call.
			CurrentSpinCount++;

			if(CurrentSpinCount >= MaxSpinCount && !waitSpinAns)
			{
				GetComponent<Animation>().PlayQueued(spinStopAniClip.name).speed = Machine.CurrentSpinStopSpeed;

				UpdateResult();
			}
			else
			{
				GetComponent<Animation>().PlayQueued(spinAniClip.name).speed = CurrentSpinSpeed;

				UpdateRandom(1);
			}
		}

		protected void OnUpdateReel2()
		{
			UpdateRandom(2);
		}

		protected IEnumerator OnStop1()
		{
			// The stop sound is skipped after Stop, because StopSpin plays a single stop sound for
			// all reels. The last reel also ends the looping spin sound.
			if(!IsStop())	{ var audioSource = SoundSystem.Instance.PlaySoundEFX(Machine.SpinStopSound); }

			if(reelIndex == Logic.ReelCount - 1)
			{
				Machine.ReelPlayer.PlaySpinSound(false);
			}

			if(waveAni != null)	waveAni.Stop();

			yield return null;

			// Every reel except the last plays the scatter sound when its result symbol in the
			// result table has kind 0.
			if(reelIndex < Logic.ReelCount - 1)
			{
				int tableIndex = Logic.SpinResultReelTableIndex;
				int cardIndex = Logic.SpinResultReelIndices[reelIndex];

				if(Logic.ReelTables[tableIndex][reelIndex][cardIndex] == 0)	{ var audioSource = SoundSystem.Instance.PlaySoundEFX(Machine.ScatterSymbolSound); }
			}
		}

		protected IEnumerator OnStop2()
		{
			yield return StartCoroutine(Machine.ReelPlayer.OnStopReel(this));
		}

		protected void UpdateRandom(int panelIndex)
		{
			int tableIndex = 0;
			// Random filler always comes from table 0, whatever table the result uses.
			int cardIndex = UnityEngine.Random.Range(0, Logic.ReelTableCardCount(tableIndex));
			SlotCard[] cards = panels[panelIndex].cards;

			foreach(SlotCard card in cards)
			{
				cardIndex = GetCardIndexExceptNoneSymbol(tableIndex, cardIndex);

				card.Kind = Logic.ReelTables[tableIndex][reelIndex][cardIndex];				

				cardIndex++;
			}
		}

		public void UpdateResult()
		{
			SlotCard[] cards = panels[1].cards;
			int tableIndex = Logic.SpinResultReelTableIndex;
			int cardIndex = Logic.SpinResultReelIndices[reelIndex];
			int kind = Logic.ReelTables[tableIndex][reelIndex][cardIndex];

			if(kind == (int)SlotLogic.SymbolIndex.EMPTY)	transform.localPosition = new Vector3(reelPos.x, reelPos.y + noneSymbolOffset, reelPos.z);
			else	transform.localPosition = reelPos;

			// Steps back over two non-EMPTY symbols, so cards[2] (VisibleCard) gets the result
			// symbol. If the result is EMPTY, cards[1] and cards[2] get the nearest symbols before
			// and after it, and the offset above moves the reel.
			for(int i = 0; i < 2; i ++)
			{
				cardIndex--;
				cardIndex = GetCardIndexExceptNoneSymbol(tableIndex, cardIndex, true);
			}

			for(int i = 0; i < cards.Length; i++)
			{
				// Each card takes the next non-EMPTY symbol, wrapping past the end of the reel
				// table.
				cardIndex = GetCardIndexExceptNoneSymbol(tableIndex, cardIndex);

				cards[i].Kind = Logic.ReelTables[tableIndex][reelIndex][cardIndex];				

				cardIndex++;
			}
		}

		/// <summary>
		/// Scans at most count entries from cardIndex, wrapping past either end, and returns the
		/// first index whose symbol is not EMPTY. With count 10, index 10 becomes 0, and -1 becomes
		/// 9 when walking in reverse.
		/// </summary>
		protected int GetCardIndexExceptNoneSymbol(int table, int cardIndex, bool reverse = false)
		{
			int count = Logic.ReelTableCardCount(table);

			for(int i = 0; i < count; i ++)
			{
				if(cardIndex >= count)	cardIndex = 0;
				if(cardIndex < 0)	cardIndex = count - 1;

				if(Logic.ReelTables[table][reelIndex][cardIndex] != (int)SlotLogic.SymbolIndex.EMPTY)	return cardIndex;

				if(reverse)	cardIndex--;
				else	cardIndex++;
			}

			return cardIndex;
		}

		#endregion
	}
}
