/*
 * Switches a background animator between base and bonus looks. In bonus mode it also plays a
 * rotation animation for each free spin and reports when the rotation is done. SetGame stores the
 * mode and applies it through the matching state object. DoFreeSpinLogic acts only in bonus mode
 * and raises OnRotationFinishedEvent 2 seconds later.
 */
using UnityEngine;
using System;
using Genesis.Audio.I010;

namespace EVDALIX.Games.I0.I010
{
    public class GOGBackgroundController : MonoBehaviour
    {
        public enum E_Status
        {
            eBase,
            eBonus,
        }

        public EventHandler<EventArgs> OnRotationFinishedEvent;

        private E_Status eStatus = E_Status.eBase;
        [SerializeField]
        private Animator animator;
        private GOGBackgroundStateBase baseState = new GOGBackgroundStateBase();
        private GOGBackgroundStateBonus bonusState = new GOGBackgroundStateBonus();
        [SerializeField]
        private string rotationSound = "Music.Bonus.Rotate";

        public void SetGame(E_Status status)
        {
            eStatus = status;
            SetBackground();
        }

        private void SetBackground()
        {
            switch(eStatus)
            {
                case E_Status.eBase:
                    baseState.SetBackground(animator);
                    break;
                case E_Status.eBonus:
                    bonusState.SetBackground(animator);
                    break;
            }
        }

        public void DoFreeSpinLogic(int currentCounter)
        {
            if (eStatus == E_Status.eBonus)
            {
                GOGAudioManager amgr = (GOGAudioManager)GOGAudioManager.Get();
                if (null != amgr)
                {
                    amgr.Play(rotationSound);
                }
                // The animator state is named by the counter's digits, so a counter of 3 plays the
                // state "3".
                bonusState.PlayAnimation(animator, currentCounter.ToString());
                // Invoke finds the method by name, so renaming OnRotationFinished stops the event
                // with no compile error.
                Invoke("OnRotationFinished", 2f );
            }
        }

        private void OnRotationFinished()
        {
            var eventHandler = OnRotationFinishedEvent;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

    }

    public class GOGBackgroundState
    {
        /// <summary>
        /// In this base state, setting a background does nothing, and PlayAnimation skips a null
        /// animator.
        /// </summary>
        public virtual void SetBackground(Animator animator)
        {
        }

        public virtual void PlayAnimation(Animator animator, string name)
        {
            if (animator != null)
            {
                animator.Play(name);
            }
        }
    }
}
