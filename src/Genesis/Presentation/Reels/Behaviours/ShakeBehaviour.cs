/*
 * Adds nothing of its own; every reel hook keeps its empty default.
 */
using UnityEngine;

namespace Genesis.Presentation.Reels.Behaviours
{
    public class ShakeBehaviour : ReelBehaviour
    {

    }
}
