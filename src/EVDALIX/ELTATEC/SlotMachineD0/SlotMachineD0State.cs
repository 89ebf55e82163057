namespace EVDALIX.ELTATEC.SlotMachineD0
{
  /// <summary>
  /// Game state of a D0 machine.
  /// </summary>
  public enum SlotMachineD0State
  {
    SMD0S_Undefined = 0,
    SMD0S_Wait = 1,
    SMD0S_Reset = 2,
    SMD0S_Betting = 3,
    SMD0S_Spin = 4,
    SMD0S_FreeSpin = 5,
    SMD0S_BonusShot = 6,
  }
}
