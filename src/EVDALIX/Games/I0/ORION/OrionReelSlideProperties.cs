/*
 * Holds one reel's slide settings, set once by the constructor: reel id, start index, move count
 * and slide type.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.ORION
{
	public class OrionReelSlideProperties
	{
		public int		iReelId;
		public int		iStartIdx;
		public int		iMoveCount;
		public E_SlideType	eSlideType;
		public OrionReelSlideProperties(int reelId, int startIdx, int moveCount, E_SlideType slideType)
		{
			iReelId	= reelId;
			iStartIdx = startIdx;
			iMoveCount = moveCount;
			eSlideType = slideType;
		}
	}
}
