/*
 * Scrolling reel that adds a scatter stop sound and a trembling anticipation effect. The first and
 * last entries of m_aoSymbols are visible only while the reel spins: Init and OnReelStop hide
 * them, and OnReelSpin shows them. FGScrollingReelSet writes ReelScatterStopSound and
 * bTremblingWhenStop for each spin. OnReelStop uses them, and StopTrembling clears them. Trembling
 * casts every symbol to FGGAFSymbol, so the reel must hold only that type.
 */
using Genesis.Audio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Genesis.Presentation.Symbols; 
using Genesis.Presentation.Symbols.GAF;

namespace Genesis.Presentation.Reels
{
    public class FGScrollingReel : ScrollingReel
    {
        enum E_ReelPresentationStatus
        {
            eNone,
            eTrembling
        }

        E_ReelPresentationStatus eCurrentSlideStatus;

        [SerializeField]
        public string ReelScatterStopSound;

        public bool bTremblingWhenStop;

        public bool M_bTrembling 
        { 
            get { return eCurrentSlideStatus == E_ReelPresentationStatus.eTrembling; } 
        } 

        public override void Init(List<string> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols)
        {
            base.Init(lsSymbolNames, nReelIndex, nNumVisibleSymbols);
            if (m_aoSymbols[0].gameObject.activeSelf)
            {
                m_aoSymbols[0].gameObject.SetActive(false);
            }
            if (m_aoSymbols[m_aoSymbols.Length - 1].gameObject.activeSelf)
            {
                m_aoSymbols[m_aoSymbols.Length - 1].gameObject.SetActive(false);
            }
        }

        protected override void OnReelSpin()
        {
            if (!m_aoSymbols[0].gameObject.activeSelf)
            {
                m_aoSymbols[0].gameObject.SetActive(true);
            }
            if (!m_aoSymbols[m_aoSymbols.Length - 1].gameObject.activeSelf)
            {
                m_aoSymbols[m_aoSymbols.Length - 1].gameObject.SetActive(true);
            }
        }

        protected override void OnReelStop()
        {
            if (m_aoSymbols[0].gameObject.activeSelf)
            {
                m_aoSymbols[0].gameObject.SetActive(false);
            }
            if (m_aoSymbols[m_aoSymbols.Length - 1].gameObject.activeSelf)
            {
                m_aoSymbols[m_aoSymbols.Length - 1].gameObject.SetActive(false);
            }

            // When a scatter stop sound is assigned, that sound plays and base.OnReelStop is not
            // called. The base stop handling runs only when no sound is set.
            if( string.IsNullOrEmpty(ReelScatterStopSound) )
            {
                base.OnReelStop();
            }
            else
            {
                Genesis.Audio.AudioManager audioManager =  Genesis.Audio.AudioManager.Get();
                if (null != audioManager)
                {
                        audioManager.Play(ReelScatterStopSound);
                }
            }
            if (bTremblingWhenStop)
            {
                StartTrembling();
            }
        }

        /// <summary>
        /// Raised on every StartTrembling call. FGScrollingReelSet subscribes on the first
        /// trembling reel so it can start the reels before it.
        /// </summary>
        public EventHandler<EventArgs> OnReelStartTrembling;

        public void StartTrembling()
        {
            eCurrentSlideStatus = E_ReelPresentationStatus.eTrembling;
            StartCoroutine("Trembling");

            var handler = OnReelStartTrembling;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        IEnumerator Trembling()
        {
            // Symbols start anticipation 0.1 s apart from index 0, so with three symbols the last
            // starts at 0.2 s. The loop ends early once StopTrembling has reset the status.
            for (byte s = 0; s < Symbols.Count; s++)
            {
                if(eCurrentSlideStatus == E_ReelPresentationStatus.eNone)
                {
                    break;
                }

                    FGGAFSymbol symbolToStop = (FGGAFSymbol)Symbols[s];
                    symbolToStop.StartAniticipation();
                    yield return new WaitForSeconds(0.1f);               
            }
        }

        public void StopTrembling()
        {
            // Clearing both per-spin fields means the next spin neither trembles nor plays a
            // scatter sound unless the reel set assigns them again.
            StopAllCoroutines();
            bTremblingWhenStop = false;
            ReelScatterStopSound = string.Empty;

            // Symbols get StopAniticipation only if this reel was trembling, so a repeated call
            // changes nothing.
            if (eCurrentSlideStatus == E_ReelPresentationStatus.eTrembling) 
            {
                eCurrentSlideStatus = E_ReelPresentationStatus.eNone;

                for (byte s = 0; s < Symbols.Count; s++)
                {
                    FGGAFSymbol symbolToStop = (FGGAFSymbol)Symbols[s];
                    symbolToStop.StopAniticipation();
                }
            }
        }
    
    }
}
