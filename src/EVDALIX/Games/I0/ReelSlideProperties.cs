/*
 * Plain data record for one reel slide: which reel, the starting index, how many steps to move,
 * and whether the slide goes up or down. The constructor sets every field, but all fields stay
 * public and mutable.
 */
namespace EVDALIX.Games.I0
{
    public class ReelSlideProperties
    {
        public enum E_SlideType
        {
            eUp,
            eDown,
        }

        public int iReelId;
        public int iStartIdx;
        public int iMoveCount;
        public E_SlideType eSlideType;
        public ReelSlideProperties(int reelId, int startIdx, int moveCount, E_SlideType slideType)
        {
            this.iReelId = reelId;
            this.iStartIdx = startIdx;
            this.iMoveCount = moveCount;
            this.eSlideType = slideType;
        }
    }
}
