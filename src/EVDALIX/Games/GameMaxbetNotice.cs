/*
 * Shows a max-bet notice popup, reusing the active instance or creating one through the popup
 * system, places it under a given parent and closes it after a timeout. Each Initialize cancels
 * any pending timeout before scheduling a new one, so repeated Show calls restart the countdown,
 * and disabling cancels it.
 */
using UnityEngine;


using EVDALIX.Tools;
using EVDALIX.Popup;

namespace EVDALIX.Games
{
	public sealed class GameMaxbetNotice : PopupBaseLayout<GameMaxbetNotice>
	{
		[SerializeField]
		private float timeout = 3.0f;

		public static GameMaxbetNotice Show(Vector3 position, Transform parent)
		{
			GameMaxbetNotice maxbetNotice = PopupBaseLayout<GameMaxbetNotice>.IsActive ? PopupBaseLayout<GameMaxbetNotice>.Instance : (SingletonNetwork<PopupBaseSystem>.Instance.CreatePopup("SLOT.Notice.Maxbet") as GameMaxbetNotice);
			maxbetNotice.Open(null, true);
			maxbetNotice.Initialize(position, parent);
			return maxbetNotice;
		}

		public static void Hide()
		{
			if(PopupBaseLayout<GameMaxbetNotice>.IsVisible)
				PopupBaseLayout<GameMaxbetNotice>.Instance.Close();
		}

		public void Initialize(Vector3 position, Transform parent)
		{
			transform.parent		= parent;
			transform.localPosition	= position;
			transform.localScale	= Vector3.one;

			CancelInvoke("OnTimeout");

			// A timeout of zero or less leaves the notice open until Hide or Close is called.
			if(0.0f < timeout)
				Invoke("OnTimeout", timeout);
		}

		private void OnTimeout()
		{
			Close();
		}

		protected override void OnDisable()
		{
			CancelInvoke("OnTimeout");

			base.OnDisable();
		}
	}
}
