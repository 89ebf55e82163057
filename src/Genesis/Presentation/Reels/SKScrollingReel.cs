/*
 * Scrolling reel that can play its own scatter stop sound and make its symbols tremble. When a
 * reel with bTremblingWhenStop set stops, it starts trembling: each symbol's trembling controller
 * is switched on in turn, and OnReelStartTrembling is raised. StopTrembling cancels this and
 * clears the per-spin sound and trembling settings, so they have to be set again before the next
 * spin.
 */
namespace Genesis.Presentation.Reels
{
    using Genesis.Audio;
    using Genesis.Presentation.Symbols.GAF;
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class SKScrollingReel : ScrollingReel
    {
        public string ReelScatterStopSound;
        public bool bTremblingWhenStop = false;
        private E_ReelPresentationStatus eCurrentSlideStatus;
        public EventHandler<EventArgs> OnReelStartTrembling;

        /// <summary>
        /// Symbols are switched on 0.1 s apart, and leaving the trembling state between steps ends
        /// the run early. Every symbol must be an SKGafSymbol; otherwise the cast gives null and
        /// the access throws.
        /// </summary>
        private IEnumerator Trembling()
        {
            for (int i = 0; i < base.Symbols.Count; i++)
            {
                if (this.eCurrentSlideStatus == E_ReelPresentationStatus.eTrembling)
                {
                    SKGafSymbol symbol = base.Symbols[i] as SKGafSymbol;
                    symbol.TremblingController.enabled = true;
                    yield return new WaitForSeconds(0.1f);
                    continue;
                }
                yield break;
            }
            yield break;
        }

        protected override void OnReelStop()
        {
            // When a scatter sound is set, it is played in place of the base stop handling, which
            // is then skipped.
            if (string.IsNullOrEmpty(this.ReelScatterStopSound))
            {
                base.OnReelStop();
            }
            else
            {
                AudioManager manager = AudioManager.Get();
                if (null != manager)
                {
                    manager.Play(this.ReelScatterStopSound);
                }
            }
            if (this.bTremblingWhenStop)
            {
                this.StartTrembling();
            }
        }

        public void StartTrembling()
        {
            this.eCurrentSlideStatus = E_ReelPresentationStatus.eTrembling;
            base.StartCoroutine("Trembling");
            // The coroutine starts before listeners are told, so handlers already see M_bTrembling
            // as true.
            EventHandler<EventArgs> onReelStartTrembling = this.OnReelStartTrembling;
            if (onReelStartTrembling != null)
            {
                onReelStartTrembling(this, EventArgs.Empty);
            }
        }

        public void StopTrembling()
        {
            // This stops every coroutine on this reel, not only the trembling one.
            base.StopAllCoroutines();
            this.bTremblingWhenStop = false;
            this.ReelScatterStopSound = string.Empty;
            if (this.eCurrentSlideStatus == E_ReelPresentationStatus.eTrembling)
            {
                this.eCurrentSlideStatus = E_ReelPresentationStatus.eNone;
                for (byte i = 0; i < base.Symbols.Count; i++)
                {
                    SKGafSymbol symbol = base.Symbols[i] as SKGafSymbol;
                    symbol.TremblingController.enabled = false;
                }
            }
        }

        public bool M_bTrembling
        {
            get
            {
                return (this.eCurrentSlideStatus == E_ReelPresentationStatus.eTrembling);
            }
        }
        private enum E_ReelPresentationStatus
        {
            eNone,
            eTrembling
        }
    }
}
