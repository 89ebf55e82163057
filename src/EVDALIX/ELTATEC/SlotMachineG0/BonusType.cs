namespace EVDALIX.ELTATEC.SlotMachineG0
{
  /// <summary>
  /// What a bonus-game tile holds (SlotMachineG0_BonusItem.Type); 0 is a tile not yet revealed. The values
  /// are those G002BonusGameGroup names (RewardEmpty 0, RewardPayout 2 ... RewardJackpot 5); BONUS_TILE, the one
  /// left, is a tile the player opened only to show a symbol (a pick sent with Bypass).
  /// </summary>
  public enum BonusType
  {
    BONUS_TILE = 1,
    BONUS_PAYOUT = 2,
    BONUS_MULTIPLIER = 3,
    BONUS_STRIKE = 4,
    BONUS_JACKPOT = 5,
  }
}
