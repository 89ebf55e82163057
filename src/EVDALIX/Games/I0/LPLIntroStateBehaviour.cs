/*
 * Turns an Animator state's exit into a callback: whatever is stored in the public OnExit delegate
 * runs with this behaviour as sender.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
    public class LPLIntroStateBehaviour : StateMachineBehaviour
    {
        public System.EventHandler<System.EventArgs> OnExit;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);

            if(null != OnExit)
            {
                OnExit.Invoke(this, System.EventArgs.Empty);
            }
        }
    }
}
