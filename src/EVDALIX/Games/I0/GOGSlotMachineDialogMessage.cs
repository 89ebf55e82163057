/*
 * The transition start only waits one second and then reports the animation finished with a null
 * argument; the free-spin labels come from the base class.
 */
using System.Collections;
using UnityEngine;
using GAF.Core;

namespace EVDALIX.Games.I0
{
    public class GOGSlotMachineDialogMessage : SlotDialogMessage
    {
        protected override void SetFreeSpinNotifyLabels()
        {
            base.SetFreeSpinNotifyLabels();
        }

        protected override IEnumerator OnTransitionAnimateStart()
        {
            yield return new WaitForSeconds(1f);
            OnAnimationFinished(null);
        }
    }
}
