/*
 * Hosts a UniWebView inside a popup. Create instantiates the prefab, and Initialize stores the URL
 * and insets, applies the insets, arms a close timer, shows the loading indicator and starts
 * loading. A successful load shows the view, hides the loading indicator and cancels the timer. A
 * failed load, or a close request from the view, is turned into a synthetic closewindow message so
 * that every close goes through OnReceivedMessage. Page messages can close the popup, open an
 * external URL, or start promotion calls on SessionService. Close destroys the web view object
 * before the base Close runs.
 */
using UnityEngine;
using System;
using EVDALIX.Tools;

namespace EVDALIX.Popup
{
	public sealed class PopupWebView : PopupBaseLayout<PopupWebView>
	{
		#region Fields

		//
		// Fields

		// WebView
		[SerializeField] private UniWebView webView;

		// Time out to close webview
		[SerializeField] private float timeout = 10f;

		/// <summary>
		/// Action for webView Click.
		/// </summary>
		public Action<UniWebViewMessage> ActionClick;
		private Vector4 insets = Vector4.zero;
		private string url = string.Empty;

		#endregion


		#region Methods

		//
		// Methods


		/// <summary>
		/// Instantiate the web view popup.
		/// </summary>
		/// <param name="url">URL to load.</param>
		/// <param name="insets">Insets of the web view.</param>
		public static PopupWebView Create(string url, Vector4 insets)
		{
			const string popupPath = "POPUP.WebView";

			// Prefab path needs to have resources path.
			var popupObject = PopupBaseLayout<PopupWebView>.OnCreate(popupPath);

			// Initialize.
			popupObject.Initialize(url, insets);

			return popupObject;
		}

		/// <summary>
		/// Initialize the popup layout.
		/// </summary>
		/// <param name="url">URL to load.</param>
		/// <param name="insets">Insets of the web view.</param>
		public void Initialize(string url, Vector4 insets)
		{
			this.url = url;
			this.insets = insets;
			SetupUI();
			SetupData();
		}

		private void SetupUI()
		{
			if (webView != null)
			{
				// The Vector4 is passed as y, x, w, z in that order, and the int casts truncate,
				// so 12.9 becomes 12.
				webView.insets = new UniWebViewEdgeInsets((int)insets.y, (int)insets.x, (int)insets.w, (int)insets.z);
			}
			
			// Invoke to close window.
			CancelInvoke("Close");
			// Cancelling first keeps a repeated Initialize from queuing two closes. If loading
			// does not finish within timeout seconds the popup closes; a timeout of zero or less
			// disables this.
			if (this.timeout > 0f) Invoke("Close", this.timeout);
		}

		private void SetupData()
		{
			// Loading on.
			ShowLoading(true);

			// Start URL loading.
			if (webView != null)
			{
				this.webView.url = this.url;
				this.webView.Load();
			}
		}

		protected override void OnEnable()
		{
			if (webView != null)
			{
				this.webView.OnReceivedMessage += OnReceivedMessage;
				this.webView.OnLoadBegin += OnLoadBegin;
				this.webView.OnLoadComplete += OnLoadComplete;
				this.webView.OnWebViewShouldClose += OnWebViewClose;
			}

			base.OnEnable();
		}

		protected override void OnDisable()
		{
			if (webView != null)
			{
				this.webView.OnReceivedMessage -= OnReceivedMessage;
				this.webView.OnLoadBegin -= OnLoadBegin;
				this.webView.OnLoadComplete -= OnLoadComplete;
				this.webView.OnWebViewShouldClose -= OnWebViewClose;
				// Disabling hides the view and cancels the pending timed close.
				this.webView.Hide();
			}

			//Invoke to close window.
			CancelInvoke("Close");

			base.OnDisable();
		}

		// Received message from the web.
		private void OnReceivedMessage(UniWebView uniwebview, UniWebViewMessage message)
		{
			// Invoke receved action.
			if (ActionClick != null) ActionClick(message);

			// Check whether the message asks to close the window.
			if (string.Equals(message.rawMessage, "closewindow", StringComparison.OrdinalIgnoreCase))
			{
				// Close popup.
				Close();
			}
			else if (string.Equals(message.path, "closewindow", StringComparison.OrdinalIgnoreCase))
			{
				// Close popup.
				Close();
			}
			else if (string.Equals(message.path, "open", StringComparison.OrdinalIgnoreCase))
			{
				// An "open" message must carry a url argument, which is opened outside the app
				// before the popup closes.
				Application.OpenURL(message.args["url"]);
				Close();
			}
			else if (string.Equals(message.path, "goldentreespraying", StringComparison.OrdinalIgnoreCase))
			{
				// Convert.ToInt32 throws if level or timer is not numeric.
				SingletonNetwork<SessionService>.Instance.PromotionGoldentreeSpraying(
					Convert.ToInt32(message.args["level"]),
					Convert.ToInt32(message.args["timer"]),
					message.args["url"]);
			}
			else if (string.Equals(message.path, "goldentreecoinharvest", StringComparison.OrdinalIgnoreCase))
			{
				SingletonNetwork<SessionService>.Instance.PromotionGolentreeHarvest();
			}
		}

		private void OnLoadBegin(UniWebView webView, string loadingURL)
		{
		}

		private void OnLoadComplete(UniWebView uniwebview, bool success, string errorMessage)
		{
			if (success)
			{
				// On show webview.
				if (webView != null) webView.Show();

				// Loading off.
				ShowLoading(false);

				// Invoke to close window.
				CancelInvoke("Close");
			}
			else
			{
				// Close popup.
				OnReceivedMessage(webView, new UniWebViewMessage("uniwebview://closewindow"));
			}
		}

		private bool OnWebViewClose(UniWebView uniwebview)
		{
			// Close popup.
			OnReceivedMessage(webView, new UniWebViewMessage("uniwebview://closewindow"));
			// Returning true reports the close as handled, after the popup Close has already run.
			return (true);
		}

		public override void Close()
		{
			if (webView != null)
			{
				// Clearing the reference makes the null checks in SetupUI, SetupData and OnDisable
				// skip the destroyed view.
				GameObject.Destroy(webView.gameObject);
				webView = null;
			}

			base.Close();
		}

		#endregion
	}
}
