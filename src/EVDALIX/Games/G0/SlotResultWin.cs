/*
 * Shows the big, super or mega win panel. It plays a matching sound and ticker clip and counts the
 * reward money up with a per-tier update count. The background music switches to the reset state
 * while the result shows and back to the spin state after the clip ends or is stopped with Space.
 * At the end, PlayResult clears the particles, resets the text and hides the panel. PlayTicker
 * instead shows a named clip and amount without waiting or hiding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.UI;
using EVDALIX.ELTATEC.SlotMachineG0;
using EVDALIX.Tools;

namespace EVDALIX.Games.G0
{
	[AddComponentMenu ("EVDALIX/SLOTS/G0/G000/Result Win")]
	public partial class SlotResultWin : UIBaseWidget
	{
		[SerializeField] protected UIMoneySpriteText	rewardSpriteText;
		[SerializeField] protected Animation			showingFx;
		[SerializeField] protected List<int>			rewardUpdateCount;
		[SerializeField] protected bool					loopSound;

		protected SlotMachine Machine
		{
			get	{ return UIBaseLayout<GameMain>.Instance as SlotMachine; }
		}

		protected SlotSound Sound
		{
			get { return UIBaseLayout<SlotSound>.Instance; }
		}

		//==============================================================
		// Public Methods:
		//==============================================================
		public int RewardUpdateCount (SlotLogic.WinTableIndex index)
		{
			// Falls back to 100 when no list is set or the enum value is past its end: for
			// example, a list of 3 entries and index value 3 gives 100.
			if (rewardUpdateCount == null || rewardUpdateCount.Count <= (int)index)
				return 100;
			
			return rewardUpdateCount[(int)index];
		}

		protected virtual void OnEnable ()
		{
			// Each time the panel is enabled, the shown amount starts again from zero.
			if (rewardSpriteText != null)
				rewardSpriteText.Money = 0L;
		}

		public void ResetRewardSpriteText ()
		{
			if (rewardSpriteText != null)
				rewardSpriteText.Reset();
		}

		//==============================================================
		// Public Methods:
		//==============================================================
		public void Reset ()
		{
			// Without an includeInactive argument, only particle systems on active children are
			// cleared.
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem particle in particles)
			{
				particle.Clear();
			}

			if (rewardSpriteText != null)
				rewardSpriteText.Reset();

			CommonTools.SetActive(this, false);
		}

		public IEnumerator PlayResult (long rewardMoney, SlotLogic.WinTableIndex index)
		{
			CommonTools.SetActive(this, true);

			string tickerClip = string.Empty;
			bool fx = false;
			AudioSource sound = null;
			SlotMoneySpriteText msst = rewardSpriteText as SlotMoneySpriteText;
			// Background music switches here and is restored to the spin state only after the clip
			// wait below.
			Machine.PlayBGM(SlotMachineG0State.SMG0S_Reset);
			// Any index other than these three leaves the sound null and the clip name empty, so
			// no sound or ticker clip is started.
			switch(index)
			{
			case SlotLogic.WinTableIndex.MegaWin:
				sound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.MegaWinSound.clip, 0, loopSound, false, false, 1, 1);
				tickerClip = "RESULT.Win.Mega";
				fx = true;
				break;
			case SlotLogic.WinTableIndex.SuperWin:
				sound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.SuperWinSound.clip, 0, loopSound, false, false, 1, 1);
				tickerClip = "RESULT.Win.Super";
				fx = true;
				break;
			case SlotLogic.WinTableIndex.BigWin:
				sound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.BigWinSound.clip, 0, loopSound, false, false, 1, 1);
				tickerClip = "RESULT.Win.Big";
				fx = false;
				break;
			}
			
			// Extra text effects are on only for mega and super wins.
			if (msst != null)
				msst.EnableFx = fx;

			if (showingFx != null)
			{
				if (!string.IsNullOrEmpty(tickerClip))
					showingFx.Play(tickerClip);
			}

			rewardSpriteText.UpdateCount = RewardUpdateCount(index);
			rewardSpriteText.Money = rewardMoney;

			// The wait ends when the clip finishes or when Space stops showingFx.
			if (showingFx != null)
				while(showingFx.isPlaying) yield return null;

			// Stopping matters mainly when loopSound is set, as a looping win sound would
			// otherwise keep playing after the panel hides.
			if(sound != null)
				SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(sound, true);

			Machine.PlayBGM(SlotMachineG0State.SMG0S_Spin);
			// Reset deactivates this panel, so the coroutine ends with it hidden.
			Reset();
		}

		/// <summary>
		/// Activates the panel and shows the amount. The clip plays only if the Animation has a
		/// clip of that name, and nothing here waits for it or hides the panel.
		/// </summary>
		public void PlayTicker (string clipName, long rewardMoney)
		{
			CommonTools.SetActive(this, true);

			if (showingFx != null)
			{
				if (showingFx.GetClip(clipName) != null)
					showingFx.Play(clipName);
			}


			if (rewardSpriteText != null)
				rewardSpriteText.Money = rewardMoney;
		}

		//==============================================================
		// Protected Methods:
		//==============================================================
		protected virtual void Update ()
		{
			// Space acts as the close button for any running PlayResult wait.
			if (Input.GetKeyUp(KeyCode.Space))
				OnClickClose();
		}

		/// <summary>
		/// Stops the show clip, so a running PlayResult ends its wait and hides the panel.
		/// </summary>
		protected void OnClickClose ()
		{
			if (showingFx != null)
				showingFx.Stop();
		}
	}
}
