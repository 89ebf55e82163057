/*
 * A single lobby banner entry that shows one event's banner image and opens that event's link
 * popup when selected. Assigning Data refreshes the item straight away, and enabling the object
 * refreshes it again.
 */
using UnityEngine;
using System;
using EVDALIX.Tools;
using EVDALIX.DataPool;
using EVDALIX.Popup;

namespace EVDALIX.UI.Lobby
{
	public sealed class LobbyBannerListViewItem : UIListViewItem
	{
		#region State Data start

		[SerializeField]
		private UIWWWTexture banner;

		/// <summary>
		/// Data for this listview item.
		/// </summary>
		private EventData data;
		#endregion State Data End

		/// <summary>
		/// Removes the UIPanel on this object when it starts.
		/// </summary>
		void Start()
		{
			UIPanel emptypanel							= gameObject.GetComponent<UIPanel>();
			Destroy (emptypanel);
		}

		#region Properties Start
		public EventData Data
		{
			get
			{
				return data;
			}
			// The setter calls Refresh immediately, so the button state and image follow the new
			// event.
			set
			{
				data					= value;
				Refresh();
			}
		}
		#endregion Properties End

		
		/// <summary>
		/// Handles the settings change event.
		/// </summary>
		/// <param name="type">Type.</param>
		private void OnSettings(SettingSystem.SettingTypes type)
		{
			switch (type)
			{
				case SettingSystem.SettingTypes.GPStatus:
					this.Refresh();
					break;
			}
		}

		/// <summary>
		/// 활성화될때
		/// </summary>
		private void OnEnable()
		{
			Refresh();
		}


		/// <summary>
		/// 새로고침
		/// </summary>
		public override void Refresh()
		{
			// Without data the button is disabled and no image is loaded. With data the button
			// follows EventData.Available.
			if(Data != null)
			{
				CommonTools.SetButtonEnable(this.gameObject, Data.Available);
				banner.Load(Data.LobbyBannerImage);
			}
			else
			{
				CommonTools.SetButtonEnable(this.gameObject, false);
			}
		}
		public void OnSelectItem()
		{
			PopupEvent.ShowLink(Data);
		}
	}
}
