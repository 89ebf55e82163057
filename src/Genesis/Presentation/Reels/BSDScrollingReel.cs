/*
 * Extends the scrolling reel so its final stop shows symbols supplied from outside rather than
 * those at the stop index. SetSymbols stores one symbol name per row, and enqueueFinalSymbols
 * turns them into strip indices for the stop queue. On stop, the reel raises OnReelSlideComplete
 * with the count given to setSymbolCount, then runs the base stop handling. It also places its own
 * top and bottom masks.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Symbols.Flexible;
using EVDALIX.Games.I0.I014;

namespace Genesis.Presentation.Reels
{
	/// <summary>
	/// A views implemenation of a reel with a scrolling effect
	/// applied.
	/// </summary>
	public class BSDScrollingReel : ScrollingReel
	{
		//------------------------------------------------
		private List<BSDSymbol> bsdSymbols 
		{
			get
			{
				// Builds a new list on every access; the cast throws if any symbol is not a
				// BSDSymbol.
				return Symbols.Cast<BSDSymbol>().ToList();
			}
		}

		//------------------------------------------------
		public EventHandler<BSDScatterDropEvent> OnReelSlideComplete;

		//------------------------------------------------
		private int effectSymbolCount;
		private string[] overridenSymbols;
		private BSDScatterDropEvent e = new BSDScatterDropEvent();

		//------------------------------------------------
		public override void Init (List<string> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols)
		{
			base.Init (lsSymbolNames, nReelIndex, nNumVisibleSymbols);
			// The array is sized to the row count after base.Init, so SetSymbols must not run
			// before Init.
			overridenSymbols = new string[m_nRows];
		}

		//------------------------------------------------
		protected override void initMasks (float fSymbolWidth, float fSymbolHeight)
		{
			//----------------------------------
			//  Load reel mask prefab, or use the assigned mask
			GameObject oPrefabMask = ReelMaskPrefab ?? Resources.Load( mc_sDefaultMaskPrefab, typeof(GameObject) ) as GameObject;
			// A default mask loaded here is cached into ReelMaskPrefab so later calls reuse it.
			if(null == ReelMaskPrefab)
			{
				ReelMaskPrefab = oPrefabMask;
			}

			//----------------------------------
			//  Instantiate reel masks.
			m_oTopMask = GameObject.Instantiate( oPrefabMask ) as GameObject;
			m_oTopMask.layer		= gameObject.layer;
			m_oTopMask.name			= "ReelTopMask";
			m_oTopMask.transform.parent			= gameObject.transform;
			// With symbol height 100 and spacing 10 on 3 rows, the top mask sits at y = 110 and
			// the bottom mask at y = -330, each 130 high.
			m_oTopMask.transform.localPosition	= new Vector3(0f, fSymbolHeight+symbolSpacing, 50.0f);

			m_oTopMask.transform.localScale		= new Vector3( fSymbolWidth, fSymbolHeight+symbolSpacing*3, 0);

			m_oBottomMask = GameObject.Instantiate( oPrefabMask ) as GameObject;
			m_oBottomMask.layer		= gameObject.layer;
			m_oBottomMask.name		= "ReelBottomMask";
			m_oBottomMask.transform.parent 		= gameObject.transform;
			m_oBottomMask.transform.localPosition= new Vector3(0f, -(fSymbolHeight+symbolSpacing)*m_nRows, -5.0f);
			m_oBottomMask.transform.localScale	= new Vector3( fSymbolWidth, fSymbolHeight+symbolSpacing*3, 0);
		}

		//------------------------------------------------
		//  overwrite reel strips and decision symbol by new M4 response
		public void SetSymbols(ReelSymbol[] Symbols)
		{
			for (int i = 0; i < overridenSymbols.Length; i++)
			{
				// Copies only the first m_nRows entries, so the array passed in needs at least
				// that many.
				overridenSymbols[i] = Symbols [i].Symbol;
            }
        }

		//------------------------------------------------
		protected override void enqueueFinalSymbols()
		{
			m_queStopIndecies.Clear();
			for( int i = 0; i < m_nRows + 1; ++i )
			{
				// Indices run downward from stop + rows - 1 and are wrapped into the strip. For
				// example, stop 0 with 3 rows on a 20-symbol strip gives 2, 1, 0, then -1 becomes
				// 19.
				int nIndex = (int)m_nStopIndex + (m_nRows - 1) - i;
				if( nIndex < 0 )
				{
					nIndex += m_lsReelStrip.Count;
				}
				nIndex = nIndex % m_lsReelStrip.Count;
				
				m_queStopIndecies.Enqueue( nIndex );
			}

			// The queue built above is then replaced wholesale by one derived from the stored
			// symbols.
			overrideFinalSymbols();
		}
		//------------------------------------------------
		private void overrideFinalSymbols()
		{
			Queue<int> newQueue = new Queue<int>();
			int nIndex = -1;
            // Rows are enqueued bottom to top. After the loop, nIndex holds the top row's strip
            // index, so the extra entry is the next strip position; for example, index 7 on a
            // 20-symbol strip adds 8.
            for (int i = overridenSymbols.Length-1; i >=0; i--)
			{
				nIndex = m_lsReelStrip.IndexOf(overridenSymbols[i]);
				newQueue.Enqueue(nIndex);
			}
			// onemoreTime, m_queStopIndecies asigned head element
			newQueue.Enqueue((nIndex+1)%m_lsReelStrip.Count);

			m_queStopIndecies = newQueue;
		}

		//------------------------------------------------
		public void setSymbolCount(int num)
		{
			this.effectSymbolCount = num;
		}
		//------------------------------------------------
		protected override void OnReelStop()
		{
			EventHandler<BSDScatterDropEvent> handler = OnReelSlideComplete;
			if (handler != null && e != null)
			{
				// The shared event object is reused for every stop, with only SymbolCount
				// rewritten before listeners run ahead of the base stop logic.
				e.SymbolCount = this.effectSymbolCount;
				handler(this, e);
			}
			base.OnReelStop();
		}
    }
}
