/*
 * Holds base-game result data: feature multipliers, total line wins, chicken positions, reels and
 * winning paylines. InitProperties does nothing.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I018
{
    public class CTCBaseGameProperties : MonoBehaviour
    {
        public long[]                   FeatureMultipliers;
        public long                     TotalLineWins;
        public long[]                   ChickenPositions;

        public Reel[]                   Reels;
        public PaylineData[]            ReelWins;

        public void InitProperties()
        {
        }

    }
}
