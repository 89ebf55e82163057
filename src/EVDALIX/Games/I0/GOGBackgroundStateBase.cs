/*
 * Background state whose SetBackground plays the animator state named Door_Closing. It overrides
 * nothing else.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;


namespace EVDALIX.Games.I0
{
    namespace I010
    {
        public class GOGBackgroundStateBase : GOGBackgroundState
        {


            #region Public Methods
            public GOGBackgroundStateBase()
            { }

            
            public override void SetBackground(Animator animator)
            {
                animator.Play("Door_Closing");
            }
            #endregion Public Methods
        }
    }
}
