/*
 * Changes a ScrollingReel's scroll speed and stop delay for an anticipation spin, then puts both
 * back. Start saves the original values and applies NewStopDelay at once. StartSlowDown moves the
 * state from not active to accelerate. Update then blends the speed toward NewScrollSpeed over
 * TransitionTime seconds and holds it there. The reel's stop event restores both originals,
 * unsubscribes from the reel and destroys the component.
 */
using UnityEngine;

namespace Genesis.Presentation.Reels.Behaviours
{
    public class AnticipationBehaviour : ReelBehaviour
    {
        public float NewScrollSpeed = 0;
        public float TransitionTime = 0;
        public float NewStopDelay = 0;

        float m_fOriginalSpinSpeed = 0;
        float m_fOriginalStopDelay = 0;
        float m_fTimer = 0;


        /// <summary>
        /// Found in Start; when the GameObject has no ScrollingReel it stays null, Update returns
        /// at once and no speed is changed.
        /// </summary>
        protected ScrollingReel m_oReel;

        protected enum EState
        {
            eNotActive,
            eAccelerate,
            eSpin,
        }
        protected EState m_eState;

        public virtual void Start()
        {
            m_oReel = gameObject.GetComponent<ScrollingReel>();

            if (null != m_oReel)
            {
                m_fOriginalStopDelay = m_oReel.StopDelay;
                m_oReel.StopDelay = NewStopDelay;

                m_fOriginalSpinSpeed = m_oReel.ScrollSpeed;

                m_fTimer = 0.0f;
                m_eState = EState.eNotActive;
            }
        }

        public override void OnReelSpinStart()
        {
 
        }

        /// <summary>
        /// Only moves from not active to accelerate; calls in any other state are ignored, so a
        /// running blend is never restarted.
        /// </summary>
        public void StartSlowDown()
        {
            if (EState.eNotActive == m_eState)
            {
                m_eState = EState.eAccelerate;
            }
        }

        public override void OnReelSpinStop()
        {
            if (null != m_oReel)
            {
                m_oReel.ScrollSpeed = m_fOriginalSpinSpeed;
                m_oReel.StopDelay = m_fOriginalStopDelay;
            }
            Deinit();
            Destroy(this);
        }

		protected virtual void Update()
		{
            if (null == m_oReel)
                return;
            switch (m_eState)
            {
                case EState.eAccelerate:
                {
                    m_fTimer += Time.deltaTime;

                    float fInterpVal = (NewScrollSpeed - m_fOriginalSpinSpeed);
                    float fInterpTime = (m_fTimer / TransitionTime);

                    if (fInterpTime > 1.0f)
                    {
                        fInterpTime = 1.0f;
                        m_eState = EState.eSpin;
                    }
                    if (fInterpTime < 0.0f)
                    {
                        fInterpTime = 0.0f;
                    }

                    // Linear blend: with original 10, new 30 and TransitionTime 0.5, a timer of
                    // 0.25 gives a fraction of 0.5 and a speed of 20. Once the fraction passes 1
                    // it is clamped and the state becomes spin.
                    m_oReel.ScrollSpeed = (fInterpVal * fInterpTime) + m_fOriginalSpinSpeed;
                    break;
                }
                case EState.eSpin:
                {
                    m_oReel.ScrollSpeed = NewScrollSpeed;
                    break;
                }
                default: break;
            }
		}
    }
}
