/*
 * Lets a symbol show its win with a GAF movie clip instead of its animator. When WinMovie is
 * assigned, a win sets the animator to its hidden state and plays the clip, the normal and hidden
 * states switch the clip off, and Stop clears a win by calling Reset. Without a clip, the win
 * state and Stop use the base symbol's behaviour.
 */
namespace Genesis.Presentation.Symbols.Flexible
{
    public class TOFSymbol : FlexibleSymbol
    {
        [UnityEngine.SerializeField]
        protected global::GAF.Core.GAFMovieClip WinMovie;
        protected override void SetAnimatorStatus(E_Status status)
        {
            if (this.WinMovie != null && status == E_Status.eWin)
            {
                base.SetAnimatorStatus(E_Status.eHide);
                return;
            }

            base.SetAnimatorStatus(status);
        }
        protected override void SetNormal()
        {
            base.SetNormal();
            SetMovieActive(this.WinMovie, false);
        }

        protected override void SetWin()
        {
            if (this.WinMovie != null)
            {
                PlayMovieClip(this.WinMovie, true);
            }
            else
            {
                base.SetWin();
            }
        }

        protected override void SetHide()
        {
            base.SetHide();

            if (this.WinMovie != null)
            {
                SetMovieActive(this.WinMovie, false);
            }
        }

        public override void Stop()
        {
            // Stop does nothing in any status other than eWin.
            if (M_Status == E_Status.eWin)
            {
                if (this.WinMovie != null)
                {
                    this.Reset();
                }
                else
                {
                    base.Stop();
                }
            }
        }
    }
}
