namespace EVDALIX.ELTATEC.Game
{
  /// <summary>
  /// Quest mission types (QuestMissionElement.QuestMission). The machines report their events with
  /// the QuestMission_* names, the quest pool checks the server's types with the upper-case names;
  /// QuestInfo.UpdateGameMission passes only the types strictly between ALL_DIVE and MAX_TYPE.
  /// </summary>
  public enum QuestMission
  {
    ALL_DIVE = 0,
    QuestMission_Spin = 1,
    QuestMission_Win = 2,
    QuestMission_BigWin = 3,
    QuestMission_SuperWin = 4,
    QuestMission_MegaWin = 5,
    QuestMission_BonusGame = 6,
    QuestMission_ScatterGame = 7,
    GAME_SPIN = 8,
    SPIN_STOP = 9,
    FREE_GAME_SPIN = 10,
    FREE_GAME_STOP = 11,
    ROULETTE_STOP = 12,
    MAX_TYPE = 13,
  }
}
