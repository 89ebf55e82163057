/*
 * Fills the free-spin notice with localized texts and replaces the transition animation with a
 * fixed wait. The main label formats strAddtionalInfo into its localized pattern.
 */
using UnityEngine;
using System.Collections;
using Genesis;

namespace EVDALIX.Games.I0
{
	public class SKSlotMachineDialogMessage : SlotDialogMessage
	{
		protected override void SetFreeSpinNotifyLabels()
		{
			Transform tranform0;
			tranform0 = FreeSpinNotifiy.transform.Find("MessageLabel2");
			tranform0.GetComponentInChildren<UILabel>().text = LocalizationSystem.Instance.Localize("SLOT.I004.FreeSpinNotifyDetail");
			tranform0 = FreeSpinNotifiy.transform.Find("MessageLabel");
			// MessageLabel is optional and is skipped when it is absent.
			if(tranform0 != null)
			{
				tranform0.GetComponentInChildren<UILabel>().text = string.Format(LocalizationSystem.Instance.Localize("SLOT.I004.FreeSpin"),
				                                                                 strAddtionalInfo);
			}
		}
		
		protected override IEnumerator OnTransitionAnimateStart()
		{
			// Waits a fixed 2 seconds, then reports the animation as finished with a null
			// argument.
			yield return new WaitForSeconds(2.0f);
			OnAnimationFinished(null);
			yield break;
		}
	}
}
