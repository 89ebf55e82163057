/*
 * Connects the game to the PPPlugController platform plugin and keeps the player's login state.
 * Awake builds a JSON settings string from the environment and SelleDorSettings and passes it to
 * PPPlugController.Initialize, which the other methods rely on. The startup checks (IMEI terms,
 * maintenance, permissions) run the caller's callback on success and quit the application on
 * failure. Login and AutoLogin set a wait state, and the plugin's handler then routes the outcome
 * to a private success or fail method. Each of those sets CurrentState, which notifies
 * ActionChangeState, and then fires the matching public Action field. LoginSuccess also copies the
 * parsed member data into DataPool.MyInfo and starts Zalnotro.Sdk with the member id.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using MiniJSON;

using SelleDor.Unity;
using static SelleDor.Unity.Constants;
using static SelleDor.Unity.Constants.Android;

namespace EVDALIX
{
    /// <summary>
    /// Subscribers learn about outcomes only through the public Action fields below; the public
    /// methods return nothing.
    /// </summary>
    public sealed class SessionAuth : BaseSystem<SessionAuth>
    {
        /// <summary>
        /// Each wait state is set before a plugin call and replaced when its handler runs. A
        /// successful auto login has no state of its own and ends in LoginSuccess.
        /// </summary>
        public enum State
        {
            Ready,

            LoginWait,
            LoginSuccess,
            LoginFail,

            AutoLoginWait,
            AutoLoginFail,

            LogoutWait,
            LogoutSuccess,
            LogoutFail,
            LogoutFromDashboard,
        };

        private State currentState;
        public State CurrentState
        {
            get
            {
                return currentState;
            }
            // There is no equality check, so assigning the current value again still logs and
            // fires ActionChangeState. Code that wants subscribers notified must assign through
            // this property rather than the field.
            set
            {
                Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > the state changed: " + value);
                currentState = value;
                if (ActionChangeState != null)
                    ActionChangeState(currentState);
            }
        }

        private string zalnotroMediaId = string.Empty;
        private string zalnotroMediaSecret = string.Empty;

        /// <summary>
        /// Stays true once set, so OpenPromotionBanner opens the banner at most once for this
        /// instance.
        /// </summary>
        private bool openPromotionBanner = false;

        /// <summary>
        /// Invoked with the new state after the field has been updated, so reading CurrentState
        /// inside the handler gives the same value.
        /// </summary>
        public System.Action<State> ActionChangeState;

        /// <summary>
        /// Both handlers receive the raw plugin message string, not parsed data; on success the
        /// parsed values are already in DataPool.MyInfo.
        /// </summary>
        public System.Action<object> ActionLoginSuccess;
        /// <summary>
        /// Shared by manual and auto login failures; a subscriber can tell them apart by
        /// CurrentState (LoginFail or AutoLoginFail).
        /// </summary>
        public System.Action<object> ActionLoginFail;

        /// <summary>
        /// Fires for a plugin logout, for a logout reported by the dashboard, and with the text
        /// "already logout" when Logout is called while not logged in.
        /// </summary>
        public System.Action<object> ActionLogoutSuccess;
        public System.Action<object> ActionLogoutFail;
        public System.Action<object> ActionProfile;
        public System.Action<object> ActionUpdateProfile;

        protected override void Awake()
        {
            base.Awake();

            // The target property supplies the app id, key, secret, server and GCM id used to
            // configure the plugin.
            EnvironmentField env = Environment.Instance.TargetProperty;

            PropertyBuilder builder = new PropertyBuilder(env.PPAppID, env.PPAppKey, env.PPAppSecret);
            builder.TargetServer(env.PPTargetServer)
                .LogLevel(SelleDorSettings.LogLevel)
                .AndroidGcmSenderId(env.GCMID)
                .ShareUdid(true)
                .AndroidMarket(SelleDorSettings.AndroidMarket)
                .AndroidScreenOrientation(SelleDorSettings.AndroidScreenOrientation)
                .AndroidCsboardOrientation(SelleDorSettings.AndroidCSBoardOrientation);

            // PPPlugController.Initialize takes the settings as a JSON string, so the builder is
            // serialized first.
            string result = builder.ToJSON();

            PPPlugController.Instance.Initialize(result);

            // While a plugin webview shows its spinner, the game shows its own loading popup; the
            // two handlers at the end of the class open and close it.
            PPInteractiveWebview.Instance.OnSpinnerBegin += this.OnWebviewSpinnerBegin;
            PPInteractiveWebview.Instance.OnSpinnerEnd += this.OnWebviewSpinnerEnd;
        }

        /// <summary>
        /// The message from the plugin is ignored. On failure the application quits, so the
        /// callback never runs.
        /// </summary>
        public void CheckImeiTerms(System.Action callback)
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

            PPPlugController.Instance.CheckImeiTerms(new PPEventHandler((string msg) =>
            {
                callback();
            },
            (string msg) =>
            {
                Log("fail Imei terms");
                Application.Quit();
            }));
        }

        /// <summary>
        /// The callback runs on three paths: when the maintenance bypass is on, when there is no
        /// network, or when the plugin's maintenance check succeeds. Only a failure from the plugin
        /// quits the application.
        /// </summary>
        public void CheckMaintenance(System.Action callback)
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

            if (Environment.Instance.BypassMaintenance)
            {
                callback();
                return;
            }

            if (Tools.CommonTools.LocalIP() == "0.0.0.0")
            {
                // network not connected.
                callback();
                return;
            }

            PPPlugController.Instance.CheckMaintenanceBanner(new PPEventHandler((string msg) =>
            {
                callback();
            },
            (string msg) =>
            {
                Log("fail maintenance");
                Application.Quit();
            }));
        }

        /// <summary>
        /// All three permissions are requested in one call; if the plugin reports failure, the
        /// application quits instead of continuing.
        /// </summary>
        public void CheckPPPermissions(System.Action callback)
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

            // NOTE: use the code to ask to the player for necessary permissions.
            PPPlugController.Instance.CheckPPPermissions(new Permission[3]{
                Permission.WRITE_EXTERNAL_STORAGE,
                Permission.READ_PHONE_STATE,
                Permission.GET_ACCOUNTS }, new PPEventHandler((string msg) =>
            {
                callback();
            },
            (string msg) =>
            {
                Log("fail permission");
                Application.Quit();

            }));
        }

        /// <summary>
        /// Sets AutoLoginWait before calling the plugin so subscribers see the wait state. Success
        /// shares the manual login path; failure goes to AutoLoginFail.
        /// </summary>
        public void AutoLogin()
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

            CurrentState = State.AutoLoginWait;

            PPPlugController.Instance.AutoLogin(new PPEventHandler((string msg) =>
            {
                LoginSuccess(msg);

            }, (string msg) =>
            {
                AutoLoginFail(msg);
            }));
        }

        public void Login()
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

            CurrentState = State.LoginWait;

            PPPlugController.Instance.Login(new PPEventHandler((string msg) =>
            {
                LoginSuccess(msg);

            }, (string msg) =>
            {
                LoginFail(msg);
            }));
        }

        /// <summary>
        /// Expects a message shaped like
        /// {"value":{"access_token":"t","newbie":true,"member":{"nickname":"n","email":"e","profile_img_url":"u","member_id":123}}}.
        /// Each lookup uses the indexer, so a missing key throws KeyNotFoundException before any
        /// subscriber is told.
        /// </summary>
        private void LoginSuccess(string msg)
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > " + msg);

            CurrentState = State.LoginSuccess;

            var jObj = Json.Deserialize(msg) as Dictionary<string, object>;
            var result = jObj["value"] as Dictionary<string, object>;
            var member = result["member"] as Dictionary<string, object>;
            var token = result["access_token"] as string;
            var nickname = member["nickname"] as string;
            var email = member["email"] as string;

            // NOTE: set right now because the server cannot know the information.
            DataPool.MyInfo.Instance.NickName = nickname;
            DataPool.MyInfo.Instance.AccessToken = token;
            DataPool.MyInfo.Instance.ProfileImage = member["profile_img_url"] as string;
            // UID holds the member's email, which is also what is logged as UID below.
            DataPool.MyInfo.Instance.UID = email;
            DataPool.MyInfo.Instance.UserType = "P"; // NOTE: member type - bribevel.
            // MiniJSON returns integral numbers as long, so this unboxing works for 123. A
            // fractional value would come back as double and throw InvalidCastException.
            DataPool.MyInfo.Instance.GSN = (long)member["member_id"];

            DataPool.MyInfo.Instance.LoginTime = System.DateTime.Now;
            // Requires a JSON boolean; a string such as "true" would fail the cast.
            DataPool.MyInfo.Instance.NRU = (bool)result["newbie"];

            // Only a new user gets the Lobby tracking event.
            if (DataPool.MyInfo.Instance.NRU)
            {
                SingletonNetwork<UserTracking>.Instance.LogEvent(UserTracking.Event.Lobby);
            }

            SingletonNetwork<BannerSystem>.Instance.Reserve(DataPool.BannerInfo.Category.L);

            // NOTE: core function initialization.
            Zalnotro.Sdk.Initialize(Environment.Instance.TargetProperty.ZalnotroMediaID, Environment.Instance.TargetProperty.ZalnotroMediaSecretKey, string.Empty);
            Zalnotro.Sdk.SetUserId(DataPool.MyInfo.Instance.GSN.ToString());
            Zalnotro.Ads.RewardedVideoAd.Instance.LoadAll();

            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > UID: " + DataPool.MyInfo.Instance.UID);
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > GSN: " + DataPool.MyInfo.Instance.GSN);

            // Fired last, so subscribers see MyInfo fully filled and the ad SDK already started.
            if (ActionLoginSuccess != null)
            {
                ActionLoginSuccess(msg);
            }
        }

        /// <summary>
        /// Differs from LoginFail only in the state it sets; both log an error and fire
        /// ActionLoginFail.
        /// </summary>
        private void AutoLoginFail(string msg)
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > " + msg);

            CurrentState = State.AutoLoginFail;

            Error(msg);

            if (ActionLoginFail != null)
            {
                ActionLoginFail(msg);
            }
        }

        private void LoginFail(string msg)
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > " + msg);

            CurrentState = State.LoginFail;

            Error(msg);

            if (ActionLoginFail != null)
            {
                ActionLoginFail(msg);
            }
        }

        /// <summary>
        /// The plugin is called only from LoginSuccess. From any other state, including LogoutWait
        /// or LogoutFail, it reports "already logout" at once and leaves the state unchanged.
        /// </summary>
        public void Logout()
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

            if (currentState == State.LoginSuccess)
            {
                CurrentState = State.LogoutWait;

                PPPlugController.Instance.Logout(new PPEventHandler((string msg) =>
                {
                    LogoutSuccess(msg);

                }, (string msg) =>
                {
                    LogoutFail(msg);
                }));
            }
            else
            {
                if (ActionLogoutSuccess != null)
                {
                    ActionLogoutSuccess("already logout");
                }
            }
        }

        private void LogoutSuccess(string msg)
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > " + msg);

            CurrentState = State.LogoutSuccess;

            if (ActionLogoutSuccess != null)
            {
                ActionLogoutSuccess(msg);
            }
        }

        /// <summary>
        /// Reached only from OpenDashboard when the dashboard reports a logout. It fires the same
        /// ActionLogoutSuccess as a normal logout, and subscribers can tell the two apart by
        /// CurrentState.
        /// </summary>
        private void LogoutFromDashboard(string msg)
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > " + msg);

            CurrentState = State.LogoutFromDashboard;

            if (ActionLogoutSuccess != null)
            {
                ActionLogoutSuccess(msg);
            }
        }

        /// <summary>
        /// After this the state is LogoutFail rather than LoginSuccess, so a later Logout call
        /// reports "already logout" without calling the plugin.
        /// </summary>
        private void LogoutFail(string msg)
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > " + msg);

            CurrentState = State.LogoutFail;

            if (ActionLogoutFail != null)
            {
                ActionLogoutFail(msg);
            }
        }

        public bool IsActivatePushNotification()
        {
            // Returns the plugin's push flag as it stands; nothing is cached here.
            return PPPlugController.Instance.IsPushAllow();
        }

        /// <summary>
        /// Push and local push are switched together, but only when the push flag differs from the
        /// requested value. The advertise term is compared on its own, so one call can change both,
        /// one or neither.
        /// </summary>
        public void ActivatePushNotification(bool active)
        {
            if (active != PPPlugController.Instance.IsPushAllow())
            {
                PPPlugController.Instance.SetPushAllow(active);
                PPPlugController.Instance.SetLocalPushAllow(active);
            }

            if (active != PPPlugController.Instance.IsAdvertiseTerm())
            {
                PPPlugController.Instance.SetAdvertisePolicy(active, false);
            }
        }


        public void OpenContactUs()
        {
            // Opens the customer center at the "inquiry/game" path; both outcomes are only logged.
            // OpenCustomerCenter below passes an empty path and no handler.
            PPPlugController.Instance.OpenCustomerCenter("inquiry/game", new PPEventHandler((string msg) =>
            {
                PPUtils.Log("OpenCustomerCenter succ: ", msg);
            }, (string msg) =>
            {
                PPUtils.Log("OpenCustomerCenter fail: ", msg);
            }));
        }

        public void OpenCustomerCenter()
        {
            PPPlugController.Instance.OpenCustomerCenter(string.Empty);
        }

        public void OpenTermsAndPolicy()
        {
            PPPlugController.Instance.OpenTermsAndPolicy();
        }

        public void OpenDashboard()
        {
            Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

            // Only the success message is acted on, and only when it says logout. The failure
            // handler is empty, so dashboard errors produce no state change or event.
            PPPlugController.Instance.OpenDashboard(new PPEventHandler((string msg) =>
            {
                Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > " + msg);

                // Uses SelleDor.Unity.JSON rather than MiniJSON and expects
                // {"value":{"logout":...}}.
                var jObj = JSON.FromJson<Dictionary<string, object>>(msg);
                var value = (Dictionary<string, object>)jObj["value"];
                // Convert.ToBoolean accepts a JSON boolean or the strings "true" and "false" in
                // any case, so "True" gives true.
                bool logout = System.Convert.ToBoolean(value["logout"]);
                if (logout)
                {
                    LogoutFromDashboard(msg);
                }
            }, (string msg) =>
            {
                
            }));
        }

        /// <summary>
        /// The openPromotionBanner flag is set before the call, so a second call is ignored even if
        /// the first open did not succeed.
        /// </summary>
        public void OpenPromotionBanner()
        {
            if (!openPromotionBanner)
            {
                openPromotionBanner = true;

                PPPlugController.Instance.OpenPromotionBanner("banner payload", null);
            }
        }

        /// <summary>
        /// When not in online mode it returns without invoking the callback, so callers must not
        /// wait on it. The first argument is true from level 10 up; level 9 gives false.
        /// </summary>
        public void OpenProfileAvatar(System.Action<bool> callback)
        {
            if (!SingletonNetwork<SessionConnection>.Instance.CheckOnlineMode())
                return;

            PPPlugController.Instance.OpenProfileImage(DataPool.MyInfo.Instance.Level.Level > 9, SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.MESSAGE.ProfileImagePermission.MOB"), new PPEventHandler((string msg) =>
            {
                // The profile image is stored before callback(true), so the caller can read the
                // new URL right away.
                OnProfileImage(msg);

                callback(true);
            }, (string msg) =>
            {
                Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > failed: " + msg);

                PPUtils.Log("OpenProfileImage fail: ", msg);

                // This parses with SelleDor.Unity.JSON, while the success path uses MiniJSON. The
                // failure message has to carry "value" and "result_code" at the same nesting.
                var jObj = SelleDor.Unity.JSON.FromJson<Dictionary<string, object>>(msg);
                if (jObj.ContainsKey("value"))
                {
                    var value = jObj["value"] as Dictionary<string, object>;
                    if (value.ContainsKey("result_code"))
                    {
                        ErrorCode pmErrorCode = (ErrorCode)System.Enum.Parse(typeof(ErrorCode), value["result_code"].ToString());
                    }
                }

                // Runs after the result_code check whatever the message contained.
                callback(false);
            }));
        }

        /// <summary>
        /// Follows the same offline rule as OpenProfileAvatar. On success, OnProfile updates MyInfo
        /// from the profile type in the message.
        /// </summary>
        public void OpenProfileNickName(System.Action<bool> callback)
        {
            if (!SingletonNetwork<SessionConnection>.Instance.CheckOnlineMode())
                return;

            PPPlugController.Instance.OpenProfile(ProfileType.nickname, new PPEventHandler((string msg) =>
            {
                OnProfile(msg);

                callback(true);
            }, (string msg) =>
            {
                Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > failed: " + msg);

                PPUtils.Log("OpenProfile fail: ", msg);

                var jObj = SelleDor.Unity.JSON.FromJson<Dictionary<string, object>>(msg);
                if (jObj.ContainsKey("value"))
                {
                    var value = jObj["value"] as Dictionary<string, object>;
                    if (value.ContainsKey("result_code"))
                    {
                        ErrorCode? pmErrorCode = (ErrorCode?)System.Enum.Parse(typeof(ErrorCode), value["result_code"].ToString());
                        if (pmErrorCode != null)
                        {
                            // Each of the six nickname codes is logged by its name; any other code
                            // is parsed but not logged.
                            switch (pmErrorCode)
                            {
                                case ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME:
                                    SelleDor.Unity.PPUtils.Log("ERROR: " + ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME.ToString());
                                    break;
                                case ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_MIN:
                                    SelleDor.Unity.PPUtils.Log("ERROR: " + ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_MIN.ToString());
                                    break;
                                case ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_MAX:
                                    SelleDor.Unity.PPUtils.Log("ERROR: " + ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_MAX.ToString());
                                    break;
                                case ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NNUM:
                                    SelleDor.Unity.PPUtils.Log("ERROR: " + ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NNUM.ToString());
                                    break;
                                case ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NNUMREPEAT:
                                    SelleDor.Unity.PPUtils.Log("ERROR: " + ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NNUMREPEAT.ToString());
                                    break;
                                case ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NCONSONANT_VOWEL:
                                    SelleDor.Unity.PPUtils.Log("ERROR: " + ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NCONSONANT_VOWEL.ToString());
                                    break;
                            }
                        }
                    }
                }

                callback(false);
            }));
        }

        /// <summary>
        /// The URL comes from the config key "url.exchange_url"; offline, the method returns
        /// without calling back. On success it asks the server for /user_asset with an empty JSON
        /// body and shows category E banners before callback(true).
        /// </summary>
        public void OpenExchangePopup(System.Action<bool> callback)
        {
            if (!SingletonNetwork<SessionConnection>.Instance.CheckOnlineMode())
                return;

            PPInteractiveWebview.Instance.LoadWebview(DataPool.ConfigInfo.Instance.FindInfo("url.exchange_url"), false, new PPEventHandler((string msg) =>
            {
                SingletonNetwork<SessionService>.Instance.Request("/user_asset", "{}");

                SingletonNetwork<BannerSystem>.Instance.Show(DataPool.BannerInfo.Category.E);

                callback(true);
            }, (string msg) =>
            {
                Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > failed: " + msg);

                callback(false);
            }));
        }

        public void CloseExchangePopup()
        {
            // Unloads the webview opened by OpenExchangePopup.
            PPInteractiveWebview.Instance.UnloadWebview();
        }

        /// <summary>
        /// Expects {"profile_type":"nickname","value":{"nickname":"n"}} or the "image" type with
        /// profile_img_url. Any other type leaves MyInfo unchanged.
        /// </summary>
        private void OnProfile(string msg)
        {
            var jObj = Json.Deserialize(msg) as Dictionary<string, object>;
            var type = jObj["profile_type"] as string;
            var result = jObj["value"] as Dictionary<string, object>;

            if (type == "nickname")
            {
                DataPool.MyInfo.Instance.NickName = result["nickname"] as string;
            }
            else if (type == "image")
            {
                DataPool.MyInfo.Instance.ProfileImage = result["profile_img_url"] as string;
            }
        }

        /// <summary>
        /// Here "value" is the image URL string itself, as in {"value":"u"}, not the object that
        /// OnProfile reads.
        /// </summary>
        private void OnProfileImage(string msg)
        {
            var jObj = Json.Deserialize(msg) as Dictionary<string, object>;
            var result = jObj["value"] as string;
            DataPool.MyInfo.Instance.ProfileImage = result;
        }

        private void OnWebviewSpinnerBegin()
        {
            // Opens the loading popup, which stays up until OnWebviewSpinnerEnd closes it.
            EVDALIX.Popup.PopupLoading.Show(true, 10);
        }

        private void OnWebviewSpinnerEnd()
        {
            EVDALIX.Popup.PopupLoading.Show(false);
        }

        /// <summary>
        /// Writes both strings to the Unity console, then passes them unchanged to the plugin.
        /// </summary>
        public void LogTrackingEvent(string catagory, string action)
        {
            Debug.Log("LogTrackingEvent      " + catagory + "     " + action);
            PPPlugController.Instance.LogTrackingEvent(catagory, action);
        }
    }
}
