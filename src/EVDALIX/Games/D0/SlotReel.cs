/*
 * Drives one reel column of the slot machine across three card panels, of which panel 1 holds the
 * cards that show the result. Play schedules a spin after a delay and sets CurrentSpinCount to 0.
 * Each OnUpdateReel1 call then advances the count and refills panel 1 with random strip cards
 * until MaxSpinCount is reached. At that point the stop clip is queued and this reel's ResultTable
 * column is written into the visible rows. Stop forces that final cycle early.
 */
using UnityEngine;
using EVDALIX;
using EVDALIX.UI;
using System.Collections;

namespace EVDALIX.Games.D0
{
	/// <summary>
	/// 릴.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/D0/D000/Reel")]
	public class SlotReel : UIBaseWidget
	{
		[SerializeField] protected CardPanel[] panels;
		protected int rowBuffer = -1;
		protected int reelIndex = -1;
		protected int maxSpinCount = -1;
		protected int currentSpinCount = -1;
		protected float currentSpinSpeed = 1f;

		protected override void Awake()
		{
			base.Awake();
			if (this.panels == null || this.panels.Length <= 0)
				this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Panels] must not be empty");
		}

		protected SlotLogic Logic { get { return SlotLogic.Instance; } }

		protected SlotMachine Machine { get { return GameMain.Instance as SlotMachine; } }

		public int MaxSpinCount { get { return maxSpinCount; } set { maxSpinCount = value; } }

		public int CurrentSpinCount { get { return currentSpinCount; } set { currentSpinCount = value; } }

		public float CurrentSpinSpeed { get { return currentSpinSpeed; } set { currentSpinSpeed = value; } }

		public int ReelIndex { get { return reelIndex; } set { reelIndex = value; } }

		public int CardCount { get { return this.panels[1].cards.Length; } }

		/// <summary>
		/// Counts the cards hidden above and below the visible rows; it is computed once and
		/// cached, so with 5 cards and 3 rows it is 1 and indexes 1 to 3 are visible.
		/// </summary>
		public int RowBuffer
		{
			get
			{
				if (this.rowBuffer < 0)
					this.rowBuffer = (this.CardCount - this.Logic.RowCount) / 2;
				return this.rowBuffer;
			}
		}

		public SlotCard[] VisibleCards
		{
			get
			{
				var source = this.panels[1].cards;
				var destination = new SlotCard[SlotLogic.Instance.RowCount];
				for (int i = 0, j = this.RowBuffer; i < this.Logic.RowCount && j < source.Length - this.RowBuffer; i++, j++)
					destination[i] = source[j];
				return destination;
			}
		}

		/// <summary>
		/// Returns the reel to idle using the machine's current speed and spin count. Card resets
		/// run as coroutines, so they start only while the object is active in the hierarchy,
		/// because Unity cannot start coroutines on an inactive object.
		/// </summary>
		public void Reset()
		{
			this.CancelInvoke("Play");
			this.CurrentSpinCount = -1;
			this.CurrentSpinSpeed = this.Machine.CurrentSpinSpeed;
			this.MaxSpinCount = this.Machine.SpinCount;
			for (int i = 0; i < this.panels.Length; i++)
			{
				var p = this.panels[i];
				for (int j = 0; j < p.cards.Length; j++)
				{
					if (this.gameObject.activeInHierarchy)
						this.StartCoroutine(p.cards[j].Reset());
				}
			}
			this.GetComponent<Animation>().Stop();
		}

		/// <summary>
		/// A count of 0 means a start is pending, or spinning has begun but no cycle has finished.
		/// </summary>
		public bool IsPlay()
		{
			return this.CurrentSpinCount == 0 || this.GetComponent<Animation>().isPlaying == true;
		}

		/// <summary>
		/// True only after Stop forces the end, which leaves the count at 1 and the maximum at 0.
		/// </summary>
		public bool IsStop()
		{
			return this.CurrentSpinCount == 1 && this.MaxSpinCount == 0;
		}

		/// <summary>
		/// A speed or count of zero or less keeps the current value, and a negative delay changes
		/// nothing beyond those.
		/// </summary>
		public void Play(float delay, float spinSpeed, int spinCount)
		{
			if (spinSpeed > 0f)
				this.CurrentSpinSpeed = spinSpeed;
			if (spinCount > 0)
				this.MaxSpinCount = spinCount;
			if (delay >= 0f)
			{
				this.CurrentSpinCount = 0;
				this.Invoke("Play", delay);
			}
		}

