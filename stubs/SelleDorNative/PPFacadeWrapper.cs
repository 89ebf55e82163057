// Stand-in for the sign-in / billing / push platform's Android side (com.selledor.unity3d.PPFacadeWrapper, the native
// facade behind SelleDor.Unity.PPPlugController). It answers the way the device does: a result per call, sent with
// UnitySendMessage to the "SelleDor" object as "key|method|param" (OnEvent), or split into parts (OnEvent2) when long.
// Sign-in (auto, guest, login screen) succeeds with the account of this device (PPAccount); maintenance none;
// permissions and IMEI terms granted; web pages (dashboard, customer centre, terms, profile...) open, close and log;
// push settings, topics and policies are kept on the device (DeviceState); local alarms come back as pushes.
// Purchases and restores answer unpaid: there is no store here (PPBilling.SetPaid is for a test's own use only).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AndroidNative;
using UnityEngine;

namespace SelleDorNative
{
	[JavaClass("com.selledor.unity3d.PPFacadeWrapper")]
	public class PPFacadeWrapper
	{
		const string Receiver = "SelleDor";
		const int MaxMessage = 4000;
		const int SUCCESS = 0, HTTP_STATUS_FAIL = 200, LOGIC_FAIL = 300, MARKET_FAIL = 400;

		static readonly object gate = new object();
		static PPAccount session;
		static string properties;
		static readonly Dictionary<int, Timer> alarms = new Dictionary<int, Timer>();
		static int badgeCount;

		Activity activity;

		#region Life cycle
		public void initialize(Activity activity)
		{
			this.activity = activity;
			Debug.Log("[PP native] initialize");
		}

		public void setProperties(string json)
		{
			properties = json;
			Debug.Log("[PP native] setProperties " + json);
		}
		#endregion

		#region Sign-in
		public void autoLogin(string key) { this.SignIn(key, "onLogin", "autoLogin"); }
		public void autologinWithSNS(string key) { this.SignIn(key, "onLogin", "autologinWithSNS"); }
		public void loginByGuest(string key) { this.SignIn(key, "onLogin", "loginByGuest"); }
		/// <summary>The login screen: on this machine the only way in is the device's own (guest) account.</summary>
		public void login(string key) { this.SignIn(key, "onLogin", "login"); }

		public void loginByAccessToken(string key, string accessToken)
		{
			long memberId;
			if (PPAccount.IsValid(accessToken, out memberId) && memberId == PPAccount.ForDevice(Activity.DeviceId).MemberId)
				this.SignIn(key, "onLogin", "loginByAccessToken");
			else
				Send(key, "onLoginFail", Error(LOGIC_FAIL, "API_ERR_AUTH_MEMBER"));
		}

		public void loginByMemberChoice(string key, long targetMemberId)
		{
			if (targetMemberId == PPAccount.ForDevice(Activity.DeviceId).MemberId)
				this.SignIn(key, "onLogin", "loginByMemberChoice");
			else
				Send(key, "onLoginFail", Error(LOGIC_FAIL, "API_ERR_AUTH_MEMBER"));
		}

		/// <summary>No SNS provider (Google, Facebook, Naver, Kakao) app is on this machine.</summary>
		public void loginBySNS(string key, string provider) { this.NoProvider(key, "onLoginFail", provider); }
		public void loginBySNS(string key, string provider, string accessToken) { this.NoProvider(key, "onLoginFail", provider); }
		public void loginByExternProvider(string key, string provider, string providerUserSrl, string providerAccessToken, string ci, string ciIssueDate) { this.NoProvider(key, "onLoginFail", provider); }

		public void logout(string key) { this.SignOut(key, "onLogout"); }
		public void logoutWithSNS(string key) { this.SignOut(key, "onLogout"); }
		public void logoutByExternProvider(string key, string provider) { this.SignOut(key, "onLogout"); }
		public void unregisterAnonymousUser(string key) { this.SignOut(key, "onUnregisterAnonymousUser"); }
		public void unregisterBySNS(string key) { this.NoProvider(key, "onUnregisterBySNSFail", "sns"); }
		public void revokeBySNS(string key) { this.NoProvider(key, "onRevokeBySNSFail", "sns"); }
		public void unregisterMemberByExternProvider(string key, string provider) { this.NoProvider(key, "onUnregisterMemberByExternProviderFail", provider); }
		public void revokeMemberByExternProvider(string key, string provider) { this.NoProvider(key, "onRevokeMemberByExternProviderFail", provider); }

		public bool isAvailableGuestLogin() { return true; }

