namespace EVDALIX.ELTATEC
{
  /// <summary>
  /// Game serial (SSN) of a machine family; RoomID.SSN holds one. The lobby comes first and the
  /// machines follow in order (GameTutorial iterates them), NGSSN_MAX ends the list.
  /// </summary>
  public enum NEMOGameSSN
  {
    NGSSN_LOBBY = 0,
    NGSSN_SLOTMACHINE_A0 = 1,
    NGSSN_SLOTMACHINE_B0 = 2,
    NGSSN_SLOTMACHINE_C0 = 3,
    NGSSN_SLOTMACHINE_D0 = 4,
    NGSSN_SLOTMACHINE_E0 = 5,
    NGSSN_SLOTMACHINE_F0 = 6,
    NGSSN_SLOTMACHINE_G0 = 7,
    NGSSN_SLOTMACHINE_H0 = 8,
    NGSSN_SLOTMACHINE_I0 = 9,
    NGSSN_MAX = 10,
  }
}
