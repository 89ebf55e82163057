/*
 * A banner popup that shows a title and, when the banner is clicked, picks an action by the
 * banner's type code: it opens a web view, launches the device browser, or starts a game from the
 * launch URL. Create takes the next layer and a popup built from the image URL, opens it, then
 * stores the data. Each outcome reaches the caller through ActionCommand, which runs from
 * PopupBase's ActionClose after the hide animation ends.
 */
using UnityEngine;
using System;

using EVDALIX.DataPool;
using EVDALIX.Games;
using EVDALIX.Tools;

namespace EVDALIX.Popup
{
	public sealed class PopupBanner : PopupBase
	{
		public enum Command
		{
			Ok, Cancel, Close
		}

		[SerializeField] private UILabel title;

		#region - Create -
		// ActionCommand is called when clicked button or closed
		public Action<Command> ActionCommand;
		/// <summary>
		/// Set by Initialize. The click handlers read its Type and LaunchURL, so it must be set
		/// before a click arrives.
		/// </summary>
		private BannerData data;

		public static PopupBanner Create(BannerData data)
		{
			PopupBaseSystem popupBase = SingletonNetwork<PopupBaseSystem>.Instance;
			// The layer is fetched before CreatePopup and passed to Open explicitly, so the new
			// popup lands on the next free layer.
			PopupLayer layer = popupBase.NextLayer;

			PopupBanner popup = popupBase.CreatePopup(data.ImageURL) as PopupBanner;
			if(popup != null)
			{
				popup.Open(layer, true);
				popup.Initialize(data);
			}

			return popup;
		}

        public void Initialize(BannerData data)
        {
            this.data = data;

            if (this.title != null)
            {
                this.title.text = data.Title;
            }
		}
		#endregion

		#region - Event -
		private void OnClickBanner()
		{
			switch (this.data.Type)
			{
			case "I":
				this.SelectInternalLink();
				break;
			case "E":
				this.SelectExternalLink();
				break;
			case "B":
				this.SelectBrowserLink();
				break;
			case "S":
				this.SelectSlotLink();
				break;
			}
		}

		private void OnClickCancel()
		{
			base.Close();
			// Assigning after Close still works, because Close starts a coroutine that reads
			// ActionClose only after the hide wait. If the popup was already inactive, Close
			// deactivates it at once and this callback never runs.
			this.ActionClose = () =>
			{
				this.ActionClose = null;

				if(this.ActionCommand != null)
				{
					this.ActionCommand(Command.Cancel);
				}
			};
		}
		#endregion

		#region - Close -
		public override void Close()
		{
			base.Close();

			this.ActionClose = () =>
			{
				this.ActionClose = null;

				if(this.ActionCommand != null)
				{
					this.ActionCommand(Command.Close);
				}
			};
		}
		#endregion

		#region - Select -
		private void SelectExternalLink()
		{
			string url = this.data.LaunchURL;

			if(string.IsNullOrEmpty(url))
			{
				this.Close();
				return;
			}

			SessionService.Instance.GenerateEventHash(url, (string hash) =>
			{
				this.Close();
				// This replaces the callback set by the overridden Close, so the caller gets Ok
				// from the web view's close instead of Close. The web view opens only once this
				// banner has finished hiding.
				this.ActionClose = () =>
				{
					this.ActionClose = null;
					// With LaunchURL "page", GSN 1, USN 2 and hash "h", this opens
					// "page?gsn=1&usn=2&hash=h".
					PopupWebView popup = PopupWebView.Create(url + "?gsn=" + MyInfo.Instance.GSN + "&usn=" + MyInfo.Instance.USN + "&hash=" + hash, Vector4.zero);
					if(popup != null)
					{
						popup.ActionClose = () =>
						{
							popup.ActionClose = null;
							if(this.ActionCommand != null)
							{
								this.ActionCommand(Command.Ok);
							}
						};
					}
				};
			});
		}

		private void SelectBrowserLink()
		{
			string url = this.data.LaunchURL;

			if(string.IsNullOrEmpty(url))
			{
				this.Close();
				return;
			}

			SessionService.Instance.GenerateEventHash(url, (string hash) =>
			{
				this.Close();
				this.ActionClose = () =>
				{
					this.ActionClose = null;
					Application.OpenURL(url + "?gsn=" + MyInfo.Instance.GSN + "&usn=" + MyInfo.Instance.USN + "&hash=" + hash);
					if(this.ActionCommand != null)
					{
						this.ActionCommand(Command.Ok);
					}
				};
			});
		}

		private void SelectSlotLink()
		{
			string url = this.data.LaunchURL;
			if(string.IsNullOrEmpty(url))
			{
				this.Close();
				return;
			}

			// The launch URL goes through GameTools to produce both StartGame arguments.
			bool retvar = SessionGame.Instance.StartGame(GameTools.MachineToGSSN(url), GameTools.MachineToCategory(url));
		}

		private void SelectInternalLink()
		{

		}
		#endregion
	}
}
