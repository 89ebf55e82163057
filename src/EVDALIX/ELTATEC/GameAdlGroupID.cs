namespace EVDALIX.ELTATEC
{
  /// <summary>
  /// Message group of a room-contents message (the first int32 of every GameNetwork frame).
  /// The numbers are this project's own; GameNetwork, the games and the stand-in server all use this enum.
  /// </summary>
  public enum GameAdlGroupID
  {
    GAGID_Room = 1,
    GAGID_Game = 2,
    GAGID_Test = 3,
    GAGID_SlotMachineA0 = 10,
    GAGID_SlotMachineB0 = 11,
    GAGID_SlotMachineC0 = 12,
    GAGID_SlotMachineD0 = 13,
    GAGID_SlotMachineE0 = 14,
    GAGID_SlotMachineF0 = 15,
    GAGID_SlotMachineG0 = 16,
    GAGID_SlotMachineH0 = 17,
  }
}
