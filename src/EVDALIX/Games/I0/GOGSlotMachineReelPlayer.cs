/*
 * Switches the masks on all reels one after another with a short stagger, counting completions in
 * SwitchingMasksReelCount. It raises onSwitchMasksComplete once every reel has reported back. Spin
 * start and anticipation data go on to the reels.
 */
using System;
using System.Collections;
using UnityEngine;
using Genesis.Presentation.Reels;

namespace EVDALIX.Games.I0
{
    public class GOGSlotMachineReelPlayer : SlotReelPlayer
    {
        private const float animationDelay = 0.05f;
        public EventHandler<EventArgs> onSwitchMasksComplete;
        private int SwitchingMasksReelCount;

        public void SwitchingMasks(bool state)
        {
            StartCoroutine(StartSwitchingMasks(state));
        }

        private IEnumerator StartSwitchingMasks(bool state)
        {
            // The counter holds the full reel count before any reel starts, so a reel that
            // finishes during the stagger cannot bring it to zero early. Every reel must be a
            // GOGScrollingReel, or the subscribe line throws.
            SwitchingMasksReelCount = Reels.Reels.Count;
            for (int i = 0; i < Reels.Reels.Count; i++)
            {
                GOGScrollingReel reel = Reels.Reels[i] as GOGScrollingReel;
                reel.onSwitchMasksComplete += OnSwitchMasksComplete;
                ///< 대기 시간을 두지 않으면 잔상이 생김.
                Coroutine coroutine = StartCoroutine(reel.SwitchMasks(animationDelay, state));
                yield return new WaitForSeconds(animationDelay);
            }
        }

        /// <summary>
        /// Each reel unsubscribes when it reports, so the next switch subscribes afresh. With five
        /// reels, the fifth call brings the counter to zero and fires the event.
        /// </summary>
        private void OnSwitchMasksComplete(object sender, EventArgs e)
        {
            (sender as GOGScrollingReel).onSwitchMasksComplete -= OnSwitchMasksComplete;
            SwitchingMasksReelCount--;
            if (SwitchingMasksReelCount > 0) return;

            onSwitchMasksComplete?.Invoke(this, EventArgs.Empty);
        }

        public override void PlaySpin()
        {
            PlaySpinSound(true);
            reels.SpinAllReels(false);
        }

        public void OnPlayReelSpinSFX()
        {
            Reels.PlaySpinReelsSFX();
        }

        public void SetAnticipationReelData(bool[] scatterSoundLogic)
        {
            // Direct cast: it throws if the reel set is not a GOGScrollingReelSet.
            GOGScrollingReelSet reelSet = (GOGScrollingReelSet)Reels;
            reelSet.SetReelSetResultData(scatterSoundLogic);
        }
    }
}