		protected void Play()
		{
			this.Blur(true);
			this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Start").speed = this.CurrentSpinSpeed;
			this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = this.CurrentSpinSpeed;
		}

		/// <summary>
		/// Ignored when the reel is idle or has already been force-stopped.
		/// </summary>
		public void Stop()
		{
			if (!this.IsPlay())
				return;
			if (this.IsStop())
				return;

			this.CancelInvoke("Play");
			this.GetComponent<Animation>().Stop();

			// Zeroing both makes the next OnUpdateReel1 raise the count to 1, fail the 1 < 0
			// check, and queue the stop clip with the result at once.
			this.MaxSpinCount = this.CurrentSpinCount = 0;
			this.OnUpdateReel1();
		}

		public void UpdateRandom()
		{
			for (int i = 0; i < this.panels.Length; i++)
				this.UpdateRandom(i);
		}

		protected void OnUpdateReel0()
		{
			this.UpdateRandom(0);
		}

		/// <summary>
		/// Each call ends one spin cycle; with MaxSpinCount 3, calls 1 and 2 queue another spin and
		/// call 3 queues the stop.
		/// </summary>
		protected void OnUpdateReel1()
		{
			this.CurrentSpinCount++;
			if (this.CurrentSpinCount < this.MaxSpinCount)
			{
				this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = this.CurrentSpinSpeed;
				this.UpdateRandom(1);
			}
			else
			{
				this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Stop").speed = this.CurrentSpinSpeed;
				this.UpdateResult();
			}
		}

		protected void OnUpdateReel2()
		{
			this.UpdateRandom(2);
		}

		/// <summary>
		/// Copies consecutive kinds from this reel's strip starting at a random index and wraps to
		/// 0; with 30 strip cards and a start of 28, five cards get indexes 28, 29, 0, 1 and 2.
		/// </summary>
		protected void UpdateRandom(int panelIndex)
		{
			var index = Random.Range(0, this.Logic.ReelTableCardCount);
			var c = this.panels[panelIndex].cards;
			for (int i = 0; i < c.Length; i++)
			{
				if (index >= this.Logic.ReelTableCardCount)
					index = 0;
				c[i].Kind = this.Logic.ReelTable.reels[this.reelIndex].kinds[index];
				index++;
			}
		}

		/// <summary>
		/// Visible row i takes ResultTable[i, ReelIndex] and plays its idle animation.
		/// </summary>
		public void UpdateResult()
		{
			var source = this.panels[1].cards;
			for (int i = 0, j = this.RowBuffer; i < this.Logic.RowCount && j < source.Length - this.RowBuffer; i++, j++)
			{
				source[j].Kind = this.Logic.ResultTable[i, this.reelIndex];
				source[j].IdleAnimation();
			}
		}

		/// <summary>
		/// Waits a frame, then plays the stop sound only when the stop was not forced.
		/// </summary>
		protected IEnumerator OnStop1()
		{
			yield return null;
			if (this.IsStop() == false)
			{
				var sound = SoundSystem.Instance.PlaySoundEFX(this.Machine.SpinStopSound, 0f, false, false);
			}
		}

		/// <summary>
		/// Reports the stopped reel to the machine's reel player and removes the blur set when play
		/// began.
		/// </summary>
		protected IEnumerator OnStop2()
		{
			yield return null;
			this.Machine.ReelPlayer.OnStopReel(this);
			this.Blur(false);
		}

		protected void Blur(bool on)
		{
			for (int i = 0; i < this.panels.Length; i++)
				for (int j = 0; j < this.panels[i].cards.Length; j++)
					this.panels[i].cards[j].Blur = on;
		}
		public void ShowIdleAnimation()
		{
			var c = this.panels[1].cards;
			for (int j = this.RowBuffer; j < c.Length - this.RowBuffer; j++)
				c[j].IdleAnimation();
		}

		/// <summary>
		/// 카드 패널.
		/// </summary>
		[System.Serializable]
		public class CardPanel
		{
			/// <summary>
			/// 카드들.
			/// </summary>
			public SlotCard[] cards;
		}
	}
}
