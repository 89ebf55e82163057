namespace EVDALIX.ELTATEC.SlotMachineE0
{
  /// <summary>
  /// Which game a spin answer holds (SlotMachineE0_SpinAns.GameID).
  /// </summary>
  public enum SlotMachineE0_GameID
  {
    GID_PAID_SPIN = 0,
    GID_FREE_SPIN_FIRE = 1,
    GID_FREE_SPIN_MATCH = 2,
    GID_RANDOM_FIRE = 3,
    GID_FIXED_MULT1 = 4,
    GID_FIXED_MULT2 = 5,
    GID_JACKPOT = 6,
  }
}
