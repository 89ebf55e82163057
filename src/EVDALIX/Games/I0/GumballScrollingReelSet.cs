/*
 * Makes the reel set create GumballScrollingReel components and passes a bonus-driven symbol
 * change to one of them, chosen by reel index.
 */
using Genesis.Presentation.Reels;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I011/Scrolling Reel Set")]
    public class GumballScrollingReelSet : ScrollingReelSet
    {
        protected override ScrollingReel AddReelComponent(GameObject rootObj)
        {
            ScrollingReel scroll = rootObj.AddComponent<GumballScrollingReel>();
            GumballScrollingReel gumballScroll = scroll as GumballScrollingReel;
            return scroll;
        }

        public void changeSymbolsByBonus(int reel, int pos, int targetSpriteId)
        {
            // Child reels are looked up on each call, and reel indexes that array, so it must be
            // below the number of child GumballScrollingReel components.
            GumballScrollingReel[] _reels = GetComponentsInChildren<GumballScrollingReel>();
            _reels[reel].changeSymbolsByBonus(pos, targetSpriteId);
        }
    }
}
