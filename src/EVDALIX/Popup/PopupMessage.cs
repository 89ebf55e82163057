/*
 * Shows a general message box with one, two or three buttons and reports the button chosen through
 * ActionCommand. Create reuses the instance when it is active and plays opening effects only if it
 * was not already visible. If a message was already showing, Open first reports Cancel to the old
 * listener, and Initialize then clears both callbacks, so callers attach theirs after Create. A
 * positive timeout raises ActionTimeout and then closes the box as Cancel.
 */
using System;

using UnityEngine;

using EVDALIX.Tools;
using EVDALIX.UI;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
	public sealed class PopupMessage : PopupBaseLayout<PopupMessage>
	{
		#region - action -

		public Action ActionTimeout;
		public Action<Command> ActionCommand;
		
		#endregion

		#region - member fields -
		
		[SerializeField] private UILabel titleText;
		[SerializeField] private UILabel messageText;
			
		[SerializeField] private GameObject ok;
		[SerializeField] private GameObject cancel;
		[SerializeField] private GameObject retry;

		#endregion

		#region - member variables -

		/// <summary>
		/// Gap between adjacent buttons, in the same units as the sprite widths used for layout.
		/// </summary>
		[SerializeField] private float buttonMargin = 10.0f;
		
		/// <summary>
		/// Selects the layout that SetupButton applies. It must be set before the button texts, as
		/// SetupButtons does, because each text setter lays the buttons out again.
		/// </summary>
		private Type buttonType = Type.Ok;

		#endregion

		#region - enums -
		
		public enum Type
		{
			Ok,
			OkCancel,
			OkCancelRetry
		}

		public enum Command
		{
			Ok,
			Cancel,
			Retry
		}
		
		#endregion



		#region - create -

		public static PopupMessage Create(string title, string message, float timeout, Type type, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
		{
			PopupBaseSystem popupSystem = SingletonNetwork<PopupBaseSystem>.Instance;
			PopupLayer topMostLayer = popupSystem.TopMostLayer;

			// Read before Open, since opening makes the popup visible.
			bool alreadyVisible = IsVisible;	// if message already on scene
			
			PopupMessage popup = IsActive ? Instance : popupSystem.CreatePopup("POPUP.Message") as PopupMessage;
			popup.Open(topMostLayer, !alreadyVisible);
			popup.Initialize(title, message, timeout, type, pivot);
			
			return popup;
		}

		#endregion

		#region - properties -
		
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
		
		/// <summary>
		/// Each button text setter localizes, refits the sprite to the label and then lays out the
		/// buttons again for the current type. The label is looked up on hidden buttons too, since a
		/// button hidden for the current type is still given its text.
		/// </summary>
		public string OkText
		{
			get { return ok.GetComponentInChildren<UILabel>().text; }
			set
			{
				ok.GetComponentInChildren<UILabel>(true).text = SingletonNetwork<LocalizationSystem>.Instance.Localize(value);

				ok.GetComponent<UISpriteFittedLabel>().Adjust();

				SetupButton();
			}
		}

		public string CancelText
		{
			get { return cancel.GetComponentInChildren<UILabel>().text; }
			set
			{
				cancel.GetComponentInChildren<UILabel>(true).text = SingletonNetwork<LocalizationSystem>.Instance.Localize(value);
				
				cancel.GetComponent<UISpriteFittedLabel>().Adjust();

				SetupButton();
			}
		}
		
		public string RetryText
		{
			get { return retry.GetComponentInChildren<UILabel>().text; }
			set
			{
				retry.GetComponentInChildren<UILabel>(true).text = SingletonNetwork<LocalizationSystem>.Instance.Localize(value);
				
				retry.GetComponent<UISpriteFittedLabel>().Adjust();
				
				SetupButton();
			}
		}

		#endregion

		#region - initialize -
		
		public override void Open(PopupLayer layer, bool showFX)
		{
			if(IsVisible)
			{
				if(ActionCommand != null)
					ActionCommand(Command.Cancel);
			}
			
			base.Open(layer, showFX);
		}

		public void Initialize(string title, string message, float timeout, Type type, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
		{		
			CancelInvoke("OnTimeout");

			ActionTimeout = null;
			ActionCommand = null;

			SetupMessage(title, message, pivot);
			SetupButtons(type);

			if(0.0f < timeout)
				Invoke("OnTimeout", timeout);
		}
		
		#endregion

		#region - ui setup -
		
		private void SetupMessage(string title, string message, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
		{
			messageText.pivot = UIWidget.Pivot.Center;
			
			TitleText = title;
			MessageText = message;
			
			messageText.pivot = pivot;
		}
		
		private void SetupButtons(Type type)
		{	
			buttonType = type;
			
			// Each setter repeats the layout, so it runs three times, and only the last pass sees
			// all three labels in their final state.
			OkText = "POPUP.MESSAGE.Ok";
			CancelText = "POPUP.MESSAGE.Cancel";	
			RetryText = "POPUP.MESSAGE.Retry";
		}
		
		private void SetupButton()
		{
			switch(buttonType)
			{
			case Type.Ok:				SetupOkButton();						break;
			case Type.OkCancel:			SetupOkCancelButton();					break;
			case Type.OkCancelRetry:	SetupOkCancelRetryButton();				break;
			}
		}

		private void SetupOkButton()
		{
			CommonTools.SetActive(ok, true);
			CommonTools.SetActive(cancel, false);
			CommonTools.SetActive(retry, false);

			// With a single button, Ok sits at the centre.
			ok.GetComponent<UIAnchor>().pixelOffset.x = 0;
		}

		private void SetupOkCancelButton()
		{
			CommonTools.SetActive(ok, true);
			CommonTools.SetActive(cancel, true);
			CommonTools.SetActive(retry, false);
			
			var cancelCx = cancel.GetComponentInChildren<UISprite>().transform.localScale.x;
			// Widths come from each button's child sprite localScale.x.
			var okCx = ok.GetComponentInChildren<UISprite>().transform.localScale.x;
			var total = cancelCx + okCx + buttonMargin;

			// The row is centred on zero. With cancel 100, ok 120 and margin 10, total is 230,
			// Cancel sits at -115 + 50 = -65, and Ok at -65 + 50 + 60 + 10 = 55, so the row spans
			// -115 to 115.
			cancel.GetComponent<UIAnchor>().pixelOffset.x = -(total / 2) + cancelCx / 2;
			ok.GetComponent<UIAnchor>().pixelOffset.x = cancel.GetComponent<UIAnchor>().pixelOffset.x + cancelCx / 2 + okCx / 2 + buttonMargin;
		}
		
		private void SetupOkCancelRetryButton()
		{
			CommonTools.SetActive(ok, true);
			CommonTools.SetActive(cancel, true);
			CommonTools.SetActive(retry, true);

			var cancelCx = cancel.GetComponentInChildren<UISprite>().transform.localScale.x;
			var retryCx = retry.GetComponentInChildren<UISprite>().transform.localScale.x;
			var okCx = ok.GetComponentInChildren<UISprite>().transform.localScale.x;
			var total = cancelCx + retryCx + okCx + buttonMargin * 2;
			
			// The order from the left is Cancel, Retry, Ok. With widths 100, 80 and 120 and margin
			// 10, total is 320, giving Cancel at -110, Retry at -10 and Ok at 100.
			cancel.GetComponent<UIAnchor>().pixelOffset.x = -(total / 2) + cancelCx / 2;
			retry.GetComponent<UIAnchor>().pixelOffset.x = cancel.GetComponent<UIAnchor>().pixelOffset.x + cancelCx / 2 + retryCx / 2 + buttonMargin;
			ok.GetComponent<UIAnchor>().pixelOffset.x = retry.GetComponent<UIAnchor>().pixelOffset.x + retryCx / 2 + okCx / 2 + buttonMargin;
		}
		
		#endregion

		#region - MonoBehavior -
		
		private void OnTimeout()
		{
			if(ActionTimeout != null)
				ActionTimeout();

			// A timeout therefore reports Cancel to ActionCommand right after ActionTimeout.
			OnClickCancel();
		}
		
		protected override void OnDisable()
		{
			CancelInvoke("OnTimeout");

			base.OnDisable();
		}
		
		#endregion
		

		
		#region - command -
		
		private void OnClickOK()
		{
			// base.Close bypasses this class's Close, which would report Cancel on top of the
			// chosen command.
			base.Close();
			
			if(ActionCommand != null)
				ActionCommand(Command.Ok);
		}
		
		private void OnClickCancel()
		{
			base.Close();
			
			if(ActionCommand != null)
				ActionCommand(Command.Cancel);
		}
		
		private void OnClickRetry()
		{	
			base.Close();
			
			if(ActionCommand != null)
				ActionCommand(Command.Retry);
		}

		public override void Close()
		{
			// Closing by any path other than the buttons counts as Cancel.
			base.Close();
			
			if(ActionCommand != null)
				ActionCommand(Command.Cancel);
		}

		#endregion
	}
}
