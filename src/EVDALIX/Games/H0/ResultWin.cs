using EVDALIX.DataPool;
using EVDALIX.ELTATEC.Game;
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// 영웅 X
namespace EVDALIX.Games.H0
{
	/// <summary>
	/// 결과 보상
	/// </summary>
	public class ResultWin : LinkedEventBase
	{
		// 해당 이벤트 실행
		[SerializeField]
		private UnityEvent linkedFreeSpinEvent;
		// 해당 이벤트 실행
		[SerializeField]
		private UnityEvent linkedFreeSpinResultEvent;
		// 결과 보상의 UGUI의 보상금액
		[SerializeField]
		private UGUIMoneyText reward;
		// 빅윈 : 개별 시간
		[SerializeField]
		private float bigTime;
		// 슈퍼윈 : 개별 시간
		[SerializeField]
		private float superTime;
		// 메가윈 : 개별 시간
		[SerializeField]
		private float megaTime;
		// 해당 오브젝트의 애니메이터 컴포넌트 가져옴
		[SerializeField]
		private Animator animator;
		// 결과 보상 연출을 건너뛰는 버튼
		[SerializeField]
		private UnityEngine.UI.Button cancel;

		// 결과 보상 UI의 타입
		private ResultWinType resultType;
		// 애니메이션 상태
		private ResultWinType animationState;

		/// <summary>
		/// 슬롯머신 가져옴
		/// </summary>
		private SlotMachine SlotMachine { get { return UI.UIBaseLayout<GameMain>.Instance as SlotMachine; } }
		/// <summary>
		/// 슬롯머신 정보
		/// </summary>
		private SlotInfo SlotInfo { get { return SingletonMonoBehaviour<SlotInfo>.Instance; } }
		/// <summary>
		/// 슬롯 사운드 가져옴
		/// </summary>
		private SlotSound SlotSound { get { return SingletonMonoBehaviour<SlotSound>.Instance; } }
		/// <summary>
		/// 퀘스트인포 가져옴
		/// </summary>
		private QuestInfo QuestInfo { get { return Singleton<DataPool.QuestInfo>.Instance; } }

		/// <summary>
		/// 결과 보상 컨트롤
		/// </summary>
		/// <param name="type"></param>
		/// <param name="value"></param>
		private void SetupUI(ResultWinType type, long value)
		{
			// Every type except Super and Mega, including Big, uses the big-win sound and timing.
			switch (type)
			{
				// 슈퍼윈 보상 사운드
				case ResultWinType.Super:
					SlotSound.PlaySound(SoundName.RESULT_SUPERWIN);
					reward.blendTime = superTime;
					break;
				// 메가윈 보상 사운드
				case ResultWinType.Mega:
					SlotSound.PlaySound(SoundName.RESULT_MEGAWIN);
					reward.blendTime = megaTime;
					break;
				// 빅윈 보상 사운드
				default:
					SlotSound.PlaySound(SoundName.RESULT_BIGWIN);
					reward.blendTime = bigTime;
					break;
			}

			// A resetTime of 999 keeps the displayed amount from resetting while the win plays.
			reward.resetTime = 999;
			reward.Money = value;
			SetAnimation(type);
			CommonTools.SetActive(cancel, true);
			// The object is activated last, so OnEnable sends the animation state that was just
			// set.
			CommonTools.SetActive(gameObject, true);
		}

		/// <summary>
		/// 애니메이션을 셋함
		/// </summary>
		/// <param name="type"></param>
		private void SetAnimation(ResultWinType type)
		{
			if (animator == null)
			{
				return;
			}

			// The state is only cached here; the animator receives it on OnEnable, so a change
			// while active is not applied until the next enable.
			animationState = type;
		}

		// @Unity - Script Lifecycle :: OnEnable
		private void OnEnable()
		{
			if (animator)
			{
				// @Unity - Reference Script :: Animator
				animator.SetInteger("State", (int)animationState);
			}
		}

