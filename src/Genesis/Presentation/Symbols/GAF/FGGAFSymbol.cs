/*
 * Extends a GAF symbol with anticipation and win effects. Anticipation turns on the Animator and
 * swaps the static sprite for an animation clip; stopping it reverses both steps. Because the
 * Animator can move the sprite, the position cached in Awake is restored when anticipation stops.
 * Winning brings the win movie forward to z = -10 and shows a particle object, and Stop puts both
 * back.
 */
using UnityEngine;
using GAF.Core;

namespace Genesis.Presentation.Symbols.GAF
{
    public class FGGAFSymbol : GAFSymbol
    {
        [SerializeField]
        private Animator TremblingController;
        [SerializeField]
        private GAFMovieClip AniticipationClip;
        [SerializeField]
        private GameObject WiningParticale;

        private Vector3 startLocalPosition = Vector3.zero;

        protected override void Awake()
        {
            base.Awake();

            // Cached so StopAniticipation can put back a sprite the Animator may have moved.
            startLocalPosition = spStaticSymbol.transform.localPosition;
        }

        public override void Reset()
        {
            base.Reset();

            // A reset also hides the anticipation clip, so a reused symbol does not keep showing
            // it.
            if (AniticipationClip != null)
            {
                SetMovieActive(AniticipationClip, false);
            }
        }

        public override void Play(bool bLoop)
        {
            if (WinMovie != null)
            {
                // Brings the win movie forward to z = -10 before the base Play starts it.
                WinMovie.gameObject.transform.localPosition = new Vector3(WinMovie.gameObject.transform.localPosition.x, WinMovie.gameObject.transform.localPosition.y, -10);
            }

            if (WiningParticale != null)
            {
                WiningParticale.SetActive(true);
            }

            base.Play(bLoop);
        }

        public override void Stop()
        {
            if (WinMovie != null)
            {
                // Puts the win movie back to z = 0 so it no longer draws in front.
                WinMovie.gameObject.transform.localPosition = new Vector3(WinMovie.gameObject.transform.localPosition.x, WinMovie.gameObject.transform.localPosition.y, 0);
            }
            if (WiningParticale != null)
            {
                WiningParticale.SetActive(false);
            }

            base.Stop();
        }

        public void StartAniticipation()
        {
            if (TremblingController != null)
            {
                TremblingController.enabled = true;
            }

            if (AniticipationClip != null)
            {
                // The static sprite is hidden while the anticipation clip plays in its place.
                EnableSpriteInternal(spStaticSymbol, false);
                SetMovieActive(AniticipationClip, true);
            }
        }

        public void StopAniticipation()
        {
            if (TremblingController != null)
            {
                TremblingController.enabled = false;
                // The sprite is moved back only when an Animator exists, since only then could it
                // have moved.
                spStaticSymbol.transform.localPosition = startLocalPosition;
            }

            if (AniticipationClip != null)
            {
                EnableSpriteInternal(spStaticSymbol, true);
                SetMovieActive(AniticipationClip, false);
            }
        }

        public override void offReel()
        {
            // Leaving the reel ends any anticipation on this symbol.
            StopAniticipation();
        }
    }
}
