/*
 * Reel set that adds scatter stop sounds, trembling and the antelope to the base reel set.
 * SetReelSetResultData runs before a spin. When the first trembling reel stops, the callback shows
 * the antelope and makes every earlier reel tremble too. On spin completion, if the last reel is
 * trembling, the antelope is sent off and completion waits fStopTremblingDelay while all reels
 * stop trembling.
 */
namespace Genesis.Presentation.Reels
{
    using Genesis.M4.BusinessLogic;
    using System;
    using System.Collections;
    using UnityEngine;

    public class SKScrollingReelSet : ScrollingReelSet
    {
        [SerializeField]
        private SKAntelopeController AntelopeController;
        [SerializeField]
        private string[] ReelScatterStopSounds;
        [SerializeField]
        private float fStopTremblingDelay;
        private byte m_FirstTremblingReelIdx;

        protected override ScrollingReel AddReelComponent(GameObject rootObj)
        {
            // Each reel is created as an SKScrollingReel, which the casts below rely on.
            return rootObj.AddComponent<SKScrollingReel>();
        }

        private void OnReelStartTremblingCallback(object sender, EventArgs e)
        {
            SKScrollingReel reel = (SKScrollingReel) sender;
            // The handler removes itself, so it fires only once for each subscription.
            reel.OnReelStartTrembling -= new EventHandler<EventArgs>(this.OnReelStartTremblingCallback);
            this.AntelopeController.ShowAnticipationAntelopes(this.m_FirstTremblingReelIdx, this.fStopTremblingDelay);
            // Reels before the first trembling one have already stopped; they start trembling now
            // as well.
            for (byte i = 0; i < this.m_FirstTremblingReelIdx; i = (byte) (i + 1))
            {
                SKScrollingReel reel2 = (SKScrollingReel) base.Reels[i];
                reel2.StartTrembling();
            }
        }

        protected override void onSpinCompleted()
        {
            // This also cancels a pending TremblingStopDelay from an earlier spin.
            base.StopAllCoroutines();
            SKScrollingReel reel = (SKScrollingReel) base.Reels[base.Reels.Count - 1];
            if (reel.M_bTrembling)
            {
                this.AntelopeController.HideAnticipationAntelopes();
                base.StartCoroutine("TremblingStopDelay");
            }
            else
            {
                base.onSpinCompleted();
            }
        }

        public void SetReelSetResultData(bool[] scatterSoundLogic, bool[] tremblingLogic)
        {
            // Arrays of different lengths change nothing, leaving each reel's earlier settings in
            // place.
            if (scatterSoundLogic.Length == tremblingLogic.Length)
            {
                byte index = 0;
                bool flag = false;
                for (byte i = 0; i < scatterSoundLogic.Length; i = (byte) (i + 1))
                {
                    SKScrollingReel reel = (SKScrollingReel) base.Reels[i];
                    if (scatterSoundLogic[i])
                    {
                        // Scatter sounds are handed out in order. For example, the flags false,
                        // true, false, true give reel 1 sound 0 and reel 3 sound 1.
                        reel.ReelScatterStopSound = this.ReelScatterStopSounds[index];
                        index = (byte) (index + 1);
                    }
                    else
                    {
                        reel.ReelScatterStopSound = string.Empty;
                    }
                    reel.bTremblingWhenStop = tremblingLogic[i];
                    // Only the first trembling reel gets the callback, and its index is where the
                    // antelope starts from.
                    if (!flag && tremblingLogic[i])
                    {
                        flag = true;
                        this.m_FirstTremblingReelIdx = i;
                        reel.OnReelStartTrembling += new EventHandler<EventArgs>(this.OnReelStartTremblingCallback);
                    }
                }
            }
        }

        private IEnumerator TremblingStopDelay()
        {
            // Waits the same delay that was passed to the antelope for its hurried finish, then
            // stops all reels trembling and completes the spin.
            WaitForSeconds delay = new WaitForSeconds(this.fStopTremblingDelay);
            yield return delay;
            for (byte i = 0; i < base.Reels.Count; i = (byte) (i + 1))
            {
                SKScrollingReel reel = (SKScrollingReel) base.Reels[i];
                reel.StopTrembling();
            }
            base.onSpinCompleted();
            yield break;
        }
    }
}
