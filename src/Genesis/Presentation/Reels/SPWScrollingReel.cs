/*
 * Scrolling reel that lands on symbols supplied from outside, runs a slide-and-expand sequence for
 * an expanding wild, and plays scatter effects when it stops. SetSymbols stores one name per row,
 * and overrideFinalSymbols turns them into the stop queue. expandWildEvent puts FixedUpdate into a
 * slide mode that shifts the five symbols down until the wild reaches its row, then goExpanding
 * plays the expanding clip and raises OnReelSlideComplete. The next spin shows the hidden symbol
 * again and disables the clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GAF.Core;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Symbols.Flexible;
using Genesis.Presentation.Reels;
using Genesis.Audio;

namespace Genesis.Presentation.Reels
{
	public class SPWScrollingReel : ScrollingReel
    {
		//wild event
		GAFMovieClip expandingClip = null;

		//Normal Scatter Over
		List<int> showEffect = new List<int>();
		/// <summary>
		/// Symbols move down 5 units on each fixed update while sliding.
		/// </summary>
		Vector3 vOffset = new Vector3(0, -5, 0);
		/// <summary>
		/// Resting positions of the five symbol slots, captured when the slide starts and used to
		/// snap symbols back after each shift.
		/// </summary>
		Vector3[] originalPos = new Vector3[5];
		string[] overridenSymbols;
		/// <summary>
		/// Added to the world position of the top symbol to place the expanding clip.
		/// </summary>
		Vector3 expandoManPosOnReel = new Vector3(-50, -40, -160);

		SPWSymbol expandoParentSymbol;
		SPWSymbol[] symbolS = new SPWSymbol[3];
        private enum E_SlideStatus
        {
            eNone = 0,
            eSlideDown,
            eSlideGame,
        }
        E_SlideStatus eCurrentSlideStatus;

        public System.EventHandler<System.EventArgs> OnReelSlideComplete;

        public override void Init(List<string> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols)
        {
            base.Init(lsSymbolNames, nReelIndex, nNumVisibleSymbols);
            overridenSymbols = new string[m_nRows];
        }

		/// <summary>
		/// Lets the reel set add names such as the expanding wild to the strip, so
		/// overrideFinalSymbols can find their index.
		/// </summary>
		public void AddElementToReelStrip(string element)
		{
			m_lsReelStrip.Add(element);
		}

		public void setExpandingClip(GAFMovieClip clip)
		{
			expandingClip = clip;
			expandingClip.enabled = true;
		}

        private void OnReelSlideCompleteCallback()
        {
            System.EventHandler<System.EventArgs> handler = OnReelSlideComplete;

            if (null != handler)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

		int expEventPos;
		int expEventToMove;
		/// <summary>
		/// pos is the wild's row and the number of one-slot shifts is 2 - pos, e.g. row 0 needs two
		/// shifts and row 2 none, so the next fixed update goes straight to goExpanding.
		/// </summary>
		public void expandWildEvent(int pos)
		{
			eCurrentSlideStatus = E_SlideStatus.eSlideDown;
			expEventPos = pos;
			expEventToMove = 2 - pos;
			for(int i=0;i<5;++i)
			{
				originalPos[i] = m_aoSymbols[i].transform.localPosition;
			}

		}

        protected override void FixedUpdate()
        {
            if (eCurrentSlideStatus == E_SlideStatus.eSlideDown)
            {
                if (expEventToMove > 0)
                {
					// 若是wild到了第二顆, 轉到最後一顆產生動畫
					if(m_aoSymbols[3].transform.localPosition.y <= (originalPos[4].y + 1f))
					{
						// The bottom symbol wraps to index 0, the others move down one index, and
						// all snap to their saved slots so the stepping does not drift.
						Symbol holdSymbol = m_aoSymbols[4];
						for(int i=4; i>0; i--)
						{
							m_aoSymbols[i] = m_aoSymbols[i-1];
							m_aoSymbols[i].transform.localPosition = originalPos[i];
						}
						m_aoSymbols[0] = holdSymbol;
						m_aoSymbols[0].transform.localPosition = originalPos[0];
						--expEventToMove;
					}
					else
					{
				        for (int i = 0; i < m_aoSymbols.Length; ++i)
				        {
				            Vector3 tempPos = m_aoSymbols[i].transform.localPosition;
				            m_aoSymbols[i].transform.localPosition = (tempPos + vOffset);
				        }
					}
                }
                else
                {
					// Leaving eSlideDown means goExpanding starts only once; afterwards the else
					// branch hands FixedUpdate back to the base reel.
					eCurrentSlideStatus = E_SlideStatus.eSlideGame;
                    StopAllCoroutines();
                    StartCoroutine(goExpanding());
                }
            }
            else
            {
                base.FixedUpdate();
            }
        }

		/// <summary>
		/// With a clip, it plays over the top symbol while symbol 3 is hidden; after 1.8 s the clip
		/// is parented to symbol 0 so it moves with it. Without a clip the event fires after one
		/// second.
		/// </summary>
		IEnumerator goExpanding()
        {
			if(null != expandingClip)
			{
				expandingClip.transform.position = m_aoSymbols[0].transform.position + expandoManPosOnReel;
				expandingClip.gotoAndPlay(0);
				
				AudioManager am = AudioManager.Get();
				if (null != am)
				{
					am.Play("Bonus.Expanding_Wild");
				}

				//先把原本的Wild做變黑處理
				if (null != m_aoSymbols[3])
				{
					FlexibleSymbol eS = m_aoSymbols[3] as FlexibleSymbol;
					eS.Hide();
				}

				yield return new WaitForSeconds(1.8f);
				expandingClip.gameObject.transform.SetParent(m_aoSymbols[0].transform);
				expandoParentSymbol = m_aoSymbols[0] as SPWSymbol;
				expandoParentSymbol.turnOnBringing(expandingClip);
				OnReelSlideCompleteCallback();
			}
			else
			{
				yield return new WaitForSeconds(1);
				OnReelSlideCompleteCallback();
			}
        }
        /// <summary>
        /// Top mask sits one symbol height plus spacing above the reel, the bottom one below the
        /// last row, e.g. height 100, spacing 10 and 3 rows give y 110 and -330.
        /// </summary>
        protected override void initMasks(float fSymbolWidth, float fSymbolHeight)
        {
            GameObject oReelMaskPrefab = (null == ReelMaskPrefab)
                                            ? Resources.Load(mc_sDefaultMaskPrefab, typeof(GameObject)) as GameObject
                                            : ReelMaskPrefab as GameObject;

            if (null == ReelMaskPrefab)
            {
                ReelMaskPrefab = oReelMaskPrefab;
            }

            m_oTopMask = (GameObject)GameObject.Instantiate(oReelMaskPrefab);
            m_oTopMask.layer = gameObject.layer;
            m_oTopMask.name = "ReelTopMask";
            m_oTopMask.transform.parent = gameObject.transform;
            m_oTopMask.transform.localPosition = new Vector3(0, fSymbolHeight + symbolSpacing, 50);

            Vector2 midPoint = Vector2.zero;
            m_oTopMask.transform.localScale = new Vector3(fSymbolWidth, (fSymbolHeight + symbolSpacing));

            m_oBottomMask = (GameObject)GameObject.Instantiate(oReelMaskPrefab);
            m_oBottomMask.layer = gameObject.layer;
            m_oBottomMask.name = "ReelBottomMask";
            m_oBottomMask.transform.parent = gameObject.transform;
            m_oBottomMask.transform.localPosition = new Vector3(0, -(fSymbolHeight + symbolSpacing) * m_nRows, 50);

            m_oBottomMask.transform.localScale = new Vector3(fSymbolWidth, (fSymbolHeight + symbolSpacing));
        }

        protected override void enqueueFinalSymbols()
        {
            m_queStopIndecies.Clear();
            // Collects rows + 1 strip indices from the bottom row upward, wrapping negatives, e.g.
            // stop 0, 3 rows and a 20-symbol strip give 2, 1, 0, 19; the queue is then replaced.
            for (int i = 0; i < m_nRows + 1; ++i)
            {
                int nSymbolIndex;
                nSymbolIndex = ((int)m_nStopIndex + (m_nRows - 1)) - i;
                if (0 > nSymbolIndex)
                {
                    nSymbolIndex += m_lsReelStrip.Count;
                }

                nSymbolIndex = nSymbolIndex % m_lsReelStrip.Count;
                m_queStopIndecies.Enqueue(nSymbolIndex);
            }

            overrideFinalSymbols();
        }

        /// <summary>
        /// Enqueues each stored name's strip index from the last row to the first, then the index
        /// after the first row's symbol, e.g. indices 5, 9, 2 give 2, 9, 5, 6.
        /// </summary>
        private void overrideFinalSymbols()
        {
            Queue<int> newQueue = new Queue<int>();
            int nSymbolIndex = -1;
            for (int i = overridenSymbols.Length - 1; i >= 0; --i)
            {
                nSymbolIndex = m_lsReelStrip.IndexOf(overridenSymbols[i]);
                newQueue.Enqueue(nSymbolIndex);
            }
            newQueue.Enqueue((nSymbolIndex + 1) % m_lsReelStrip.Count);

            m_queStopIndecies = newQueue;
        }

		public void SetSymbols(Genesis.M4.BusinessLogic.ReelSymbol[] Symbols) 
		{
			// Symbols must have at least m_nRows entries, and this must run before the reel stops
			// for the names to be used.
			for (int i=0; i<overridenSymbols.Length; ++i) overridenSymbols[i] = Symbols[i].Symbol;
		}

		public void setWildEffectPos(int effectPos, int count)
		{
			// Only rows 0 to 2 get an effect; the count picks the scatter sound, and the last call
			// wins.
			if(effectPos < 3)
			{
				showEffect.Add(effectPos);
			}
			countScat = count;
		}

		void moveEffect()
		{
			// Slots 1 to 3 are the visible rows, so row r maps to m_aoSymbols[r + 1].
			for(int i=1; i <4; ++i)
			{
				symbolS[i-1] = m_aoSymbols[i] as SPWSymbol;
			}
			
			if( showEffect.Count > 0)
			{
				foreach (var pos in showEffect)
				{
					symbolS[pos].playEffect();
				}
			
				// The sound plays once per stop even when several rows have effects.
				playScatAudio();
			}
			showEffect.Clear();
		}

		int countScat = 0;
		void playScatAudio()
		{
			AudioManager am = AudioManager.Get();
			if (null != am)
			{
				switch(countScat)
				{
				// Counts above 2 play no sound.
				case 0: am.Play("Reels.Scatter1"); break;
				case 1: am.Play("Reels.Scatter2"); break;
				case 2: am.Play("Reels.Scatter3"); break;
				}
			}
		}

        protected override void OnReelSpin()
        {
            // After a wild sequence, the state returns to eNone so FixedUpdate uses the base
            // behaviour again.
            if (eCurrentSlideStatus != E_SlideStatus.eNone)
            {
                if (null != m_aoSymbols[3])
                {
                    FlexibleSymbol eS = m_aoSymbols[3] as FlexibleSymbol;
                    eS.Reset();
                }

                GafHide();

                eCurrentSlideStatus = E_SlideStatus.eNone;
            }
            base.OnReelSpin();
        }

        protected override void OnReelStop()
        {
            // Effects start before the base stop handling.
            moveEffect();
            base.OnReelStop();
        }

		private void GafHide()
		{
			if (expandingClip != null)
			{
				if (expandingClip.enabled)
				{
					expandingClip.enabled = false;
				}
			}
		}
    }
}
