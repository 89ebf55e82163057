/*
 * Collects SDK start-up options through chained setters and turns them into a JSON string. A
 * builder starts from the three required credentials. Each setter stores one value and returns the
 * same builder, so calls can be chained in any order, and a repeated call overwrites the earlier
 * value. ToJSON calls the private Build, which copies the options into a fresh dictionary under
 * snake_case keys and passes it to JSON.ToJson. Build leaves out optional values that were never
 * given: flags still null, strings null or empty, and a platform code of NONE. The credentials,
 * target server, log level, Android market and both Android orientations are always written, with
 * the enums as integers.
 */
using System.Collections;
using System.Collections.Generic;
using SelleDor.Unity;
using UnityEngine;

namespace SelleDor.Unity
{
    public sealed class PropertyBuilder
    {
        private int appId;
        private string appKey;
        private string appSecret;
        /// <summary>
        /// Nullable so Build can tell an explicit false from a flag that was never set; only flags
        /// that hold a value reach the dictionary.
        /// </summary>
        private bool? displaySdkVersion;
        private bool? requestTimeout;
        private bool? requireAgeVerification;
        private bool? enableCameraGalleryProfile;
        private bool? useMarketingNight;
        private bool? shareUdid;
        private bool? useAnalytics;
        /// <summary>
        /// Enum fields start at the enum's zero value, and Build writes this one even when its
        /// setter was never called.
        /// </summary>
        private Constants.TargetServer targetServer;
        private Constants.LogLevel logLevel;
        private bool? useRetryUnfinishedPurchaseOnLogin;
        private string extraSessionInfo;
        private string externalPlatformSessionId;
        /// <summary>
        /// Build leaves this out of the dictionary while it equals PlatformCode.NONE.
        /// </summary>
        private Constants.PlatformCode externalPlatformCode;
        private string externalAccessToken;
        private string externalNickname;
        private string externalProfileImgUrl;
        private bool? androidAllowVm;
        private string androidGcmSenderId;
        private Constants.Android.Market androidMarket;
        private string androidTstoreApplicationId;
        private string androidOllehApplicationId;
        private string androidOzApplicationId;
        private Constants.Android.ScreenOrientation androidScreenOrientation;
        private Constants.Android.ScreenOrientation androidCsboardOrientation;
        private bool? androidUseImei;
        private Constants.iOS.PurchaseVersion iosPurchaseVersion;
        private Constants.iOS.SupportedScreenOrientation iosScreenOrientation;
        private Constants.iOS.SupportedScreenOrientation iosCsboardOrientation;
        private string wsaAppVersion;

        /// <summary>
        /// Being private, it leaves the three-argument constructor as the only way for outside code
        /// to create a builder.
        /// </summary>
        private PropertyBuilder()
        {
        }

        /// <summary>
        /// The credentials are stored as given, and Build writes all three unconditionally, so a
        /// null key becomes a key with a null value rather than a missing one.
        /// </summary>
        public PropertyBuilder(int appId, string appKey, string appSecret)
        {
            this.appId = appId;
            this.appKey = appKey;
            this.appSecret = appSecret;
        }

        /// <summary>
        /// Every setter follows this shape: assign one field, return this. Setting the same option
        /// twice keeps the second value.
        /// </summary>
        public PropertyBuilder DisplaySdkVersion(bool displaySdkVersion)
        {
            this.displaySdkVersion = displaySdkVersion;
            return this;
        }

        public PropertyBuilder RequestTimeout(bool requestTimeout)
        {
            this.requestTimeout = requestTimeout;
            return this;
        }

        public PropertyBuilder RequireAgeVerification(bool requireAgeVerification)
        {
            this.requireAgeVerification = requireAgeVerification;
            return this;
        }

        public PropertyBuilder EnableCameraGalleryProfile(bool enableCameraGalleryProfile)
        {
            this.enableCameraGalleryProfile = enableCameraGalleryProfile;
            return this;
        }

        public PropertyBuilder UseMarketingNight(bool useMarketingNight)
        {
            this.useMarketingNight = useMarketingNight;
            return this;
        }
        
