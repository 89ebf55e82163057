/*
 * Shows the lobby menu. Its badges display the unread event count and are hidden at zero. Its
 * buttons open the featured, settings or event popup and then close the menu.
 */
using UnityEngine;

using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
	public sealed class PopupLobbyMenu : PopupBaseLayout<PopupLobbyMenu>
	{
		[SerializeField] private GameObject menuPushback;
		[SerializeField] private GameObject[] eventPushback;
		
		public static PopupLobbyMenu Create()
		{
			PopupLobbyMenu popup = OnCreate("POPUP.LobbyMenu");
			
			popup.Initialize();
			
			return popup;
		}

		public void Initialize()
		{
			SetupUI();
		}

		private void SetupUI()
		{
			if(menuPushback != null)
			{
				menuPushback.SetActive(EventInfo.Instance.UnreadCount > 0);
			}

			foreach(var each in eventPushback)
			{
				each.SetActive(EventInfo.Instance.UnreadCount > 0);
				// Each event badge must have a UILabel child. The count is written even while the
				// badge is hidden.
				each.GetComponentInChildren<UILabel>().text = EventInfo.Instance.UnreadCount.ToString();
			}
		}

		private void OnClickFeatured()
		{	
			var popup = PopupFeaturedGame.Create();

			SingletonNetwork<SessionAuth>.Instance.LogTrackingEvent("mg_631_g_r_tap", "IMP");

			Close();
		}

		private void OnClickSettings()
		{
			var popup = PopupSettings.Create();
			
			Close();
		}
		
		private void OnClickEvent()
		{
			var popup = PopupEvent.Create();

			Close();
		}
		
		private void OnClickMore()
		{
			Close();
		}
	}
}
