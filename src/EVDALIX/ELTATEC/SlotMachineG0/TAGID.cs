namespace EVDALIX.ELTATEC.SlotMachineG0
{
  /// <summary>
  /// Tags of the G0 machine group (GameAdlGroupID.GAGID_SlotMachineG0) as SlotMachine names them;
  /// SlotGRC names the same tags SlotMachineG0Tag, the bonus pickers SlotMachineG0ID (the pick is 5).
  /// </summary>
  public enum TAGID
  {
    TAGID_ResetReq = 0,
    TAGID_ResetAns = 1,
    TAGID_Betting = 2,
    TAGID_SpinReq = 3,
    TAGID_SpinAns = 4,
    TAGID_BonusGameReq = 5,
    TAGID_BonusGameAns = 6,
    TAGID_ReconnectGameInfo = 7,
  }
}
