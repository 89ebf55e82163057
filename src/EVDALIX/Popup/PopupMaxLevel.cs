/*
 * Shows the max-level notice on the top-most popup layer and closes it after four seconds or when
 * OK is pressed. On the first time the message is formatted with the max level, and on later times
 * a fixed key is used. Unlike the layout-based popups, it is created through the popup system
 * directly and opened with effects.
 */
using UnityEngine;

using EVDALIX.Tools;
using EVDALIX.UI;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
	public sealed class PopupMaxLevel : PopupBase
	{
		[SerializeField] private UILabel titleText;
		[SerializeField] private UILabel messageText;
		[SerializeField] private UILabel buttonOkText;
		
		[SerializeField] private GameObject ok;

		public string TitleText
		{
			get { return titleText.text; }
			set { titleText.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(value); }
		}
		
		public string MessageText
		{
			get { return messageText.text; }
			set { messageText.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(value); }
		}
		
		public string OkText
		{
			get { return ok.GetComponentInChildren<UILabel>().text; }
			set { ok.GetComponentInChildren<UILabel>().text = SingletonNetwork<LocalizationSystem>.Instance.Localize(value); }
		}

		public static PopupMaxLevel Create(bool isFirst = true)
		{
			PopupBaseSystem popupSystem = SingletonNetwork<PopupBaseSystem>.Instance;
			PopupLayer topMostLayer = popupSystem.TopMostLayer;
			
			PopupMaxLevel popup = popupSystem.CreatePopup("POPUP.MaxLevelUp") as PopupMaxLevel;
			popup.Open(topMostLayer, true);
			
			popup.Initialize(isFirst);
			
			return popup;
		}

		private void Initialize(bool isFirstMaxLevel)
		{
			if(isFirstMaxLevel)
			{
				// The localized text is a format string whose {0} receives the max level. The
				// MessageText setter then passes the result through Localize again, as it does
				// with every value.
				string msg = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.MESSAGE.MAXLEVEL.FIRST.DONE"), Singleton<MyInfo>.Instance.Level.MaxLevel);
				SetupUI("POPUP.MESSAGE.MAXLEVEL.TITLE", msg, "POPUP.MESSAGE.Ok");
			}
			else
			{
				SetupUI("POPUP.MESSAGE.MAXLEVEL.TITLE", "POPUP.MESSAGE.MAXLEVEL.EACHTIME.DONE", "POPUP.MESSAGE.Ok");
			}
		}

		private void SetupUI(string title, string message, string okButton)
		{
			TitleText = title;
			MessageText = message;
			OkText	= okButton;

			// Cancelling first leaves a single pending auto-close if SetupUI runs again.
			CancelInvoke("OnClickOK");
			Invoke("OnClickOK", 4f);
		}

		private void OnClickOK()
		{
			Close();
		}
	}
}
