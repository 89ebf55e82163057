/*
 * Reel symbol that, when a WinMovie clip is assigned, shows wins by playing that clip in place of
 * the animator's win state. Normal, blur and lose states deactivate the clip, and leaving the reel
 * disables it. Without a clip, the state methods defer to FlexibleSymbol.
 */
using GAF.Core;
using Genesis.Presentation.Symbols;
using UnityEngine;
using Genesis.M4.BusinessLogic;
namespace Genesis.Presentation.Symbols.Flexible
{
    public class BSDSymbol : FlexibleSymbol
    {
        [SerializeField]
        protected GAFMovieClip WinMovie;
        //---------設定動畫狀態
        protected override void SetAnimatorStatus(E_Status status)
        {
            if (null != WinMovie)
            {
                // Checks the current M_Status rather than the status argument; in the win state
                // the animator is hidden so only the clip shows.
                if (M_Status.Equals(E_Status.eWin))
                {
                    PlayAnimatorStatus("eHide");
                }
                else
                {
                    base.SetAnimatorStatus(status);
                }
            }
            else
            {
                base.SetAnimatorStatus(status);
            }
        }
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void SetNormal()
        {
            base.SetNormal();
            // Deactivates the win clip in every non-win state.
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
                // The clip is enabled before playing so it is visible.
                WinMovie.enabled = true;
                bool playResult = PlayMovieClip(WinMovie, true);
            }
            else
            {
                base.SetWin();
            }
        }
        /// <summary>
        /// 盤演停止-拉回原位
        /// </summary>
        public override void Stop()
        {
            // Only a symbol in the win state is stopped; other states are left unchanged.
            if (M_Status == E_Status.eWin)
            {
                if (null != WinMovie)
                {
                    bool result = StopMovieClip(WinMovie);
                }
                else
                {
                    base.Stop();
                }
            }
        }

        public override void offReel()
        {
            if (null != WinMovie)
            {

                if (WinMovie.enabled)
                {
                    // Disables the clip before the base class takes the symbol off the reel.
                    WinMovie.enabled = false;
                }
            }
            base.offReel();
        }

    }
}
