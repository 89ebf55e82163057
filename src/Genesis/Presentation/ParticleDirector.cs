/*
 * Starts and stops a particle system on the same object so that it follows another renderer: the
 * particles play while that renderer is enabled and stop when it is disabled, checked each physics
 * step. When frameNumber is zero or more, Awake also registers a trigger on a GAFMovieClip found
 * on this object or a parent, so the particles start when that frame is reached.
 */
#region Includes
using UnityEngine;
using GAF.Core;

using GAFInternal.Core;
#endregion

namespace Genesis.Presentation
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleDirector : MonoBehaviour
    {
        //! objetto a seguir
        [SerializeField]
        private Renderer renderedObject;

        [SerializeField] private int frameNumber = -1;

        private ParticleSystem m_oParticles;

        /// <summary>
        /// Last renderer state acted on; it starts false, so a renderer already enabled at startup
        /// causes Play on the first FixedUpdate.
        /// </summary>
        bool m_bParticlesActive;
        // Use this for initialization
        void Awake()
        {
            m_oParticles = gameObject.GetComponent<ParticleSystem>();
            m_bParticlesActive = false;
            if( frameNumber >= 0 )
            {
                GAFMovieClip oParent = gameObject.GetComponentInParent<GAFMovieClip>();
                // The frameNumber guard above keeps negatives out of the uint cast; with no movie
                // clip found, only the renderer-following behaviour remains.
                if( null != oParent )
                    oParent.addTrigger( OnActiveFrame, (uint)frameNumber);
            }
        }

        void OnActiveFrame( GAFBaseClip c )
        {
            if (null == m_oParticles)
                return;

            m_oParticles.Play();
        }

        void FixedUpdate()
        {
            if (null == renderedObject || null == m_oParticles)
                return;

            bool bEnabled = renderedObject.enabled;

            // Play or Stop is issued only when the renderer state changes, not on every physics
            // step.
            if (bEnabled != m_bParticlesActive)
            {
                m_bParticlesActive = bEnabled;
                if (m_bParticlesActive)
                {
                   
                     if( null != m_oParticles )
                         m_oParticles.Play();
                    
                }
                else
                {
                    if (null != m_oParticles)
                        m_oParticles.Stop();
                }
            }
        }
    }
}
