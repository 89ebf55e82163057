/*
 * Reel set that builds RDWScrollingReel reels and assigns each one its scatter stop sound and
 * trembling from the flags the slot machine computes. After each SpinAllReels it listens for the
 * base SpinComplete. On that event it raises rdwSpinComplete at once, or, when the last reel is
 * trembling, hides the anticipation, waits, stops all trembling and only then raises it. The first
 * reel flagged to tremble drives the anticipation display and makes every reel to its left tremble
 * too.
 */
using UnityEngine;
using System.Collections;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;
using System;

namespace Genesis.Presentation.Reels
{
    public class RDWScrollingReelSet : ScrollingReelSet
    {
        /// <summary>
        /// Public delegate field raised only from OnReelSpinCompleted; the slot machine subscribes
        /// to it instead of SpinComplete.
        /// </summary>
        public EventHandler<ReelSetSpinCompleteEvent> rdwSpinComplete;
        [SerializeField]
        private RDWAnticipationController ReindeerController;
        [SerializeField]
        private string[] ReelScatterStopSounds;
        [SerializeField]
        private float fStopTremblingDelay;
        /// <summary>
        /// Index of the first reel flagged to tremble, recorded by SetReelSetResultData and read
        /// when trembling starts.
        /// </summary>
        private byte m_FirstTremblingReelIdx;

        protected override ScrollingReel AddReelComponent(GameObject rootObj)
        {
            ScrollingReel _reel = rootObj.AddComponent<RDWScrollingReel>();
            return _reel;
        }
        //--------------------------------------------------------------------------
        public override void SpinAllReels(bool isPlaySound = true)
        {
            base.SpinAllReels();
            // Subscribing after every spin pairs with the unsubscribe in onSpinCompleted, so the
            // handler fires once per spin.
            SpinComplete += onSpinCompleted;
        }
        //--------------------------------------------------------------------------
        public override void PlaySpinReelsSFX()
        {
            // Spin sound effects are muted during free spins, read through the slot machine
            // singleton cast to its RDW type.
            if (((EVDALIX.Games.I0.RDWSlotMachine)EVDALIX.Games.I0.SlotMachine.ms_oInstance).MIsfreeSpin == false)
            {
                base.PlaySpinReelsSFX();
            }
        }
        //--------------------------------------------------------------------------
        public void SetReelSetResultData(bool[] scatterSoundLogic, bool[] tremblingLogic)
        {
            // Arrays of different lengths leave every reel's previous settings unchanged.
            if (scatterSoundLogic.Length != tremblingLogic.Length)
                return;

            byte scatterSymbolCount = 0;
            bool hasTremblingReel = false;

            for (byte i = 0; i < scatterSoundLogic.Length; ++i)
            {
                RDWScrollingReel reel = (RDWScrollingReel)Reels[i];

                if (scatterSoundLogic[i])
                {
                    // Sounds are handed out in the order of flagged reels: with flags F,T,T,F,F,
                    // reel 1 gets the first sound and reel 2 the second, so the array needs an
                    // entry for every flagged reel.
                    reel.ReelScatterStopSound = ReelScatterStopSounds[scatterSymbolCount];
                    ++scatterSymbolCount;
                }
                else
                {
                    reel.ReelScatterStopSound = string.Empty;
                }

                reel.bTremblingWhenStop = tremblingLogic[i];
                // Only the first trembling reel gets the start callback.
                if (!hasTremblingReel && tremblingLogic[i])
                {
                    hasTremblingReel = true;
                    m_FirstTremblingReelIdx = i;
                    reel.OnReelStartTrembling += OnReelStartTremblingCallback;
                }
            }
        }
        //--------------------------------------------------------------------------
        private void OnReelStartTremblingCallback(object sender, EventArgs e)
        {
            RDWScrollingReel reel = (RDWScrollingReel)sender;
            // The callback removes itself so it runs once per spin.
            reel.OnReelStartTrembling -= OnReelStartTremblingCallback;

            ReindeerController.ShowAnticipation(m_FirstTremblingReelIdx, fStopTremblingDelay);
            // Reels to the left of the first trembling one start trembling as well.
            for (byte i = 0; i < m_FirstTremblingReelIdx; ++i)
            {
                RDWScrollingReel rdwReel = (RDWScrollingReel)Reels[i];
                rdwReel.StartTrembling();
            }
        }
        //--------------------------------------------------------------------------
        protected void onSpinCompleted(object sender, ReelSetSpinCompleteEvent e)
        {
            SpinComplete -= onSpinCompleted;
            // Cancels coroutines still running on this reel set, such as an earlier
            // TremblingStopDelay.
            StopAllCoroutines();
            RDWScrollingReel lastReel = (RDWScrollingReel)Reels[Reels.Count - 1];
            if (lastReel.M_bTrembling)
            {
                ReindeerController.HideAnticipation();
                // Started by name, so the string must match the coroutine method.
                Coroutine cor = StartCoroutine("TremblingStopDelay");
            }
            else
            {
                OnReelSpinCompleted();
            }
        }
        //--------------------------------------------------------------------------
        private IEnumerator TremblingStopDelay()
        {
            yield return new WaitForSeconds(fStopTremblingDelay);
            for (byte i = 0; i < Reels.Count; ++i)
            {
                RDWScrollingReel _reel = (RDWScrollingReel)Reels[i];
                _reel.StopTrembling();
            }
            // A further 0.2 s pause follows the stop before completion is reported.
            yield return new WaitForSeconds(0.2f);
            OnReelSpinCompleted();
        }
        //--------------------------------------------------------------------------
        private void OnReelSpinCompleted()
        {
            ReelSetSpinCompleteEvent evt = new ReelSetSpinCompleteEvent();
            // The local copy avoids a null call if the field changes between the check and the
            // invocation.
            EventHandler<ReelSetSpinCompleteEvent> handler = rdwSpinComplete;
            if (handler != null)
            {
                handler(this, evt);
            }
        }
    }
}