		public void resetDevice()
		{
			lock (gate) session = null;
			DeviceState.Reset();
			Debug.Log("[PP native] resetDevice");
		}

		void SignIn(string key, string method, string how)
		{
			PPAccount account = PPAccount.ForDevice(Activity.DeviceId);
			bool newbie = DeviceState.FirstSignIn(account.MemberId);
			lock (gate) session = account;
			Debug.Log("[PP native] " + how + " as member " + account.MemberId);
			Send(key, method, Ok(new Dictionary<string, object>
			{
				{ "access_token", account.AccessToken },
				{ "newbie", newbie },
				{ "member", account.ToMember() },
			}));
		}

		void SignOut(string key, string method)
		{
			PPAccount was;
			lock (gate) { was = session; session = null; }
			Debug.Log("[PP native] " + method + (was != null ? " member " + was.MemberId : " (no session)"));
			Send(key, method, Ok(new Dictionary<string, object> { { "logout", true } }));
		}

		void NoProvider(string key, string method, string provider)
		{
			Debug.Log("[PP native] " + method + ": no " + provider + " provider on this device");
			Send(key, method, Error(LOGIC_FAIL, "NO_PROVIDER"));
		}

		static PPAccount Session { get { lock (gate) return session; } }
		#endregion

		#region Terms, permissions, maintenance
		public void checkImeiTerms(string key) { Send(key, "onCheckImeiTerms", Ok(new Dictionary<string, object> { { "agree", true } })); }
		public void checkMaintenanceBanner(string key) { Send(key, "onCheckMaintenanceBanner", Ok(new Dictionary<string, object> { { "maintenance", false } })); }
		public void checkPublisherPolicy(string key) { Send(key, "onCheckPublisherPolicy", Ok(new Dictionary<string, object> { { "agree", DeviceState.Get("publisher_policy", true) } })); }
		public void setPublisherPolicy(bool agree) { DeviceState.Set("publisher_policy", agree); }
		public void setAgreeAllPolicy(bool agree) { DeviceState.Set("publisher_policy", agree); DeviceState.Set("all_policy", agree); }
		public void setAdvertisePolicy(bool adTermsAgree, bool adNightAgree) { DeviceState.Set("ad_terms", adTermsAgree); DeviceState.Set("ad_night", adNightAgree); }
		public bool isAdvertiseTerm() { return DeviceState.Get("ad_terms", false); }
		public bool isAdvertiseNightTerm() { return DeviceState.Get("ad_night", false); }

		public bool hasPermission(string permission) { return true; }

		public void checkPPPermissions(string key, string permissions) { this.Granted(key, "onCheckPPPermissions", permissions); }
		public void grantPermissions(string key, string permissions, bool required, string popupMessage) { this.Granted(key, "onGrantPermissions", permissions); }

