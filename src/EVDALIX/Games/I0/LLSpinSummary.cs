/*
 * Adds this game's fields for each free spin, which LLFreeSpinProperties.InitProperties copies
 * into the base summary fields.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
    public class LLSpinSummary : StandardSpinSummary
    {
        public float TotalWinThisRound;

        public bool Retrigger;

        public Reel[] TxReels;

        public PaylineData[] ReelWins;
    }
}
