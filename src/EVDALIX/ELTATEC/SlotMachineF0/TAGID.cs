namespace EVDALIX.ELTATEC.SlotMachineF0
{
  /// <summary>
  /// Tags of the F0 machine group (GameAdlGroupID.GAGID_SlotMachineF0).
  /// </summary>
  public enum TAGID
  {
    _ResetReq_Tag = 0,
    _ResetAns_Tag = 1,
    _BettingNtf_Tag = 2,
    _SpinReq_Tag = 3,
    _SpinAns_Tag = 4,
  }
}
