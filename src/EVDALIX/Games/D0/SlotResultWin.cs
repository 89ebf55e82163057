/*
 * Shows a win-amount panel. As a coroutine, PlayResult activates the object, plays a named clip on
 * showingFx and pushes the reward into the text widgets. It then waits until the clip stops and
 * calls Reset, which clears particles and text and hides the panel. PlayTicker shows the panel in
 * the same way but neither waits nor hides it. Releasing Space stops the clip, which ends a
 * running PlayResult wait early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using EVDALIX.UI;
using EVDALIX.Games;
using EVDALIX.Tools;

namespace EVDALIX.Games.D0
{
	[AddComponentMenu("EVDALIX/SLOTS/D0/D000/Result Win")]
	public class SlotResultWin : UIBaseWidget
	{
		[SerializeField] protected UIMoneyText rewardText	= null;
		[SerializeField] protected UIMoneySpriteText rewardSpriteText	= null;
		[SerializeField] protected Animation showingFx	= null;

		/// <summary>
		/// The as cast yields null when GameMain.Instance is not a SlotMachine.
		/// </summary>
		protected SlotMachine Machine { get { return GameMain.Instance as SlotMachine; } }
		protected virtual void OnEnable()
		{
			// Zeroing here means every activation starts from no displayed amount.
			if (rewardText != null) rewardText.MoneyReset = 0L;
			if (rewardSpriteText != null) rewardSpriteText.Money = 0L;
		}

		public void ResetRewardSpriteText()
		{
			if (rewardSpriteText != null) rewardSpriteText.Reset();
		}

		public void Reset()
		{
			// Only active particle systems on this object and its children are found, and their
			// live particles are removed.
			ParticleSystem[] particles = this.GetComponentsInChildren<ParticleSystem>();
			for (int i=0; i<particles.Length; ++i) particles[i].Clear();

			if (rewardText != null)
			{
				rewardText.Reset();
			}
			if (rewardSpriteText != null)
			{
				rewardSpriteText.Reset();
			}

			CommonTools.SetActive(this.gameObject, false);
		}

		public IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount)
		{
			CommonTools.SetActive(this.gameObject, true);

			if (showingFx != null) { bool loopStarted = showingFx.Play(clipName); }
			if (rewardText != null)
			{
				rewardText.Money = rewardMoney;
			}
			if (rewardSpriteText != null)
			{
				rewardSpriteText.UpdateCount = updateCount;
				rewardSpriteText.Money = rewardMoney;
			}

			// Without showingFx the coroutine never yields and hides the panel in the same step
			// that showed it.
			if (showingFx != null)
			{
				while(showingFx.isPlaying) yield return null;
			}

			// This runs whether the clip ended naturally or was stopped by OnClickClose.
			this.Reset();
		}

		public void PlayTicker(string clipName, long rewardMoney = 0)
		{
			CommonTools.SetActive(this.gameObject, true);

			if (showingFx != null) { bool loopStarted = showingFx.Play(clipName); }
			if (rewardText != null)
			{
				rewardText.Money = rewardMoney;
			}
			if (rewardSpriteText != null)
			{
				rewardSpriteText.Money = rewardMoney;
			}
		}

		/// <summary>
		/// Stops the show clip, so a running PlayResult ends its wait and hides the panel.
		/// </summary>
		protected void OnClickClose()
		{
			if (showingFx != null)
				showingFx.Stop();
		}

		protected virtual void Update()
		{
			if (Input.GetKeyUp(KeyCode.Space))
			{
				this.OnClickClose();
			}
		}
	}
}
