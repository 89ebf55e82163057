namespace EVDALIX.ELTATEC.Room
{
  /// <summary>
  /// Why a player leaves a room (Msg_ExitStandUp.Reason). The members and numbers are those of
  /// EVDALIX.Games.MSG_DEF, the enum the games shared for these messages
  /// (RESERVE_* from 0, EXIT_* from 10).
  /// </summary>
  public enum EXIT_TYPE
  {
    RESERVE_NONE = 0,
    RESERVE_EXIT = 1,
    RESERVE_OBSERVE = 2,
    RESERVE_CHANGEROOM = 3,
    RESERVE_CREATE_ROOM = 4,
    RESERVE_JOIN_OTHERROOM = 5,
    RESERVE_JOIN_FRIENDROOM = 6,
    RESERVE_JOIN_INVITEDROOM = 7,
    RESERVE_TOURNAMENT_LOBBY = 8,
    RESERVE_MAX = 9,
    EXIT_NORMAL = 10,
    EXIT_NOMONEY = 11,
    EXIT_NOTABLEMONEY = 12,
    EXIT_MINLIMITMONEY = 13,
    EXIT_MAXLIMITMONEY = 14,
    EXIT_DISCONNECT_AUTOPLAY = 15,
    EXIT_KICK_PLAYER = 16,
    EXIT_FORCEEXIT = 17,
    EXIT_MAINTENANCE = 18,
    EXIT_MAINTENANCE_GAME = 19,
  }
}
