/*
 * Turns the anticipation clip on one of several Animators on or off. AnimId is offset by 2, so id
 * 2 maps to the first Animator.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.I016
{
    public class Bit8AniticipationController : MonoBehaviour
    {
        [SerializeField]
        private Animator[] AnticipationAnims;

        public void TurnAnticipationOnOff(int AnimId, bool OnOff)
        {
            string AnimName = OnOff ? "Bit8Anticipation" : "Idle";
            AnticipationAnims[AnimId - 2].Play(AnimName, 0, 0);
        }

    }
}
