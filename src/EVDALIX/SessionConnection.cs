/*
 * Drives the network session over the connector. CreateSession connects; the Connected event
 * registers a disconnect handler and requests a login. OnLogin, OnLoginCompleteNtf and
 * OnLoginComplete then turn the server answers into a State and finally into a room reconnect or a
 * lobby join. A single CurrentState is shared by all handlers, and every assignment notifies
 * ActionChangeState. Disconnect events first try SetupConnectionHost and otherwise fall back to a
 * lost-connection popup offering local mode, a reconnect or an error. Local mode swaps in a single
 * offline slot and loads the lobby or the current game without the server.
 */
using ELTATEC;
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVDALIX.Popup;
using EVDALIX.Tools;
namespace EVDALIX {
    public sealed class SessionConnection : BaseSystem<SessionConnection> {
        public enum State {
            Ready,
            ConnectionWait,
            Connected,
            ConnectionFail,
            ConnectionClosed,
            SessionOk,
            SessionReconnectLobby,
            SessionReconnectChannel,
            SessionReconnectRoom,
            SessionDuplicate,
            SessionDuplicateClose,
            SessionFail,
            SessionAuthorizeFail,
            ServiceDown,
            LocalMode,
        }
        /// <summary>
        /// The numeric values matter because they are cast from the integer "error_code" in the
        /// login JSON. An unlisted number still casts and falls to the default branch.
        /// </summary>
        enum LoginError {
            Success = 0,
            Duplicated = 1,
            Exceed = 2,
            PolicePunished = 3,
            PoliceCaution = 4,
            SecurityPassword = 5,
            SecuritySMS = 6,
            WrongSecurityPassword = 7,
            WrongSecurityPasswordLimit = 8,
            SecuritySMSResendFailed = 9,
            SecuritySMSResent = 10,
            WrongSecuritySMS = 11,
            WrongSecuritySMSLimit = 12,
            SecuritySMSTimeout = 13,
            Internal = 100,
            InvalidFormat = 101,
            PP_CallHTTP = 102,
            PP_Parsing = 103,
            PP_Answer = 104,
            InvalidSSN = 105,
            InvalidDBQuery = 106,
            AssetLoginFailed = 107,
            LoginQuery = 108,
            FailedSession = 109
        }
        /// <summary>
        /// Write this only through CurrentState, so that the change is logged and listeners are
        /// notified.
        /// </summary>
        SessionConnection.State currentState;
        /// <summary>
        /// Holds the JSON body of the most recent login answer, stored whether it passed or failed.
        /// OnLoginCompleteNtf reads it for police caution data, and it stays empty until the first
        /// answer arrives.
        /// </summary>
        string loginContent = string.Empty;
        public System.Action<SessionConnection.State> ActionChangeState;
        public System.Action<object> ActionCreateSession;
        public System.Action<object> ActionCheckAlive;
        public System.Action<object> ActionServerShutdown;
        public System.Action<object> ActionServerDisconnect;
        public System.Action<object> ActionConnectionClosed;
        public System.Action<object> ActionLogin;
        public System.Action<object> ActionLogout;
        /// <summary>
        /// The answer callbacks are named by string, so OnLogin, OnLoginCompleteNtf and OnLogoutNtf
        /// must keep these exact names.
        /// </summary>
        protected override void Awake() {
            base.Awake();
            Singleton<ELTATEC.KLPConnector>.Instance.SetKLPEventHandler(new ELTATEC.KLPConnector.EventHandler(this.OnKLPEvent));
            Singleton<ELTATEC.Login>.Instance.AddAnswerCallback(this, "OnLogin");
            Singleton<ELTATEC.LoginCompleteNtf>.Instance.AddAnswerCallback(this, "OnLoginCompleteNtf");
            Singleton<ELTATEC.LogoutNtf>.Instance.AddAnswerCallback(this, "OnLogoutNtf");
        }
        /// <summary>
        /// The setter logs and raises ActionChangeState on every assignment, including when the
        /// value is unchanged.
        /// </summary>
        public SessionConnection.State CurrentState {
            get {
                return this.currentState;
            }
            set {
                this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > the state changed: " + value.ToString());
                this.currentState = value;
                if (null != this.ActionChangeState) {
                    this.ActionChangeState(this.currentState);
                }
            }
        }
        /// <summary>
        /// These proxies read and write the other sessions' shared state without keeping a copy.
        /// </summary>
        Session.State SessionState {
            get {
                return SingletonNetwork<Session>.Instance.CurrentState;
            }
            set {
                SingletonNetwork<Session>.Instance.CurrentState = value;
            }
        }
        SessionAuth.State AuthState {
            get {
                return SingletonNetwork<SessionAuth>.Instance.CurrentState;
            }
            set {
                SingletonNetwork<SessionAuth>.Instance.CurrentState = value;
            }
        }
        SessionLobby.State LobbyState {
            get {
                return SingletonNetwork<SessionLobby>.Instance.CurrentState;
            }
            set {
                SingletonNetwork<SessionLobby>.Instance.CurrentState = value;
            }
        }
        SessionGame.State GameState {
            get {
                return SingletonNetwork<SessionGame>.Instance.CurrentState;
            }
            set {
                SingletonNetwork<SessionGame>.Instance.CurrentState = value;
            }
        }
        /// <summary>
        /// Disconnects the connector directly rather than through DisConnect, so
        /// ActionConnectionClosed is not raised on destroy.
        /// </summary>
        protected override void OnDestroy() {
            Singleton<ELTATEC.KLPConnector>.Instance.Disconnect();
        }
        /// <summary>
        /// Registered as the connector's disconnect handler on each successful connect. It marks
        /// the connection closed, drops open popups, starts a reconnect behind the maintenance
        /// check and then notifies listeners.
        /// </summary>
        void OnConnectionClosed() {
            this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            this.CurrentState = SessionConnection.State.ConnectionClosed;
            CommonTools.ResetPopups();
            this.Reconnect();
            if (null != this.ActionConnectionClosed) {
                this.ActionConnectionClosed(null);
            }
        }
        /// <summary>
        /// The state check has to come before ClearSession below, which overwrites the state.
        /// SessionDuplicateClose, set by an admin kick, gets an Ok-only popup that ends in Error.
        /// </summary>
        void OnLostConnection() {
            CommonTools.ResetPopups();
            if (this.CurrentState == SessionConnection.State.SessionDuplicateClose) {
                PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.ConnectionDuplicate.Title", "POPUP.MESSAGE.ConnectionDuplicate", 0f, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
                popup.ActionCommand = delegate(PopupMessage.Command command) {
                    popup.ActionCommand = null;
                    this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name);
                };
            } else {
                // In this popup Ok switches to local mode, Retry reconnects, and any other command
                // ends in Error.
                PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.ConnectionLost2", 0f, PopupMessage.Type.OkCancelRetry, UIWidget.Pivot.Center);
                popup.OkText = "POPUP.MESSAGE.ConnectionLost.LocalMode";
                popup.RetryText = "POPUP.MESSAGE.ConnectionLost.Reconnect";
                popup.ActionCommand = delegate(PopupMessage.Command command) {
                    popup.ActionCommand = null;
                    if (command == PopupMessage.Command.Ok) {
                        this.ChangeLocalMode();
                    } else {
                        if (command == PopupMessage.Command.Retry) {
                            this.Reconnect();
                        } else {
                            this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                    }
                };
            }
            // Runs immediately rather than after the user's choice. By the time a command arrives,
            // the state is already ConnectionClosed and the connector is disconnected.
            this.ClearSession();
        }
        public void Reconnect() {
            // The loading popup and the new connection start only from the maintenance check's
            // callback.
            SingletonNetwork<SessionAuth>.Instance.CheckMaintenance(delegate {
                PopupLoading loading = PopupLoading.Show(true, 0f);
                bool result = this.CreateSession();
            });
        }
        /// <summary>
        /// Stops the local-mode alive loop, moves to ConnectionWait and starts connecting. It
        /// returns true at once; the real outcome arrives later as a Connected or Disconnect event
        /// in OnKLPEvent.
        /// </summary>
        public bool CreateSession() {
            this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            this.StopCheckNetworkAlive();
            this.CurrentState = SessionConnection.State.ConnectionWait;
            Singleton<ELTATEC.KLPConnector>.Instance.Connect();
            return true;
        }
        /// <summary>
        /// Does not touch CurrentState, so callers set the state they want before calling it.
        /// </summary>
        void DisConnect() {
            ClearMessage();
            Singleton<ELTATEC.KLPConnector>.Instance.Disconnect();
            if (null != this.ActionConnectionClosed) {
                this.ActionConnectionClosed(null);
            }
        }
        /// <summary>
        /// The state is set to ConnectionClosed before disconnecting, so ActionChangeState
        /// listeners see it closed before ActionConnectionClosed fires.
        /// </summary>
        public void ClearSession() {
            this.CurrentState = SessionConnection.State.ConnectionClosed;
            this.DisConnect();
        }
        /// <summary>
        /// Only the Connected and Disconnect events are handled; every other event type is ignored.
        /// </summary>
        void OnKLPEvent(KLPEventType eventType, IKLPEvent klpEvent) {
            KLPEventType currentEvent = eventType;
            if (currentEvent != KLPEventType.Connected) {
                if (currentEvent == KLPEventType.Disconnect) {
                    // When SetupConnectionHost returns true, a new attempt starts immediately.
                    // Otherwise the failure is reported.
                    if (Singleton<DataPool.NetworkInfo>.Instance.SetupConnectionHost()) {
                        bool result = this.CreateSession();
                    } else {
                        // On the Startup screen the failure goes straight to Error. Elsewhere the
                        // lost-connection popup is shown after the maintenance check.
                        if (UI.UIBaseLayout<UI.Lobby.Startup>.IsActive) {
                            this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > connection has failed");
                        } else {
                            SingletonNetwork<SessionAuth>.Instance.CheckMaintenance(delegate {
                                this.OnLostConnection();
                            });
                        }
                        // This state is assigned last, after the error or the popup has been
                        // scheduled.
                        this.CurrentState = SessionConnection.State.ConnectionFail;
                    }
                }
            } else {
                this.CurrentState = SessionConnection.State.Connected;
                // The handler is registered again on every connect, so later closes on this
                // connection reach OnConnectionClosed.
                Singleton<ELTATEC.KLPConnector>.Instance.RegisterDisconnectHandler(this, "OnConnectionClosed");
                // The first attempt does not kick out an existing session. A Duplicated answer
                // retries with kickout true.
                this.TryLogin(false);
            }
        }
        void TryLogin(bool kickout = true) {
            this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // A login is sent only from Connected. From any other state this reports Error and
            // sends nothing.
            if (this.CurrentState != SessionConnection.State.Connected) {
                this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > invalid STATE");
                return;
            }
            Singleton<ELTATEC.Login>.Instance.Request(kickout);
        }
        void OnLogin(object message) {
            this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            AnsLogin ansLogin = message as AnsLogin;
            // Stored before the result check, so OnLoginCompleteNtf can read the body of a
            // successful answer as well.
            this.loginContent = ansLogin.ContentResult;
            if (ansLogin.Result.Code != ErrorCode.Success) {
                string methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string format = " > ErrorCode({0}), ContentResult({1}), ErrorString({2})";
                global::ELTATEC.Error result = ansLogin.Result;
                string code = result.Code.ToString();
                string contentResult = ansLogin.ContentResult;
                result = ansLogin.Result;
                this.Warning(methodName + string.Format(format, new object[] {
                    code,
                    contentResult,
                    result.ErrorString
                }));
                // An empty body or JSON that is not an object reports Error and returns without
                // changing the state.
                if (string.IsNullOrEmpty(ansLogin.ContentResult)) {
                    this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > invalid DATA");
                    return;
                }
                Dictionary<string, object> dictionary = Json.Deserialize(ansLogin.ContentResult) as Dictionary<string, object>;
                if (dictionary == null) {
                    this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > invalid DATA");
                    return;
                }
                // A failed answer without "error_code" stays Success here, falls to the default
                // branch and becomes SessionFail.
                SessionConnection.LoginError loginError = SessionConnection.LoginError.Success;
                if (dictionary.ContainsKey("error_code")) {
                    // Convert.ToInt32 accepts the parsed number. For example, 1 maps to Duplicated
                    // and 3 to PolicePunished.
                    loginError = (SessionConnection.LoginError)Convert.ToInt32(dictionary["error_code"]);
                }
                switch (loginError) {
                case SessionConnection.LoginError.Duplicated:
                    this.CurrentState = SessionConnection.State.SessionDuplicate;
                    break;
                case SessionConnection.LoginError.Exceed:
                case SessionConnection.LoginError.SecurityPassword:
                case SessionConnection.LoginError.SecuritySMS:
                case SessionConnection.LoginError.WrongSecurityPassword:
                case SessionConnection.LoginError.WrongSecurityPasswordLimit:
                case SessionConnection.LoginError.SecuritySMSResendFailed:
                case SessionConnection.LoginError.SecuritySMSResent:
                case SessionConnection.LoginError.WrongSecuritySMS:
                case SessionConnection.LoginError.WrongSecuritySMSLimit:
                case SessionConnection.LoginError.SecuritySMSTimeout:
                case SessionConnection.LoginError.PP_CallHTTP:
                case SessionConnection.LoginError.PP_Parsing:
                case SessionConnection.LoginError.PP_Answer:
                    this.CurrentState = SessionConnection.State.SessionFail;
                    break;
                // Disconnects and shows a popup built from the "error_desc" and "police_desc"
                // strings; confirming it quits. Both keys must be present, because a missing key
                // throws. It returns without setting a state or raising ActionCreateSession.
                case SessionConnection.LoginError.PolicePunished:
                    Singleton<ELTATEC.KLPConnector>.Instance.Disconnect();
                    {
                        PopupMessage popup = PopupMessage.Create(dictionary["error_desc"].ToString(), dictionary["police_desc"].ToString(), 10f, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
                        popup.ActionCommand = delegate(PopupMessage.Command command) {
                            popup.ActionCommand = null;
                            Application.Quit();
                        };
                    }
                    return;
                // Every other code, including PoliceCaution and the codes from 100 up, ends as
                // SessionFail here.
                default:
                    this.CurrentState = SessionConnection.State.SessionFail;
                    break;
                }
                if (this.CurrentState == SessionConnection.State.SessionFail) {
                    this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > error : " + loginError.ToString());
                    return;
                }
                // Resetting to Connected lets TryLogin's state guard pass. The retry uses kickout
                // true and returns without raising ActionCreateSession.
                if (this.CurrentState == SessionConnection.State.SessionDuplicate) {
                    this.CurrentState = SessionConnection.State.Connected;
                    this.TryLogin(true);
                    return;
                }
            } else {
                this.CurrentState = SessionConnection.State.SessionOk;
            }
            // Only a login with a Success result code reaches this point; each failure branch
            // above has already returned.
            SingletonNetwork<LocalModeLogSystem>.Instance.Log();
            if (null != this.ActionCreateSession) {
                this.ActionCreateSession(message);
            }
        }
        void OnLoginCompleteNtf(object message) {
            this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            NtfLoginComplete ntfLoginComplete = message as NtfLoginComplete;
            this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > session info: " + ntfLoginComplete.SessionInfo);
            Json.Deserialize(ntfLoginComplete.SessionInfo);
            if (!string.IsNullOrEmpty(this.loginContent)) {
                Dictionary<string, object> dictionary = Json.Deserialize(this.loginContent) as Dictionary<string, object>;
                if (dictionary == null) {
                    this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > null login content");
                    return;
                }
                SessionConnection.LoginError loginError = (!dictionary.ContainsKey("error_code")) ? SessionConnection.LoginError.Success : ((SessionConnection.LoginError)Convert.ToInt32(dictionary["error_code"]));
                // The caution popup appears once per distinct "police_date", which is remembered
                // under a per-user key. If the stored value equals the new one, the login goes
                // straight on. If it differs, the value is saved and OnLoginComplete waits until
                // the popup is confirmed.
                if (loginError == SessionConnection.LoginError.PoliceCaution) {
                    string text = dictionary["police_date"].ToString();
                    if (PlayerPrefs.GetString(CommonTools.GetUserKey("police_date")) != text) {
                        PlayerPrefs.SetString(CommonTools.GetUserKey("police_date"), text);
                        PopupMessage popup = PopupMessage.Create(dictionary["error_desc"].ToString(), dictionary["police_desc"].ToString(), 0f, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
                        popup.ActionCommand = delegate(PopupMessage.Command command) {
                            popup.ActionCommand = null;
                            this.OnLoginComplete(message);
                        };
                        // On this path ActionLogin is not raised, not even after the popup is
                        // confirmed.
                        return;
                    }
                }
            }
            this.OnLoginComplete(message);
            if (null != this.ActionLogin) {
                this.ActionLogin(message);
            }
        }
        void OnLoginComplete(object message) {
            this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            NtfLoginComplete ntfLoginComplete = message as NtfLoginComplete;
            // Only an attached login whose location is a room reconnects to the game and sets
            // SessionReconnectRoom. Every other login joins the lobby and leaves the state
            // unchanged.
            if (ntfLoginComplete.IsAttached && ntfLoginComplete.UserLocation.Type == UserLocationType.Room) {
                this.CurrentState = SessionConnection.State.SessionReconnectRoom;
                SingletonNetwork<SessionGame>.Instance.Reconnect(ntfLoginComplete.UserLocation);
            } else {
                SingletonNetwork<SessionLobby>.Instance.JoinLobby();
            }
        }
        void OnLogoutNtf(object message) {
            this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            NtfLogout logout = message as NtfLogout;
            // A message that is not an NtfLogout sets SessionFail and reports Error without
            // disconnecting.
            if (logout == null) {
                this.CurrentState = SessionConnection.State.SessionFail;
                this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > invalid message");
                return;
            }
            RemoveUserReason reason = logout.Reason;
            this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > reason : " + reason.ToString());
            // KickByAdmin becomes SessionDuplicateClose, which OnLostConnection reads to show the
            // duplicate-connection popup; every other reason becomes SessionFail.
            if (reason == RemoveUserReason.KickByAdmin) {
                this.CurrentState = SessionConnection.State.SessionDuplicateClose;
            } else {
                this.CurrentState = SessionConnection.State.SessionFail;
            }
            // Disconnects before the maintenance check, so the popup shown later describes a
            // connection that is already closed.
            this.DisConnect();
            SingletonNetwork<SessionAuth>.Instance.CheckMaintenance(delegate {
                this.OnLostConnection();
            });
            if (null != this.ActionLogout) {
                this.ActionLogout(message);
            }
        }
        void ChangeLocalMode() {
            this.CurrentState = SessionConnection.State.LocalMode;
            // The alive loop runs while in local mode until CreateSession stops it.
            this.StartCheckNetworkAlive();
            // The Lobby screen reloads as the local lobby. The game screen reloads its current
            // room if the game allows local mode and falls back to the local lobby otherwise. Any
            // other screen ends in Error.
            if (UI.UIBaseLayout<UI.Lobby.Lobby>.IsActive) {
                this.LoadLocalLobby();
            } else {
                if (UI.UIBaseLayout<Games.GameMain>.IsActive) {
                    if (UI.UIBaseLayout<Games.GameMain>.Instance.IsEnableLocalMode()) {
                        this.LoadLocalGame(Singleton<Games.GameDataInfo>.Instance.RoomID);
                    } else {
                        this.LoadLocalLobby();
                    }
                } else {
                    this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
        }
        public void LoadLocalLobby() {
            // Replaces the whole slot map with a single offline slot keyed by its serial and
            // resets the saved scroll position to 0.
            Dictionary<string, DataPool.SlotData> dictionary = new Dictionary<string, DataPool.SlotData>();
            DataPool.SlotData slotData = new DataPool.SlotData();
            slotData.Serial = "A002";
            slotData.Index = 1;
            slotData.Level = 1;
            slotData.Lock = false;
            slotData.Hot = false;
            slotData.New = true;
            // The slot is marked available only if that game scene's asset bundle version is
            // already cached.
            slotData.Available = SingletonNetwork<AssetBundleSystem>.Instance.IsVersionCached(Games.GameTools.GameSceneName(slotData.GSSN, slotData.Category));
            dictionary[slotData.Serial] = slotData;
            Singleton<DataPool.SlotInfo>.Instance.SlotDatas = dictionary;
            Singleton<DataPool.SlotInfo>.Instance.LastViewPosition = 0f;
            Singleton<DataPool.QuestInfo>.Instance.SetLocalMode();
            // The loading popup is shown before the scene load starts.
            PopupLoading loading = PopupLoading.Show(true, 0f);
            CommonTools.LoadScene("Lobby", false, true);
        }
        public void LoadLocalGame(ELTATEC.RoomID roomID) {
            PopupLoading loading = PopupLoading.Show(true, 0f);
            SingletonNetwork<Games.GameModule>.Instance.LoadGame(roomID, null);
        }
        void StartCheckNetworkAlive() {
            // Stops any running instance first, so only one loop runs at a time. Unity's string
            // overload of StopCoroutine only stops coroutines that were started by name, which is
            // why both calls use the string.
            base.StopCoroutine("CheckNetworkAlive");
            Coroutine coroutine = base.StartCoroutine("CheckNetworkAlive");
        }
        void StopCheckNetworkAlive() {
            base.StopCoroutine("CheckNetworkAlive");
        }
        /// <summary>
        /// Waits in 10-second steps until StopCheckNetworkAlive stops it.
        /// </summary>
        IEnumerator CheckNetworkAlive() {
            float waitingTime = 10f;
            while (true) {
                yield return new WaitForSeconds(waitingTime);
            }
        }
        public bool CheckOnlineMode() {
            // Returns true only while the connector reports a live connection. Otherwise it shows
            // a popup and returns false at once; choosing Ok there starts Reconnect, and any other
            // command just closes it.
            if (Singleton<ELTATEC.KLPConnector>.Instance.Connected) {
                return true;
            }
            PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.CheckOnlineMode", 0f, PopupMessage.Type.OkCancel, UIWidget.Pivot.Center);
            popup.ActionCommand = delegate(PopupMessage.Command command) {
                popup.ActionCommand = null;
                if (command == PopupMessage.Command.Ok) {
                    this.Reconnect();
                }
            };
            return false;
        }
    }
}
