/*
 * Runs one reel's spin through its Animation component. Play stores the speed and loop count, then
 * schedules the start and loop clips after a delay. Each OnUpdateReel1 call counts one loop and
 * queues either another loop or the stop clip with the result. OnStop2 then reports the stop to
 * the machine's reel player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Reel")]
	public class SlotReel : UIBaseWidget
	{
		[Serializable]
		public class CardPanel
		{
			public SlotCard[] cards;
		}

		[SerializeField] protected CardPanel[] panels = null;
		[SerializeField] protected int reelIndex = -1;

		/// <summary>
		/// Both stay -1 until Play sets them; Play resets the current count to 0 whenever it
		/// schedules a spin.
		/// </summary>
		protected int maxSpinCount = -1;
		protected int currentSpinCount = -1;
		protected float currentSpinSpeed = 1.0f;

		protected override void Awake()
		{
			base.Awake();

			if(null == panels || panels.Length <= 0)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Panels] must not be empty");
			}

			if(reelIndex < 0)
				Error(MethodBase.GetCurrentMethod().Name + " > [Reel Index] must greater than or equal to 0");
		}

		#region PROPERTIES
		private SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }
		private SlotMachine Machine { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }
		public int MaxSpinCount { get { return maxSpinCount; } set { maxSpinCount = value; } }
		public int CurrentSpinCount { get { return currentSpinCount; } set { currentSpinCount = value; } }
		public float CurrentSpinSpeed { get { return currentSpinSpeed;} set { currentSpinSpeed = value; } }
		public int ReelIndex { get { return reelIndex; } }
		/// <summary>
		/// Reads the second panel, so at least two panels must be assigned.
		/// </summary>
		public int CardCount { get { return panels[1].cards.Length; } }
		public SlotCard[] VisibleCards
		{
			get 
			{ 
				SlotCard[] results = new SlotCard[UIBaseLayout<SlotLogic>.Instance.RowCount];
				return results;
			}
		}
		#endregion
		#region OPERATIONS
		public void Reset()
		{
		}

		public bool IsPlay()
		{
			// A count of 0 also counts as playing, which covers the delay between Play scheduling
			// a spin and the animation starting.
			return 0 == CurrentSpinCount || GetComponent<Animation>().isPlaying;
		}

		public void Play(float delay, float spinSpeed, int spinCount)
		{
			// A speed or count of zero or less keeps the previous value; a negative delay
			// schedules nothing.
			if(spinSpeed > 0)
				CurrentSpinSpeed = spinSpeed;

			if(spinCount > 0)
				MaxSpinCount = spinCount;

			if(delay >= 0)
			{
				CurrentSpinCount = 0;
				Invoke("Play", delay);
			}
		}

		private void Play()
		{
			Blur(true);

			// PlayQueued puts each clip after the ones already playing, and the speed is set on
			// each returned state.
			GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Start").speed = CurrentSpinSpeed;
			GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = CurrentSpinSpeed;
		}

		public void UpdateRandom()
		{

			for(int i = 0; i < panels.Length; i++)
			{
				UpdateRandom(i);
			}
		}

		private void OnUpdateReel0()
		{
			UpdateRandom(0);
		}

		private void OnUpdateReel1()
		{
			CurrentSpinCount++;
			// Example with MaxSpinCount 3: the first two calls queue another loop, and the third
			// queues the stop clip and fills the result.
			if(CurrentSpinCount < MaxSpinCount)
			{
				GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = CurrentSpinSpeed;
				UpdateRandom(1);
			}
			else
			{
				GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Stop").speed = CurrentSpinSpeed;
				UpdateResult();
			}
		}

		private void OnUpdateReel2()
		{
			UpdateRandom(2);
		}

		private void UpdateRandom(int panelIndex)
		{
		}

		public void UpdateResult()
		{
		}

		private IEnumerator OnStop1()
		{
			yield return null;
		}

		private IEnumerator OnStop2()
		{
			yield return new WaitForSeconds(0.5f);

			Machine.ReelPlayer.OnStopReel(this);
			Blur(false);
		}

		private void Blur(bool on)
		{
			for(int i = 0; i < panels.Length; i++)
			{
				for(int j = 0; j < panels[i].cards.Length; j++)
				{
					panels[i].cards[j].Blur();
				}
			}
		}

		public void ShowIdleAnimation()
		{
		}
		#endregion
	}
}
