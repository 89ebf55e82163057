/*
 * Shows the current quest step's mission progress in a HUD panel. On Awake it positions itself
 * from the room's SSN, resets the buttons and hooks three mission callbacks into the QuestInfo
 * singleton. Those callbacks refresh each mission slot, the overall progress bar and the
 * completion animations through GameQuestPopup. While enabled, the panel also listens for quest
 * assignment, quest expiry and the end of the popup's notification. firstSetting stays true until
 * the first UpdateMission pass, so completions found in that pass jump to the final animation
 * frame and raise no notification popup.
 */
using EVDALIX.DataPool;
using EVDALIX.Popup;
using EVDALIX.Tools;
using EVDALIX.UI;
using ELTATEC;
using System;
using UnityEngine;

using uint16 = System.UInt16;
using QUEST = EVDALIX.ELTATEC.Game;

namespace EVDALIX.Games
{
	public sealed class GameQuest : PopupBase
	{
		[Space(5)]
		[Header("[Class-independent Values]")]
		[SerializeField] UISprite questProgress = null;
		[SerializeField] GameObject activeButton = null;
		[SerializeField] GameObject InactiveButton = null;
		[SerializeField] Color normal;
		[SerializeField] Color complete;
		[SerializeField] QuestMissionInfo[] missionInfo = null;
		[SerializeField] GameQuestPopup questPopup = null;
		[SerializeField] Vector3 normalPosition;
		[SerializeField] Vector3 genesisPosition;

		private QuestInfo QuestInfo
		{
			get { return Singleton<QuestInfo>.Instance; }
		}

		private QuestStepData currentStepData = null;
		private bool firstSetting = true;


		protected override void Awake()
		{
			base.Awake();
			this.Initialize();
		}

		public void Initialize()
		{
			// Rooms with SSN 900 use genesisPosition and start hidden; every other room uses
			// normalPosition and shows the panel.
			if (Singleton<GameDataInfo>.Instance.GetRoomID(false).SSN == 900)
			{
				this.gameObject.transform.localPosition = genesisPosition;
				CommonTools.SetActive(this.gameObject, false);
			}
			else
			{
				this.gameObject.transform.localPosition = normalPosition;
				CommonTools.SetActive(this.gameObject, true);
			}

			SetupUI();
			this.OnAssignQuestInfo();
		}

		private void SetupUI()
		{
			CommonTools.SetActive(this.activeButton, false);
			CommonTools.SetActive(this.InactiveButton, true);
		}


		protected override void OnEnable()
		{
			base.OnEnable();
			// These subscriptions are paired with the removals in OnDisable, so a disabled panel
			// receives none of these events.
			this.QuestInfo.ActionAssign += this.OnAssignQuestInfo;
			this.QuestInfo.QuestDatas.ActionQuestStatus += this.ExpiredQuest;

			this.questPopup.ActionFinishNotification += this.SetInactiveButton;
		}


		protected override void OnDisable()
		{
			base.OnDisable();
			this.QuestInfo.ActionAssign -= this.OnAssignQuestInfo;
			this.QuestInfo.QuestDatas.ActionQuestStatus -= this.ExpiredQuest;

			this.questPopup.ActionFinishNotification -= this.SetInactiveButton;
		}

		private void OnAssignQuestInfo()
		{
			currentStepData = Singleton<QuestInfo>.Instance.QuestDatas.GetCurrentStep();

			// Plain assignment replaces any handlers already set, so only the most recently
			// assigned panel receives mission updates.
			this.QuestInfo.ActionUpdateMission = this.UpdateMission;
			this.QuestInfo.ActionUpdateMission_New = this.UpdateMission_New;
			this.QuestInfo.ActionUpdateMissionInfo = this.UpdateMissionInfo;
		}

