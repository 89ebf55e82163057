using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Advertisements;
using EVDALIX.Popup;
using EVDALIX.UI;

namespace EVDALIX
{
    public sealed class VideoAdsSystem : BaseSystem<VideoAdsSystem>
    {
        private readonly string unitID = "REWARDEDVIDEO";
        bool isReward = false;

        public VideoAdsSystem()
        {

        }

        protected override void Awake()
        {
            base.Awake();
#if (UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID)
            Zalnotro.Ads.RewardedVideoAd.Instance.OnLoaded += OnRewardedVideoAdLoad;
            Zalnotro.Ads.RewardedVideoAd.Instance.OnFailedToLoad += OnRewardedVideoAdFailedToLoad;
            Zalnotro.Ads.RewardedVideoAd.Instance.OnRewarded += OnRewardedCallback;
            Zalnotro.Ads.RewardedVideoAd.Instance.OnFailedToShow += OnRewardedVideoAdFailedToShow;
            Zalnotro.Ads.RewardedVideoAd.Instance.OnClosed += OnRewardedVideoAdClose;
#endif
        }

        IEnumerator Start()
        {
#if (UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID)
            while (Advertisement.isInitialized == false)
            {
                yield return new WaitForSeconds(0.5f);
            }
            while (Advertisement.IsReady() == false)
            {
                yield return new WaitForSeconds(0.5f);
            }
#else
            yield break;
#endif
        }

        bool AreYouReadyUnity()
        {
            return Advertisement.IsReady("rewardedVideo");
        }

        void ShowRewardedVideo(bool show)
        {
            if (show == true)
            {
                Zalnotro.Ads.RewardedVideoAd.Instance.Show();
            }
            else
            {
                PopupMessage popUpMessage = PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.NoVideoAds",
                                                10f, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
                popUpMessage.ActionCommand = delegate (PopupMessage.Command command)
                {
                    switch (command)
                    {
                        case PopupMessage.Command.Ok:
                            PopupLoading popup = PopupLoading.Show(false);break;
                    }
                };
            }
        }

        void OnCompleteVideoAds(bool success)
        {
            PopupLoading popup = PopupLoading.Show(false);

            if (isReward == false)
                return;
            else
                isReward = false;

            if (success == true) {
                string locStr = SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.MESSAGE.ClaimVideoAds");
                PopupMessage popUpMessage = PopupMessage.Create("POPUP.MESSAGE.ClaimVideoAds.Title", locStr,
                                                0, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
            }
            else {
                PopupMessage popUpMessage = PopupMessage.Create("POPUP.MESSAGE.ClaimVideoAds.Title", "POPUP.MESSAGE.ClaimVideoAdsFail",
                                                0, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
            }
        }

#if (UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID)
#region Video Ads 

        private void OnRewardedVideoAdLoad(object sender, EventArgs args)
        {
        }
        private void OnRewardedVideoAdFailedToLoad(object sender, Zalnotro.Model.LoadFailure args)
        {
            PopupLoading popup = PopupLoading.Show(false);
        }
        private void OnRewardedVideoAdFailedToShow(object sender, Zalnotro.Model.ShowFailure args)
        {
            PopupLoading popup = PopupLoading.Show(false);
            ShowRewardedVideo(false);
            Reload(true);
        }

        private void OnRewardedVideoAdClose(object sender, Zalnotro.Model.ShowResult args)
        {
            PopupLoading popup = PopupLoading.Show(false);
            Reload(false);
        }

        private void OnRewardedCallback(object sender, Zalnotro.Model.RewardItem args)
        {
            isReward = true;
            OnCompleteVideoAds(true);
        }

#endregion
#endif


        void Reload(bool show)
        {
            if (SingletonNetwork<Session>.Instance != null)
            {
                SingletonNetwork<Session>.Instance.ShowVideo = show;
            }
            if (Zalnotro.Ads.RewardedVideoAd.Instance.IsLoaded(unitID) == false)
            {
                Zalnotro.Ads.RewardedVideoAd.Instance.Load(unitID);
            }
        }

        public void ShowVideo()
        {
            if (SingletonNetwork<SessionConnection>.Instance.CheckOnlineMode() == false)
                return;

            if (Zalnotro.Ads.RewardedVideoAd.Instance.IsLoaded(unitID) == false)
            {
                Zalnotro.Ads.RewardedVideoAd.Instance.Load(unitID);
            }
            ShowRewardedVideo(Zalnotro.Ads.RewardedVideoAd.Instance.IsLoaded(unitID));
            
            PopupLoading popup = PopupLoading.Show(true);
        }

    }
}
