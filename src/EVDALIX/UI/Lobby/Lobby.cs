/*
 * Drives the lobby screen. It redraws header and badges from cached singleton infos whenever a
 * session-service answer or info event arrives, and ticks the time bonus every frame. Entry popups
 * form a small state machine in entryStep. ShowEntryPopups skips steps whose Create returns null,
 * stops at the first popup that opens, and resumes from OnEntryPopupClosed. After step 3 the
 * banners show once. A daily-bonus answer restarts the chain unless an entry popup is still open.
 */
using UnityEngine;
using System;

using EVDALIX.DataPool;
using EVDALIX.Popup;
using EVDALIX.Tools;

namespace EVDALIX.UI.Lobby
{
	/// <summary>
	/// The lobby screen, start of the scene "Lobby": shows the member's money, level and badges, opens the
	/// lobby popups (menu, inventory, quest, chargeup, daily bonus, time bonus) and, on entry, the popups
	/// waiting for the player: daily bonus, reserved chargeup/review, promotion, reserved banners.
	/// </summary>
	public sealed class Lobby : UIBaseLayout<Lobby>
	{
		[SerializeField] private UILabel nickName;
		[SerializeField] private UILabel balance;
		[SerializeField] private UILabel level;
		[SerializeField] private UILabel timeBonusReward;
		[SerializeField] private UILabel timeBonusLeftTime;
		[SerializeField] private GameObject timeBonusButton;
		[SerializeField] private GameObject inventoryBadge;
		[SerializeField] private UILabel inventoryBadgeCount;
		[SerializeField] private GameObject questBadge;
		[SerializeField] private GameObject menuBadge;
		[SerializeField] private GameObject goldtreeBadge;

		#region - Unity -
		/// <summary>
		/// Unity calls OnEnable before Start, so the answer handlers are already subscribed when
		/// the entry chain may begin here.
		/// </summary>
		private void Start()
		{
			PopupLoading.Show(false);

			this.SetupUI();

			// On the first entry the lobby's answers are still on their way: the popups then wait for
			// the daily bonus answer, the last of them.
			if (Singleton<DailyBonusInfo>.Instance.PayTable.Count > 0)
				this.ShowEntryPopups();
		}

		private void OnEnable()
		{
			SessionService service = SingletonNetwork<SessionService>.Instance;
			service.ActionUserAsset += this.OnUpdateInfo;
			service.ActionTimeBonusInfo += this.OnUpdateInfo;
			service.ActionClaimTimeBonus += this.OnClaimTimeBonus;
			service.ActionDailyBonusInfo += this.OnDailyBonusInfo;
			service.ActionPromotionInfo += this.OnPromotionInfo;
			service.ActionInventoryInfo += this.OnUpdateInfo;

			Singleton<MyInfo>.Instance.ActionUpdateAssetInfo += this.SetupUI;
			Singleton<GiftInfo>.Instance.ActionTotalCount += this.SetupUI;
			Singleton<LetterInfo>.Instance.ActionUnreadCount += this.SetupUI;
			Singleton<EventInfo>.Instance.ActionUnreadCount += this.SetupUI;
			Singleton<QuestInfo>.Instance.ActionPush += this.OnQuestPush;
		}

		private void OnDisable()
		{
			// The session service is unsubscribed only while IsActive reports it. The plain
			// singletons below are unsubscribed unconditionally.
			if (SingletonNetwork<SessionService>.IsActive)
			{
				SessionService service = SingletonNetwork<SessionService>.Instance;
				service.ActionUserAsset -= this.OnUpdateInfo;
				service.ActionTimeBonusInfo -= this.OnUpdateInfo;
				service.ActionClaimTimeBonus -= this.OnClaimTimeBonus;
				service.ActionDailyBonusInfo -= this.OnDailyBonusInfo;
				service.ActionPromotionInfo -= this.OnPromotionInfo;
				service.ActionInventoryInfo -= this.OnUpdateInfo;
			}

			Singleton<MyInfo>.Instance.ActionUpdateAssetInfo -= this.SetupUI;
			Singleton<GiftInfo>.Instance.ActionTotalCount -= this.SetupUI;
			Singleton<LetterInfo>.Instance.ActionUnreadCount -= this.SetupUI;
			Singleton<EventInfo>.Instance.ActionUnreadCount -= this.SetupUI;
			Singleton<QuestInfo>.Instance.ActionPush -= this.OnQuestPush;
		}