		private void UpdateMissionInfo()
		{
			if(currentStepData == null)
			{
				return;
			}

			// Sets AutoPopup only when every non-null mission has reached its condition; for
			// example, 3 of 5 gives 0.6 and stops the loop.
			bool completeAny = true;

			for ( int i = 0; i < missionInfo.Length; ++i)
			{
				var stepMissionData = currentStepData.GetMission(i);
				{
					if (stepMissionData == null)
						continue;

					var progress = (float)stepMissionData.CurrentValue / (float)stepMissionData.ConditionValue;
					if (progress < 1.0f)
					{
						completeAny = false;
						break;
					}
				}
			}

			if (completeAny)
				Singleton<QuestInfo>.Instance.AutoPopup = true;
		}

		/// <summary>
		/// Shows one slot per mission in the step and hides the rest, but refreshes only missions
		/// whose Type matches questMissionType.
		/// </summary>
		private void UpdateMission_New(QUEST.QuestMission questMissionType)
		{
			if (currentStepData == null)
			{
				return;
			}

			var maxMissions = currentStepData.GetMissions().Count;
			for (int i = 0; i < missionInfo.Length; ++i)
			{
				if (i >= maxMissions)
				{
					missionInfo[i].SetActive(false);
					continue;
				}

				var stepMissionData = currentStepData.GetMission(i);
				{
					if (stepMissionData == null)
						continue;

					missionInfo[i].SetActive(true);
					if ((int)questMissionType == stepMissionData.Type)
					{
						this.UpdateMissionUI(stepMissionData, true);
					}
				}
			}

			// The overall bar is the mean of the slot fill amounts; for example, slots at 1.0 and
			// 0.5 give 0.75.
			float questProgressFillAmount = 0f;
			for (int i = 0; i < maxMissions; ++i)
			{
				questProgressFillAmount += missionInfo[i].progress.fillAmount;
			}

			this.questProgress.fillAmount = questProgressFillAmount / maxMissions;
			firstSetting = false;
		}

		/// <summary>
		/// Works like UpdateMission_New, except that any mission is refreshed unless
		/// QuestInfo.IsExceptionUpdate excludes it, whatever its type.
		/// </summary>
		private void UpdateMission()
		{
			if(currentStepData == null)
			{
				return;
			}

			var maxMissions = currentStepData.GetMissions().Count;
			for ( int i = 0; i < missionInfo.Length; ++i)
			{
				if(i >= maxMissions)
				{
					missionInfo[i].SetActive(false);
					continue;
				}

				var stepMissionData = currentStepData.GetMission(i);
				{
					if (stepMissionData == null)
						continue;

					missionInfo[i].SetActive(true);
					if (!Singleton<QuestInfo>.Instance.IsExceptionUpdate(currentStepData, stepMissionData))
					{
						this.UpdateMissionUI(stepMissionData, true);
					}
				}
			}

			float questProgressFillAmount = 0f;
			for (int i = 0; i < maxMissions; ++i)
			{
				questProgressFillAmount += missionInfo[i].progress.fillAmount;
			}

			this.questProgress.fillAmount = questProgressFillAmount / maxMissions;
			firstSetting = false;
		}

