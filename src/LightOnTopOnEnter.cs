/*
 * Sets IsTopLighting true on the animator when this state is entered.
 */
using UnityEngine;

public class LightOnTopOnEnter : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsTopLighting", true);
    }
}
