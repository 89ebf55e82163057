/*
 * Serializable holder that pairs one Animation target with an array of animation clips.
 */
using UnityEngine;

namespace EVDALIX.Popup
{
    [System.Serializable]
    public class ViewAnimation
    {
        #region Fields

        public Animation target;
        public AnimationClip[] viewAniClip;

        #endregion
    }
}