        public PropertyBuilder ShareUdid(bool shareUdid)
        {
            this.shareUdid = shareUdid;
            return this;
        }

        public PropertyBuilder UseAnalytics(bool useAnalytics)
        {
            this.useAnalytics = useAnalytics;
            return this;
        }

        public PropertyBuilder TargetServer(Constants.TargetServer targetServer)
        {
            this.targetServer = targetServer;
            return this;
        }

        public PropertyBuilder LogLevel(Constants.LogLevel logLevel)
        {
            this.logLevel = logLevel;
            return this;
        }

        public PropertyBuilder UseRetryUnfinishedPurchaseOnLogin(bool useRetryUnfinishedPurchaseOnLogin)
        {
            this.useRetryUnfinishedPurchaseOnLogin = useRetryUnfinishedPurchaseOnLogin;
            return this;
        }

        public PropertyBuilder ExtraSessionInfo(string extraSessionInfo)
        {
            this.extraSessionInfo = extraSessionInfo;
            return this;
        }

        public PropertyBuilder ExternalPlatformSessionId(string externalPlatformSessionId)
        {
            this.externalPlatformSessionId = externalPlatformSessionId;
            return this;
        }

            public PropertyBuilder ExternalPlatformCode(Constants.PlatformCode externalPlatformCode)
        {
            this.externalPlatformCode = externalPlatformCode;
            return this;
        }

        public PropertyBuilder ExternalAccessToken(string externalAccessToken)
        {
            this.externalAccessToken = externalAccessToken;
            return this;
        }

        public PropertyBuilder ExternalNickname(string externalNickname)
        {
            this.externalNickname = externalNickname;
            return this;
        }

        public PropertyBuilder ExternalProfileImgUrl(string externalProfileImgUrl)
        {
            this.externalProfileImgUrl = externalProfileImgUrl;
            return this;
        }

        public PropertyBuilder AndroidAllowVm(bool androidAllowVm)
        {
            this.androidAllowVm = androidAllowVm;
            return this;
        }

        public PropertyBuilder AndroidGcmSenderId(string androidGcmSenderId)
        {
            this.androidGcmSenderId = androidGcmSenderId;
            return this;
        }

        public PropertyBuilder AndroidMarket(Constants.Android.Market androidMarket)
        {
            this.androidMarket = androidMarket;
            return this;
        }

        public PropertyBuilder AndroidTstoreApplicationId(string androidTstoreApplicationId)
        {
            this.androidTstoreApplicationId = androidTstoreApplicationId;
            return this;
        }

        public PropertyBuilder AndroidOllehApplicationId(string androidOllehApplicationId)
        {
            this.androidOllehApplicationId = androidOllehApplicationId;
            return this;
        }

        public PropertyBuilder AndroidOzApplicationId(string androidOzApplicationId)
        {
            this.androidOzApplicationId = androidOzApplicationId;
            return this;
        }

        public PropertyBuilder AndroidScreenOrientation(Constants.Android.ScreenOrientation orientation)
        {
            this.androidScreenOrientation = orientation;
            return this;
        }

        public PropertyBuilder AndroidCsboardOrientation(Constants.Android.ScreenOrientation orientation)
        {
            this.androidCsboardOrientation = orientation;
            return this;
        }

        public PropertyBuilder AndroidUseImei(bool androidUseImei)
        {
            this.androidUseImei = androidUseImei;
            return this;
        }

        public PropertyBuilder iOSPurchaseVersion(Constants.iOS.PurchaseVersion purchaseVersion)
        {
            this.iosPurchaseVersion = purchaseVersion;
            return this;
        }

        public PropertyBuilder iOSScreenOrientation(Constants.iOS.SupportedScreenOrientation orientation)
        {
            this.iosScreenOrientation = orientation;
            return this;
        }

        public PropertyBuilder iOSCsboardOrientation(Constants.iOS.SupportedScreenOrientation orientation)
        {
            this.iosCsboardOrientation = orientation;
            return this;
        }

        public PropertyBuilder WsaAppVersion(string wsaAppVersion)
        {
            this.wsaAppVersion = wsaAppVersion;
            return this;
        }

