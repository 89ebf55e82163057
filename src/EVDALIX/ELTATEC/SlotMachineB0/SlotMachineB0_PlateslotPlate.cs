namespace EVDALIX.ELTATEC.SlotMachineB0
{
  /// <summary>
  /// The plate (reel symbols) of the B0 machine: its special card kinds, the pay-table rows of the
  /// scatter (lucky card) and the bonus (lucky bonus).
  /// </summary>
  public class SlotMachineB0_PlateslotPlate
  {
    public enum CardTypeEnum
    {
      LUCKYCARD = 10,
      LUCKYBONUS = 11,
    }
  }
}
