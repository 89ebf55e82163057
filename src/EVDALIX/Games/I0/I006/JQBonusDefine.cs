/*
 * Maps a gem count to a bonus level and a zero-based index to a bonus type, both by fixed
 * thresholds and cases kept as constants.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.I006
{
	public class JQBonusDefine
	{
		public const int MIN_LEVEL = 1;
		public const int MAX_LEVEL = 3;

		public const int LEVEL_1_GEM_MIN_COUNT = 0;
		public const int LEVEL_2_GEM_MIN_COUNT = 15;
		public const int LEVEL_3_GEM_MIN_COUNT = 30;

		public const int MAX_GEM_COUNT = 30;

		public static int GetLevelByGemCount(int gemCount)
		{
			int level = 0;

			// Example: 14 gems gives level 1, 15 gives 2, and 30 or more gives 3; a negative count
			// falls through to 0.
			if (gemCount >= JQBonusDefine.LEVEL_1_GEM_MIN_COUNT && gemCount < JQBonusDefine.LEVEL_2_GEM_MIN_COUNT)
			{
				level = 1;
			}
			else if (gemCount >= JQBonusDefine.LEVEL_2_GEM_MIN_COUNT && gemCount < JQBonusDefine.MAX_GEM_COUNT)
			{
				level = 2;
			}
			else if (gemCount >= JQBonusDefine.MAX_GEM_COUNT)
			{
				level = 3;
			}
			else
			{
				level = 0;
			}

			return level;
		}

		/// <summary>
		/// Index 0, 1 and 2 give Cyclops, Hydra and Skeleton; any other index gives None.
		/// </summary>
		public static JQSlotMachine.BonusType GetBonusTypeByIndex(int idx) {

            switch(idx)
			{
			case 0 : return JQSlotMachine.BonusType.Cyclops;
			case 1 : return JQSlotMachine.BonusType.Hydra;
			case 2 : return JQSlotMachine.BonusType.Skeleton;
	        }
			return JQSlotMachine.BonusType.None;
		}
	}
}
