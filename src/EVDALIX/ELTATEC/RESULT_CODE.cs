namespace EVDALIX.ELTATEC
{
  /// <summary>
  /// Result codes of the game server: the contents error code of a room join, the data of a room
  /// error notice and of a sit-down reject.
  /// </summary>
  public enum RESULT_CODE
  {
    GRC_SUCCESS = 0,
    GRC_ERR_ADDUSER_UNDER_MAINTENANCE = 101,
    GRC_ERR_ADDUSER_LOCKED = 102,
    GRC_ERR_SITDOWN_INVITERISPLAYING = 201,
  }
}
