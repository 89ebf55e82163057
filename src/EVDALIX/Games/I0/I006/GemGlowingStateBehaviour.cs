/*
 * Raises OnExit every time the animator leaves a state carrying this behaviour, so other scripts
 * can start their next step when that animation state ends.
 */
using Genesis.Audio;
using UnityEngine;
using System;
using Debug = UnityEngine.Debug;

namespace EVDALIX.Games.I0.I006 {
    public class GemGlowingStateBehaviour : StateMachineBehaviour {
        public EventHandler<EventArgs> OnExit;

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateExit(animator, stateInfo, layerIndex);
            if (OnExit != null) {
                OnExit(this, EventArgs.Empty);
            }
        }
    }
}