        /// <summary>
        /// Builds a new dictionary on every call, so calling ToJSON repeatedly never hits Add's
        /// duplicate-key exception. Each key is added at most once per call.
        /// </summary>
        private IDictionary<string, object> Build()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("app_id", appId);
            dict.Add("app_key", appKey);
            dict.Add("app_secret", appSecret);
            // Adding a bool? that holds a value boxes it as a plain bool, so the entry is true or
            // false and not a nullable wrapper.
            if (displaySdkVersion != null)
                dict.Add("display_sdk_version", displaySdkVersion);
            if (requestTimeout != null)
                dict.Add("request_timeout", requestTimeout);
            if (requireAgeVerification != null)
                dict.Add("require_age_verification", requireAgeVerification);
            if (enableCameraGalleryProfile != null)
                dict.Add("enable_camera_gallery_profile", enableCameraGalleryProfile);
            if (useMarketingNight != null)
                dict.Add("use_marketing_night", useMarketingNight);
            if (shareUdid != null)
                dict.Add("share_udid", shareUdid);
            if (useAnalytics != null)
                dict.Add("use_analytics", useAnalytics);
            // The casts store the enum's numeric value; an enum whose setter was never called is
            // stored as 0.
            dict.Add("target_server", (int) targetServer);
            dict.Add("log_level", (int) logLevel);
            if (useRetryUnfinishedPurchaseOnLogin != null)
                dict.Add("use_retry_unfinished_purchase_onlogin", useRetryUnfinishedPurchaseOnLogin);
            // IsNullOrEmpty treats "" like null, so an empty string passed to a setter is dropped
            // just like one that was never set.
            if (!string.IsNullOrEmpty(extraSessionInfo))
                dict.Add("extra_session_info", extraSessionInfo);
            if (!string.IsNullOrEmpty(externalPlatformSessionId))
                dict.Add("external_platform_session_id", externalPlatformSessionId);
            if (externalPlatformCode != Constants.PlatformCode.NONE)
                dict.Add("external_platform_code", (int) externalPlatformCode);
            if (!string.IsNullOrEmpty(externalAccessToken))
                dict.Add("external_access_token", externalAccessToken);
            if (!string.IsNullOrEmpty(externalNickname))
                dict.Add("external_nickname", externalNickname);
            if (!string.IsNullOrEmpty(externalProfileImgUrl))
                dict.Add("external_profile_img_url", externalProfileImgUrl);
            // The Android options go in under these keys whatever platform the app runs on;
            // nothing here checks the current platform.
            if (androidAllowVm != null)
                dict.Add("allow_vm", androidAllowVm);
            if (!string.IsNullOrEmpty(androidGcmSenderId))
                dict.Add("android_gcm_sender_id", androidGcmSenderId);
            // Always written, like the two orientations below, even when only defaults were used.
            dict.Add("android_target_market", (int) androidMarket);
            if (!string.IsNullOrEmpty(androidTstoreApplicationId))
                dict.Add("android_tstore_application_id", androidTstoreApplicationId);
            if (!string.IsNullOrEmpty(androidOllehApplicationId))
                dict.Add("android_olleh_application_id", androidOllehApplicationId);
            if (!string.IsNullOrEmpty(androidOzApplicationId))
                dict.Add("android_oz_application_id", androidOzApplicationId);
            dict.Add("android_screen_orientation", (int) androidScreenOrientation);
            dict.Add("android_csboard_orientation", (int) androidCsboardOrientation);
            if (androidUseImei != null)
                dict.Add("use_imei", androidUseImei);
            
            // Example: new PropertyBuilder(7, "k", "s").DisplaySdkVersion(false) gives nine
            // entries: app_id 7, app_key "k", app_secret "s", display_sdk_version false, and
            // target_server, log_level, android_target_market, android_screen_orientation and
            // android_csboard_orientation, each 0.
            return dict;
        }

        /// <summary>
        /// The only caller of Build. It hands the dictionary to JSON.ToJson and returns that string
        /// unchanged.
        /// </summary>
        public string ToJSON()
        {
            return JSON.ToJson(Build());
        }
    }
}
