/*
 * Switches the slot background between base and bonus looks by restarting a transition animator
 * state from time zero on layer 0.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.I017{
    public class FTSlotBackgroundController : SlotBackgroundController {
        [SerializeField] private Animator BGAnim;
        

        public override void SetBaseGame()
        {
            BGAnim.Play("FTTransToBase", 0, 0f);
        }

        public override void SetBounsGame()
        {
            BGAnim.Play("FTTransToBonus", 0, 0f);
        }
    }
}
