/*
 * Shows a loading popup. Given a positive timeout, it calls ActionTimeout and then closes itself
 * after that many seconds. Show(false) closes it only if it is visible, and Show always returns
 * null in that case.
 */
using System;

using UnityEngine;

using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
	public sealed class PopupLoading : PopupBaseLayout<PopupLoading>
	{
		#region - action -

		public Action ActionTimeout;
		
		#endregion
		
		
		
		#region - create -
			
		public static PopupLoading Create(float timeout)
		{
			PopupLoading popup = OnCreate("POPUP.Loading");		
			
			popup.Initialize(timeout);
			
			return popup;
		}
		
		public static PopupLoading Show(bool show, float timeout = 0.0f)
		{
			if(show)
			{
				return Create(timeout);
			}
			else
			{
				if(IsVisible)
					Instance.Close();
			}
			
			return null;
		}
		
		#endregion


		public void Initialize(float timeout)
		{
			// The callback is cleared on every Initialize, so callers must assign it after Create.
			ActionTimeout = null;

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
