/*
 * Drives the bonus-selection screen. It indexes the serialized bonus choices by type, unlocks
 * those whose gem threshold is met with a level and a feature request, and plays their slide-in
 * tweens. A click on any choice disables all buttons. When a choice reports feature data, the
 * selector stops running and forwards the event to its own subscribers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.Games.I0.I005;
using System;

namespace EVDALIX.Games.I0.I006
{



	public class JQBonusSelector : MonoBehaviour
	{

		[SerializeField]
		private Animator Intro;

		[SerializeField]
		private List<JQWaitForSelectBonus> WaitForSelectBonuses;

		/// <summary>
		/// Built in Awake from WaitForSelectBonuses; two choices with the same BonusType make
		/// Dictionary.Add throw there.
		/// </summary>
		private Dictionary<JQSlotMachine.BonusType, JQWaitForSelectBonus> DicWaitForSelectBonuses;

		// Tween Object 들
		private List<TweenPosition> BonusObjecTweens;

		// 완료된 Tween 개수를 세는 카운트
		private int currentFinishCount;

        /// <summary>
        /// Set by UpdateFeatureRunners and cleared once feature data arrives; RandomPickBonus draws
        /// from it.
        /// </summary>
        private IList<JQBonusFeatureRunnerInfo > bonusFeatureRunnerInfos;

		public System.EventHandler<JQFeatureDataEvent> OnReceiveFeatureData;

		public bool IsRunning { get; private set; }

		void Awake()
		{
			if (WaitForSelectBonuses != null && WaitForSelectBonuses.Count > 0)
			{
				BonusObjecTweens = new List<TweenPosition>();
				DicWaitForSelectBonuses = new Dictionary<JQSlotMachine.BonusType, JQWaitForSelectBonus>();

				foreach (JQWaitForSelectBonus bonus in WaitForSelectBonuses)
				{
					TweenPosition tween = bonus.GetComponent<TweenPosition>();
					if (tween != null)
					{
						BonusObjecTweens.Add(tween);
					}

					DicWaitForSelectBonuses.Add(bonus.BonusType, bonus);

					// Every choice starts with its button disabled.
					bonus.DisableButton();

					bonus.OnReceiveFeatureData += OnReceiveFeatureDataComplete;
					bonus.OnClickButton += OnBonusClickButton;
				}


				IsRunning = false;
			}
		}

		private void OnBonusClickButton(object sender, EventArgs e)
		{
			// One click on any choice disables every choice's button, so no second choice can be
			// clicked.
			foreach (JQWaitForSelectBonus bonus in WaitForSelectBonuses)
			{
				bonus.DisableButton();
			}
		}
	
		void Start()
		{

		}

		public string GetBonusGameNotifyLocalizationKey(JQSlotMachine.BonusType type, int level)
		{
			string descriptionKey = string.Empty;

			// Returns an empty string when the type has no choice or IsOverLevel reports the level
			// as over; otherwise level 1 reads Descriptions[0].
			if (DicWaitForSelectBonuses.ContainsKey(type))
			{
				if (!JQWaitForSelectBonus.IsOverLevel(level))
				{
					descriptionKey = DicWaitForSelectBonuses[type].Descriptions[level - 1];
				}
			}

			return descriptionKey;
		}

		/// <summary>
		/// Hands each offered bonus its feature request at its level; a bonus opens once the gems
		/// reach its unlock count. The selector runs until one of them answers.
		/// </summary>
		public void UpdateFeatureRunners(IList<JQBonusFeatureRunnerInfo> featureRunnerInfos, int gemCount)
		{
			bonusFeatureRunnerInfos = featureRunnerInfos;
			// An empty list leaves the selector not running, so RandomPickBonus does nothing.
			IsRunning = featureRunnerInfos.Count > 0;

			foreach (JQBonusFeatureRunnerInfo info in featureRunnerInfos)
			{
				// Every BonusType in the list must have a choice, or the lookup throws
				// KeyNotFoundException.
				JQWaitForSelectBonus bonus = DicWaitForSelectBonuses[info.BonusType];
				if (gemCount >= bonus.UnlockBonusGemCount)
				{
					bonus.Unlock(info.Level, info.FeatureRunner);
				}
			}
		}

		public void StartIntro()
		{
			// Tweens are reset before their finish handlers are attached, and Reset detaches them
			// again.
			foreach (TweenPosition tween in this.BonusObjecTweens)
			{
				tween.enabled = true;
				tween.Reset();
			}

			AddTweenersFinishEvent();
		}

		public void Reset()
		{
			foreach (TweenPosition tween in this.BonusObjecTweens)
			{
				tween.Reset();
				tween.enabled = false;
			}

			RemoveTweenersFinishEvent();
		}

		[ContextMenu("Test Random pick bonus")]
		public void RandomPickBonus()
		{
			if (IsRunning == true && bonusFeatureRunnerInfos != null)
			{
				// The int overload of Random.Range excludes the upper bound, so any listed bonus
				// can be drawn.
				int bonusIndex = UnityEngine.Random.Range(0, bonusFeatureRunnerInfos.Count);
				JQBonusFeatureRunnerInfo selectedBonusInfo = bonusFeatureRunnerInfos[bonusIndex];

				// Dev and DQ targets use the development invoke path; all other targets use the
				// normal one.
				if (Environment.Instance.Target == EnvironmentField.Target.Dev || Environment.Instance.Target == EnvironmentField.Target.DQ)
				{
					Genesis.M4.Web.Client.EvsaVoClient.Instance.InvokeFeatureDev(selectedBonusInfo.FeatureRunner);
				}
				else
				{
					Genesis.M4.Web.Client.EvsaVoClient.Instance.InvokeFeature(selectedBonusInfo.FeatureRunner);
				}
			}
		}

		private void OnReceiveFeatureDataComplete(object sender, JQFeatureDataEvent e)
		{
			// The state is cleared before subscribers are called, so they see the selector already
			// stopped.
			IsRunning = false;
			bonusFeatureRunnerInfos = null;

			if (OnReceiveFeatureData != null)
			{
				OnReceiveFeatureData(this, e);
			}
		}

		private void OnBonusObjectTweenFinish(UITweener tweener)
		{
			// Detaching inside the handler makes each tween count once toward currentFinishCount
			// per intro.
			tweener.onFinished -= OnBonusObjectTweenFinish;

			tweener.enabled = false;
			currentFinishCount++;
		}

		private void AddTweenersFinishEvent()
		{
			foreach (var tween in this.BonusObjecTweens)
			{
				tween.onFinished += OnBonusObjectTweenFinish;
			}
		}

		private void RemoveTweenersFinishEvent()
		{
			foreach (var tween in this.BonusObjecTweens)
			{
				tween.onFinished -= OnBonusObjectTweenFinish;
			}
		}

		[ContextMenu("Test OnEnable")]
		private void TestOnEnable()
		{
			StartIntro();
		}
	}
}
