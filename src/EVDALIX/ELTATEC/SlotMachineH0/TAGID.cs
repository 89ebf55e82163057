namespace EVDALIX.ELTATEC.SlotMachineH0
{
  /// <summary>
  /// Tags of the H0 machine group (GameAdlGroupID.GAGID_SlotMachineH0).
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
