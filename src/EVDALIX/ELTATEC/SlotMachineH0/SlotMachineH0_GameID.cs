namespace EVDALIX.ELTATEC.SlotMachineH0
{
  /// <summary>
  /// Which game a spin answer holds (SlotMachineH0_SpinAns.GameID).
  /// </summary>
  public enum SlotMachineH0_GameID
  {
    GID_PAID_SPIN = 0,
    GID_FREE_SPIN = 1,
  }
}
