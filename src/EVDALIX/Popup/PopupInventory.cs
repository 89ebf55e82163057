/*
 * Keeps the inventory popup's gift and letter lists and its counters in step with the session
 * service. Creation works only online and opens the gift tab, which clears cached gifts and
 * requests the first page. Answers arrive through service events, subscribed only while the popup
 * is enabled. Each answer hides the loading indicator and refreshes both counters. Single and bulk
 * claims both post to "/claim_gift" and share one answer handler.
 */
using System.Collections.Generic;
using UnityEngine;

using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
	/// <summary>
	/// The inventory: a gift tab and a letter tab (their list views follow GiftInfo and LetterInfo).
	/// Pages are asked for by offset, gifts are claimed one at a time or all together, letters open in
	/// PopupLetterView.
	/// </summary>
	public sealed class PopupInventory : PopupBaseLayout<PopupInventory>
	{
		/// <summary>
		/// Page size per request. The start argument is an item offset, so the second page is
		/// requested with start 20.
		/// </summary>
		private const int PageCount = 20;

		[SerializeField] private GameObject giftTab;
		[SerializeField] private GameObject letterTab;
		[SerializeField] private UILabel giftCount;
		[SerializeField] private UILabel letterCount;

		public static PopupInventory Create()
		{
			// Returns null when offline, so callers get no popup.
			if (!SingletonNetwork<SessionConnection>.Instance.CheckOnlineMode())
				return null;

			PopupInventory popup = OnCreate("POPUP.Inventory");
			popup.Initialize();
			return popup;
		}

		public void Initialize()
		{
			this.OnClickGiftTab();
			this.UpdateCount();
		}

		#region - request -
		public void RequestGift(int start)
		{
			// Offset 0 means a fresh list. The cached gifts are cleared so the first page does not
			// add to stale entries. The body is then {"index":0,"count":20}.
			if (start == 0)
				Singleton<GiftInfo>.Instance.ClearInfo();

			this.ShowLoading(true);
			SingletonNetwork<SessionService>.Instance.Request("/gift", "{\"index\":" + start + ",\"count\":" + PageCount + "}");
		}

		public void RequestLetter(int start)
		{
			if (start == 0)
				Singleton<LetterInfo>.Instance.ClearInfo();

			this.ShowLoading(true);
			SingletonNetwork<SessionService>.Instance.Request("/letter", "{\"index\":" + start + ",\"count\":" + PageCount + "}");
		}

		public void ClaimGift(string serial)
		{
			if (string.IsNullOrEmpty(serial))
				return;

			this.ShowLoading(true);
			// The single serial is wrapped in a one-element array, the same shape ClaimGiftAll
			// sends, so OnClaimGift handles both.
			SingletonNetwork<SessionService>.Instance.Request("/claim_gift", "{\"serials\":[\"" + serial + "\"]}");
		}

		/// <summary>
		/// Claims every gift in the list; with none nothing is sent.
		/// </summary>
		public void ClaimGiftAll()
		{
			List<string> serials = new List<string>();
			// Dictionary keys are the serials. Each is quoted and later joined with commas, so two
			// gifts a and b give {"serials":["a","b"]}.
			foreach (string serial in Singleton<GiftInfo>.Instance.GiftDatas.Keys)
				serials.Add("\"" + serial + "\"");

			if (serials.Count == 0)
				return;

			this.ShowLoading(true);
			SingletonNetwork<SessionService>.Instance.Request("/claim_gift", "{\"serials\":[" + string.Join(",", serials.ToArray()) + "]}");
		}

		public void ViewLetter(LetterData data)
		{
			if (data != null)
				PopupLetterView.Create(data);
		}
		#endregion

		#region - network -
		/// <summary>
		/// These subscriptions mirror OnDisable exactly. An answer that arrives while the popup is
		/// disabled reaches none of these handlers.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();

			SingletonNetwork<SessionService>.Instance.ActionGiftInfo += this.OnAnswer;
			SingletonNetwork<SessionService>.Instance.ActionLetterInfo += this.OnAnswer;
			SingletonNetwork<SessionService>.Instance.ActionClaimGift += this.OnClaimGift;
			Singleton<GiftInfo>.Instance.ActionTotalCount += this.UpdateCount;
			Singleton<LetterInfo>.Instance.ActionUnreadCount += this.UpdateCount;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			SingletonNetwork<SessionService>.Instance.ActionGiftInfo -= this.OnAnswer;
			SingletonNetwork<SessionService>.Instance.ActionLetterInfo -= this.OnAnswer;
			SingletonNetwork<SessionService>.Instance.ActionClaimGift -= this.OnClaimGift;
			Singleton<GiftInfo>.Instance.ActionTotalCount -= this.UpdateCount;
			Singleton<LetterInfo>.Instance.ActionUnreadCount -= this.UpdateCount;
		}

		private void OnAnswer(object message)
		{
			this.ShowLoading(false);
			this.UpdateCount();
		}

		private void OnClaimGift(object message)
		{
			this.ShowLoading(false);
			this.UpdateCount();

			// A non-zero LastClaimState means the claim failed. The counters are refreshed first
			// so they show the server's state either way.
			if (Singleton<GiftInfo>.Instance.LastClaimState != 0)
				PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.ClaimGiftFail", 0f, PopupMessage.Type.Ok);
		}

		private void UpdateCount()
		{
			// Each label is optional. A missing one is just skipped.
			if (this.giftCount != null)
				this.giftCount.text = Singleton<GiftInfo>.Instance.TotalCount.ToString();

			if (this.letterCount != null)
				this.letterCount.text = Singleton<LetterInfo>.Instance.UnreadCount.ToString();
		}
		#endregion

		#region - event -
		private void OnClickGiftTab()
		{
			CommonTools.SetActive(this.giftTab, true);
			CommonTools.SetActive(this.letterTab, false);
			this.RequestGift(0);
		}

		/// <summary>
		/// Switching tabs always reloads the list from offset 0 rather than keeping earlier pages.
		/// </summary>
		private void OnClickLetterTab()
		{
			CommonTools.SetActive(this.giftTab, false);
			CommonTools.SetActive(this.letterTab, true);
			this.RequestLetter(0);
		}

		private void OnClickClose()
		{
			this.Close();
		}
		#endregion
	}
}
