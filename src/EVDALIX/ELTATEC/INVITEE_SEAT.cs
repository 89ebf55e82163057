namespace EVDALIX.ELTATEC
{
  /// <summary>
  /// Seat wanted by an invited player when leaving for the inviter's room.
  /// </summary>
  public enum INVITEE_SEAT
  {
    INVITEE_SEAT_NONE = 0,
  }
}
