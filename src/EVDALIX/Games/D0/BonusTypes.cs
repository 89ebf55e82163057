using EVDALIX.ELTATEC.SlotMachineD0;

namespace EVDALIX.Games.D0
{
	/// <summary>
	/// Bonus-shot item types of D0 (SlotMachineD0_BonusItem.Type): credit in hundredths of the total
	/// bet, or a multiple in hundredths.
	/// </summary>
	public enum BonusTypes
	{
		Credit = SlotMachineD0_BonusItem.Content.Money,
		Multiple = SlotMachineD0_BonusItem.Content.Multiple,
	}
}
