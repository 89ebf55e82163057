/*
 * Holds a scatter's reel and row and derives its flat symbol index as reel times three plus row,
 * so reel 2, row 1 gives index 7.
 */
namespace EVDALIX.Games.I0.I005
{

    public class LPLScatterInfo
    {
        public LPLScatterInfo(int reelIndex, int rowIndex)
        {
            this.rowIndex = rowIndex;
            this.reelIndex = reelIndex;
            this.symbolIndex = (reelIndex * 3) + rowIndex;
        }
        public int rowIndex { get; private set; }
        public int reelIndex { get; private set; }
        public int symbolIndex { get; private set; }
    }
}