		private void Update()
		{
			// Refreshed every frame so the countdown and button follow server time.
			this.UpdateTimeBonus();
		}

		/// <summary>
		/// Back from the background: slots and events may have changed meanwhile.
		/// </summary>
		private void OnApplicationPause(bool pause)
		{
			// Runs only on resume, when pause is false, and only while online.
			if (!pause && SingletonNetwork<SessionConnection>.Instance.CheckOnlineMode())
			{
				SingletonNetwork<SessionService>.Instance.Request("/channel");
				SingletonNetwork<SessionService>.Instance.Request("/event");
			}
		}
		#endregion

		private void SetupUI()
		{
			MyInfo myInfo = Singleton<MyInfo>.Instance;

			if (this.nickName != null)
				this.nickName.text = myInfo.NickName;

			if (this.balance != null)
				this.balance.text = CommonTools.MoneyFormat(myInfo.TotalBalance, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);

			if (this.level != null && myInfo.Level != null)
				this.level.text = myInfo.Level.Level.ToString();

			// The badge counts gifts plus unread letters: 3 gifts and 2 letters show 5. At 0 the
			// badge hides but the label is still written.
			int inventory = Singleton<GiftInfo>.Instance.TotalCount + Singleton<LetterInfo>.Instance.UnreadCount;
			CommonTools.SetActive(this.inventoryBadge, inventory > 0);
			if (this.inventoryBadgeCount != null)
				this.inventoryBadgeCount.text = inventory.ToString();

			CommonTools.SetActive(this.menuBadge, Singleton<EventInfo>.Instance.UnreadCount > 0);

			// Passes null because the handler ignores its message.
			this.OnGoldtreeBadge(null);
			this.UpdateTimeBonus();
		}

		/// <summary>
		/// Shows on entry, one after another, what waits for the player: the next one opens when the
		/// one before it closes.
		/// </summary>
		private void ShowEntryPopups()
		{
			if (!SingletonNetwork<SessionConnection>.Instance.CheckOnlineMode())
				return;

			// entryStep is post-incremented inside the switch, so a step whose Create returns null
			// is passed over and the loop tries the next. With no daily bonus and no chargeup,
			// steps 0 and 1 pass, the review opens, and entryStep is left at 3.
			while (this.entryStep < EntryBanners)
			{
				PopupBase popup = null;
				switch (this.entryStep++)
				{
				case 0: popup = PopupDailyBonus.Create(); break;
				case 1: popup = PopupChargeup.Create(false); break;
				case 2: popup = PopupReview.Create(false); break;
				case 3: popup = PopupPromotion.Create(); break;
				}

				if (popup != null)
				{
					// Kept so the close handler can detach and so OnDailyBonusInfo knows a popup
					// is still open.
					this.entryPopup = popup;
					popup.ActionClose += this.OnEntryPopupClosed;
					return;
				}
			}

			// Banners show only after all four popup steps have passed. entryStep then becomes 5,
			// so they show once until OnDailyBonusInfo resets it to 0.
			if (this.entryStep == EntryBanners)
			{
				this.entryStep++;
				SingletonNetwork<BannerSystem>.Instance.Show();
			}
		}

		/// <summary>
		/// Step index of the banners, right after the four popup steps 0 to 3.
		/// </summary>
		private const int EntryBanners = 4;
		private int entryStep;
		private PopupBase entryPopup;

		private void OnEntryPopupClosed()
		{
			if (this.entryPopup != null)
				this.entryPopup.ActionClose -= this.OnEntryPopupClosed;
			this.entryPopup = null;

			// Unity's overloaded equality makes this false once the lobby object is destroyed, so
			// a popup closing after the scene changes does not resume the chain.
			if (this != null)
				this.ShowEntryPopups();
		}

