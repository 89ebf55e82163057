/*
 * One pick in the pick game: its position, prize, collect flag and multiplier.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.I018
{
    public class CTCPickGameSummary
    {
        public long Position;
        public long Prize;
        public bool IsCollect;
        public long Multiplier;
    }
}
