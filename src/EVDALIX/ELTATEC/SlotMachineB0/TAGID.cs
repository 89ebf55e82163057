namespace EVDALIX.ELTATEC.SlotMachineB0
{
  /// <summary>
  /// Tags of the B0 machine group (GameAdlGroupID.GAGID_SlotMachineB0); the first seven as in the A0 machine.
  /// The answers to the bonus-game and special-game reports are named both "Ans" (sent) and "Answer" (handled): one tag each.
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
    _BonusGameReport_Tag = 7,
    _BonusGameAnswer_Tag = 8,
    _BonusGameAns_Tag = _BonusGameAnswer_Tag,
    _BonusGameComboBreak_Tag = 9,
    _SpecialGameCuttingReport_Tag = 10,
    _SpecialGameCuttingAnswer_Tag = 11,
    _SpecialGameCuttingAns_Tag = _SpecialGameCuttingAnswer_Tag,
    _SpecialGameFinishReport_Tag = 12,
    _SpecialGameFinishAnswer_Tag = 13,
    _SpecialGameFinishAns_Tag = _SpecialGameFinishAnswer_Tag,
    _ReconnectGameInfo_Tag = 14,
  }
}