		#region - Time Bonus -
		private bool TimeBonusReady
		{
			get
			{
				MyInfo.TimeBonusInfo info = Singleton<MyInfo>.Instance.TimeBonus;
				// Ready only when the info exists, State is 0 and NextClaimTime has passed on the
				// server clock.
				return info != null && info.State == 0 && info.NextClaimTime <= Singleton<ClientInfo>.Instance.ServerTime;
			}
		}

		private void UpdateTimeBonus()
		{
			MyInfo.TimeBonusInfo info = Singleton<MyInfo>.Instance.TimeBonus;
			if (info == null)
				return;

			CommonTools.SetButtonEnable(this.timeBonusButton, this.TimeBonusReady);

			if (this.timeBonusReward != null)
				this.timeBonusReward.text = CommonTools.MoneyFormat(info.Reward, MoneyCurrency.None, MoneyType.Normal, true, false, true, true);

			if (this.timeBonusLeftTime != null)
				this.timeBonusLeftTime.text = CommonTools.DisplayDefaultTime(info.NextClaimTime - Singleton<ClientInfo>.Instance.ServerTime, false);
		}

		private void OnClickTimeBonus()
		{
			if (!this.TimeBonusReady)
			{
				// When not ready, the click refreshes the info instead; the answer redraws through
				// ActionTimeBonusInfo.
				SingletonNetwork<SessionService>.Instance.Request("/timebonus_info");
				return;
			}

			CommonTools.SetButtonEnable(this.timeBonusButton, false);
			SingletonNetwork<SessionService>.Instance.Request("/claim_time_bonus");
		}

		private void OnClaimTimeBonus(object message)
		{
			this.SetupUI();

			// A non-zero LastClaimState shows a failure notice after the redraw.
			if (Singleton<MyInfo>.Instance.TimeBonus.LastClaimState != 0)
				PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.ClaimTimeBonusFail", 0f, PopupMessage.Type.Ok);
		}
		#endregion

		#region - Handle -
		private void OnUpdateInfo(object message)
		{
			this.SetupUI();
		}

		private void OnDailyBonusInfo(object message)
		{
			// Ignored while an entry popup is open. Otherwise the chain restarts at step 0; on
			// first entry this is what starts the popups that Start skipped.
			if (this.entryPopup != null)
				return;

			this.entryStep = 0;
			this.ShowEntryPopups();
		}

		private void OnPromotionInfo(object message)
		{
			// Promotion answers open the popup directly, outside the entry chain.
			PopupPromotion.Create();
		}

		private void OnQuestPush(bool achieved)
		{
			CommonTools.SetActive(this.questBadge, achieved);
		}

		/// <summary>
		/// The golden tree badge shows while its promotion is spraying.
		/// </summary>
		public void OnGoldtreeBadge(object message)
		{
			string key = SingletonNetwork<SessionService>.Instance.GoldentreeSpraying;
			// The badge shows when the PlayerPrefs integer at that key is 1. A missing key reads
			// as 0, hiding it.
			CommonTools.SetActive(this.goldtreeBadge, PlayerPrefs.GetInt(key, 0) == 1);
		}
		#endregion

		#region - Click -
		private void OnClickMenu()
		{
			PopupLobbyMenu.Create();
		}

		private void OnClickInventory()
		{
			PopupInventory.Create();
		}

		private void OnClickQuest()
		{
			PopupQuest.Create();
		}

		private void OnClickChargeup()
		{
			PopupChargeup.Create();
		}

		private void OnClickDailyBonus()
		{
			// If no popup can open, daily-bonus data is requested. Its answer reaches
			// OnDailyBonusInfo, which restarts the entry chain.
			if (PopupDailyBonus.Create() == null)
				SingletonNetwork<SessionService>.Instance.Request("/daily_bonus");
		}

		private void OnClickBanner()
		{
			SingletonNetwork<BannerSystem>.Instance.Show(BannerInfo.Category.L);
		}
		#endregion
	}
}
