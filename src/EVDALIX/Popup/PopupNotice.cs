/*
 * Shows a short notice message. With a positive timeout, it calls ActionTimeout and then closes
 * itself after that many seconds.
 */
using UnityEngine;

namespace EVDALIX.Popup
{
	public sealed class PopupNotice : PopupBaseLayout<PopupNotice>
	{	
		#region - action -

		public System.Action ActionTimeout;
		
		#endregion
		
		#region - member fields for ui -
		
		[SerializeField] private UILabel messageLabel;

		#endregion
			
		#region - create -
		
		public static PopupNotice Create(string message, float timeout)
		{
			PopupNotice popup = OnCreate("POPUP.Notice");
			
			popup.Initialize(message, timeout);
			
			return popup;
		}
		
		#endregion
		
		public void Initialize(string message, float timeout)
		{
			ActionTimeout = null;

			if(messageLabel != null)
				messageLabel.text = message.Replace("$", "\n");

			// Cancelling first keeps a single pending timeout when the popup is initialized again.
			CancelInvoke("OnTimeout");
			
			if(0.0f < timeout)
				Invoke("OnTimeout", timeout);
		}

		private void OnTimeout()
		{
			if(ActionTimeout != null)
				ActionTimeout();

			Close();
		}

		protected override void OnDisable()
		{
			CancelInvoke("OnTimeout");
			
			base.OnDisable();
		}
	}
}
