namespace EVDALIX.ELTATEC.SlotMachineG0
{
  /// <summary>
  /// The G0 group's request tags as the bonus pickers name them (the same values as TAGID).
  /// </summary>
  public enum SlotMachineG0ID
  {
    SMG0ID_BonusGameReq = TAGID.TAGID_BonusGameReq,
  }
}
