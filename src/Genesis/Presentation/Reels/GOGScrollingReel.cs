/*
 * Lets a scrolling reel be told which symbol names to stop on, and toggles one mask and one
 * animation object per row. Init sizes overridenSymbols to the row count and SetSymbols fills it.
 * When the final symbols are queued, the computed strip indices are replaced with the strip
 * positions of those names. SwitchMasks runs as a coroutine and raises onSwitchMasksComplete when
 * it is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Genesis.Audio.I010;
using Genesis.Presentation.Reels;
using UnityEngine;

namespace Genesis.Presentation.Reels
{
    public class GOGScrollingReel : ScrollingReel
    {

        #region Public Field

        public List<GameObject> symbolsAnimation = new List<GameObject>();
        public List<GameObject> masks = new List<GameObject>();
        public EventHandler<EventArgs> onSwitchMasksComplete;
        public string[] overridenSymbols;
        public string ReelScatterStopSound;
        #endregion

        #region Public Method

        public override void Init(List<string> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols)
        {
            base.Init(lsSymbolNames, nReelIndex, nNumVisibleSymbols);
            overridenSymbols = new string[m_nRows];
        }
        /// <summary>
        /// Toggles mask i and animation i together, waiting delay before each and once more before
        /// the event; with 3 masks and 0.1 s the event fires after 0.4 s. symbolsAnimation needs at
        /// least as many entries as masks.
        /// </summary>
        public IEnumerator SwitchMasks(float delay, bool state)
        {
            for (int i = 0; i < masks.Count; i++)
            {
                yield return new WaitForSeconds(delay);
                masks[i].SetActive(state);
                symbolsAnimation[i].SetActive(state);
            }

            OnPlayReelScatterStopSound();

            yield return new WaitForSeconds(delay);
            OnwitchMasksComplete();
        }
        #endregion

        #region Protected Method

        protected override void enqueueFinalSymbols()
        {
            m_queStopIndecies.Clear();

            // Queues rows + 1 indices from the top visible position downward and wraps below zero:
            // with 3 rows, a 20-symbol strip and stop 0, the queue is 2, 1, 0, 19.
            for (int i = 0; i < m_nRows + 1; i++)
            {
                int symbolIndex = (int)m_nStopIndex + (m_nRows - 1) - i;
                if (symbolIndex < 0)
                {
                    symbolIndex += m_lsReelStrip.Count;
                }
                symbolIndex = symbolIndex % m_lsReelStrip.Count;
                m_queStopIndecies.Enqueue(symbolIndex);
            }
            overrideFinalSymbols();
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Symbols needs at least one entry per row, and Init must run first so the array exists.
        /// </summary>
        public void SetSymbols(Genesis.M4.BusinessLogic.ReelSymbol[] Symbols)
        {
            for (int i = 0; i < overridenSymbols.Length; i++)
            {
                overridenSymbols[i] = Symbols[i].Symbol;

            }
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Indices are queued bottom row first. IndexOf takes the first match on the strip, and a
        /// name not on the strip gives -1. The extra last entry is the strip position after the top
        /// row's symbol, wrapping, so a top symbol at 19 on a 20-symbol strip gives 0.
        /// </summary>
        private void overrideFinalSymbols()

        {
            Queue<int> updatedql_nQueue = new Queue<int>();
            int overideIndex = -1;
            for (int i = overridenSymbols.Length - 1; i >= 0; i--)
            {
                overideIndex = m_lsReelStrip.IndexOf(overridenSymbols[i]);
                updatedql_nQueue.Enqueue(overideIndex);
            }
            updatedql_nQueue.Enqueue((overideIndex + 1) % m_lsReelStrip.Count);
            m_queStopIndecies = updatedql_nQueue;
        }

        private void OnwitchMasksComplete()
        {
            EventHandler<EventArgs> handler = onSwitchMasksComplete;
            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// The sound plays once and its name is cleared, so later mask switches stay silent until a
        /// new name is set. The explicit cast needs the audio manager to be a GOGAudioManager.
        /// </summary>
        private void OnPlayReelScatterStopSound()
        {
            if (!string.IsNullOrEmpty(ReelScatterStopSound))
            {
                GOGAudioManager audioManager = (GOGAudioManager)Genesis.Audio.AudioManager.Get();
                if (null != audioManager)
                {
                    audioManager.Play(ReelScatterStopSound);
                    ReelScatterStopSound = string.Empty;
                }
            }
        }

        #endregion

    }
}
