/*
 * Stores today's video ad view count and a table that maps a view count to a reward. GetReward
 * looks up the reward for a given count and falls back to the table's last value for counts past
 * its size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVDALIX.DataPool
{
    ///================================================
    /// DataPool Info Class
    ///================================================
    public sealed class VideoAdsInfo : BasePool<VideoAdsInfo>
    {
        #region property
        public long TodayViewCount { get; set; }

        private Dictionary<int, int> dicRewardInfo = null;
        public  Dictionary<int, int> RewardInfo
        {
            get
            {
                // While no table is set, each read returns a new empty dictionary that is not
                // stored in the field.
                if (dicRewardInfo == null) return new Dictionary<int, int>();
                else return dicRewardInfo;
            }
            set { dicRewardInfo = value; }
        }
        #endregion

        /// <summary>
        /// get reward
        /// </summary>
        public  int GetReward(int viewCount)
        {
            if (viewCount <= 0) return 0;
            if (dicRewardInfo == null || dicRewardInfo.Count == 0) return 0;
            // For a table {1:10, 2:20, 3:50}, a viewCount of 5 returns 50, the last value. A
            // viewCount of 2 returns 20 by key.
            if (viewCount > dicRewardInfo.Count)
            {
                return dicRewardInfo.Values.Last();
            }
            return dicRewardInfo[viewCount];
        }
    }
}
