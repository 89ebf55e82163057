/*
 * When the state exits, resets FreeSpinSpeedMultiplier to 1 and sets IsFreeSpins true on the
 * animator.
 */
using UnityEngine;

public class FreeSpins : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetFloat("FreeSpinSpeedMultiplier", 1);
        animator.SetBool("IsFreeSpins", true);
    }
}
