using UnityEngine;

namespace EVDALIX.Games.G0
{
	/// <summary>
	/// The special symbol kinds of the G0 reels (a card's Kind); kinds below the wild are line symbols.
	/// </summary>
	public static class SlotSymbol
	{
		public const int SLOT_SYMBOL_WILD = 10;
		public const int SLOT_SYMBOL_SCATTER = 11;
		public const int SLOT_SYMBOL_BONUS = 12;
	}
}
