/*
 * Adds a Symbol string and an array of wild reel positions to the standard spin summary.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
    public class OrionSpinSummary : StandardSpinSummary
    {
        public string Symbol;
        public Reel[] WildPositions;
    }
}
