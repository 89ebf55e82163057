/*
 * Shows the big, super or mega win panel after a spin. StartResultWin updates quest missions, then
 * ends the linked chain at once during free spins or for a Normal win, and otherwise calls
 * SetupUI, which picks sound and count-up time per tier, loads the amount and activates the panel.
 * The tier is stored in animationState and reaches the Animator only in OnEnable, so it must be
 * set before the GameObject is activated. The cancel button skips the count-up; the hide button
 * ends the linked chain.
 */
using EVDALIX.ELTATEC.Game;
using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.DataPool;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace EVDALIX.Games.F0
{
	public sealed class ResultWin : LinkedEventBase
	{
		[SerializeField]
		private Text bigReward;

		[SerializeField]
		private Text superReward;

		[SerializeField]
		private Text megaReward;

		[SerializeField]
		private UGUIMoneyText reward;

		[SerializeField]
		private float bigTime;

		[SerializeField]
		private float superTime;

		[SerializeField]
		private float megaTime;

		[SerializeField]
		private Animator animator;

		[SerializeField]
		private Button cancel;

		[SerializeField]
		private Button hide;

		private ResultWinType resultType;

		private ResultWinType animationState;

		private SlotMachine SlotMachine
		{
			get
			{
				return UIBaseLayout<GameMain>.Instance as SlotMachine;
			}
		}

		private SlotInfo SlotInfo
		{
			get
			{
				return SlotInfo.Instance;
			}
		}

		private SlotSound SlotSound
		{
			get
			{
				return SlotSound.Instance;
			}
		}

		private QuestInfo QuestInfo
		{
			get
			{
				return QuestInfo.Instance;
			}
		}

		/// <summary>
		/// Any type other than Super or Mega gets the big sound and bigTime. resetTime is set to
		/// 999 and the label starts as bigReward for every tier; SetupText switches it.
		/// </summary>
		private void SetupUI(ResultWinType type, long value)
		{
			if (type != ResultWinType.Super)
			{
				if (type != ResultWinType.Mega)
				{
					this.SlotSound.PlaySound(SoundName.RESULT_BIGWIN);
					this.reward.blendTime = this.bigTime;
				}
				else
				{
					this.SlotSound.PlaySound(SoundName.RESULT_MEGAWIN);
					this.reward.blendTime = this.megaTime;
				}
			}
			else
			{
				this.SlotSound.PlaySound(SoundName.RESULT_SUPERWIN);
				this.reward.blendTime = this.superTime;
			}
			this.reward.resetTime = 999f;
			this.reward.text = this.bigReward;
			this.reward.Money = value;
			this.SetAnimation(type);
			CommonTools.SetActive(this.cancel, true);
			CommonTools.SetActive(this.hide, false);
			CommonTools.SetActive(base.gameObject, true);
		}

		public void SetupText(int state)
		{
			ResultWinType resultWinType = (ResultWinType)state;
			if (resultWinType != ResultWinType.Super)
			{
				if (resultWinType != ResultWinType.Mega)
				{
					this.reward.text = this.bigReward;
				}
				else
				{
					this.reward.text = this.megaReward;
				}
			}
			else
			{
				this.reward.text = this.superReward;
			}
		}

		/// <summary>
		/// Only records the state; with no Animator assigned, the previous state is kept.
		/// </summary>
		private void SetAnimation(ResultWinType type)
		{
			if (this.animator == null)
			{
				return;
			}
			this.animationState = type;
		}

		private void OnEnable()
		{
			if (this.animator)
			{
				this.animator.SetInteger("State", (int)this.animationState);
			}
		}

		/// <summary>
		/// Restores the cancel and hide buttons and resets the stored state to Normal, so a later
		/// enable without SetupUI plays the Normal state.
		/// </summary>
		private void OnDisable()
		{
			if (this.animator == null)
			{
				return;
			}
			CommonTools.SetActive(this.cancel, true);
			CommonTools.SetActive(this.hide, false);
			this.SetAnimation(ResultWinType.Normal);
		}

		/// <summary>
		/// Stops the tier sound chosen from resultType and reveals the hide button.
		/// </summary>
		public void EnableHideButton()
		{
			ResultWinType resultWinType = this.resultType;
			if (resultWinType != ResultWinType.Super)
			{
				if (resultWinType != ResultWinType.Mega)
				{
					this.SlotSound.StopSound(SoundName.RESULT_BIGWIN);
				}
				else
				{
					this.SlotSound.StopSound(SoundName.RESULT_MEGAWIN);
				}
			}
			else
			{
				this.SlotSound.StopSound(SoundName.RESULT_SUPERWIN);
			}
			CommonTools.SetActive(this.hide, true);
		}

		/// <summary>
		/// Jumps the label to the current tier, sets the count-up blendTime to 1 and fires the
		/// Animator's Skip trigger.
		/// </summary>
		public void OnClickCancel()
		{
			this.SetupText((int)this.animationState);
			this.reward.blendTime = 1f;
			if (this.animator)
			{
				this.animator.SetTrigger("Skip");
			}
			CommonTools.SetActive(this.cancel, false);
		}

		public void OnClickHide()
		{
			base.OnLinkedEndEvent();
		}

		public void StartResultWin()
		{
			this.QuestInfo.UpdateGameMission(QuestMission.QuestMission_Spin);
			this.QuestInfo.UpdateGameMission(QuestMission.QuestMission_Win);
			this.QuestInfo.UpdateGameMission(QuestMission.QuestMission_BigWin);
			this.QuestInfo.UpdateGameMission(QuestMission.QuestMission_SuperWin);
			this.QuestInfo.UpdateGameMission(QuestMission.QuestMission_MegaWin);
			// During free spins the panel is not shown, though the quest missions above are still
			// updated.
			if (this.SlotMachine.FreeSpinState == FreeSpinState.Spin)
			{
				base.OnLinkedEndEvent();
				return;
			}
			long money = 0L;
			if (this.SlotMachine.FreeSpinState == FreeSpinState.Result)
			{
				money = this.SlotMachine.FreeSpinReward;
			}
			else
			{
				money = this.SlotMachine.RewardMoney;
			}
			// WinLevel is cast straight to ResultWinType; a value matching none of the four cases
			// neither shows the panel nor ends the chain.
			this.resultType = (ResultWinType)this.SlotInfo.WinLevel;
			switch (this.resultType)
			{
			case ResultWinType.Normal:
				base.OnLinkedEndEvent();
				break;
			case ResultWinType.Big:
			case ResultWinType.Super:
			case ResultWinType.Mega:
				this.SetupUI(this.resultType, money);
				break;
			}
		}
	}
}
