/*
 * Sets IsBottomLighting true on the animator when this state is entered.
 */
using UnityEngine;

public class LightOnBottomOnEnter : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsBottomLighting", true);
    }
}
