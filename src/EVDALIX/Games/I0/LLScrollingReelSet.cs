/*
 * Hides or switches one symbol of the reel set from a flat cell index, splitting the index into a
 * reel and a row with Rows. A switch raises OnSwitchSymbolComplete.
 */
using UnityEngine;
using System;
using Genesis.Audio;
using Genesis.Presentation.Reels;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu( "EVDALIX/SLOTS/I0/I002/Scrolling Reel Set" )]
    public class LLScrollingReelSet : ScrollingReelSet
    {
        public EventHandler<EventArgs> TransitionComplete = null;

        public EventHandler<EventArgs> OnSwitchSymbolComplete = null;
    

        public void HideReelSymbol(int nSymbolIndex)
        {

            var audio = AudioManager.Get();
            if(null != audio)
                audio.Play("Bonus.Pic1.Transition");
            // With Rows 3, index 7 goes to reel 7 / 3 = 2 at position 7 % 3 + 1 = 2, the row plus
            // one.
            Reels[ nSymbolIndex / Rows ].HideReelSymbol( nSymbolIndex % Rows + 1 );
        }

        public void SwitchReelSymbol(int nSymbolIndex, string strSymbols)
        {
            Reels[ nSymbolIndex / Rows ].SwitchReelSymbol( nSymbolIndex % Rows + 1, strSymbols );

            // The handler is copied to a local first so the null check and the call use the same
            // delegate.
            EventHandler<EventArgs> t = OnSwitchSymbolComplete;
            if(t != null)
            {
                t(this, EventArgs.Empty);
            }
        }        
    }
}
