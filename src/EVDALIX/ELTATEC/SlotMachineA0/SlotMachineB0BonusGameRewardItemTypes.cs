namespace EVDALIX.ELTATEC.SlotMachineA0
{
  /// <summary>
  /// Bonus-game item types the A0 bonus game checks (the name comes from B0's bonus game, whose items it shares): money and multiple.
  /// </summary>
  public enum SlotMachineB0BonusGameRewardItemTypes
  {
    eTYPE_REWARD = 0,
    eTYPE_MULTIPLE = 1,
  }
}
