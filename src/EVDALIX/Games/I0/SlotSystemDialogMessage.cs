/*
 * Shows a single system dialog with a localized message for a connection error, a reconnect or a
 * lack of money, and can hide it again. Start caches the first UILabel under the object and hides
 * the dialog. Until Start has run, ShowSystemMessage only logs a warning and returns, because the
 * label is still null. ShowSystemMessage picks the label text from the message id and then turns
 * the dialog on; CloseSystemMessage turns it off.
 */
using System.Reflection;
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.Tools;
//[OPENCODING_BEGIN, N:SlotGame.I0, C:SlotSystemDialogMessage, type]
namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/System Dialog Message")]
	public class SlotSystemDialogMessage : UIBaseLayout<SlotSystemDialogMessage>
	{
		public enum E_SystemMessageId
		{
			eConnectionError,
			eReConnecting,
			eMoneyNotEnough
		}

		//[OPENCODING_BEGIN, N:SlotGame.I0, C:SlotSystemDialogMessage, type, props]
		[SerializeField]
		protected GameObject objDialogMessage;

		protected UILabel messageLabel;
		//[OPENCODING_END, N:SlotGame.I0, C:SlotSystemDialogMessage, type, props]

		#region UNITY_FRAMEWORK

		protected virtual void Start()
		{
			// If no child has a UILabel, every later call to ShowSystemMessage stops at its null
			// check.
			messageLabel = GetComponentInChildren<UILabel>();
			objDialogMessage.SetActive(false);
		}

		protected virtual void Update()
		{
		}

		#endregion

		//[OPENCODING_BEGIN, N:SlotGame.I0, C:SlotSystemDialogMessage, type, methods]
		public void ShowSystemMessage(E_SystemMessageId eId, string errorCode)
		{
			if((messageLabel == null) || (objDialogMessage == null))
			{
				Warning(MethodInfo.GetCurrentMethod().Name + " > obj == null");
				return;
			}
			string sMessageValue = string.Empty;
			switch(eId)
			{
				case E_SystemMessageId.eConnectionError:
					sMessageValue = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.SystemMessage.ConnectionError");
					if(string.IsNullOrEmpty(errorCode))
					{
						messageLabel.text = sMessageValue;
					}
					else
					{
						// The error code is added after a space, so code "12" gives the localized
						// text, a space and then 12.
						messageLabel.text = sMessageValue + " " + errorCode;
					}
					break;
				case E_SystemMessageId.eReConnecting:
					// The errorCode argument is not used for this id.
					messageLabel.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.Connecting");
					break;
				case E_SystemMessageId.eMoneyNotEnough:
					messageLabel.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.MESSAGE.NotEnoughMoney");
					break;
				default:
					// The label keeps its previous text, and the dialog is still shown after the
					// switch.
					Warning(MethodInfo.GetCurrentMethod().Name + " > Message Id not exist, " + eId);
					break;
			}
			CommonTools.SetActive(objDialogMessage, true);
		}

		/// <summary>
		/// The reconnecting message, for a request that timed out; the code only goes to the log.
		/// </summary>
		public void ShowConnectingMessage(int nErrorCode)
		{
			Warning(MethodInfo.GetCurrentMethod().Name + " > " + nErrorCode);
			ShowSystemMessage(E_SystemMessageId.eReConnecting, nErrorCode.ToString());
		}

		public void CloseSystemMessage()
		{
			CommonTools.SetActive(objDialogMessage, false);
		}
		//[OPENCODING_END, N:SlotGame.I0, C:SlotSystemDialogMessage, type, methods]
	}
}
//[OPENCODING_END, N:SlotGame.I0, C:SlotSystemDialogMessage, type]
