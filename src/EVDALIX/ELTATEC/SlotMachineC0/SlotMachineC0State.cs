namespace EVDALIX.ELTATEC.SlotMachineC0
{
  /// <summary>
  /// Game state of a C0 machine.
  /// </summary>
  public enum SlotMachineC0State
  {
    SMC0S_Undefined = 0,
    SMC0S_Wait = 1,
    SMC0S_Reset = 2,
    SMC0S_Spin = 3,
    SMC0S_FreeSpin = 4,
  }
}
