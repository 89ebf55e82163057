/*
 * Background state whose SetBackground plays the Door_Opening animator state and whose
 * PlayAnimation plays a rotation state chosen by id.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Reels;

namespace EVDALIX.Games.I0
{
    namespace I010
    {
        public class GOGBackgroundStateBonus : GOGBackgroundState
        {


            #region Public Methods
            public GOGBackgroundStateBonus()
            { }

            public override void SetBackground(Animator animator)
            {
                animator.Play("Door_Opening");
            }

            public override void PlayAnimation(Animator animator,string rotateId)
            {
                // The state name is built from the id, so "2" plays Rotate_Background_2, and the
                // animator needs a state with that exact name.
                animator.Play("Rotate_Background_"+rotateId);
            }
            #endregion Public Methods
        }
    }
}
