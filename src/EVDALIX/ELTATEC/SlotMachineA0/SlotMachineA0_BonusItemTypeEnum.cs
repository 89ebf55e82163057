namespace EVDALIX.ELTATEC.SlotMachineA0
{
  /// <summary>
  /// Bonus-shot item types (SlotMachineA0_BonusItem.Type): money and multiple in hundredths, free spins as a count.
  /// </summary>
  public enum SlotMachineA0_BonusItemTypeEnum
  {
    SMA0BIT_Reward = 0,
    SMA0BIT_Multiply = 1,
    SMA0BIT_FreeSpin = 2,
  }
}
