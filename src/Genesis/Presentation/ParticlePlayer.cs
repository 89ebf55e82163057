/*
 * Spawns a particle system from a prefab under this object on demand, plays it, and tears it down
 * when stopped. Play creates the instance lazily, restarts the timer and raises ParticlesStarted.
 * Stop either destroys the instance at once or lets a coroutine wait until its live particle count
 * reaches zero. Update counts time since Play and calls Stop(false) once a positive PlayTime is
 * exceeded, while Pause and Resume only toggle emission on the existing instance.
 */
using System;
using System.Collections;

using UnityEngine;

using Genesis.Extensions;

namespace Genesis.Presentation
{
    public class ParticlePlayer : MonoBehaviour
    {
        public EventHandler<System.EventArgs> ParticlesStarted;
        public EventHandler<System.EventArgs> ParticlesStopped;

        public ParticleSystem Prefab;
        public Vector3 LocalPosition;
        public float PlayTime;
        public float EmissionRate;

        ParticleSystem m_oParticles;
        /// <summary>
        /// Seconds since the last Play; it is reset there and advanced only while PlayTime is
        /// positive.
        /// </summary>
        float m_fTimer;

        public bool isPaused
        {
            get
            {
                if( null != m_oParticles )
                {
                    return m_oParticles.isPaused;
                }
                return false;
            }
        }

        public void Play()
        {
            if (null == Prefab)
                return;

            if( null == m_oParticles )
            {
                CreateInstance();
            }

            if( null != m_oParticles )
            {
                m_oParticles.Play();
                // A rate of zero or less leaves the prefab's own emission rate in place.
                if( EmissionRate > 0.0f )
                    m_oParticles.SetEmissionRate( EmissionRate );
                m_fTimer = 0;
                // Fire event for particles being enabled
                var handler = ParticlesStarted;
                if (handler != null)
                    handler(this, System.EventArgs.Empty);
            }
        }

        public void Pause()
        {
            if (null == m_oParticles)
                return;

            m_oParticles.EnableEmission(false);
        }

        public void Resume()
        {
            if (null == m_oParticles)
                return;

            m_oParticles.EnableEmission(true);
        }

        public void Stop( bool bKillParticles )
        {
            if (null == m_oParticles)
                return;

            m_oParticles.Stop();

            // True removes the instance and its live particles immediately; false lets the
            // existing particles finish before the instance is destroyed.
            if(bKillParticles)
            {
                DestroyParticles();
            }
            else
            {
                // Routine checks for active particles until none remain then destroys them
                Coroutine x = StartCoroutine(finishParticles());
            }
          
        }

        IEnumerator finishParticles()
        {
            while(null!=m_oParticles)
            {
                if( m_oParticles.particleCount > 0)
                {
                    // Waits one frame per check while particles are still alive.
                    yield return true;
                }
                else
                {
                    // Destruction comes only once the count reaches zero, so the last particles
                    // live out their lifetime.
                    DestroyParticles();
                    break;
                }
            }
        }

        private void DestroyParticles()
        {
            if( null != m_oParticles)
            {
                UnityEngine.Object.Destroy(m_oParticles.gameObject);
                m_oParticles = null;
            }
        }

        void CreateInstance()
        {
            if (null == Prefab)
                return;

            m_oParticles = (ParticleSystem)UnityEngine.Object.Instantiate(Prefab);
            m_oParticles.transform.parent = gameObject.transform;
            
            m_oParticles.transform.localPosition = new Vector3(0f, 0f, 0f);
            // Copies this object's layer so cameras that cull by layer treat the particles like
            // their owner.
            m_oParticles.gameObject.layer = gameObject.layer;
        }

        void Update()
        {
            if (null == m_oParticles )
                return;
         
            if( PlayTime > 0.0f )
            {
                m_fTimer += Time.deltaTime;
                // Example: with PlayTime 2 at 60 frames per second, m_fTimer passes 2 after about
                // 121 frames, and emission stops while the remaining particles fade out.
                if( m_fTimer > PlayTime )
                {
                    Stop( false );
                }
            }
        }
    }
}
