namespace EVDALIX.ELTATEC.SlotMachineG0
{
  /// <summary>
  /// The G0 group's tags as SlotGRC names them (the same values as TAGID).
  /// </summary>
  public enum SlotMachineG0Tag
  {
    SMG0T_ResetReq = TAGID.TAGID_ResetReq,
    SMG0T_ResetAns = TAGID.TAGID_ResetAns,
    SMG0T_BetNtf = TAGID.TAGID_Betting,
    SMG0T_SpinReq = TAGID.TAGID_SpinReq,
    SMG0T_SpinAns = TAGID.TAGID_SpinAns,
    SMG0T_BonusGameReq = TAGID.TAGID_BonusGameReq,
    SMG0T_BonusGameAns = TAGID.TAGID_BonusGameAns,
  }
}
