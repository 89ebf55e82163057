/*
 * Two presentation pieces for the same game. SPWSymbol plays an optional GAF win movie in place of
 * the animator's win state, and can hand back an expanding-wild clip when it leaves the reel.
 * SPWSlotMachineReelPlayer forwards symbol and wild calls to an SPWScrollingReelSet and relays
 * that set's slide-complete event as its own, which SPWSlotMachine listens to during expanding
 * wilds.
 */
using Genesis.Presentation.Reels;
using System;
using System.Collections.Generic;
using UnityEngine;
using I013 = EVDALIX.Games.I0.I013;
using Audio = Genesis.Audio;


namespace Genesis.Presentation.Symbols.Flexible
{
    using GAF = global::GAF;

    public class SPWSymbol : FlexibleSymbol
    {
        [SerializeField]
        protected GAF.Core.GAFMovieClip WinMovie;
        [SerializeField]
        private GAF.Core.GAFMovieClip effect;

        [SerializeField]
        private Transform expandoParent = null;
        private GAF.Core.GAFMovieClip expandoClip = null;

        [SerializeField]
        protected bool IsHideOnNormalWin = true;

        private bool bringExpandoMan = false;

        private Vector3 moveAwayPos = new Vector3(0, -600, 0);


        public void playEffect()
        {
            if (null != effect)
            {
                bool result = PlayMovieClip(effect);
            }
        }
        /// <summary>
        /// When a win movie exists, the win status sets the animator to hide or normal according to
        /// IsHideOnNormalWin, leaving the movie to show the win.
        /// </summary>
        protected override void SetAnimatorStatus(E_Status status)
        {
            if (null != WinMovie && status == E_Status.eWin)
            {
                if (IsHideOnNormalWin)
                {
                    base.SetAnimatorStatus(E_Status.eHide);

                }
                else
                {
                    base.SetAnimatorStatus(E_Status.eNormal);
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
            SetMovieActive(WinMovie, false);
        }

        /// <summary>
        /// The win movie is enabled and played; base win handling runs only when there is no movie.
        /// </summary>
        protected override void SetWin()
        {
            if (WinMovie != null)
            {
                WinMovie.enabled = true;
                bool result = this.PlayMovieClip(WinMovie, true);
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
            {
                SetMovieActive(WinMovie, false);
            }
        }

        /// <summary>
        /// Marks that this symbol holds an expanding-wild clip that offReel must move back out.
        /// </summary>
        public void turnOnBringing(GAF.Core.GAFMovieClip clip)
        {
            bringExpandoMan = true;
            expandoClip = clip;
        }
        /// <summary>
        /// Hides the win movie. Then, once per turnOnBringing call, it moves the clip to
        /// moveAwayPos (0, -600, 0 local) and reparents it to expandoParent; clearing the flag
        /// makes later calls leave the clip alone.
        /// </summary>
        public override void offReel()
        {
            GafHide();

            if (bringExpandoMan)
            {
                bringExpandoMan = false;

                if ( null != expandoClip)
                {
                    expandoClip.gameObject.transform.localPosition = this.moveAwayPos;
                    expandoClip.gameObject.transform.SetParent(this.expandoParent);
                }
                
            }
        }

        /// <summary>
        /// Acts only in win status: with a movie it calls Reset instead of the base stop, and other
        /// statuses are ignored.
        /// </summary>
        public override void Stop()
        {
            if (M_Status == E_Status.eWin)
            {
                if (null == this.WinMovie)
                {
                    base.Stop();
                }
                else
                {
                    Reset();
                }
            }
        }

        private void GafHide()
        {
            if (WinMovie != null)
            {
                if (WinMovie.enabled == true)
                {
                    WinMovie.enabled = false;
                }
            }
        }
    }

}


namespace EVDALIX.Games.I0
{
    using BusinessReel = Genesis.M4.BusinessLogic.Reel;
    using BusinessReelSymbol = Genesis.M4.BusinessLogic.ReelSymbol;

    public class SPWSlotMachineReelPlayer : SlotReelPlayer
    {


        /// <summary>
        /// A plain delegate field raised after a reel-set slide; SPWSlotMachine adds its handler
        /// before each expanding-wild event.
        /// </summary>
        public System.EventHandler<EventArgs> OnReelSlideComplete;

        private Genesis.Presentation.Reels.SPWScrollingReelSet spwReelSet
        {
            get
            {
                if (Reels != null)
                {
                    return this.Reels as Genesis.Presentation.Reels.SPWScrollingReelSet;
                }

                return null;
            }
        }

        /// <summary>
        /// Needs Reels to be an SPWScrollingReelSet, because the call goes straight through the
        /// cast.
        /// </summary>
        public void findReelSet(int reel, int pos, int count)
        {
            this.spwReelSet.findReel(reel, pos, count);
        }

        public void SetSymbols(BusinessReel[] newReels)
        {
            if (null != spwReelSet)
            {
              
                    this.spwReelSet.SetSymbols(newReels);
            }
        }

        /// <summary>
        /// The callback is attached before the expansion starts, so a completion raised during the
        /// call is still caught.
        /// </summary>
        public void fsWildEvent(List<I013.SPWSymbolProperties> listWildEventSymbol)
        {
            this.spwReelSet.OnReelSlideComplete += OnReelSlideCompleteCallback;
            this.spwReelSet.expandWildEvent(listWildEventSymbol);
        }

        /// <summary>
        /// Detaches itself so that each expansion is relayed once, and copies the delegate to a
        /// local before the null check and the call.
        /// </summary>
        private void OnReelSlideCompleteCallback(object sender, System.EventArgs e)
        {
            this.spwReelSet.OnReelSlideComplete -= OnReelSlideCompleteCallback;
            EventHandler<EventArgs> onReelSlideComplete = this.OnReelSlideComplete;
            if (onReelSlideComplete != null)
            {
                onReelSlideComplete(this, EventArgs.Empty);
            }
        }
    }
}
