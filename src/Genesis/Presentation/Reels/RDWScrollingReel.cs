/*
 * Scrolling reel that sizes its own top and bottom masks, can set its symbols shaking one after
 * another, and on stop may play a scatter sound instead of running the base stop handling.
 * OnReelStop reads the public trembling flag and stop sound, and StopTrembling clears both, so a
 * value set before one stop does not carry over past StopTrembling. The first and last symbol
 * slots are reset when a spin begins and hidden when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Genesis.Presentation;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Symbols.Flexible;
using Genesis.M4.BusinessLogic;
using Genesis.Audio;

namespace Genesis.Presentation.Reels
{
    public class RDWScrollingReel : ScrollingReel
    {
        private enum E_ReelPresentationStatus
        {
            eNone,
            eTrembling
        }
        public string ReelScatterStopSound;
        public bool bTremblingWhenStop;
        /// <summary>
        /// Raised on each StartTrembling call, after the shaking coroutine has been started.
        /// </summary>
        public EventHandler<EventArgs> OnReelStartTrembling;
        private E_ReelPresentationStatus eCurrentSlideStatus;
        public bool M_bTrembling
        {
            get
            {
                return (eCurrentSlideStatus == E_ReelPresentationStatus.eTrembling);
            }           
        }
        protected override void initMasks(float fSymbolWidth, float fSymbolHeight)
        {
            // When no prefab is assigned, the default is loaded and stored in ReelMaskPrefab, so
            // later calls reuse it instead of loading again.
            GameObject prefabMask = (null == ReelMaskPrefab) ? (GameObject)Resources.Load(mc_sDefaultMaskPrefab, typeof(GameObject)) : ReelMaskPrefab;
            if (null == ReelMaskPrefab) ReelMaskPrefab = prefabMask;
            m_oTopMask = GameObject.Instantiate(prefabMask);
            m_oTopMask.layer = this.gameObject.layer;
            m_oTopMask.name = "ReelTopMask";
            m_oTopMask.transform.parent = this.gameObject.transform;
            // With symbol height 100, spacing 10 and 3 rows, the top mask sits at y 110 and the
            // bottom one at -(110 × 3) - 50 = -380, each 330 tall; a non-zero symbol origin shifts
            // both by width × x and height × y.
            m_oTopMask.transform.localPosition = new Vector3(0.0f, fSymbolHeight + symbolSpacing, 50f);
            Vector2 symbolOrigin = this.SymbolOrigin;
            if (Vector2.zero != symbolOrigin)
            {
                m_oTopMask.transform.localPosition = m_oTopMask.transform.localPosition + new Vector3(fSymbolWidth * symbolOrigin.x, fSymbolHeight * symbolOrigin.y, 0);
            }
            // The top mask is twice the symbol width and the bottom one a single symbol width,
            // each centred at x 0 before the origin shift.
            m_oTopMask.transform.localScale = new Vector3(fSymbolWidth * 2, 3f * (fSymbolHeight + symbolSpacing));
                                   
            m_oBottomMask = GameObject.Instantiate(prefabMask);
            m_oBottomMask.layer = this.gameObject.layer;
            m_oBottomMask.name = "ReelBottomMask";
            m_oBottomMask.transform.parent = this.gameObject.transform;
            m_oBottomMask.transform.localPosition = new Vector3(0.0f, -(fSymbolHeight + symbolSpacing) * m_nRows - (fSymbolHeight / 2.0f), 50f);
            if (Vector2.zero != symbolOrigin)
            {
                m_oBottomMask.transform.localPosition = m_oBottomMask.transform.localPosition + new Vector3(fSymbolWidth * symbolOrigin.x, fSymbolHeight * symbolOrigin.y, 0);
            }
            m_oBottomMask.transform.localScale = new Vector3(fSymbolWidth, 3f * (fSymbolHeight + symbolSpacing));
        }
        public void StartTrembling()
        {
            eCurrentSlideStatus = E_ReelPresentationStatus.eTrembling;
            StartCoroutine("Trembling");
            if (null != OnReelStartTrembling)
            {
                OnReelStartTrembling(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// One symbol starts shaking every 0.05 seconds; the loop ends early if the status has
        /// returned to eNone between waits.
        /// </summary>
        IEnumerator Trembling()
        {
            for (byte i = 0; i < Symbols.Count; ++i)
            {
                if (eCurrentSlideStatus == E_ReelPresentationStatus.eNone)
                {
                    yield break;
                }
                yield return new WaitForSeconds(0.05f);
                // Every entry of Symbols must be a FlexibleSymbol for this cast to succeed, here
                // and in StopTrembling.
                FlexibleSymbol symbol = (FlexibleSymbol)Symbols[i];
                symbol.Shaking(true);
            }
        }
        public void StopTrembling()
        {
            // StopAllCoroutines ends every coroutine running on this component, including any the
            // base reel started on it, not only Trembling.
            StopAllCoroutines();
            bTremblingWhenStop = false;
            ReelScatterStopSound = string.Empty;
            // Shaking is switched off only if the reel was trembling; on an idle reel, this call
            // only clears the flag and the sound.
            if (eCurrentSlideStatus == E_ReelPresentationStatus.eTrembling)
            {
                eCurrentSlideStatus = E_ReelPresentationStatus.eNone;
                for (byte i = 0; i < Symbols.Count; ++i)
                {
                    FlexibleSymbol symbol = (FlexibleSymbol)Symbols[i];
                    symbol.Shaking(false);
                }
            }
        }
        protected override void OnReelSpin()
        {
            ShowExtraSymbols();
            base.OnReelSpin();
        }
        protected override void OnReelStop()
        {
            // The base stop handling runs only when no scatter stop sound is set; otherwise that
            // sound plays in its place.
            if (string.IsNullOrEmpty(ReelScatterStopSound))
            {
                base.OnReelStop();
            }
            else
            {
                if (null != AudioManager.Get())
                {
                    AudioManager.Get().Play(ReelScatterStopSound);
                }
            }
            // Trembling starts after either branch above, so it does not depend on whether a
            // scatter sound was set.
            if (bTremblingWhenStop)
            {
                StartTrembling();
            }
            HideExtraSymbols();
        }
        private void HideExtraSymbols()
        {
            FlexibleSymbol symbol;
            // Index 0 and the last index are the slots reset by ShowExtraSymbols when a spin
            // starts; with a single symbol, both refer to the same one.
            symbol = (FlexibleSymbol)m_aoSymbols[0];
            symbol.Hide();
            symbol = (FlexibleSymbol)m_aoSymbols[m_aoSymbols.Length - 1];
            symbol.Hide();
        }
        private void ShowExtraSymbols()
        {
            FlexibleSymbol symbol;
            symbol = (FlexibleSymbol)m_aoSymbols[0];
            symbol.Reset();
            symbol = (FlexibleSymbol)m_aoSymbols[m_aoSymbols.Length - 1];
            symbol.Reset();
        }
    }
}
