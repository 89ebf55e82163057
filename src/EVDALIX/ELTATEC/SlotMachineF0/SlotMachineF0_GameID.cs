namespace EVDALIX.ELTATEC.SlotMachineF0
{
  /// <summary>
  /// Which event a spin answer holds (SlotMachineF0_SpinAns.GameID); the free-spin ids tell how many scatters gave them.
  /// </summary>
  public enum SlotMachineF0_GameID
  {
    GID_NORM_SPIN = 0,
    GID_BONUS_LONG_WILDS = 1,
    GID_BONUS_BIG_SYMBOL = 2,
    GID_FREE_SPIN_3 = 3,
    GID_FREE_SPIN_4 = 4,
    GID_FREE_SPIN_5 = 5,
  }
}
