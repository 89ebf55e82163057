/*
 * Plays a particle effect when the free-spin labels are set. When the transition animation starts,
 * it waits four seconds, then stops and hides the effect and reports the animation as finished.
 */
using EVDALIX;
using System.Collections;

namespace EVDALIX.Games.I0
{
    [UnityEngine.AddComponentMenu("EVDALIX/SLOTS/I0/I005/Dialog Message")]
    public class LPLSlotMachineDialogMessage : SlotDialogMessage
    {
        [UnityEngine.SerializeField]
        private UnityEngine.ParticleSystem partialTrasition;        

        protected override void SetFreeSpinNotifyLabels()
        {
            if (partialTrasition != null)
            {
                partialTrasition.gameObject.SetActive(true);
                partialTrasition.Play();
            }
        }

        protected override IEnumerator OnTransitionAnimateStart()
        {
            yield return new UnityEngine.WaitForSeconds(4.0f);

            if (partialTrasition != null)
            {
                partialTrasition.Stop();
                partialTrasition.gameObject.SetActive(false);            
            }

            // This is reached even when no particle system is assigned, so the finish is still
            // reported after the four-second wait.
            OnAnimationFinished(null);
        }
    }
}
