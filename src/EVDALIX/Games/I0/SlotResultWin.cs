/*
 * Shows a win amount in a money text and a money sprite text while a clip chosen by the caller
 * plays, then clears the widget. PlayResult shows the widget, starts the clip and sets the
 * amounts, then waits until the clip stops before calling Reset. PlayTicker does the same setup
 * but neither waits nor resets. OnEnable sets both displays to zero each time the widget is turned
 * on. OnClickClose can end the show early by stopping the clip, which lets a running PlayResult
 * reach Reset.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.Tools;
using EVDALIX.UI;
//[OPENCODING_BEGIN, N:SlotGame.I0, C:SlotResultWin, type]
namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Result Win")]
	public class SlotResultWin : UIBaseWidget
	{
		[SerializeField]
		protected UIMoneyText rewardText;

		[SerializeField]
		protected UIMoneySpriteText rewardSpriteText;

		[SerializeField]
		protected Animation showingFx;

		#region BUTTON_CALLBACK

		protected void OnClickClose()
		{
			// A close request is ignored while the sprite text reports that it is playing.
			if(rewardSpriteText != null && rewardSpriteText.IsPlaying)
			{
				return;
			}
			if(showingFx != null)
			{
				showingFx.Stop();
			}
			else
			{
				// With no animation there is no wait to end, so the widget is reset at once.
				Reset();
			}
		}

		#endregion

		// Event의 값을 초기화 합니다.
		#region EVENT

		protected virtual void OnEnable()
		{
			if(rewardText != null)
			{
				rewardText.MoneyReset = 0;
			}
			if(rewardSpriteText != null)
			{
				rewardSpriteText.Money = 0;
			}
		}

		#endregion
		//[OPENCODING_END, N:SlotGame.I0, C:SlotResultWin, type, implicit]

		//[OPENCODING_BEGIN, N:SlotGame.I0, C:SlotResultWin, type, methods]
		public void ResetRewardSpriteText()
		{
			if(rewardSpriteText != null)
			{
				rewardSpriteText.Reset();
			}
		}

		public void Reset()
		{
			// Clears particles in every child so that none remain when the widget is shown again.
			ParticleSystem[] _particleList = GetComponentsInChildren<ParticleSystem>();
			for(int i = 0; i < _particleList.Length; ++i)
			{
				_particleList[i].Clear();
			}
			if(rewardText != null)
			{
				rewardText.Reset();
			}
			if(rewardSpriteText != null)
			{
				rewardSpriteText.Reset();
			}
			CommonTools.SetActive(this, false);
		}

		public IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount)
		{
			CommonTools.SetActive(this, true);
			if(showingFx != null)
			{
				showingFx.Play(clipName);
			}
			if(rewardText != null)
			{
				rewardText.Money = rewardMoney;
			}
			if(rewardSpriteText != null)
			{
				// UpdateCount is assigned before Money, so it is already in place when the amount
				// is set.
				rewardSpriteText.UpdateCount = updateCount;
				rewardSpriteText.Money = rewardMoney;
			}
			if(showingFx != null)
			{
				while(showingFx.isPlaying)
				{
					yield return null;
				}
			}
			// Without showingFx nothing yields, so the widget is shown and reset within the same
			// step.
			Reset();
		}

		#region NETWORK_DRIVEN

		public void PlayTicker(string clipName, long rewardMoney)
		{
			CommonTools.SetActive(this, true);
			if(showingFx != null)
			{
				showingFx.Play(clipName);
			}
			if(rewardText != null)
			{
				rewardText.Money = rewardMoney;
			}
			if(rewardSpriteText != null)
			{
				rewardSpriteText.Money = rewardMoney;
			}
		}

		#endregion
		//[OPENCODING_END, N:SlotGame.I0, C:SlotResultWin, type, methods]
	}
}
//[OPENCODING_END, N:SlotGame.I0, C:SlotResultWin, type]
