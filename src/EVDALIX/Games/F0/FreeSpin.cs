/*
 * Shows the free-spin banner with the remaining spins and the multiplier, and records quest
 * progress when free spins start. If no spins remain, it ends the linked event instead of showing
 * the banner. The banner closes after showTime seconds or on cancel. Its animator state is chosen
 * in SetupUI and applied in OnEnable, so SetupUI sets the state before it activates the object.
 */
using EVDALIX.DataPool;
using EVDALIX.ELTATEC.Game;
using EVDALIX.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace EVDALIX.Games.F0
{
    public class FreeSpin : LinkedEventBase
    {
        private SlotMachine SlotMachine
        {
            get
            {
                return GameMain.Instance as SlotMachine;
            }
        }

        private QuestInfo QuestInfo
        {
            get
            {
                return Singleton<QuestInfo>.Instance;
            }
        }

        [SerializeField]
        private Animator animator;
        [SerializeField]
        private Text count;
        [SerializeField]
        private Text multiple;
        [SerializeField]
        private Button cancel;

        [SerializeField]
        private float showTime = 5f;

        /// <summary>
        /// 1 for the first banner since Reset, 2 for later ones and 0 to close the banner.
        /// </summary>
        private int animationState;
        private int currentMultiple = 0;

        public void SetupUI(long countValue, long multipleValue)
        {
            count.text = countValue.ToString();
            multiple.text = "x" + multipleValue.ToString();

            if (currentMultiple == 0)
            {
                animationState = 1;
            }
            else
            {
                animationState = 2;
            }
            // Multiples add up until Reset. Multiples 2 then 3 give state 1 with a total of 2,
            // then state 2 with a total of 5.
            currentMultiple += (int)multipleValue;

            CommonTools.SetActive(cancel, true);
            CommonTools.SetActive(gameObject, true);

            // Closes the banner automatically through OnClickCancel after showTime seconds.
            Invoke("OnClickCancel", showTime);
        }

        void OnEnable()
        {
            animator.SetInteger("State", animationState);
            SingletonNetwork<Vibration>.Instance.Vibrate(400L, 1);
        }

        public void Reset()
        {
            currentMultiple = 0;
        }

        public void OnClickCancel()
        {
            // Drops the pending timed call so it does not fire again after a manual cancel.
            CancelInvoke("OnClickCancel");
            animationState = 0;
            animator.SetInteger("State", animationState);
        }

        public void StartFreeSpin()
        {
            QuestInfo.UpdateGameMission(QuestMission.QuestMission_Spin);
            QuestInfo.UpdateGameMission(QuestMission.QuestMission_Win);
            QuestInfo.UpdateGameMission(QuestMission.QuestMission_ScatterGame);

            if (SlotMachine.FreeSpinCount > 0)
            {
                SetupUI(SlotMachine.FreeSpinCount, SlotMachine.FreeSpinMultiple);
                return;
            }
            
            // With no free spins left, the banner is skipped and the linked chain moves on.
            OnLinkedEndEvent();
        }
    }
}
