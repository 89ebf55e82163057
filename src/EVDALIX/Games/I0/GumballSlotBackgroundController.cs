/*
 * Starts the free-game transition: particle emission is turned on, the background status switches
 * to bonus after a short delay, and emission is turned off later.
 */
using System.Collections;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    public class GumballSlotBackgroundController : SlotBackgroundController
    {
        [SerializeField]
        private ParticleSystem transFreeGameParticle;

        public override void SetBounsGame()
        {
            transFreeGameParticle.enableEmission = true;
            StartCoroutine(transToFreeSpin());
        }

        private IEnumerator transToFreeSpin()
        {
            yield return new WaitForSeconds(.3f);
            // Timing from the call: bonus status is set at 0.3 s and emission stops at 1.3 s.
            M_Status = status.eBonus;

            StartCoroutine(finishTransParticle());
        }

        private IEnumerator finishTransParticle()
        {
            yield return new WaitForSeconds(1f);
            transFreeGameParticle.enableEmission = false;
        }
    }
}
