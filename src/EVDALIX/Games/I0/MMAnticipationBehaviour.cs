/*
 * Adds a timed anticipation effect to one reel. Start waits StartTime seconds in a coroutine.
 * PlayAnticipation then plays the sound and spawns the particle prefab under the reel, with a
 * DestroyAfterSeconds timer set to PlayTime. Abort finds those timers among the reel's children
 * and cuts their wait to zero. MMSlotMachine sets the public fields right after adding this
 * behaviour, and they are first read in Start and in the coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Genesis;
using Genesis.Audio;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Behaviours;
using Genesis.Presentation.Symbols;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I001/Anticipation Behaviour")]
    public class MMAnticipationBehaviour : AnticipationBehaviour
    {
        /// <summary>
        /// Seconds from Start until the sound and particles play.
        /// </summary>
        public float StartTime = 0.0f;
        /// <summary>
        /// Seconds written into the spawned effect's DestroyAfterSeconds timer as its WaitTime.
        /// </summary>
        public float PlayTime = 0.0f;
        public string AnticipateSound = null;

        public GameObject AnticipationPrefab = null;
        protected float m_fStartTime = 0.0f;

        protected readonly Vector3 mc_vScale = new Vector3(2.0f, 2.0f, 2.0f);
        /// <summary>
        /// Local offset of the effect from the reel's origin. The scale of 2 on each axis goes to
        /// every child particle system, not to the spawned root.
        /// </summary>
        protected readonly Vector3 mc_vOffset = new Vector3(32, -200, -100.0f);

        protected void PlayAnticipation()
        {
            // A null sound name only skips the audio; the particles still spawn.
            if(null != AnticipateSound)
            {
                AudioManager.Get().Play(AnticipateSound);
            }

            GameObject oBonusParticle = Instantiate(AnticipationPrefab) as GameObject;
            // Parenting to the reel is what lets Abort find this effect's timer among the reel's
            // children.
            oBonusParticle.transform.parent = m_oReel.transform;
            oBonusParticle.transform.localPosition = mc_vOffset;

            var oList = oBonusParticle.GetComponentsInChildren<ParticleSystem>();

            foreach (var i in oList)
            {
                i.gameObject.transform.localScale = mc_vScale;
            }

            Genesis.Util.DestroyAfterSeconds oDestroyTimer = oBonusParticle.AddComponent<Genesis.Util.DestroyAfterSeconds>();
            oDestroyTimer.WaitTime = PlayTime;
        }

        /// <summary>
        /// Sets the wait of every DestroyAfterSeconds under the reel to zero, including the ones
        /// PlayAnticipation added.
        /// </summary>
        public void Abort()
        {
            var list = m_oReel.gameObject.GetComponentsInChildren<Genesis.Util.DestroyAfterSeconds>();

            if (null != list)
            {
                foreach(var i in list)
                {
                    i.WaitTime = 0.0f;
                }
            }
        }
        
		public override void Start() 
        {
            base.Start();

            // With no reel nothing is scheduled, so neither the sound nor the effect plays.
            if (null == m_oReel)
                return;
            
            StartCoroutine(PlayAfterSeconds());
        }

        protected IEnumerator PlayAfterSeconds()
        {
            yield return new WaitForSeconds(StartTime);
            PlayAnticipation();
        }
    }
}
