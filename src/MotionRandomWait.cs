/*
 * Releases an animator from its Wait state at random after several idle calls. Once RandomIdle has
 * counted more than waitCount calls, each call has a 1-in-randomCount chance to clear Wait, apply
 * speed and restart the count. SetWait sets Wait again.
 */
using UnityEngine;

public class MotionRandomWait : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    private byte count;

    [SerializeField]
    private int waitCount = 3;
    [SerializeField]
    private int randomCount = 2;

    [SerializeField]
    private float speed = 1f;

    public void RandomIdle()
    {
        ++count;
        if (count > waitCount && Random.Range(0, randomCount) == 0)
        {
            animator.speed = speed;
            animator.SetBool("Wait", false);

            count = 0;
        }
    }

    public void SetWait()
    {
        animator.SetBool("Wait", true);
    }
}
