/*
 * Extends the slot dialog for the free-spin notice. SetFreeSpinNotifyLabels turns on an animating
 * camera when one is assigned and fills the second message label with localized text before the
 * base labels are set. OnTransitionAnimateStart plays the bonus clip on its own timing and then
 * reports the animation finished. OnFreeSpinNotifyClose stops coroutines and turns the camera off
 * again, with bAnimCamOn tracking the camera state for isAnimCamOn.
 */
using UnityEngine;
using System.Collections;
using Genesis;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I001/Dialog Message")]
    public class MMDialogMessage : SlotDialogMessage
    {
        [SerializeField]
        private Camera camAnimation;

        [SerializeField]
        private Animator clip;

        private bool bAnimCamOn = false;

        public bool isAnimCamOn()
        {
            return bAnimCamOn;
        }

        protected override void StartUp()
        {
            base.StartUp();
        }

        protected override void SetFreeSpinNotifyLabels()
        {
			if (camAnimation != null)
			{
                // turn on animating camera
                camAnimation.enabled = true;
                bAnimCamOn = true;
			}

			// Finds the child "MessageLabel2" under the notice and sets its UILabel text from the
			// localization key.
			FreeSpinNotifiy.transform.Find("MessageLabel2").GetComponentInChildren<UILabel>().text = LocalizationSystem.Instance.Localize("SLOT.I001.FreeSpinNotifyDetail");

            base.SetFreeSpinNotifyLabels();
        }

        protected override IEnumerator OnTransitionAnimateStart()
        {
            // With a clip the finish is reported after 0.1 + 0.3 + 1.0 = 1.4 seconds; without one
            // it comes after 0.1 seconds.
            yield return new WaitForSeconds(0.1f);

            if (null != clip)
            {
                yield return new WaitForSeconds(0.3f);

                // Plays the "MMeBonus" state on layer 0 from its start.
                clip.Play("MMeBonus", 0, 0.0f);

                yield return new WaitForSeconds(1.0f);
                OnAnimationFinished(null);
                yield break;
            }
                
			OnAnimationFinished(null);
        }

        protected override void OnFreeSpinNotifyClose()
        {
            // Ends any coroutine still running on this component, such as a pending
            // OnTransitionAnimateStart started here, before the camera is switched off.
            StopAllCoroutines();

            if (camAnimation != null)
            {
                camAnimation.enabled = false;
                bAnimCamOn = false;
            }
        }
    }
}
