namespace EVDALIX.ELTATEC.SlotMachineE0
{
  /// <summary>
  /// Tags of the E0 machine group (GameAdlGroupID.GAGID_SlotMachineE0).
  /// </summary>
  public enum TAGID
  {
    _ResetReq_Tag = 0,
    _ResetAns_Tag = 1,
    _BettingNtf_Tag = 2,
    _SpinReq_Tag = 3,
    _SpinAns_Tag = 4,
    _JackpotNtf_Tag = 5,
    _JackpotAns_Tag = 6,
  }
}
