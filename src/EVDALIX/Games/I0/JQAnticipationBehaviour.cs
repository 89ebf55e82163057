/*
 * Shows an anticipation effect on one reel while it spins. Start schedules PlayAnticipation
 * through a coroutine that first waits StartTime seconds. Start also hooks the reel's
 * ReelReadyToStop event so the inherited StartSlowDown runs when the reel can stop.
 * PlayAnticipation starts the sound and parents a particle prefab to the reel; the prefab is given
 * a DestroyAfterSeconds with PlayTime. When the reel spin stops, Abort cancels the pending
 * coroutine, zeroes the DestroyAfterSeconds waits under the reel and stops the sound, and Deinit
 * removes the event handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Genesis.Util;
using Genesis.Audio;
using Genesis.Presentation.Reels.Behaviours;

using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I001/Anticipation Behaviour")]
    public class JQAnticipationBehaviour : AnticipationBehaviour
    {
        /// <summary>
        /// Delay in seconds that PlayAfterSeconds waits before calling PlayAnticipation.
        /// </summary>
        public float StartTime;
        /// <summary>
        /// Lifetime in seconds handed to the DestroyAfterSeconds added to each spawned effect.
        /// </summary>
        public float PlayTime;
        /// <summary>
        /// Audio name passed to AudioManager; when null, both PlayAnticipation and Abort skip the
        /// sound.
        /// </summary>
        public string AnticipateSound;
        public GameObject AnticipationPrefab;

        protected float m_fStartTime;

        /// <summary>
        /// Handle to the pending PlayAfterSeconds coroutine, kept so Abort can cancel it before the
        /// effect appears; null after Abort.
        /// </summary>
        private Coroutine m_oPlayRoutine;

        /// <summary>
        /// Applied to every ParticleSystem object inside the spawned prefab, not to the prefab
        /// root.
        /// </summary>
        protected readonly Vector3 mc_vScale = new Vector3(2.0f, 2.0f, 2.0f);
        /// <summary>
        /// Local position of the effect relative to the reel it is parented to.
        /// </summary>
        protected readonly Vector3 mc_vOffset = new Vector3(20.0f, -200.0f, -100.0f);

        //==========================================================================
        // FUNCTIONS
        //==========================================================================

        // ---------------------------------------------------------------------------
        // Awake
        // ---------------------------------------------------------------------------
        public override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Added to ReelReadyToStop in Start and removed in Deinit.
        /// </summary>
        private void OnReelReadyToStop(object sender, EventArgs e)
        {
            this.StartSlowDown();
        }

        // ---------------------------------------------------------------------------
        // Deinit
        // ---------------------------------------------------------------------------
        public override void Deinit()
        {
            base.Deinit();
            m_oReel.ReelReadyToStop -= this.OnReelReadyToStop;
        }

        protected void PlayAnticipation()
        {
            // The IsPlaying check stops a second reel from restarting a sound that is already
            // running.
            if(AnticipateSound != null)
            {
                AudioManager audio = AudioManager.Get();
                if(!audio.IsPlaying(AnticipateSound))
                    audio.Play(AnticipateSound);
            }

            GameObject starGO = (GameObject)GameObject.Instantiate(AnticipationPrefab);
            // The parent is set before localPosition so that mc_vOffset is measured in the reel's
            // space.
            starGO.transform.parent = m_oReel.transform;
            starGO.transform.localPosition = mc_vOffset;

            ParticleSystem[] comps = starGO.GetComponentsInChildren<ParticleSystem>();
            foreach (var comp in comps)
            {
                comp.gameObject.transform.localScale = mc_vScale;
            }

            DestroyAfterSeconds waiter = starGO.AddComponent<DestroyAfterSeconds>();
            waiter.WaitTime = PlayTime;
        }
        
        /// <summary>
        /// Safe to call more than once: the coroutine handle is cleared after stopping, and the
        /// sound is only stopped while it plays.
        /// </summary>
        public void Abort()
        {
            if (m_oPlayRoutine != null)
            {
                StopCoroutine(m_oPlayRoutine);
                m_oPlayRoutine = null;
            }
            // This reaches every DestroyAfterSeconds anywhere under the reel, not only the ones
            // PlayAnticipation added, and cuts each wait to zero.
            var waiters = m_oReel.gameObject.GetComponentsInChildren<DestroyAfterSeconds>();
            if (waiters != null)
            {
                foreach (var waiter in waiters)
                {
                    waiter.WaitTime = 0.0f;
                }
            }
            if(AnticipateSound != null)
            {
                AudioManager audio = AudioManager.Get();
                if(audio.IsPlaying(AnticipateSound))
                    audio.StopSound(AnticipateSound);
            }
        }

        // ---------------------------------------------------------------------------
        // Start
        // ---------------------------------------------------------------------------
        public override void Start()
        {
            base.Start();
            // Without a reel neither the delayed effect nor the ready-to-stop handler is set up.
            if (null != m_oReel)
            {
                m_oPlayRoutine = StartCoroutine(this.PlayAfterSeconds());
                m_oReel.ReelReadyToStop += this.OnReelReadyToStop;
            }
        }

        protected IEnumerator PlayAfterSeconds()
        {
            yield return new WaitForSeconds(StartTime);
            this.PlayAnticipation();
            yield break;
        }

        /// <summary>
        /// Ends the anticipation as soon as the spin stops, even if StartTime has not yet passed.
        /// </summary>
        public override void OnReelSpinStop()
        {
            base.OnReelSpinStop();
            this.Abort();
        }
    }
}
