/*
 * Shows a win panel that plays an Animation clip and puts a reward amount into an optional money
 * text and sprite-text counter. PlayResult is a coroutine that keeps the panel up until the clip
 * stops, either because it finished or because OnClickClose ran from the space key, then calls
 * Reset to clear particles and counters and hide the panel. PlayTicker does the same setup but
 * neither waits nor hides, so Reset has to be called afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using EVDALIX.Tools;

namespace EVDALIX.Games.A0
{
	[AddComponentMenu("EVDALIX/SLOTS/A0/A000/Result Win")]
	public class SlotResultWin : UI.UIBaseWidget
	{
		#region Properties
		[SerializeField] protected UI.UIMoneyText rewardText;
		[SerializeField] protected UI.UIMoneySpriteText rewardSpriteText;
		[SerializeField] protected Animation showingFx;
		protected	SlotMachine	Machine
		{
			// The as cast yields null when the layout singleton is not a SlotMachine.
			get { return (UI.UIBaseLayout<GameMain>.Instance as SlotMachine); }
		}
		#endregion
		
		#region UI Funtions
		protected virtual void OnEnable()
		{
			if (rewardText != null)
				rewardText.MoneyReset = 0;
			if (rewardSpriteText != null)
				rewardSpriteText.Money = 0;
		}

		public void ResetRewardSpriteText()
		{
			if (rewardSpriteText != null)
				rewardSpriteText.Reset();
		}

		public void Reset()
		{
			ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem eff in systems)
			{
				eff.Clear();
			}

			if (rewardText != null)
				rewardText.Reset();
			
			if (rewardSpriteText != null)
				rewardSpriteText.Reset();

			CommonTools.SetActive( gameObject, false );
		}
		
		/// <summary>
		/// With no showingFx there is nothing to wait on, so the panel is reset and hidden in the
		/// same step it was shown.
		/// </summary>
		public IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount)
		{
			CommonTools.SetActive( gameObject, true );
			if( showingFx != null )
				showingFx.Play(clipName);
			
			if (rewardText != null)
				rewardText.Money = rewardMoney;
			
			if (rewardSpriteText != null)
			{
				rewardSpriteText.UpdateCount = updateCount;
				rewardSpriteText.Money = rewardMoney;
			}
			
			if( showingFx != null )
			{
				while(showingFx.isPlaying)
					yield return 0;
			}
			
			Reset();
		}

		public void PlayTicker(string clipName, long rewardMoney)
		{
			CommonTools.SetActive( gameObject, true );
			if( showingFx != null )
				showingFx.Play(clipName);

			if (rewardText != null)
				rewardText.Money = rewardMoney;

			if (rewardSpriteText != null)
				rewardSpriteText.Money = rewardMoney;
		}

		/// <summary>
		/// Stops the show clip, so a running PlayResult ends its wait and hides the panel.
		/// </summary>
		protected void OnClickClose()
		{
			if( showingFx != null )
				showingFx.Stop();
		}

		/// <summary>
		/// Releasing the space bar acts like the close button.
		/// </summary>
		protected virtual void Update()
		{
			if (Input.GetKeyUp(KeyCode.Space))
			{
				OnClickClose();
			}
		}
		#endregion
	}
}
