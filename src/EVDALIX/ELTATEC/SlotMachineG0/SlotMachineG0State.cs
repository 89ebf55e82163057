namespace EVDALIX.ELTATEC.SlotMachineG0
{
  /// <summary>
  /// Game state of a G0 machine, kept by the server and sent in every answer.
  /// </summary>
  public enum SlotMachineG0State
  {
    SMG0S_Undefined = 0,
    SMG0S_Wait = 1,
    SMG0S_Reset = 2,
    SMG0S_Betting = 3,
    SMG0S_Spin = 4,
    SMG0S_FreeSpinStart = 5,
    SMG0S_FreeSpin = 6,
    SMG0S_FreeSpinResult = 7,
    SMG0S_BonusGameStart = 8,
    SMG0S_BonusGameResult = 9,
  }
}
