/*
 * Runs the reel set for this slot game, whose reels are all CTCScrollingReel components:
 * AddReelComponent creates them, and every other method casts Reels entries to that type. Before a
 * spin it moves each reel's top mask, then hands off to the base spin. Bonus state, stacked wilds
 * and forced final symbols are passed on to individual reels. Anticipation and last-reel scatter
 * effects work by adding one-shot handlers to a reel's OnCTCReelStop, and each handler removes
 * itself when it runs.
 */
using UnityEngine;

using Genesis.Audio;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;
using Genesis.Presentation.Symbols;
using GAF.Core;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I018/Scrolling Reel Set")]
    public class CTCScrollingReelSet : ScrollingReelSet
    {
        [SerializeField]
        private string[]  ReelScatterStopSounds;

        /// <summary>
        /// The handlers read entries 1 to 4, so the array needs at least five entries. A null entry
        /// skips both the clip and its sound.
        /// </summary>
        [SerializeField]
        private GAFMovieClip[] anticipationClips;

        /// <summary>
        /// Set only by ToggleBonus, which copies the same flag into every reel.
        /// </summary>
        protected bool m_bBonus;

        public override void SpinAllReels(bool isPlaySound = true)
        {
            // Move the mask before slide animation starts
            for (int i = 0; i < Reels.Count; i++)
            {
                // Masks must move before the base slide animation starts or the first frames show
                // uncovered symbols.
                CTCScrollingReel oReel = Reels[i] as CTCScrollingReel;
                oReel.UpdateTopMaskBeforeReelsSpin();
            }
            base.SpinAllReels(isPlaySound);

        }

        /// <summary>
        /// nReel is 1-based for the stopping reel; the next reel (index nReel) gets the
        /// anticipation mask, so nReel must be below the reel count.
        /// </summary>
        public void AddAnticipationToPlay(int nReel)
        {
            CTCScrollingReel oScrollingReel = Reels[nReel - 1] as CTCScrollingReel;
            // An nReel outside 1 to 4 adds no handler but still toggles anticipation on
            // Reels[nReel]. For example, with nReel 2, reel index 1 plays clip 2 and
            // "Anticipate.3" when it stops, and reel index 2 gets the front mask at once.
            if (nReel == 1)
            {
                oScrollingReel.OnCTCReelStop += playR1Aniticipation;
            }
            else if (nReel == 2)
            {
                oScrollingReel.OnCTCReelStop += playR2Aniticipation;
            }
            else if (nReel == 3)
            {
                oScrollingReel.OnCTCReelStop += playR3Aniticipation;
            }
            else if (nReel == 4)
            {
                oScrollingReel.OnCTCReelStop += playR4Aniticipation;
            }
            // Reel index nReel is the reel after the one that stops.
            CTCScrollingReel oReel = Reels[nReel] as CTCScrollingReel;
            oReel.ToggleAnticipation();
        }

        public void LightLastScatterOnReelStop()
        {
            // Assumes at least five reels; index 4 is the last.
            CTCScrollingReel oScrollingReel = Reels[4] as CTCScrollingReel;
            // Having any subscriber makes the reel's OnReelStop call ShowScatter, so this handler
            // lights crosswalk scatters on the next stop of reel index 4.
            oScrollingReel.OnCTCReelStop += checkLastCrosswalk;
        }

        private void checkLastCrosswalk(object sender, System.EventArgs e)
        {
            CTCScrollingReel oScrollingReel = Reels[4] as CTCScrollingReel;
            // Removing the handler limits the scatter display to a single stop.
            oScrollingReel.OnCTCReelStop -= checkLastCrosswalk;
        }

        /// <summary>
        /// Each handler unsubscribes itself so the anticipation plays once per request; clip and
        /// audio numbers are the 1-based index of the next reel.
        /// </summary>
        private void playR1Aniticipation(object sender, System.EventArgs e)
        {
            // The reel is looked up by index rather than through sender, so the handler must be
            // removed from the same reel it was added to.
            CTCScrollingReel oScrollingReel = Reels[0] as CTCScrollingReel;
            oScrollingReel.OnCTCReelStop -= playR1Aniticipation;
            if (null != anticipationClips[1])
            {
                anticipationClips[1].gotoAndPlay(0);
                PlayAudio("Anticipate.2");
            }
        }

        private void playR2Aniticipation(object sender, System.EventArgs e)
        {
            CTCScrollingReel oScrollingReel = Reels[1] as CTCScrollingReel;
            oScrollingReel.OnCTCReelStop -= playR2Aniticipation;
            if (null != anticipationClips[2])
            {
                anticipationClips[2].gotoAndPlay(0);
                PlayAudio("Anticipate.3");
            }
        }
        private void playR3Aniticipation(object sender, System.EventArgs e)
        {
            CTCScrollingReel oScrollingReel = Reels[2] as CTCScrollingReel;
            oScrollingReel.OnCTCReelStop -= playR3Aniticipation;
            if (null != anticipationClips[3])
            {
                anticipationClips[3].gotoAndPlay(0);
                PlayAudio("Anticipate.4");
            }
        }
        private void playR4Aniticipation(object sender, System.EventArgs e)
        {
            CTCScrollingReel oScrollingReel = Reels[3] as CTCScrollingReel;
           oScrollingReel.OnCTCReelStop -= playR4Aniticipation;
            if (null != anticipationClips[4])
            {
                anticipationClips[4].gotoAndPlay(0);
                PlayAudio("Anticipate.5");
            }
        }
        protected override ScrollingReel AddReelComponent(GameObject rootObj)
        {
            // The reel list only ever holds components created here, which is what makes the casts
            // elsewhere hold.
            ScrollingReel retReel = rootObj.AddComponent<CTCScrollingReel>();
            CTCScrollingReel reel = retReel as CTCScrollingReel;
            return retReel;
        }

        /// <summary>
        /// Reel i gets newReels[i]; more entries than reels throws.
        /// </summary>
        public void SetSymbols(Genesis.M4.BusinessLogic.Reel[] newReels)
        {
            for (int i = 0 ; i < newReels.Length ; i++)
            {
                CTCScrollingReel s = Reels[i] as CTCScrollingReel;
                s.SetSymbols(newReels[i].Symbols);
            }
        }
        public void ToggleBonus(bool bEnable)
        {
            m_bBonus = bEnable;
            // Each reel applies the flag to picture and crosswalk symbols that enter it later, and
            // drops any pending stacked wild.
            for (int i = 0; i < Reels.Count; i++)
                GetScrollingReel(i).ToggleBonus(bEnable);
        }

        public void SetStackWild(int ReelIdx, int WildIdx, bool bScrollDown)
        {
            // ReelIdx is 0-based here, unlike nReel in AddAnticipationToPlay. The reel places the
            // stack while scrolling, once its stop queue count equals WildIdx + 1.
            CTCScrollingReel Reel = Reels[ReelIdx] as CTCScrollingReel;
            Reel.SetStackWild(WildIdx, bScrollDown);
        }

        private CTCScrollingReel GetScrollingReel(int reelIdx)
        {
            // A direct cast throws on a reel that is not a CTCScrollingReel, where the `as` casts
            // elsewhere would give null.
            return (CTCScrollingReel)Reels[reelIdx];
        }

        private void PlayAudio(string strAudioKey)
        {
            Genesis.Audio.AudioManager oAudioMgr = Genesis.Audio.AudioManager.Get();
            // If no AudioManager exists, the sound is skipped without error.
            if (null != oAudioMgr)
            {
                oAudioMgr.Play(strAudioKey);
            }
        }
    }
}