		// @Unity - Script Lifecycle :: OnDisable
		private void OnDisable()
		{
			if (animator == null)
			{
				return;
			}

			CommonTools.SetActive(cancel, true);
			// On disable, the state is reset to Normal so the next enable does not replay the
			// previous win's animation.
			SetAnimation(ResultWinType.Normal);
		}

		/// <summary>
		/// 결과 보상 연출 건너뜀
		/// </summary>
		public void OnClickCancel()
		{
			// 보상금액 블렌딩 타임
			reward.blendTime = 1;

			// 애니메이터가 있을 시
			if (animator)
			{
				// @Unity - Reference Script :: Animator
				animator.SetTrigger("Skip");
			}

			// Hiding the button prevents a second skip from firing the trigger again.
			CommonTools.SetActive(cancel, false);

			// 슈퍼윈에 있을 시에 재생 즉시 정지
			// 메가윈에 있을 시에 재생 즉시 정지
			// 빅윈에 있을 시에 재생 즉시 정지
			switch (resultType)
			{
				case ResultWinType.Super:
					SlotSound.StopSound(SoundName.RESULT_SUPERWIN);
					break;
				case ResultWinType.Mega:
					SlotSound.StopSound(SoundName.RESULT_MEGAWIN);
					break;
				default:
					SlotSound.StopSound(SoundName.RESULT_BIGWIN);
					break;
			}
		}

		/// <summary>
		/// 진짜로 결과 보상 이벤트 실행
		/// </summary>
		public void StartResultWin()
		{
			// All win missions are updated on every result; filtering is left to QuestInfo.
			QuestInfo.UpdateGameMission(ELTATEC.Game.QuestMission.QuestMission_Spin);
			QuestInfo.UpdateGameMission(ELTATEC.Game.QuestMission.QuestMission_Win);
			QuestInfo.UpdateGameMission(ELTATEC.Game.QuestMission.QuestMission_BigWin);
			QuestInfo.UpdateGameMission(ELTATEC.Game.QuestMission.QuestMission_SuperWin);
			QuestInfo.UpdateGameMission(ELTATEC.Game.QuestMission.QuestMission_MegaWin);

			// 자유 스핀 중이면
			if (this.SlotMachine.FreeSpinState == FreeSpinState.Spin)
			{
				linkedFreeSpinEvent.Invoke();
				// Mid free spins, the win popup is skipped and control goes straight to the
				// free-spin event.
				return;
			}

			// 리워드 머니
			long rewardMoney = 0;
			// 자유 스핀 결과중이라면
			if (this.SlotMachine.FreeSpinState == FreeSpinState.Result)
			{
				// 보상 금액 갖고옴
				rewardMoney = this.SlotMachine.FreeSpinReward;
				// 슬롯머신에 현재 보상금액을 셋
				this.SlotMachine.SetWinMoney(rewardMoney);
			}
			else
			{
				// 보상 금액 셋
				rewardMoney = this.SlotMachine.RewardMoney;
			}

			// 보상 레벨
			resultType = (ResultWinType)SlotInfo.WinLevel;

			// 보상 레벨에 따라
			switch (resultType)
			{
				// 결과 보상 제거
				case ResultWinType.Normal:
					// Normal wins show no popup and end immediately.
					EndResultWin();
					break;
				// 결과 보상 UI를 제어
				case ResultWinType.Big:
				case ResultWinType.Super:
				case ResultWinType.Mega:
					SetupUI(resultType, rewardMoney);
					break;
			}
		}

		/// <summary>
		/// 결과 보상 구간이 끝남
		/// </summary>
		public void EndResultWin()
		{
			// 자유 스핀 결과일 경우
			if (this.SlotMachine.FreeSpinState == FreeSpinState.Result)
			{
				// 해당 이벤트 실행
				linkedFreeSpinResultEvent.Invoke();
			}
			else
			{
				// 부모의 이벤트를 실행
				OnLinkedEndEvent();
			}
		}
	}
}
