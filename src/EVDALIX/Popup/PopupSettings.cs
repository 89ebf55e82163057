/*
 * Builds the settings popup from the "POPUP.Settings" prefab and fills it in two steps. SetupUI
 * shows the lobby menu objects only while the session is in the lobby, and stretches the backlight
 * objects to the height of the content. SetupData reads each stored profile string from
 * SettingSystem (push notification state comes from SessionAuth) and checks one checkbox of each
 * on/off or quality group. The private OnActivate and OnClick handlers, which nothing in this
 * class calls, write the choices back as strings that SetupData can parse on the next open. They
 * also close the session or open web pages and support screens.
 */
using UnityEngine;
using System;
using EVDALIX.Tools;

namespace EVDALIX.Popup
{
	public sealed class PopupSettings : PopupBaseLayout<PopupSettings>
	{
		#region Fields

		//
		// Fields

		// Background music UI
		[SerializeField] private UICheckbox BGMON;
		[SerializeField] private UICheckbox BGMOFF;

		//  Background effect UI
		[SerializeField] private UICheckbox EFXON;
		[SerializeField] private UICheckbox EFXOFF;

		// Device vibration UI
		[SerializeField] private UICheckbox vibrationON;
		[SerializeField] private UICheckbox vibrationOFF;

		// Receive notification UI
		[SerializeField] private UICheckbox notificationON;
		[SerializeField] private UICheckbox notificationOFF;

		// Graphic quality UI
		[SerializeField] private UICheckbox graphicLow;
		[SerializeField] private UICheckbox graphicMid;
		[SerializeField] private UICheckbox graphicHigh;

		// Lobby menu
		[SerializeField] private GameObject[] lobbyMenu;

		[SerializeField] private float backLightMargine;
		[SerializeField] private Transform backLightContents;
		[SerializeField] private Transform[] backLights;

		#endregion


		#region Methods

		//
		// Methods

		/// <summary>
		/// Instantiate the settings popup.
		/// </summary>
		public static PopupSettings Create()
		{
			// Resource path of the prefab passed to OnCreate.
			const string popupPath = "POPUP.Settings";

			// Prefab path needs to have resources path.
			var popupObject = PopupBaseLayout<PopupSettings>.OnCreate(popupPath);

			// Initialize.
			popupObject.Initialize();

			return popupObject;
		}

		/// <summary>
		/// Initialize the popup layout.
		/// </summary>
		public void Initialize()
		{
			SetupUI();
			SetupData();
		}

		private void SetupUI()
		{
			// The lobby menu objects are active only when the session state is InLobby and are
			// hidden in every other state.
			CommonTools.SetActive(lobbyMenu, (SingletonNetwork<Session>.Instance.CurrentState == Session.State.InLobby));

			// The bounds of backLightContents are measured relative to the popup's own transform.
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, backLightContents);

			foreach (Transform backLight in backLights)
			{
				// Keeps the x and z scale and sets y to the content height plus the margin; a
				// content height of 400 with a margin of 20 gives a y scale of 420.
				backLight.localScale = new Vector3(backLight.localScale.x, bounds.size.y + backLightMargine, backLight.localScale.z);
			}
		}

		private void SetupData()
		{
			// Each GetProfile call overwrites this out value. The returned strings go through
			// bool.Parse, which accepts "True" or "False" in any letter case and throws on
			// anything else. Only one checkbox of each pair is set; the other keeps whatever state
			// the prefab gave it.
			string profile;

			// BGM
			if (bool.Parse(SingletonNetwork<SettingSystem>.Instance.GetProfile(
			             	SettingSystem.SettingTypes.SoundBGM,
			             	out profile)))
				BGMON.isChecked = true;
			else
				BGMOFF.isChecked = true;
			// EFX
			if (bool.Parse(SingletonNetwork<SettingSystem>.Instance.GetProfile(
			             	SettingSystem.SettingTypes.SoundEFX,
			             	out profile)))
				EFXON.isChecked = true;
			else
				EFXOFF.isChecked = true;
			// Vibration
			if (bool.Parse(SingletonNetwork<SettingSystem>.Instance.GetProfile(
			             	SettingSystem.SettingTypes.Vibration,
			             	out profile)))
				vibrationON.isChecked = true;
			else
				vibrationOFF.isChecked = true;

			// Notification
			if (SingletonNetwork<SessionAuth>.Instance.IsActivatePushNotification())
				notificationON.isChecked = true;
			else
				notificationOFF.isChecked = true;

			// Graphic
			string fullPath = SingletonNetwork<SettingSystem>.Instance.GetProfile(
								SettingSystem.SettingTypes.GraphicQuality, out profile);

			// This parses the out value profile, not the string returned into fullPath. Enum.Parse
			// throws if profile is not a Quality name.
			var graphicValue = (GraphicSystem.Quality)Enum.Parse(typeof(GraphicSystem.Quality), profile);

			switch (graphicValue)
			{
			case GraphicSystem.Quality.Low:		graphicLow.isChecked = true; 	break;
			case GraphicSystem.Quality.Mid:		graphicMid.isChecked = true; 	break;
			case GraphicSystem.Quality.High:	graphicHigh.isChecked = true; 	break;
			// Any Quality value other than Low or Mid checks High.
			default:							graphicHigh.isChecked = true; 	break;
			}
		}

