/*
 * Plain data pairing a coin cascade's reel configuration with its TxReels layout.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I017
{
    public class FTCoinCascadeData
    {
        public Reel[] CascadeConfig;

        public Reel[] TxReels;
    }
}
