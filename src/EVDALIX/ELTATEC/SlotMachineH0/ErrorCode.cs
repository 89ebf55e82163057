namespace EVDALIX.ELTATEC.SlotMachineH0
{
  /// <summary>
  /// ErrorCode of the H0 answers; anything but EC_OK refuses the request.
  /// </summary>
  public enum ErrorCode
  {
    EC_OK = 0,
    EC_NOT_ENOUGH_MONEY = 1,
  }
}
