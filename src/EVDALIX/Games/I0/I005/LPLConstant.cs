/*
 * Plain data holders for pot-of-gold prizes and respin results; LPLBonusProperties has no members.
 * LPLRespinData is filled field by field and reports when its required lists are set, and CLear
 * returns it to the empty state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace EVDALIX.Games.I0.I005
{
    public class LPLBonusProperties
    {
    }

    public class LPLPotOfGoldInfo
    {
        public int iRow;
        public int iColumn;
        public long lPrize;

        public LPLPotOfGoldInfo(int row, int col, long prize)
        {
            iRow = row;
            iColumn = col;
            lPrize = prize;
        }
    }
    
    public class LPLRespinData
    {	
        public IList<int> reelsToSpinIndexes;
        public IList<long> reelStopPosition;
        public IList<LPLScatterInfo> scatterInfos;
        public IList<LPLScatterInfo> scatterInfosAfterRespin;
        public bool isTriggerFreeSpin;

        public bool IsAllDataReady
        {
            get
            {
                // Only these three lists count, so scatterInfosAfterRespin may still be null and
                // isTriggerFreeSpin false when this returns true.
                return (null != reelsToSpinIndexes)
                    && (null != reelStopPosition)
                    && (null != scatterInfos);
            }
        }

        public void CLear()
        {
            reelsToSpinIndexes = null;
            reelStopPosition = null;
            scatterInfos = null;
            scatterInfosAfterRespin = null;
            isTriggerFreeSpin = false;
        }
    }
}
