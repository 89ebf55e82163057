namespace EVDALIX.ELTATEC.SlotMachineD0
{
  /// <summary>
  /// Tags of the D0 machine group (GameAdlGroupID.GAGID_SlotMachineD0).
  /// </summary>
  public enum TAGID
  {
    _ResetReq_Tag = 0,
    _ResetAns_Tag = 1,
    _BettingNtf_Tag = 2,
    _SpinReq_Tag = 3,
    _SpinAns_Tag = 4,
    _BonusShotReq_Tag = 5,
    _BonusShotAns_Tag = 6,
    _ReconnectGameInfo_Tag = 7,
  }
}
