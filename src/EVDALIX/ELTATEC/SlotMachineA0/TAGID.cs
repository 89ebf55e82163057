namespace EVDALIX.ELTATEC.SlotMachineA0
{
  /// <summary>
  /// Tags of the A0 machine group (GameAdlGroupID.GAGID_SlotMachineA0); reset answer 1 and spin answer 4 as in the other machines.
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
    _BonusGameReq_Tag = 7,
    _BonusGameAns_Tag = 8,
    _ReconnectGameInfo_Tag = 9,
  }
}
