using UnityEngine;
using EVDALIX.Tools;

//! Each slot game will have their own data structure.
//! This class handles the data display as later as when the splash screen is triggered.
namespace EVDALIX.Games.I0
{
  /// <summary>
  /// Fills the bonus intro message from the localized template, with strAddtionalInfo as the first
  /// format argument.
  /// </summary>
  [AddComponentMenu("EVDALIX/SLOTS/I0/I016/Dialog Message")]
  public class Bit8SlotDialogMessage : SlotDialogMessage
  {
    //! set the buttons on FreeSpinNotifiy window callback function.
    //! F2 set BonusIntro label localized string.
    protected override void SetFreeSpinNotifyLabels()
    {
      // Does nothing if the window has no MessageLabel child.
      Transform t = FreeSpinNotifiy.transform.Find( "MessageLabel" );
      if ( null != t )
      {
        // set localized string
        t.GetComponentInChildren<UILabel>().text =
          string.Format( LocalizationSystem.Instance.Localize("SLOT.I016.BonusIntro"), strAddtionalInfo);
      } 
    }
  }
}
