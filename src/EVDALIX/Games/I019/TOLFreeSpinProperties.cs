/*
 * Free-spin properties populated from one level of bonus data, holding that level's picks and
 * linking to the next nested level as a chain.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I019
{
    public class TOLFreeSpinProperties : FreeSpinProperties
    {
        public TOLPickElement[] PlayedBonusElements;

        public int CarryDownMultiplier;

        public  bool PlayCollectAsLives;

        public TOLFreeSpinProperties NestedBonuses;

        public void InitProperties()
        {
        }
    }
}