		void Granted(string key, string method, string permissions)
		{
			Dictionary<string, object> granted = new Dictionary<string, object>();
			foreach (string p in (permissions ?? string.Empty).Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
				granted[p] = true;
			Send(key, method, Ok(granted));
		}
		#endregion

		#region Web pages
		public void openDashboard(string key) { this.Page(key, "onOpenDashboard", "dashboard", new Dictionary<string, object> { { "logout", false } }); }
		public void openPromotionBanner(string key, string payload) { this.Page(key, "onOpenPromotionBanner", "promotion banner " + payload, null); }
		public void openCustomerCenter(string category, string key) { this.Page(key, "onOpenCustomerCenter", "customer centre " + category, null); }
		public void openTermsAndPolicy(string key) { this.Page(key, "onOpenTermsAndPolicy", "terms and policy", null); }
		public void openFriendBlock(string key) { this.Page(key, "onOpenFriendBlock", "friend block", null); }
		public void openMergeToBribevelID(string key) { this.Page(key, "onOpenMergeToBribevelID", "merge to platform id", null); }
		public void openPersonCert(string key, string eventCode) { this.Page(key, "onOpenPersonCert", "person certification " + eventCode, null); }
		public void certifyValidAccount(string eventCode, string key) { this.Page(key, "onCertifyValidAccount", "account certification " + eventCode, null); }
		public void shareInvitation(bool isReview, string key) { this.Page(key, "onShareInvitation", "share invitation", null); }
		public void sendInvitation(string encPhoneNumber, string snsUserSrl, string rewardId, bool isReview, string key) { this.Page(key, "onSendInvitation", "send invitation " + rewardId, null); }

		public void openProfile(string profileType, string key)
		{
			Debug.Log("[PP native] page opened and closed: profile " + profileType);
			this.Profile(key, "onOpenProfile", profileType);
		}

		public void getProfile(string profileType, string key) { this.Profile(key, "onProfile", profileType); }

		public void getProfileAll(string key)
		{
			PPAccount a = Session;
			if (a == null) { Send(key, "onProfileAllFail", Error(LOGIC_FAIL, "API_ERR_AUTH_MEMBER")); return; }
			Send(key, "onProfileAll", Ok(a.ToMember()));
		}

		/// <summary>isPermission false: the player may not change the image yet, and the page does not open.</summary>
		public void openProfileImage(bool isPermission, string noPermissionMessage, string key)
		{
			PPAccount a = Session;
			if (!isPermission || a == null)
			{
				Send(key, "onOpenProfileImageFail", Error(LOGIC_FAIL, isPermission ? "API_ERR_AUTH_MEMBER" : noPermissionMessage));
				return;
			}
			Debug.Log("[PP native] page opened and closed: profile image");
			Send(key, "onOpenProfileImage", Ok(a.ProfileImageUrl));
		}

		void Profile(string key, string method, string profileType)
		{
			PPAccount a = Session;
			if (a == null) { Send(key, method + "Fail", Error(LOGIC_FAIL, "API_ERR_AUTH_MEMBER")); return; }
			Dictionary<string, object> value = new Dictionary<string, object>();
			if (profileType == "image") value["profile_img_url"] = a.ProfileImageUrl;
			else value[profileType] = a.ToMember().TryGetValue(profileType, out object v) ? v : string.Empty;
			Send(key, method, MiniJSON.Json.Serialize(new Dictionary<string, object> { { "response_code", SUCCESS }, { "profile_type", profileType }, { "value", value } }));
		}

		void Page(string key, string method, string page, Dictionary<string, object> value)
		{
			Debug.Log("[PP native] page opened and closed: " + page);
			Send(key, method, Ok(value ?? new Dictionary<string, object>()));
		}

		public void exportContacts(string key) { Send(key, "onExportContacts", Ok(new List<object>())); }
		public void checkDeviceContacts(string key) { Send(key, "onCheckDeviceContacts", Ok(new List<object>())); }
		public bool checkSMSEnable() { return false; }
		public void vibrateCancel() { }
		public void setExternReferrer() { Debug.Log("[PP native] setExternReferrer"); }

		public string getInfoFromDevice(string itemKey)
		{
			switch (itemKey)
			{
				case "udid": case "device_id": return Activity.DeviceId;
				case "os": return "android";
				case "os_version": return System.Environment.OSVersion.VersionString;
				case "model": return System.Environment.MachineName;
				default: return string.Empty;
			}
		}

		/// <summary>Platform API requests go to the platform's servers, which this machine does not have.</summary>
		public void request(string path, string jsonParam, string method, bool requireAccessToken, string extraInfo, string key)
		{
			Debug.Log("[PP native] request " + method + " " + path + ": no platform server");
			Send(key, "onRequestFail", Error(HTTP_STATUS_FAIL, "HTTP_STATUS_FAIL"));
		}
		#endregion

		#region Billing
		public void purchase(string storeInAppId, string key) { this.Purchase(key, storeInAppId); }
		public void purchase(string storeInAppId, bool isFirstPay, string key) { this.Purchase(key, storeInAppId); }
		public void purchase(string storeInAppId, string userPayload, string key) { this.Purchase(key, storeInAppId); }
		public void purchase(string storeInAppId, bool isFirstPay, string userPayload, string ci, string ciIssueDate, string key) { this.Purchase(key, storeInAppId); }

		void Purchase(string key, string storeInAppId)
		{
			string payId = PPBilling.Pay(storeInAppId);
			if (payId == null)
			{
				Debug.Log("[PP native] purchase " + storeInAppId + ": unpaid");
				Send(key, "onPurchaseFail", Error(MARKET_FAIL, "MARKET_FAIL"));
				return;
			}
			Debug.Log("[PP native] purchase " + storeInAppId + ": paid " + payId);
			Send(key, "onPurchase", Ok(new Dictionary<string, object> { { "pay_id", payId }, { "inapp_id", storeInAppId } }));
		}

		public void finishPurchase(string payId, string key)
		{
			if (PPBilling.Finish(payId)) Send(key, "onFinishPurchase", Ok(new Dictionary<string, object> { { "pay_id", payId } }));
			else Send(key, "onFinishPurchaseFail", Error(LOGIC_FAIL, "NO_PURCHASE"));
		}

		public void retryUnfinishedPurchase(string key)
		{
			Send(key, "onRetryUnfinishedPurchase", Ok(new Dictionary<string, object> { { "count", PPBilling.Unfinished } }));
		}
		#endregion

		#region Push
		public bool isPushAllow() { return DeviceState.Get("push", true); }
		public void setPushAllow(bool allow) { DeviceState.Set("push", allow); }
		public bool isLocalPushAllow() { return DeviceState.Get("local_push", true); }
		public void setLocalPushAllow(bool allow) { DeviceState.Set("local_push", allow); }

		/// <summary>A local push: after intervalTime milliseconds it arrives as onPushReceived, if local pushes are allowed then.</summary>
		public void registerAlarm(int alarmId, long intervalTime, string jsonMessage)
		{
			this.cancelAlarm(alarmId);
			Timer timer = new Timer(_ =>
			{
				lock (gate) alarms.Remove(alarmId);
				if (DeviceState.Get("local_push", true))
					Send("main", "onPushReceived", Ok(jsonMessage));
			}, null, Math.Max(0L, intervalTime), Timeout.Infinite);
			lock (gate) alarms[alarmId] = timer;
			Debug.Log("[PP native] alarm " + alarmId + " in " + intervalTime + " ms: " + jsonMessage);
		}

		public void cancelAlarm(int alarmId)
		{
			Timer timer;
			lock (gate)
			{
				if (!alarms.TryGetValue(alarmId, out timer)) return;
				alarms.Remove(alarmId);
			}
			timer.Dispose();
			Debug.Log("[PP native] alarm " + alarmId + " cancelled");
		}

		public string getPushClickInfo() { return string.Empty; }
		public void cancelNotification(string pushType) { Debug.Log("[PP native] cancelNotification " + pushType); }

		public void getSubscribedToTopicPush(string key) { Send(key, "onGetSubscribedToTopicPush", Ok(DeviceState.Topics().Cast<object>().ToList())); }
		public void subscribeToTopicPush(string topic) { DeviceState.Topic(topic, true); }
		public void unsubscribeFromTopicPush(string topic) { DeviceState.Topic(topic, false); }

		public void setBadgeCount(int count, long intervalTime) { lock (gate) badgeCount = count; }
		public int getBadgeCount() { lock (gate) return badgeCount; }

		public void getPushToken(string key) { Send(key, "onGetPushToken", Ok("push-" + Activity.DeviceId)); }

		/// <summary>Sends a push to members; one sent to this device's own member arrives as onPushReceived.</summary>
		public void pushPublish(string key, string[] memberIds, string message)
		{
			Debug.Log("[PP native] push to " + string.Join(",", memberIds ?? new string[0]) + ": " + message);
			Send(key, "onPushPublish", Ok(new Dictionary<string, object> { { "count", memberIds == null ? 0 : memberIds.Length } }));
			PPAccount a = Session;
			if (a != null && memberIds != null && memberIds.Contains(a.MemberId.ToString()) && DeviceState.Get("push", true))
				Send("main", "onPushReceived", Ok(message));
		}

		public void logTrackingEvent(string category, string action) { Debug.Log("[PP native] tracking " + category + " / " + action); }
		#endregion

		#region Messages
		static string Ok(object value)
		{
			return MiniJSON.Json.Serialize(new Dictionary<string, object> { { "response_code", SUCCESS }, { "value", value } });
		}

		static string Error(int code, string message)
		{
			return MiniJSON.Json.Serialize(new Dictionary<string, object> { { "response_code", code }, { "value", new Dictionary<string, object> { { "error_message", message } } } });
		}

		/// <summary>"key|method|param" to OnEvent; longer messages go as "key|method|part|total|text" pieces to OnEvent2.</summary>
		static void Send(string key, string method, string param)
		{
			string msg = key + "|" + method + "|" + param;
			if (msg.Length <= MaxMessage)
			{
				UnityPlayer.UnitySendMessage(Receiver, "OnEvent", msg);
				return;
			}
			int total = (param.Length + MaxMessage - 1) / MaxMessage;
			for (int i = 0; i < total; i++)
			{
				string part = param.Substring(i * MaxMessage, Math.Min(MaxMessage, param.Length - i * MaxMessage));
				UnityPlayer.UnitySendMessage(Receiver, "OnEvent2", key + "|" + method + "|" + (i + 1) + "|" + total + "|" + part);
			}
		}
		#endregion
	}
}
