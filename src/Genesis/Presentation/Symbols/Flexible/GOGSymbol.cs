/*
 * Plays a GAF win movie in place of the base win animation when WinMovie is assigned. On every
 * frame it sets its euler angles to the negation of those of the object named ReelBG. The normal,
 * blur and lose states hide the movie, and stop acts only in the win state.
 */
using UnityEngine;
using GAF.Core;

namespace Genesis.Presentation.Symbols.Flexible
{
    public class GOGSymbol : FlexibleSymbol
    {
        [SerializeField]
        protected GAFMovieClip WinMovie = null;
        private Transform reelTransform;
        private const string reelName = "ReelBG";

        /// <summary>
        /// Tests the current M_Status, not the requested status: with a movie and a current win,
        /// the animator goes to eHide whatever status was asked for.
        /// </summary>
        protected override void SetAnimatorStatus(E_Status status)
        {
            if (null != WinMovie && M_Status == E_Status.eWin)
            {
                PlayAnimatorStatus("eHide");
            }
            else
            {
                base.SetAnimatorStatus(status);
            }
        }
        protected override void Awake()
        {
            base.Awake();

            // GameObject.Find returns only an active object with this name; if there is none,
            // reading transform throws here.
            reelTransform = GameObject.Find(reelName).transform;
        }
        private void Update()
        {

            // Writes only when the angles differ.
            if (transform.eulerAngles != -reelTransform.eulerAngles)
            {
                transform.eulerAngles = -reelTransform.eulerAngles;
            }
        }
        protected override void SetNormal()
        {
            base.SetNormal();
            SetMovieActive(WinMovie, false);
        }

        protected override void SetBlur()
        {
            base.SetBlur();
            SetMovieActive(WinMovie, false);
        }

        protected override void SetLose()
        {
            base.SetLose();
            SetMovieActive(WinMovie, false);
        }

        protected override void SetWin()
        {
            if (null != WinMovie)
            {
                System.Boolean bResult = PlayMovieClip(WinMovie, true);
            }
            else
            {
                base.SetWin();
            }
        }

        /// <summary>
        /// Does nothing outside the win state. In it, stops the movie, or falls back to the base
        /// stop when there is no movie.
        /// </summary>
        public override void Stop()
        {
            if (M_Status == E_Status.eWin)
            {
                if (null == WinMovie)
                {
                    base.Stop();
                }
                else
                {
                    System.Boolean bResult = StopMovieClip(WinMovie);
                }
            }
        }
    }
}
