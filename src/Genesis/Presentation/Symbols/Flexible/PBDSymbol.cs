/*
 * Symbol that layers optional GAF movie clips for the win, idle and shooting states over
 * FlexibleSymbol's animator statuses. SetAnimatorStatus sends the animator to eHide or eNormal
 * where a clip covers the state, and the state overrides switch which clips are active. Shooting
 * and startShooted set eShaking, shootedSymReturn steps the shooting clip backwards, and the "Num"
 * child plus UIMoney show a per-symbol prize.
 */
using System.Collections.Generic;
using UnityEngine;
using EVDALIX.UI;
using GAF.Core;

namespace Genesis.Presentation.Symbols.Flexible
{
    public class PBDSymbol : FlexibleSymbol
    {
        const uint constUint = 1;

        [SerializeField]
        protected GAFMovieClip WinMovie;
        [SerializeField]
        protected GAFMovieClip IdleMovie;
        [SerializeField]
        protected GAFMovieClip ShootingMovie;
		[SerializeField]
		protected UIMoneySpriteText UIMoney;

		private uint u;

        /// <summary>
        /// The animator is hidden where a clip covers the state: eWin with WinMovie, eIdle with
        /// IdleMovie, and eShaking with ShootingMovie. eLose always maps to eNormal, and other
        /// statuses pass through. Example: with IdleMovie set and no ShootingMovie, eShaking is
        /// passed on unchanged.
        /// </summary>
        protected override void SetAnimatorStatus(FlexibleSymbol.E_Status status)
        {
            if (WinMovie != null && status == FlexibleSymbol.E_Status.eWin)
            {
                base.SetAnimatorStatus(FlexibleSymbol.E_Status.eHide);
            }
            else if (IdleMovie != null)
            {
                if (status == FlexibleSymbol.E_Status.eIdle)
                {
                    base.SetAnimatorStatus(FlexibleSymbol.E_Status.eHide);
                }
                else if (status == FlexibleSymbol.E_Status.eLose)
                {
                    base.SetAnimatorStatus(FlexibleSymbol.E_Status.eNormal);
                }
                else if (ShootingMovie != null && status == FlexibleSymbol.E_Status.eShaking)
                {
                    base.SetAnimatorStatus(FlexibleSymbol.E_Status.eHide);
                }
                else
                {
                    base.SetAnimatorStatus(status);
                }
            }
            else
            {
                if (status == FlexibleSymbol.E_Status.eLose)
                {
					base.SetAnimatorStatus(FlexibleSymbol.E_Status.eNormal);
                }
				else if(ShootingMovie != null && status == FlexibleSymbol.E_Status.eShaking)
				{
					base.SetAnimatorStatus(FlexibleSymbol.E_Status.eHide);
				}
                else
                {
                    base.SetAnimatorStatus(status);
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void SetNormal()
        {
            // After the base runs, all three clips are deactivated so none shows over the normal
            // state.
            base.SetNormal();
            SetMovieActive(WinMovie, false);
            SetMovieActive(IdleMovie, false);
            SetMovieActive(ShootingMovie, false);
        }

        protected override void SetWin()
        {
            // Falls back to the base win when there is no WinMovie; otherwise the idle clip is
            // turned off before the win clip is enabled and played.
            if (WinMovie != null)
            {
                if (IdleMovie != null)
                    SetMovieActive(IdleMovie, false);

                WinMovie.enabled = true;
                PlayMovieClip(WinMovie, true);
            }
            else
            {
                base.SetWin();
            }
        }

        protected override void SetHide()
        {
            base.SetHide();

            if (WinMovie != null)
                SetMovieActive(WinMovie, false);
        }

        protected override void SetIdle()
        {
            // Base SetIdle is not called; the shooting and win clips are turned off before the
            // idle clip plays.
            SetMovieActive(ShootingMovie, false);
            SetMovieActive(WinMovie, false);

            if (IdleMovie != null)
            {
                bool startedMovie = PlayMovieClip(IdleMovie, true);
            }
        }

        protected override void SetShaking()
        {
			SetMovieActive(WinMovie, false);
			SetMovieActive(IdleMovie, false);

			if(ShootingMovie != null)
			{
				PlayMovieFromStart(ShootingMovie);
			}
        }

        /// <summary>
        /// Returns false and does nothing for a null clip; otherwise starts from frame 1 and
        /// returns true.
        /// </summary>
        private bool PlayMovieFromStart(GAFMovieClip clip)
        {
            if (clip == null)
                return false;

			// 시작 프레임으로 점프
			clip.gotoAndStop(constUint);

			// 설정에 액티브
			SetMovieActive(clip, true);

			//한번 플레이하고 넘어가는것 처럼 보이도록 ,GAF 4.00.05 버전에서 10232번 오류 수정
			clip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
			clip.play();
			clip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);

			return true;
        }

        public override void Stop()
        {
            // Acts only in eWin: base Stop runs without a WinMovie, and Reset runs with one; other
            // statuses are left as they are.
            if (M_Status == FlexibleSymbol.E_Status.eWin)
            {
                if (WinMovie == null)
                    base.Stop();
                else
                    Reset();
            }
        }

        public void Shooting(bool isActive)
        {
            // true sets eShaking, and false resets the symbol.
            if (isActive)
            {
                M_Status = E_Status.eShaking;
            }
            else
            {
                Reset();
            }
        }

		public void startShooted()
		{
			Shooted(true);
		}

        /// <summary>
        /// Returns true only when activated; startShooted ignores the result.
        /// </summary>
        private bool Shooted(bool isActive)
        {
            if (isActive)
            {
                M_Status = E_Status.eShaking;

                return true;
            }
            else
            {
                Reset();
            }

            return false;
        }	
		
		public void shootedSymReturn()
		{
			// Starts the reverse playback at frame 25.
			u = 25;
			StartCoroutine(shootedReturn());
		}

		private System.Collections.IEnumerator shootedReturn() 
		{
			if(ShootingMovie != null)
			{
				// Steps from frame u down to frame 1, never frame 0, every 0.024 s; 25 frames take
				// about 0.6 s. Nothing happens without a ShootingMovie.
				for(int gotoframe = (int)u; gotoframe>0 ; gotoframe--)
				{
					yield return new WaitForSeconds(0.024f);
					ShootingMovie.gotoAndStop(((uint)gotoframe));	
				}
			}
		}

		/// <summary>
		/// Shows the child "Num" that closePinaraPrize hides, counting the prize up on UIMoney.
		/// </summary>
		public void showPinataPrize(float prize, int reel, int pos)
		{
			if(null != transform.Find("Num"))
			{
				transform.Find("Num").gameObject.SetActive(true);
			}

			if(null != UIMoney)
			{
				// Reset runs before Money is set; the cast drops the fraction, e.g. 12.9 becomes
				// 12.
				UIMoney.Reset();
				UIMoney.Money = (long)prize;
			}
		}

		public void closePinaraPrize()
		{
			// Does nothing when the symbol has no "Num" child.
			if(null != transform.Find("Num"))
			{
				transform.Find("Num").gameObject.SetActive(false);
			}
		}

        public override void offReel()
        {
			// Disables the win clip component before the base offReel runs.
			if(WinMovie != null)
			{
				if(WinMovie.enabled == true)
					WinMovie.enabled = false;
			}

			base.offReel();
		}
    }
}