		// Background music onoff
		private void OnActivateBGM(bool active)
		{
			// bool.ToString writes "True" or "False", which bool.Parse in SetupData reads back.
			SingletonNetwork<SettingSystem>.Instance.SetProfile(SettingSystem.SettingTypes.SoundBGM, active.ToString());
		}

		// Background effect onoff
		private void OnActivateEFX(bool active)
		{
			SingletonNetwork<SettingSystem>.Instance.SetProfile(SettingSystem.SettingTypes.SoundEFX, active.ToString());
		}

		// Device vibration onoff
		private void OnActivateVibration(bool active)
		{
			SingletonNetwork<SettingSystem>.Instance.SetProfile(SettingSystem.SettingTypes.Vibration, active.ToString());
		}

		// Notification onoff
		private void OnActivateNotification(bool active)
		{
			SingletonNetwork<SessionAuth>.Instance.ActivatePushNotification(active);
		}

		private void OnActivateGraphicLow(bool active)
		{
			// Only the checkbox turning on saves a value; the one turning off in the same group
			// passes false and is ignored.
			if (active) SingletonNetwork<SettingSystem>.Instance.SetProfile(SettingSystem.SettingTypes.GraphicQuality, GraphicSystem.Quality.Low.ToString());
		}

		private void OnActivateGraphicMid(bool active)
		{
			if (active) SingletonNetwork<SettingSystem>.Instance.SetProfile(SettingSystem.SettingTypes.GraphicQuality, GraphicSystem.Quality.Mid.ToString());
		}

		private void OnActivateGraphicHigh(bool active)
		{
			if (active) SingletonNetwork<SettingSystem>.Instance.SetProfile(SettingSystem.SettingTypes.GraphicQuality, GraphicSystem.Quality.High.ToString());
		}

		private void OnClickLogout()
		{
			// The session is closed before the popup object is destroyed.
			SingletonNetwork<Session>.Instance.Close();
			Destroy(gameObject);
		}

		private void OnClickGRAC()
		{
			// Opens the web view popup on the url.gamerating_url config entry with zero insets.
			PopupWebView.Create(Singleton<EVDALIX.DataPool.ConfigInfo>.Instance.FindInfo("url.gamerating_url"), Vector4.zero);
		}
		private void OnClickCS()
		{
			SingletonNetwork<SessionAuth>.Instance.OpenCustomerCenter();
		}
		private void OnClickTerms()
		{
			SingletonNetwork<SessionAuth>.Instance.OpenTermsAndPolicy();
		}

		//--------------------------------------------------

		/// <summary>
		/// PC용 셋팅창.
		/// </summary>
		
		private void OnClickGRACPC()														// GRAC 
		{
			// The PC handlers call the same targets as their mobile counterparts above.
			PopupWebView.Create(Singleton<EVDALIX.DataPool.ConfigInfo>.Instance.FindInfo("url.gamerating_url"), Vector4.zero);
		}
		private void OnClickCSPC()
		{
			SingletonNetwork<SessionAuth>.Instance.OpenCustomerCenter();
		}
		private void OnClickTermsPC()
		{
			SingletonNetwork<SessionAuth>.Instance.OpenTermsAndPolicy();
		}
		
		#endregion
	}
}
