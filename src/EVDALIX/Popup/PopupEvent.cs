using UnityEngine;

using EVDALIX.Tools;
using EVDALIX.Games;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
	/// <summary>
	/// The event list (its PopupEventListView fills itself from EventInfo). Opening it marks every event
	/// read; ShowLink opens an event's page the way its type asks.
	/// </summary>
	public sealed class PopupEvent : PopupBaseLayout<PopupEvent>
	{
		public static PopupEvent Create()
		{
			PopupEvent popup = OnCreate("POPUP.Event");
			popup.Initialize();
			return popup;
		}

		public void Initialize()
		{
			SingletonNetwork<SessionService>.Instance.Request("/event");
			Singleton<EventInfo>.Instance.MarkAsRead();
		}

		/// <summary>
		/// Shows the event whose title or type is the given name; nothing when there is none.
		/// </summary>
		public static void ShowLink(string eventName)
		{
			foreach (EventData data in Singleton<EventInfo>.Instance.EventDatas.Values)
			{
				if (data.Title == eventName || data.Type == eventName)
				{
					ShowLink(data);
					return;
				}
			}
		}

		/// <summary>
		/// Type "S": the launch URL names a machine to start; "B": the page opens in the browser; any
		/// other type: the page opens in the web view. Pages get the member's gsn, usn and event hash.
		/// </summary>
		public static void ShowLink(EventData data)
		{
			if (data == null || !data.Available || string.IsNullOrEmpty(data.LaunchURL))
				return;

			string url = data.LaunchURL;

			if (data.Type == "S")
			{
				SingletonNetwork<SessionGame>.Instance.StartGame(GameTools.MachineToGSSN(url), GameTools.MachineToCategory(url));
				return;
			}

			SingletonNetwork<SessionService>.Instance.GenerateEventHash(url, (string hash) =>
			{
				string link = url + (url.Contains("?") ? "&" : "?") + "gsn=" + Singleton<MyInfo>.Instance.GSN + "&usn=" + Singleton<MyInfo>.Instance.USN + "&hash=" + hash;

				if (data.Type == "B")
					Application.OpenURL(link);
				else
					PopupWebView.Create(link, Vector4.zero);
			});
		}

		private void OnClickClose()
		{
			this.Close();
		}
	}
}
