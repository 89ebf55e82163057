namespace EVDALIX.ELTATEC.Test
{
  /// <summary>
  /// Tags of the test group (GameAdlGroupID.GAGID_Test).
  /// </summary>
  public class Test
  {
    public enum MsgTag
    {
      Set_Deck = 0,
    }
  }
}