		public void UpdateMissionUI(QuestStepMissionData missionData, bool notification = true)
		{
			int sourceKeyMax = missionInfo.Length;
			int sourceKey = missionData.Key;

			// Key indexes missionInfo directly, so a key past the last slot is logged and ignored.
			if (sourceKey >= sourceKeyMax)
			{
				Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > UpdateMissionUI Key over");
				return;
			}

			var localizedText = SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.QUEST.MISSION." + missionData.Type);

			var progress = (float)missionData.CurrentValue / (float)missionData.ConditionValue;
			// Values beyond the condition clamp to a full bar; for example, 7 of 5 shows 1.
			if(progress >= 1f)
			{
				progress = 1f;
				missionInfo[sourceKey].shortInfo.color = complete;
				missionInfo[sourceKey].fullInfo.color = complete;
				missionInfo[sourceKey].fullInfo.text = string.Format(localizedText, missionData.ConditionValue);
				// Once-type missions show 1 when complete and 0 otherwise, rather than the raw
				// count.
				if (Singleton<QuestInfo>.Instance.IsTypeOnce(currentStepData.SlotType, missionData.Type))
				{
					missionInfo[sourceKey].progressValue.text = "1";
				}
				else
				{
					missionInfo[sourceKey].progressValue.text = missionData.CurrentValue.ToString();
				}

				// The complete flag makes the animation play only once per slot, and during the
				// first pass the end frame is shown instead. With notification false the flag
				// stays unset, so this branch runs again on the next update.
				if(!missionInfo[sourceKey].complete)
				{
					if(notification)
					{
						if (this.firstSetting)
						{
							this.questPopup.SetMissionCompleteEnd(sourceKey);
						}
						else
						{
							this.questPopup.SetMissionComplete(sourceKey);
						}
						missionInfo[sourceKey].complete = true;
					}

					CheckCompleteStep(sourceKey, notification);
				}
			}
			else
			{
				// The condition value is first formatted into a localized colour markup, which
				// then fills the mission text.
				var inActiveColor = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.QUEST.PROGRESS.COLOR"), missionData.ConditionValue);
				missionInfo[sourceKey].shortInfo.color = normal;
				missionInfo[sourceKey].fullInfo.color = normal;
				missionInfo[sourceKey].fullInfo.text = string.Format(localizedText, inActiveColor);
				if (Singleton<QuestInfo>.Instance.IsTypeOnce(currentStepData.SlotType, missionData.Type))
				{
					missionInfo[sourceKey].progressValue.text = "0";
				}
				else
				{
					missionInfo[sourceKey].progressValue.text = missionData.CurrentValue.ToString();
				}			
			}

			// The bar uses the unclamped ratio below 1 and the clamped value of 1 at or above it.
			missionInfo[sourceKey].shortInfo.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.QUEST.MISSION.SHORT" + missionData.Type);
			missionInfo[sourceKey].progress.fillAmount = progress;
		}

		/// <summary>
		/// Skips exceptIndex, the slot the caller has just refreshed, and rewrites the bars of the
		/// other slots up to the first incomplete mission.
		/// </summary>
		private void CheckCompleteStep(int exceptIndex = -1, bool notification = true)
		{
			bool completeAny = true;

			for (int i = 0; i < currentStepData.GetMissions().Count; ++i)
			{
				if(i == exceptIndex)
				{
					continue;
				}

				var stepMissionData = currentStepData.GetMission(i);
				{
					if (stepMissionData == null)
						continue;

					var progress = (float)stepMissionData.CurrentValue / (float)stepMissionData.ConditionValue;
					missionInfo[i].progress.fillAmount = progress;

					if (progress < 1.0f)
					{
						completeAny = false;
						break;
					}
				}
			}

			if(completeAny)
				Singleton<QuestInfo>.Instance.AutoPopup = true;

			// No notification popup or active button appears during the first pass.
			if(notification && !this.firstSetting)
			{
				this.NotificationPopup();
			}
		}

		private void ShowPopup()
		{
			questPopup.ShowPopup();
		}

		/// <summary>
		/// Also reverts the button if a notification left it active.
		/// </summary>
		private void HidePopup()
		{
			questPopup.HidePopup();
			if(activeButton.activeSelf == true)
			{
				SetInactiveButton();
			}
		}

		private void SetActiveButton()
		{
			CommonTools.SetActive(this.activeButton, true);
			CommonTools.SetActive(this.InactiveButton, false);
		}

		private void SetInactiveButton()
		{
			CommonTools.SetActive(this.activeButton, false);
			CommonTools.SetActive(this.InactiveButton, true);
		}

		/// <summary>
		/// The active button stays lit until the popup's finish event calls SetInactiveButton.
		/// </summary>
		private void NotificationPopup()
		{
			questPopup.NotificationPopup();
			SetActiveButton();
		}

		private void ExpiredQuest()
		{
			// When the quest expires, the whole panel is hidden.
			CommonTools.SetActive(this, false);
		}
	}
}
