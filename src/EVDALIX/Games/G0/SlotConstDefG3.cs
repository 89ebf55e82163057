using UnityEngine;

namespace EVDALIX.Games.G0
{
	/// <summary>
	/// Constants of the G0 bonus game as its widgets name them.
	/// </summary>
	public static class SlotConstDefG3
	{
		/// <summary>What a picked tile holds (the values of SlotMachineG0_BonusItem.Type).</summary>
		public static class BonusItemType
		{
			public const int LOOT = (int)SlotLogic.BonusType.MONEY;
			public const int MULTIPLIER = (int)SlotLogic.BonusType.MULTIPLIER;
			public const int STRIKEOUT = (int)SlotLogic.BonusType.STRIKEOUT;
			public const int JACKPOT = (int)SlotLogic.BonusType.JACKPOT;
		}
	}
}
