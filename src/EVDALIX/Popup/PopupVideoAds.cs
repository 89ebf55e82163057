/*
 * Offers a rewarded video. The popup draws at once from the cached VideoAdsInfo, requests a fresh
 * reward table, and redraws when that answer event fires. The subscription lives only while the
 * popup is enabled. Watching hands off to VideoAdsSystem and closes the popup.
 */
using UnityEngine;

using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
	/// <summary>
	/// Offers a rewarded video: shows today's view count and the reward of the next view, and plays the
	/// video on confirm. The reward table comes from "/user_video_reward".
	/// </summary>
	public sealed class PopupVideoAds : PopupBaseLayout<PopupVideoAds>
	{
		[SerializeField] private UILabel viewCount;
		[SerializeField] private UILabel reward;
		[SerializeField] private GameObject watchButton;

		public static PopupVideoAds Create()
		{
			// Offline, no popup is created and null is returned.
			if (!SingletonNetwork<SessionConnection>.Instance.CheckOnlineMode())
				return null;

			PopupVideoAds popup = OnCreate("POPUP.VideoAds");
			popup.Initialize();
			return popup;
		}

		public void Initialize()
		{
			// Draws from cached data first, so the popup shows something while the request is
			// pending.
			this.SetupUI();

			this.ShowLoading(true);
			SingletonNetwork<SessionService>.Instance.Request("/user_video_reward");
		}

		#region - network -
		protected override void OnEnable()
		{
			base.OnEnable();

			SingletonNetwork<SessionService>.Instance.ActionVideoAdsRewardInfo += this.OnVideoAdsRewardInfo;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			SingletonNetwork<SessionService>.Instance.ActionVideoAdsRewardInfo -= this.OnVideoAdsRewardInfo;
		}

		private void OnVideoAdsRewardInfo(object message)
		{
			this.ShowLoading(false);
			this.SetupUI();
		}
		#endregion

		private void SetupUI()
		{
			VideoAdsInfo info = Singleton<VideoAdsInfo>.Instance;
			// The reward shown is for the next view. With 2 views today, next is 3 and
			// GetReward(3) is displayed.
			int next = (int)info.TodayViewCount + 1;

			if (this.viewCount != null)
				this.viewCount.text = info.TodayViewCount.ToString();

			if (this.reward != null)
				this.reward.text = CommonTools.MoneyFormat(info.GetReward(next), MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);

			// The watch button is enabled only while the next view pays more than 0. Once the
			// table offers nothing for the next view, it stays disabled.
			CommonTools.SetButtonEnable(this.watchButton, info.GetReward(next) > 0);
		}

		#region - event -
		private void OnClickWatch()
		{
			SingletonNetwork<VideoAdsSystem>.Instance.ShowVideo();
			this.Close();
		}

		private void OnClickClose()
		{
			this.Close();
		}
		#endregion
	}
}
