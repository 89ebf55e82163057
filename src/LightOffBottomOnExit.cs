/*
 * Clears IsBottomLighting on the animator when this state exits.
 */
using UnityEngine;

public class LightOffBottomOnExit : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsBottomLighting", false);
    }
}
