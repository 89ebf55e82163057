/*
 * Shows the remaining free spin count and records spin, win and bonus-game mission progress when a
 * free spin starts. When no free spins are left, it ends the linked event at once.
 */
using UnityEngine;
using UnityEngine.UI;

using EVDALIX.DataPool;
using EVDALIX.ELTATEC.Game;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.H0
{
	public class FreeSpin : LinkedEventBase
	{
		[SerializeField]
		private Text count = null;

		private Animator animator;

		private SlotMachine SlotMachine
		{
			get { return (UIBaseLayout<GameMain>.Instance as SlotMachine); }
		}

		private QuestInfo QuestInfo
		{
			get { return Singleton<QuestInfo>.Instance; }
		}

		private void Start()
		{
			animator = GetComponent<Animator>();
		}

		public void SetupUI(long countValue)
		{
			if (count)
			{
				count.text = countValue.ToString();
			}

			CommonTools.SetActive(gameObject, true);

			// The animator is fetched again because Start may not have run yet if the object was
			// inactive. Updating by one frame's delta applies the animator's first state right
			// away.
			Animator ani = GetComponent<Animator>();
			if (ani != null)
			{
				ani.Update(Time.deltaTime);
			}
		}

		private void OnEnable()
		{
			SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);
		}

		public void StartFreeSpin()
		{
			if (SlotMachine.FreeSpinCount > 0)
			{
				SetupUI(SlotMachine.FreeSpinCount);

				QuestInfo.UpdateGameMission(QuestMission.QuestMission_Spin);
				QuestInfo.UpdateGameMission(QuestMission.QuestMission_Win);
				QuestInfo.UpdateGameMission(QuestMission.QuestMission_BonusGame);
			}
			else
			{
				OnLinkedEndEvent();
			}
		}
	}
}
