/*
 * Serializable holder that pairs an Animation target with two clips so they can be set in the
 * Unity inspector.
 */
using UnityEngine;

namespace EVDALIX.Popup
{
    [System.Serializable]
    public class CharacterFX
    {
        public Animation target;
        public AnimationClip giftShow;
        public AnimationClip letterShow;
    }
}
