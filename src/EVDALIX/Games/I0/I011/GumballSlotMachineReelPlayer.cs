/*
 * Lets the bonus features change single reel symbols. The reel player passes a reel, row and
 * sprite index to its GumballScrollingReelSet. The event class carries a changed symbol id and a
 * target symbol string, set together by setValue.
 */
using UnityEngine;
using System;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Wincycle;

namespace EVDALIX.Games.I0.I011
{
    public class GumballChangeSymbolEvent : EventArgs
    {
        private int changedSymbolId = 0;
        private string targetSymbol;
        public GumballChangeSymbolEvent()
        {
        }
        public void setValue(int id, string symbol)
        {
            changedSymbolId = id;
            targetSymbol = symbol;
        }
        public int getChangedSymbolId()
        {
            return changedSymbolId;
        }
        public string getTargetSymbolString()
        {
            return targetSymbol;
        }

    }
    public class GumballSlotMachineReelPlayer : SlotReelPlayer
    {

        public GumballSlotMachineReelPlayer()
        {
        }

        /// <summary>
        /// The reels must be a GumballScrollingReelSet, since the as cast gives null otherwise.
        /// </summary>
        public void changeSymbolsByBonus(int reel, int pos, int targetSpriteId)
        {
            GumballScrollingReelSet tempReels = reels as GumballScrollingReelSet;
            tempReels.changeSymbolsByBonus(reel, pos, targetSpriteId);
        }
    }
}
