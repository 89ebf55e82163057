namespace EVDALIX.ELTATEC.SlotMachineB0
{
  /// <summary>
  /// Game state of a B0 machine, kept by the server and sent in every answer (the numbers of the A0 machine;
  /// Init is the local server's "no state before").
  /// </summary>
  public enum SlotMachineB0State
  {
    SMB0S_Undefined = 0,
    SMB0S_Wait = 1,
    SMB0S_Reset = 2,
    SMB0S_Betting = 3,
    SMB0S_Spin = 4,
    SMB0S_FreeSpinStart = 5,
    SMB0S_FreeSpin = 6,
    SMB0S_FreeSpinResult = 7,
    SMB0S_FreeSpinBonusShotStart = 8,
    SMB0S_BonusGameStart = 9,
    SMB0S_BonusGameResult = 10,
    SMB0S_Init = 11,
  }
}
