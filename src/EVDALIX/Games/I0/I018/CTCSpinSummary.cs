/*
 * Standard spin summary extended with a symbol name and wild reel positions.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I018
{
    public class CTCSpinSummary : StandardSpinSummary
    {
        public string                           Symbol;
        public Reel[]                           WildPositions;
    }
}
