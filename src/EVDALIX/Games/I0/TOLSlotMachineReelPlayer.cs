/*
 * Reel player subtype whose only addition is a private accessor that returns its reels as a
 * TOLScrollingReelSet, or null.
 */
using UnityEngine;

using Genesis.Presentation.Reels;

using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
    public class TOLSlotMachineReelPlayer : SlotReelPlayer
    {

        private TOLScrollingReelSet tolReelSet
        {
            get { return Reels != null ? Reels as TOLScrollingReelSet : null; }
        }
    }
}
