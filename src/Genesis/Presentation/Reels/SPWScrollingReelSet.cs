/*
 * Reel set that builds SPWScrollingReel reels, forwards landing symbols and scatter effect
 * positions to them, and coordinates expanding-wild sequences across reels. expandWildEvent starts
 * one sequence per listed symbol, attaching the matching expanding clip and subscribing to that
 * reel's completion event. The set raises its own OnReelSlideComplete once every started reel has
 * reported back. constructReels appends "WILD_Expanding" to the strips of reels 3 and 4 so those
 * reels can land on it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GAF.Core;
using Genesis.Presentation.Symbols;
using Genesis.M4.BusinessLogic;
using Genesis.Audio;
using Genesis.Presentation.Symbols.Flexible;

using EVDALIX.Games.I0.I013;

namespace Genesis.Presentation.Reels
{
    public class SPWScrollingReelSet : ScrollingReelSet
    {
        int countExp = 0;
		[SerializeField]
		GAFMovieClip[] expandingClip;

        public System.EventHandler<System.EventArgs> OnReelSlideComplete;

        protected override ScrollingReel AddReelComponent(GameObject rootObj)
        {
            ScrollingReel r = rootObj.AddComponent<SPWScrollingReel>();
            return r;
        }

		public void findReel(int reel, int pos, int count)
		{
			// The reel index follows the order GetComponentsInChildren returns.
			SPWScrollingReel[] r = transform.GetComponentsInChildren<SPWScrollingReel>();
			r[reel].setWildEffectPos(pos, count);
		}
		public void expandWildEvent( List<SPWSymbolProperties> listWildEventSymbol )
		{
			SPWScrollingReel[] r = transform.GetComponentsInChildren<SPWScrollingReel>();
			// Counts reels still sliding; the i-th listed symbol gets the i-th clip, so
			// expandingClip needs at least as many entries as the list.
			countExp = listWildEventSymbol.Count;
			for(int i=0;i<listWildEventSymbol.Count;++i)
			{
				r[listWildEventSymbol[i].iReelId].expandWildEvent(listWildEventSymbol[i].iPosId);
				if(null != expandingClip[i])
				{
					r[listWildEventSymbol[i].iReelId].setExpandingClip(expandingClip[i]);
				}
				r[listWildEventSymbol[i].iReelId].OnReelSlideComplete += OnReelSlideCompleteCallback;
			}
		}

		private void OnReelSlideCompleteCallback(object sender, System.EventArgs e)
		{
			SPWScrollingReel rS = sender as SPWScrollingReel;

			// Unsubscribing keeps a later sequence on the same reel from being counted twice; e.g.
			// with two wild events, the set event fires on the second report.
			rS.OnReelSlideComplete -= OnReelSlideCompleteCallback;

			--countExp;
			if(countExp == 0)
			{
	            System.EventHandler<System.EventArgs> handler = OnReelSlideComplete;
	            
	            if (null != handler)
	            {
	                handler(this, System.EventArgs.Empty);
	            }
			}
		}

        public void SetSymbols(Genesis.M4.BusinessLogic.Reel[] newReels)
        {
            for (int i = 0; i < newReels.Length; i++)
            {
                // Reel i takes the symbols of newReels[i], so Reels must have at least as many
                // entries.
                SPWScrollingReel r = Reels[i] as SPWScrollingReel;
                r.SetSymbols(newReels[i].Symbols);
            }
        }

		protected override void constructReels(List<List<string>> llSymbols, SymbolList symbols, SymbolPool pool, long[] anReelStops)
		{
			base.constructReels(llSymbols, symbols, pool, anReelStops);

			SPWScrollingReel r = Reels[3] as SPWScrollingReel;
			r.AddElementToReelStrip ("WILD_Expanding");

			r = Reels[4] as SPWScrollingReel;
			r.AddElementToReelStrip ("WILD_Expanding");
		}
    }
}
