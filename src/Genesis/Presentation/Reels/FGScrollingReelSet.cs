/*
 * Reel set that creates FGScrollingReel components and tells each reel, for each spin, whether to
 * play a scatter stop sound and whether to tremble when it stops. When the first trembling reel
 * starts, the reels before it tremble too and the anticipation sound starts. onSpinCompleted ends
 * all trembling and that sound before running the base completion.
 */
using Genesis.Audio;
using System;
using UnityEngine;

namespace Genesis.Presentation.Reels
{
    public class FGScrollingReelSet : ScrollingReelSet
    {
        [SerializeField]
        private string[] ReelScatterStopSounds;
        [SerializeField]
        private string strAnticipationSound = "Reel.Anticipation"; 

        [SerializeField]
        private float fStopTremblingDelay;

        protected override ScrollingReel AddReelComponent(GameObject rootObj)
        {
            // Every reel is an FGScrollingReel, which the casts below depend on.
            ScrollingReel reel = rootObj.AddComponent<FGScrollingReel>();
            return reel;
        }

        byte m_FirstTremblingReelIdx;

        public void SetReelSetResultData(bool[] scatterSoundLogic, bool[] tremblingLogic)
        {
            // If the lengths differ, every reel keeps its settings from the previous call.
            if (scatterSoundLogic.Length != tremblingLogic.Length)
            {
                return;
            }

            byte ReelScatterStopSoundsInx = 0;

            bool bTremblingSet = false;

            for (byte i = 0; i < scatterSoundLogic.Length; i++)
            {
                FGScrollingReel fgReel = (FGScrollingReel)Reels[i];
                if (scatterSoundLogic[i])
                {

                    // Stop sounds are handed out in order of the scatter reels. With
                    // scatterSoundLogic [true, false, true], reel 0 gets sound 0, reel 2 gets
                    // sound 1, and reel 1 gets none.
                    fgReel.ReelScatterStopSound = ReelScatterStopSounds[ReelScatterStopSoundsInx];
                    ReelScatterStopSoundsInx++;
                }
                else
                {
                    fgReel.ReelScatterStopSound = string.Empty;
                }

                fgReel.bTremblingWhenStop = tremblingLogic[i];
                // Only the first trembling reel subscribes. With tremblingLogic [false, false,
                // true, true, false], reel 2 is recorded and subscribed, while reel 3 trembles on
                // its own when it stops.
                if( !bTremblingSet && tremblingLogic[i])
                {
                    bTremblingSet = true;
                    m_FirstTremblingReelIdx = i;
                    fgReel.OnReelStartTrembling += OnReelStartTremblingCallback;
                }
            }
        }

        void OnReelStartTremblingCallback(object sender, EventArgs e)
        {
            FGScrollingReel CallBackReel = (FGScrollingReel)sender;

            // Unsubscribing makes the handler run once per subscription, even if the reel starts
            // trembling again.
            CallBackReel.OnReelStartTrembling -= OnReelStartTremblingCallback;

            // Reels 0 to m_FirstTremblingReelIdx - 1 start trembling together with the reel that
            // raised the event.
            for (byte r = 0; r < m_FirstTremblingReelIdx; r++)
            {
                FGScrollingReel fgReel = (FGScrollingReel)Reels[r];
                fgReel.StartTrembling();
            }

            FGAudioManager audioManager = (FGAudioManager)AudioManager.Get();
            if (null != audioManager)
            {
                if (!string.IsNullOrEmpty(strAnticipationSound))
                {
                    audioManager.Play(strAnticipationSound);
                }
            }
        }        

        protected override void onSpinCompleted()
        {
            StopAllCoroutines();
            for (byte r = 0; r < Reels.Count; r++)
            {
                FGScrollingReel fgReel = (FGScrollingReel)Reels[r];
                fgReel.StopTrembling();
            }

            FGAudioManager audioManager = (FGAudioManager)AudioManager.Get();
            if (null != audioManager)
            {
                if (!string.IsNullOrEmpty(strAnticipationSound))
                {
                    audioManager.StopSound(strAnticipationSound);
                }
            }

            base.onSpinCompleted();
        }

  
    }

}
