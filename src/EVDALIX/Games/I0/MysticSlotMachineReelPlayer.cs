/*
 * Reel player that adds no behaviour beyond the base Awake.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
    public class MysticSlotMachineReelPlayer : SlotReelPlayer
    {
        protected override void Awake()
        {
            base.Awake();
        }
    }
}
