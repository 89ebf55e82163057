/*
 * Clears IsTopLighting on the animator when this state exits.
 */
using UnityEngine;

public class LightOffTopOnExit : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsTopLighting", false);
    }
}
