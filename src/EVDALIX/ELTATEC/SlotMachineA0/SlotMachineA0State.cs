namespace EVDALIX.ELTATEC.SlotMachineA0
{
  /// <summary>
  /// Game state of an A0 machine, kept by the server and sent in every answer.
  /// </summary>
  public enum SlotMachineA0State
  {
    SMA0S_Undefined = 0,
    SMA0S_Wait = 1,
    SMA0S_Reset = 2,
    SMA0S_Betting = 3,
    SMA0S_Spin = 4,
    SMA0S_FreeSpinStart = 5,
    SMA0S_FreeSpin = 6,
    SMA0S_FreeSpinResult = 7,
    SMA0S_FreeSpinBonusShotStart = 8,
    SMA0S_BonusGameStart = 9,
    SMA0S_BonusGameResult = 10,
  }
}
