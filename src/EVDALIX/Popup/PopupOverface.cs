/*
 * Shows a localized message formatted with the given hour and closes itself three seconds later.
 * Disabling the popup drops the pending close.
 */
using UnityEngine;

using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
	public sealed class PopupOverface : PopupBaseLayout<PopupOverface>
	{
		[SerializeField] private UILabel message;
		
		public static PopupOverface Create(int hour)
		{
			PopupOverface popup = OnCreate("POPUP.Overface");
			
			popup.Initialize(hour);
			
			return popup;
		}
		
		public void Initialize(int hour)
		{
			message.text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("PCS.POPUP.OVERFACE.Message"), hour);

			CancelInvoke("Close");
			Invoke("Close", 3.0f);
		}

		protected override void OnDisable()
		{
			CancelInvoke("Close");

			base.OnDisable();
		}
	}
}
