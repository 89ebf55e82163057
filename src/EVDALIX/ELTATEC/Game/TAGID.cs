namespace EVDALIX.ELTATEC.Game
{
  /// <summary>
  /// Tags of the game group (GameAdlGroupID.GAGID_Game), the tags GameMain handles and sends.
  /// Tag 2, "the machine is loaded, send me its game info", has one name per game
  /// (the games reach this enum as GameAdlTagID, GameTagID, TAGID_Game and GameAdlGameTag).
  /// </summary>
  public enum TAGID
  {
    _GameStateChange_Tag = 0,
    _NextFlowStateReq_Tag = 1,
    _ReconnectGameInfo_Tag = 2,
    _ReadyToStart_Tag = _ReconnectGameInfo_Tag,
    _ReqGameInfo_Tag = _ReconnectGameInfo_Tag,
    _CheckDefaultReq_Tag = _ReconnectGameInfo_Tag,
    LoadingComplete = _ReconnectGameInfo_Tag,
    _StartGameAns_Tag = 3,
    _UserLevelExpInfo_Ntf_Tag = 5,
    _QuestMissionInfo_Ntf_Tag = 6,
    _QuestExpiration_Ntf_Tag = 7,
    _DisconnectGame_Ntf_Tag = 8,
  }
}
