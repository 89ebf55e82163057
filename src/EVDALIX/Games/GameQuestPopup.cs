/*
 * Drives the quest popup's animations. An Animator State of 1 or 0 shows or hides the popup, a
 * Notification flag plays the notice, and per-slot Animation components play the mission
 * completion clips.
 */
using EVDALIX.Tools;
using UnityEngine;

namespace EVDALIX.Games
{
	public sealed class GameQuestPopup : MonoBehaviour
	{
		[SerializeField] private Animator popup = null;
		[SerializeField] private Animation[] notification = null;
		[SerializeField] private GameObject[] completion = null;

		public System.Action ActionFinishNotification = null;	//void

		public void Reset()
		{
			for (int i = 0; i < completion.Length; ++i)
			{
				CommonTools.SetActive(this.completion[i], false);
			}
		}

		public void ShowPopup()
		{
			popup.SetInteger("State", 1);
		}

		public void HidePopup()
		{
			popup.SetInteger("State", 0);
		}

		public void NotificationPopup()
		{
			popup.SetBool("Notification", true);
		}

		public void SetMissionComplete(int index)
		{
			// Indexes with no matching notification slot are ignored.
			if (notification.Length <= index)
				return;

			notification[index].Play("SLOT.Quest.Popup.Completion");
		}

		public void SetMissionCompleteEnd(int index)
		{
			if (notification.Length <= index)
				return;

			notification[index].Play("SLOT.Quest.Popup.Completion_End");
		}

		/// <summary>
		/// Clears the Notification flag and tells listeners, such as GameQuest, that the notice has
		/// ended.
		/// </summary>
		void OnEventFinishNotification()
		{
			this.popup.SetBool("Notification", false);

			if (this.ActionFinishNotification != null) this.ActionFinishNotification();
		}
	}
}
