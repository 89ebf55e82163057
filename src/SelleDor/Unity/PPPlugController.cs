/*
 * Connects Unity code to an Android Java facade object and routes the facade's asynchronous
 * results back to C# callbacks. Most public instance methods log and call a static helper. The
 * helper passes registerCallback's GUID key to the facade along with the arguments, so the
 * callback waits in handlerMap under that key. The facade replies by sending Unity messages to
 * OnEvent, for whole messages, or OnEvent2, for pieces that are first reassembled in splitMsgsMap.
 * Both hand off to parseEvent, which runs and removes the keyed handler, or, for the key "main",
 * falls back to callback fields that some public methods store and to the public events. Instance
 * has to be read before any helper runs, because reading it is what creates ppFacade, and every
 * helper dereferences ppFacade directly.
 */
using System;
using Thrift.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace SelleDor.Unity
{
    #region PPPlugController implementation

    sealed partial class PPPlugController : MonoBehaviour
    {
        /// <summary>
        /// The one controller, assigned lazily by Instance; Unity's overloaded null comparison
        /// makes a destroyed component count as null, so the next Instance access rebuilds it.
        /// </summary>
        private static PPPlugController _instance;

        private bool _initialized;

        /// <summary>
        /// These callback fields and the others down to OnCheckPublisherPolicy are read only by
        /// parseEvent's "main" fallback, always through Instance. A public method that sets one
        /// overwrites the previous value, and nothing in the code clears it after a result.
        /// </summary>
        private PPEventHandler OnLogin;
        private PPEventHandler OnLogout;
        private PPEventHandler OnPurchase;
        private PPEventHandler OnRestoreCompletedPurchases;
        private PPEventHandler OnRequest;
        private PPEventHandler OnExportContacts;
        private PPEventHandler OnSendInvitation;
        private PPEventHandler OnCheckUseServerSMS;
        private PPEventHandler OnShareInvitation;
        private PPEventHandler OnProfile;
        private PPEventHandler OnProfileAll;
        private PPEventHandler OnUnregisterAnonymousUser;
        private PPEventHandler OnCheckPublisherPolicy;

        /// <summary>
        /// Pending one-shot callbacks keyed by GUID; an entry is removed when its result is
        /// dispatched.
        /// </summary>
        private static IDictionary<string, PPEventHandler> handlerMap = new Dictionary<string, PPEventHandler>();
        /// <summary>
        /// Partial split messages keyed by callback key plus method, each holding 0-based part
        /// index to text.
        /// </summary>
        private static IDictionary<string, IDictionary<int, string>> splitMsgsMap = new Dictionary<string, IDictionary<int, string>>();

        /// <summary>
        /// Upper bound, in pixels, on each side of a texture that ScaleTexture produces.
        /// </summary>
        private static int TEXTURE_LIMIT = 300;

        /// <summary>
        /// Static, so it outlives any one controller; a controller rebuilt by Instance reuses it
        /// because _initialize only creates the facade while this is null.
        /// </summary>
        private static AndroidJavaObject ppFacade;
        /// <summary>
        /// MAIN_CLASS names the Java class whose static currentActivity is handed to the facade.
        /// PPFACADE names the Java class that is instantiated. PERMISSION_PREFIX is put in front of
        /// each permission enum name before it is sent.
        /// </summary>
        private static string MAIN_CLASS = "com.unity3d.player.UnityPlayer", PPFACADE = "com.selledor.unity3d.PPFacadeWrapper", PERMISSION_PREFIX = "android.permission.";

        /// Called when the customer center is closed.
        public event Action<string> OnViewClose;

        /// Called when the user's profile is changed.
        public event Action<string> OnProfileChange;

        /// Called when wish to retry purchaes transaction from SelleDor dashboard.
        public event Action<string> OnRetryPurchase;

        /// Called when the customer center is started for completing purchase transactions.
        public event Action<string> OnRetryUnfinishedPurchaseStart;

        /// Called when the customer center is closed for completing purchase transactions.
        public event Action<string> OnRetryUnfinishedPurchaseEnd;

        /// Called when the user logs out from the dash board.
        public event Action<string> OnLogoutFromDashboard;

        /// Called when the PUSH message is received.
        public event Action<string> OnPushReceived;
        /// <summary>
        /// Raised with no argument when a "main" message carries the method "onPushClicked"; any
        /// parameter text in that message is discarded.
        /// </summary>
        public event Action onPushClicked;

        /// Called when the user's get newbie bonus.
        public event Action<string> OnNewbie;

        /// <summary>
        /// Unity builds the component through AddComponent in Instance, which runs this
        /// parameterless constructor; no setup happens here.
        /// </summary>
        public PPPlugController()
        {
        }


        /// <summary>
        /// Routes a native result to Fail when the method name contains "Fail" (for example
        /// "onLoginFail") and to Success otherwise; a null callback is ignored.
        /// </summary>
        private void invokeCallback(String method, String param, PPEventHandler callback)
        {
            // Results for calls made without a callback arrive with a key that is not in
            // handlerMap and stop here when the matching field is null too.
            if (callback != null)
            {
                // The test is a case-sensitive substring match, so "onPurchaseFail" goes to Fail
                // and "onPurchase" goes to Success.
                if (method.Contains("Fail"))
                {
                    callback.Fail(param);
                }
                else
                {
                    callback.Success(param);
                }
            }
        }

        /// <summary>
        /// Receives one piece of a message that the native layer split into several parts, and
        /// dispatches the joined text once every part has arrived.
        /// </summary>
        public void OnEvent2(string msg)
        {
            // The raw piece is logged before parsing, so a malformed piece still leaves a trace
            // ahead of the error line from the catch.
            PPUtils.Log("OnEvent2 Msg : " + msg);
            // parseEvent is called inside this try, so an exception thrown by a user callback is
            // also caught and logged as a parse error instead of propagating.
            try
            {
                // Split message format is "key|method|part|total|payload"; only the first four '|'
                // are separators, so the payload itself may contain '|'. A missing separator makes
                // IndexOf return -1 and the Substring or int.Parse below throws, which the catch
                // turns into a log line.
                int firstIdx = msg.IndexOf('|');
                int secIdx = msg.IndexOf('|', firstIdx + 1);
                int thirIdx = msg.IndexOf('|', secIdx + 1);
                int fourIdx = msg.IndexOf('|', thirIdx + 1);
                // The key is the GUID from registerCallback, the empty string, or "main".
                String key = msg.Substring(0, firstIdx);
                String method = msg.Substring(firstIdx + 1, secIdx - firstIdx - 1);
                // Part numbers are 1-based on the wire and stored 0-based; for "k|onLogin|2|3|abc"
                // this stores "abc" at index 1 of a three-part message.
                int numerator = int.Parse(msg.Substring(secIdx + 1, (thirIdx - secIdx - 1)));
                // The total number of parts; this piece is the 'numerator'-th of them.
                int dominator = int.Parse(msg.Substring(thirIdx + 1, (fourIdx - thirIdx - 1)));
                // The payload may be empty: "k|onLogin|1|1|" stores "" and dispatches an empty
                // param at once.
                string original = msg.Substring(fourIdx + 1);

                IDictionary<int, string> subMsgs = null;
                // Parts are grouped by key plus method, so two pending messages for the same
                // callback key and method would mix their pieces.
                bool ret = splitMsgsMap.TryGetValue(key + method, out subMsgs);
                // The first piece to arrive for a key and method creates the part table that later
                // pieces add to.
                if (ret == false)
                {
                    subMsgs = new Dictionary<int, string>();
                    splitMsgsMap.Add(key + method, subMsgs);
                }
                // Dictionary.Add throws on a repeated part number; the exception is caught below
                // and the whole message is only logged, while the parts already stored stay in
                // splitMsgsMap.
                subMsgs.Add(numerator - 1, original);
                // Completion is judged by the count of stored parts, not by which numbers arrived,
                // so the last message is dispatched as soon as it holds as many parts as the
                // total.
                if (dominator != subMsgs.Count)
                {
                    // The pieces stored so far stay in splitMsgsMap until a later call brings the
                    // count up to the total.
                    return;
                }

                // Example: "k|onLogin|1|2|ab" stores {0:"ab"} and returns because the count 1 is
                // not 2. Then "k|onLogin|2|2|cd" stores {1:"cd"}, reaches a count of 2, joins the
                // parts into "abcd" and calls parseEvent("k", "onLogin", "abcd").
                StringBuilder builder = new StringBuilder();
                // Parts are joined in part-number order, whatever order they arrived in. A part
                // index that was never stored yields null from TryGetValue, and
                // StringBuilder.Append(null) adds nothing.
                for (int i = 0; i < dominator; ++i)
                {
                    string value;
                    bool ret2 = subMsgs.TryGetValue(i, out value);
                    builder.Append(value);
                }

                // Remove sub-messages from the table.
                bool ret3 = splitMsgsMap.Remove(key + method);
                // The entry is removed before dispatch, so the next split message with the same
                // key and method starts a fresh set of parts.
                parseEvent(key, method, builder.ToString());
            }
            catch (Exception e)
            {
                // The whole raw piece and the exception text are logged, and the piece is dropped;
                // earlier pieces of the same message remain stored.
                PPUtils.LogError("PPListener parse error. source:" + msg + ",e:" + e);
                // Returning here means nothing is dispatched for this piece.
                return;
            }
        }

        /// <summary>
        /// Receives a whole native message in the form "key|method|param". The param is everything
        /// after the second '|', so it may contain '|' itself.
        /// </summary>
        public void OnEvent(string msg)
        {
            PPUtils.Log(string.Format("OnEvent msg : ", msg));

            // These start empty because they are declared outside the try; parseEvent is reached
            // only when all three were parsed, since the catch returns.
            string key = string.Empty;
            string method = string.Empty;
            string param = string.Empty;

            try
            {
                // When a separator is missing, IndexOf returns -1 and Substring throws; the
                // message is then logged and dropped without dispatch.
                int firstIdx = msg.IndexOf('|');
                // The search starts just after the first '|', so the method name lies between the
                // first and second separators.
                int secIdx = msg.IndexOf('|', firstIdx + 1);
                // Example: "k|onLogin|{\"a\":1}" gives the key "k", the method "onLogin" and the
                // param "{\"a\":1}".
                key = msg.Substring(0, firstIdx);
                method = msg.Substring(firstIdx + 1, secIdx - firstIdx - 1);
                param = msg.Substring(secIdx + 1);
            }
            catch (Exception e)
            {
                PPUtils.LogError("PPListener parse error. source:" + msg + ",e:" + e);
                return;
            }

            // Unlike OnEvent2, dispatch runs outside the try, so an exception from a user callback
            // propagates out of this message handler.
            parseEvent(key, method, param);
        }

        /// <summary>
        /// Dispatches a native result. A key found in handlerMap is a one-shot callback registered
        /// by registerCallback; any other key falls back to the instance fields and events, but
        /// only when the key is "main".
        /// </summary>
        public void parseEvent(string key, string method, string param)
        {
            // Receives the keyed handler when the lookup succeeds; otherwise it is null and
            // unused.
            PPEventHandler value;
            // An empty key, sent when a null callback was passed, is never added to handlerMap, so
            // it always takes the fallback path.
            bool ret = handlerMap.TryGetValue(key, out value);

            // No handler is stored under this key: it was never registered, was already used once,
            // or is "main" or empty.
            if (ret == false)
            {
                // This warning is logged even for the expected "main" events such as push and
                // profile change.
                PPUtils.LogWarning("Unregistered callback handler: " + method);

                // Unsolicited events such as push, profile change or dashboard logout arrive with
                // the key "main"; messages with any other unknown key are only logged.
                if ("main".Equals(key))
                {
                    // Method names are matched exactly, so each success name and its "Fail"
                    // variant share a case and differ only in invokeCallback's routing.
                    switch (method)
                    {
                        case "onLogin":
                        case "onLoginFail":
                            // The stored login field is not cleared after use, so it also receives
                            // every later "main" login message until another login method replaces
                            // it.
                            invokeCallback(method, param, Instance.OnLogin);
                            break;
                        case "onLogout":
                        case "onLogoutFail":
                            // A stored logout callback takes priority; OnLogoutFromDashboard fires
                            // only when none is stored, and only for success messages.
                            if (Instance.OnLogout != null)
                            {
                                // invokeCallback still decides between Success and Fail from the
                                // method name.
                                invokeCallback(method, param, Instance.OnLogout);
                            }
                            else if (Instance.OnLogoutFromDashboard != null && !method.Contains("Fail"))
                            {
                                // This event has no failure channel; a failed logout with no
                                // stored callback is dropped.
                                Instance.OnLogoutFromDashboard(param);
                            }
                            break;
                        case "onPurchase":
                        case "onPurchaseFail":
                            // Without a stored purchase callback, the purchase result is passed on
                            // to OnRetryPurchase, and on that path failures are delivered to it
                            // too.
                            if (Instance.OnPurchase != null)
                            {
                                // A purchase made through Purchase has already had its own result
                                // delivered through its GUID key; this path serves only "main"
                                // purchase messages.
                                invokeCallback(method, param, Instance.OnPurchase);
                            }
                            else if (Instance.OnRetryPurchase != null)
                            {
                                PPUtils.LogWarning("call OnRetryPurchase for iOS. param:" + param);
                                // Success and failure reach this event as the same bare param, so
                                // listeners cannot tell them apart by the call.
                                Instance.OnRetryPurchase(param);
                            }
                            break;
                        case "onRestoreCompletedPurchases":
                        case "onRestoreCompletedPurchasesFail":
                            invokeCallback(method, param, Instance.OnRestoreCompletedPurchases);
                            break;
                        case "onRequest":
                        case "onRequestFail":
                            invokeCallback(method, param, Instance.OnRequest);
                            break;
                        case "onExportContacts":
                        case "onExportContactsFail":
                            invokeCallback(method, param, Instance.OnExportContacts);
                            break;
                        case "onSendInvitation":
                        case "onSendInvitationFail":
                            invokeCallback(method, param, Instance.OnSendInvitation);
                            break;
                        case "onCheckPublisherPolicy":
                        case "onCheckPublisherPolicyFail":
                            invokeCallback(method, param, Instance.OnCheckPublisherPolicy);
                            break;
                        case "onShareInvitation":
                        case "onShareInvitationFail":
                            invokeCallback(method, param, Instance.OnShareInvitation);
                            break;
                        case "onCheckUseServerSMS":
                        case "onCheckUseServerSMSFail":
                            invokeCallback(method, param, Instance.OnCheckUseServerSMS);
                            break;
                        case "onUnregisterAnonymousUser":
                        case "onUnregisterAnonymousUserFail":
                            invokeCallback(method, param, Instance.OnUnregisterAnonymousUser);
                            break;
                        case "onPushReceived":
                            // Each event is null-checked first, since invoking an event with no
                            // subscribers would throw.
                            if (Instance.OnPushReceived != null)
                            {
                                Instance.OnPushReceived(param);
                            }
                            break;
                        case "onPushClicked":
                            if (Instance.onPushClicked != null)
                            {
                                // onPushClicked takes no argument, so the param of this message is
                                // dropped.
                                Instance.onPushClicked();
                            }
                            break;
                        case "onNewbie":
                            if (Instance.OnNewbie != null)
                            {
                                Instance.OnNewbie(param);
                            }
                            break;
                        case "onProfile":
                            if (Instance.OnProfile != null)
                            {
                                invokeCallback(method, param, Instance.OnProfile);
                            }
                            break;
                        case "onProfileChange":
                            if (Instance.OnProfileChange != null)
                            {
                                Instance.OnProfileChange(param);
                            }
                            break;
                        case "onViewClose":
                            if (Instance.OnViewClose != null)
                            {
                                Instance.OnViewClose(param);
                            }
                            break;
                        case "onRetryPurchase":
                            if (Instance.OnRetryPurchase != null)
                            {
                                Instance.OnRetryPurchase(param);
                            }
                            break;
                        case "onRetryUnfinishedPurchaseStart":
                            if (Instance.OnRetryUnfinishedPurchaseStart != null)
                            {
                                Instance.OnRetryUnfinishedPurchaseStart(param);
                            }
                            break;
                        case "onRetryUnfinishedPurchaseEnd":
                            if (Instance.OnRetryUnfinishedPurchaseEnd != null)
                            {
                                Instance.OnRetryUnfinishedPurchaseEnd(param);
                            }
                            break;
                        default:
                            // Unknown "main" methods are only logged; nothing is invoked.
                            PPUtils.Log("Callback handler method : " + method);
                            break;
                    }
                }
            }
            else
            {
                // A registered handler is called once and then removed, so later messages with the
                // same key fall through to the unregistered path.
                invokeCallback(method, param, value);
                // Removal happens after the handler returns. If the handler throws on the OnEvent
                // path, the entry stays, and a repeated message with the same key would call it
                // again.
                bool removeRet = handlerMap.Remove(key);
            }
        }

        // Callback Wrapper

        private static String registerCallback(PPEventHandler callback)
        {
            // A null callback yields an empty key, so the facade still gets a string argument, and
            // replies sent with that key end in parseEvent's fallback.
            if (callback == null)
                return string.Empty;

            // A fresh GUID per call keeps concurrent requests apart, so handlerMap.Add does not
            // meet a duplicate key in practice.
            String key = Guid.NewGuid().ToString();
            // The entry lives until a result for this key is dispatched; a call whose result never
            // arrives keeps its handler here.
            handlerMap.Add(key, callback);
            return key;
        }

        #region Singleton

        /// <summary>
        /// Lazily finds or creates the "SelleDor" GameObject and its controller, keeps it alive
        /// across scene loads, and creates the native facade on first access. Native messages are
        /// expected to reach OnEvent and OnEvent2 on this object, so the name must not change.
        /// </summary>
        public static PPPlugController Instance
        {
            get
            {
                // A destroyed controller also compares equal to null here, so the object and
                // component are found or created again.
                if (_instance == null)
                {
                    // GameObject.Find only returns active objects, so an inactive object with this
                    // name is not reused and a second one is created.
                    GameObject newGameObject = GameObject.Find("SelleDor");
                    if (newGameObject == null)
                    {
                        newGameObject = new GameObject("SelleDor");
                    }

                    // An existing component on the found object is reused, so at most one
                    // controller is attached to it.
                    _instance = newGameObject.GetComponent<PPPlugController>();
                    if (_instance == null)
                    {
                        // AddComponent runs the constructor; Unity components are not created with
                        // new.
                        _instance = newGameObject.AddComponent<PPPlugController>();
                    }

                    // Reports through PPUtils when neither lookup nor creation produced a
                    // component.
                    PPUtils.Assert(_instance, "Can not found PPPlugController.");

                    // Without this, loading a new scene would destroy the object, and with it the
                    // component that receives native messages.
                    DontDestroyOnLoad(newGameObject.gameObject);

                    // The facade is created here, so any static wrapper below that runs before
                    // Instance has been accessed finds ppFacade null.
                    _initialize();
                }

                // Later reads return the cached component without searching again.
                return _instance;
            }
        }

        /// <summary>
        /// Unity calls this when the controller's object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            // handlerMap, splitMsgsMap and ppFacade are static and are not reset by _finalize, so
            // pending callbacks and the facade survive into a rebuilt controller.
            _finalize();
        }

        #endregion

        /// <summary>
        /// Forwards the JSON unchanged to the facade's setProperties, exactly as SetProperties
        /// does; only the log text differs.
        /// </summary>
        public void Initialize(string jsonString)
        {
            PPUtils.Log("PP::Initialize - jsonString:" , jsonString);
            setProperties(jsonString);
        }

        public void SetProperties(String jsonString)
        {
            PPUtils.Log("PP::SetProperties" , jsonString);
            setProperties(jsonString);
        }

        /// <summary>
        /// The helper sends the key first and the payload after it, to the facade method
        /// "openPromotionBanner".
        /// </summary>
        public void OpenPromotionBanner(string payload, PPEventHandler callback = null)
        {
            PPUtils.Log("PP::OpenPromotionBanner with callback: payload:" + payload);
            openPromotionBannerV2(payload, callback);
        }

        /// <summary>
        /// The maintenance result comes back only through the keyed callback; no field or event
        /// serves it.
        /// </summary>
        public void CheckMaintenanceBanner(PPEventHandler callback)
        {
            PPUtils.Log("PP::CheckMaintenanceBanner");
            checkMaintenanceBanner(callback);
        }

        /// <summary>
        /// The default empty category is sent to the facade as it is.
        /// </summary>
        public void OpenCustomerCenter(String category = "", PPEventHandler callback = null)
        {
            PPUtils.Log("PP::OpenCustomerCenter");
            openCustomerCenter(category, callback);
        }

        public void OpenTermsAndPolicy(PPEventHandler callback = null)
        {
            PPUtils.Log("PP::OpenTermsAndPolicy");
            openTermsAndPolicy(callback);
        }
		
		/// <summary>
		/// The returned bool comes from the helper, which returns true whenever the facade call
		/// returns without throwing; it does not carry the purchase outcome.
		/// </summary>
		public bool Purchase(string storeInAppId, PPEventHandler callback = null)
        {
            PPUtils.Log("PP::Purchase - storeInAppId:" + storeInAppId);
            // The stored field is the fallback for "main" purchase messages; each Purchase call
            // replaces the callback of the previous one.
            Instance.OnPurchase = callback;
            // The same callback is also registered under a new GUID, so this purchase's own result
            // arrives through handlerMap, while the field only serves later "main" purchase
            // messages.
            return purchase(storeInAppId, callback);
        }

        /// <summary>
        /// Passing a null callback clears the stored field, so later "main" purchase messages go to
        /// OnRetryPurchase if it has subscribers.
        /// </summary>
        public bool Purchase(string storeInAppId, bool isFirstPay, PPEventHandler callback = null)
        {
            PPUtils.Log("PP::Purchase - storeInAppId:" + storeInAppId + ", isFirstPay: " + isFirstPay);
            Instance.OnPurchase = callback;
            return purchase(storeInAppId, isFirstPay, callback);
        }

		public bool Purchase(string storeInAppId, string userPayload, PPEventHandler callback = null)
        {
            PPUtils.Log("PP::Purchase - storeInAppId:" + storeInAppId + ", userPayload:" + userPayload);
            Instance.OnPurchase = callback;
            return purchase(storeInAppId, userPayload, callback);
        }

        public bool Purchase(string storeInAppId, bool isFirstPay, string userPayload, String ci, String ciIssueDate, PPEventHandler callback = null)
        {
            PPUtils.Log("PP::Purchase - storeInAppId:" + storeInAppId + ", isFirstPay: " + isFirstPay + ", userPayload: " + userPayload + ", ci:" + ci + ", ciIssueDate:" + ciIssueDate);
            Instance.OnPurchase = callback;
            return purchase(storeInAppId, isFirstPay, userPayload, ci, ciIssueDate, callback);
        }

        /// <summary>
        /// The result is delivered only through the keyed callback; the start and end of the retry
        /// view are reported separately through the two retry events.
        /// </summary>
        public void RetryUnfinishedPurchase(PPEventHandler callback)
        {
            PPUtils.Log("PP::RetryUnfinishedPurchase");
            retryUnfinishedPurchase(callback);
        }

		[Obsolete("deprecated, don't use it.")]
        public void SetPurchaseProperties(String purchaseId, String properties)
        {
            setPurchaseProperties(purchaseId, properties);
        }

        /// <summary>
        /// This overload sends its purchaseId to the facade as the single id argument.
        /// </summary>
        public void FinishPurchase(String purchaseId, PPEventHandler callback = null)
        {
            PPUtils.Log("PP::FinishPurchase - purchaseId:" + purchaseId);
            // A do-nothing handler is used so that a registered key is always sent to the native
            // side and the result is consumed by the keyed path.
            if (callback == null)
            {
                // The do-nothing handler has one lambda for success and one for failure, and both
                // discard the message.
                callback = new PPEventHandler((String msg) => { }, (String msg) => { });
            }
            finishPurchase(purchaseId, callback);
        }

        /// <summary>
        /// Both ids are logged, but only payId reaches the facade.
        /// </summary>
        public void FinishPurchase(String purchaseId, String payId, PPEventHandler callback = null)
        {
            PPUtils.Log("PP::FinishPurchase - purchaseId:" + purchaseId + ", payId:" + payId);
            if (callback == null)
            {
                callback = new PPEventHandler((String msg) => { }, (String msg) => { });
            }
            finishPurchase(purchaseId, payId, callback);
        }

		[Obsolete("deprecated, don't use it.")]
        public void RestoreCompletedPurchases()
        {
            restoreCompletedPurchases();
        }

        /// <summary>
        /// Every argument is forwarded in order, with the callback key last; requireAccessToken
        /// becomes a Java boolean argument.
        /// </summary>
        public void Request(string path, string jsonParam, string method, bool requireAccessToken, string extraInfo, PPEventHandler callback)
        {
            PPUtils.Log("PP::Request - path:" + path + ", jsonParam: " + jsonParam + ", method:" + method + ", requireAccessToken:" + requireAccessToken + ", extraInfo: " + extraInfo);
            request(path, jsonParam, method, requireAccessToken, extraInfo, callback);
        }

        public void SetAdvertisePolicy(bool adTermsAgree, bool adNightAgree) 
        {
            PPUtils.Log("PP::SetAdvertisePolicy - adTermsAgree:" + adTermsAgree + ", adNightAgree:" + adNightAgree);
            setAdvertisePolicy(adTermsAgree, adNightAgree);
        }

        /// <summary>
        /// A synchronous facade call, so the answer is available on return with no callback.
        /// </summary>
        public bool IsAdvertiseTerm()
        {
            PPUtils.Log("PP::IsAdvertiseTerm");
            return isAdvertiseTerm();
        }

        public bool IsAdvertiseNightTerm()
        {
            PPUtils.Log("PP::IsAdvertiseNightTerm");
            return isAdvertiseNightTerm();
        }

        /// <summary>
        /// The callback is stored for "main" messages and also registered under its own key.
        /// </summary>
        public void CheckPublisherPolicy(PPEventHandler callback)
        {
            PPUtils.Log("PP::CheckPublisherPolicy");
            Instance.OnCheckPublisherPolicy = callback;
            checkPublisherPolicy(callback);
        }

        /// <summary>
        /// Sets the consent through the facade and returns without waiting for any result.
        /// </summary>
        public void SetPublisherPolicy(bool agree)
        {
            PPUtils.Log("PP::SetPublisherPolicy");
            setPublisherPolicy(agree);
        }

        public void SetAgreeAllPolicy(bool agree)
        {
            PPUtils.Log("PP::SetAgreeAllPolicy");
            setAgreeAllPolicy(agree);
        }

        /// <summary>
        /// The helper makes three facade calls in sequence: agree to all, read the push setting,
        /// then set the advertising consent.
        /// </summary>
        public void SetAllPolicyWithPush()
        {
            PPUtils.Log("PP::SetAllPolicyWithPush");
            setAllPolicyWithPush();
        }

        public void CheckImeiTerms(PPEventHandler callback)
        {
            PPUtils.Log("PP::CheckMaintenanceBanner");
            checkImeiTerms(callback);
        }

        public bool IsPushAllow()
        {
            PPUtils.Log("PP::IsPushAllow");
            return isPushAllow();
        }

        public void SetPushAllow(bool allow)
        {
            PPUtils.Log("PP::SetPushAllow - allow:" + allow);
            setPushAllow(allow);
        }

        /// <summary>
        /// The member ids go to the facade as a string array.
        /// </summary>
        public void PushPublish(String[] memberIds, String message, PPEventHandler callback)
        {
            PPUtils.Log("PP::PushSetAllow - memberIds:" + memberIds + ", message:" + message);

            pushPublish(memberIds, message, callback);
        }

        public bool IsLocalPushAllow()
        {
            PPUtils.Log("PP::IsLocalPushAllow");
            return isLocalPushAllow();
        }

        public void SetLocalPushAllow(bool allow)
        {
            PPUtils.Log("PP::SetLocalPushAllow - allow:" + allow);
            setLocalPushAllow(allow);
        }

        /// <summary>
        /// The id, interval and JSON text are forwarded unchanged; CancelAlarm with the same id is
        /// the counterpart.
        /// </summary>
        public void RegisterAlarm(int alarmId, long intervalTime, String jsonMessage)
        {
            PPUtils.Log("PP::RegisterAlarm");

            registerAlarm(alarmId, intervalTime, jsonMessage);
        }

        public void CancelAlarm(int alarmId)
        {
            PPUtils.Log("PP::CancelAlarm");
            cancelAlarm(alarmId);
        }

        /// <summary>
        /// Returns whatever string the facade gives back synchronously.
        /// </summary>
        public String GetPushClickInfo()
        {
            PPUtils.Log("PP::GetPushClickInfo");
            return getPushClickInfo();
        }

        public void CancelNotification(String pushType)
        {
            PPUtils.Log("PP::CancelNotification");
            cancelNotification(pushType);
        }

        public void GetSubscribedToTopicPush(PPEventHandler callback)
        {
            PPUtils.Log("PP::GetPushSubscriptions");
            getSubscribedToTopicPush(callback);
        }

        public void SubscribeToTopicPush(String topic)
        {
            PPUtils.Log("PP::SubscribeToTopicPush");
            subscribeToTopicPush(topic);
        }

        public void UnsubscribeFromTopicPush(String topic)
        {
            PPUtils.Log("PP::UnsubscribeFromTopicPush");
            unsubscribeFromTopicPush(topic);
        }

        /// <summary>
        /// Forwards the count and interval unchanged and, unlike most wrappers, logs nothing.
        /// </summary>
        public void SetBadgeCount(int count, long intervalTime)
        {
            setBadgeCount(count, intervalTime);
        }

        public int GetBadgeCount()
        {
            return getBadgeCount();
        }

        /// <summary>
        /// Permissions go as one ':'-joined string of prefixed names, and the result comes back
        /// through the callback.
        /// </summary>
        public void CheckPPPermissions(Constants.Android.Permission[] permissions, PPEventHandler callback)
        {
            checkPPPermissions(permissions, callback);
        }

        /// <summary>
        /// Each permission is checked synchronously, one facade call per entry, so the time taken
        /// grows with the array length.
        /// </summary>
        public Constants.Android.Permission[] HasPermissions(Constants.Android.Permission[] permissions)
        {
            return hasPermissions(permissions);
        }

        [Obsolete("This API will be removed from the following SDK versions")]
        public void GrantPermissions(Constants.Android.Permission[] permissions, PPEventHandler callback)
        {
            // This overload passes required as false and an empty popup message.
            grantPermissions(permissions, false, string.Empty, callback);
        }

        public void GrantPermissions(Constants.Android.Permission[] permissions, bool required, string popupMessage, PPEventHandler callback)
        {
            grantPermissions(permissions, required, popupMessage, callback);
        }

        public bool NotifyKeyUpEvent(KeyCode keyCode)
        {
            return false;
        }

        public void Login(PPEventHandler callback)
        {
            PPUtils.Log("PP:Login");
            // The callback is stored as the login fallback and, through the helper, registered
            // under a key as well.
            Instance.OnLogin = callback;
            login(callback);
        }

        public void LoginById(String id, String password, PPEventHandler callback)
        {
            PPUtils.Log("PP::LoginById - id:" + id);
            Instance.OnLogin = callback;
            loginById(id, password, callback);
        }

        public void Logout(PPEventHandler callback)
        {
            PPUtils.Log("PP::Logout");
            // The stored logout callback takes priority over OnLogoutFromDashboard for every later
            // "main" logout message.
            Instance.OnLogout = callback;
            logout(callback);
        }

        /// <summary>
        /// The provider goes to the facade as the enum member's name, produced by ToString.
        /// </summary>
        public void LoginByExternProvider(Constants.ServiceProvider serviceProvider, String providerUserSrl, String providerAccessToken, String ci, String ciIssueDate, PPEventHandler callback) {
            PPUtils.Log("PP::LoginByExternProvider - serviceProvider:"  + serviceProvider + ", providerUserSrl: " + providerUserSrl + ", ci:"  + ci + ", ciIssueDate: " + ciIssueDate);
            Instance.OnLogin = callback;
            loginByExternProvider(serviceProvider.ToString(), providerUserSrl, providerAccessToken, ci, ciIssueDate, callback);
        }

        public void LogoutByExternProvider(Constants.ServiceProvider serviceProvider, PPEventHandler callback) {
            PPUtils.Log("PP::LogoutByExternProvider - serviceProvider:" + serviceProvider);
            Instance.OnLogout = callback;
            logoutByExternProvider(serviceProvider.ToString(), callback);
        }

        /// <summary>
        /// No callback field is stored, so a result for this call reaches only the keyed callback.
        /// </summary>
        public void UnregisterMemberByExternProvider(Constants.ServiceProvider serviceProvider, PPEventHandler callback)
        {
            PPUtils.Log("PP::UnregisterMemberByExternProvider - serviceProvider:" + serviceProvider);
            unregisterMemberByExternProvider(serviceProvider.ToString(), callback);
        }

        public void RevokeMemberByExternProvider(Constants.ServiceProvider serviceProvider, PPEventHandler callback)
        {
            PPUtils.Log("PP::RevokeMemberByExternProvider - serviceProvider:" + serviceProvider);
            revokeMemberByExternProvider(serviceProvider.ToString(), callback);
        }

        /// <summary>
        /// The callback is optional; without one, the result reaches no handler, since no field or
        /// event is set for it.
        /// </summary>
        public void OpenDashboard(PPEventHandler callback = null)
        {
            PPUtils.Log("PP::OpenDashboard");
            openDashboard(callback);
        }

        public void ExportContacts(PPEventHandler callback)
        {
            PPUtils.Log("PP::ExportContacts");
            Instance.OnExportContacts = callback;
            exportContacts(callback);
        }

        /// <summary>
        /// Forwarded with no arguments and no callback; nothing reports when the reset is done.
        /// </summary>
        public void ResetDevice()
        {
            PPUtils.Log("PP::ResetDevice");
            resetDevice();
        }

        /// <summary>
        /// The stored field lets "main" invitation results reach this callback; its own result goes
        /// through the key.
        /// </summary>
        public void SendInvitation(String encPhoneNumber, String snsUserSrl, String rewardId, bool isReview, PPEventHandler callback)
        {
            PPUtils.Log("PP::SendInvitation - phoneNumber: " + encPhoneNumber + ", snsUserSrl:" + snsUserSrl + ", rewardId:" + rewardId + ", isReview:" + isReview);

            Instance.OnSendInvitation = callback;

            sendInvitation(encPhoneNumber, snsUserSrl, rewardId, isReview, callback);
        }

        /// <summary>
        /// isReview is sent as a Java boolean followed by the key.
        /// </summary>
        public void ShareInvitation(bool isReview, PPEventHandler callback)
        {
            PPUtils.Log("PP::ShareInvitation - isReview:" + isReview);

            Instance.OnShareInvitation = callback;
            shareInvitation(isReview, callback);
        }

        public void OpenFriendBlock(PPEventHandler callback)
        {
            PPUtils.Log("PP::OpenFriendBlock");
            openFriendBlock(callback);
        }

        /// <summary>
        /// The profile type goes to the facade as the enum member's name.
        /// </summary>
        public void OpenProfile(Constants.ProfileType profileType, PPEventHandler callback)
        {
            PPUtils.Log("PP::OpenProfile - profileType:" + profileType);
            openProfile(profileType, callback);
        }

        /// <summary>
        /// Calls an instance helper, unlike the static helpers behind most wrappers, but it too
        /// goes through the static ppFacade.
        /// </summary>
        public void OpenProfileImage(bool isPermission, string noPermissionMessage, PPEventHandler callback)
        {
            PPUtils.Log("PP::OpenProfileImage - isPermission:" + isPermission + ", noPermissionMessage: " + noPermissionMessage);
            openProfileImage(isPermission, noPermissionMessage, callback);
        }

        /// <summary>
        /// The result comes only through the keyed callback, because this method stores no field.
        /// </summary>
        public void GetProfile(Constants.ProfileType profileType, PPEventHandler callback)
        {
            PPUtils.Log("PP::GetProfile - profileType:" + profileType);
            getProfile(profileType, callback);
        }

        public void SetProfile(Constants.ProfileType profileType, String value, PPEventHandler callback)
        {
            PPUtils.Log("PP::SetProfile - profileType:" + profileType);
            setProfile(profileType, value, callback);
        }

        public void GetProfileAll(PPEventHandler callback)
        {
            PPUtils.Log("PP::GetProfileAll");
            getProfileAll(callback);
        }

        public void CheckDeviceContacts(PPEventHandler callback)
        {
            PPUtils.Log("PP::CheckDeviceContacts");
            checkDeviceContacts(callback);
        }

        public void OpenMergeToBribevelID(PPEventHandler callback)
        {
            PPUtils.Log("PP::OpenMergeToBribevelID");
            openMergeToBribevelID(callback);
        }

        /// <summary>
        /// Returns synchronously from the facade; no callback is involved.
        /// </summary>
        public bool CheckSMSEnable()
        {
            PPUtils.Log("PP::CheckSMSEnable");
            return checkSMSEnable();
        }

        public void OpenPersonCert(String eventCode, PPEventHandler callback)
        {
            PPUtils.Log("PP::OpenPersonCert");
            openPersonCert(eventCode, callback);
        }

        public void OpenMemberApprovePurchase(PPEventHandler callback)
        {
            PPUtils.Log("PP::OpenMemberApprovePurchase");
            openMemberApprovePurchase(callback);
        }

        /// <summary>
        /// The item key is forwarded unchanged, and the facade's string comes back synchronously.
        /// </summary>
        public string GetInfoFromDevice(string itemKey)
        {
            PPUtils.Log("PP::GetInfoFromDevice - itemKey:" + itemKey);
            return getInfoFromDevice(itemKey);
        }

        public void SetExternReferrer()
        {
            PPUtils.Log("PP::SetExternReferrer");
            setExternReferrer();
        }

        /// <summary>
        /// The field serves "main" unregister messages, and the key serves this call's own result.
        /// </summary>
        public void UnregisterAnonymousUser(PPEventHandler callback)
        {
            PPUtils.Log("PP::UnregisterAnonymousUser");
            Instance.OnUnregisterAnonymousUser = callback;
            unregisterAnonymousUser(callback);
        }

        /// <summary>
        /// Like the other login wrappers, this replaces the stored login callback before calling
        /// the facade.
        /// </summary>
        public void AutoLogin(PPEventHandler callback)
        {
            PPUtils.Log("PP::AutoLogin");
            Instance.OnLogin = callback;
            autoLogin(callback);
        }

        public void LogTrackingEvent(string category, string action)
        {
            PPUtils.Log("PP::LogTrackingEvent - Category: " + category + ", Action: "+action);
            logTrackingEvent(category, action);
        }

        public Texture2D UpdateProfileImage(int width, int height, PPEventHandler callback)
        {
            PPUtils.Log("PP::UpdateProfileImage - width: " + width + ", height: " + height);
            return null;
        }

        public void UpdateProfileImage(Action<Texture2D> profileImgCallback, PPEventHandler callback)
        {
            PPUtils.Log("PP::UpdateProfileImage");
        }

        public void OpenWebView(String url, PPEventHandler callback)
        {
            PPUtils.Log("PP::openWebView");
        }

        /// <summary>
        /// The stored login callback also receives "main" login messages that follow this call.
        /// </summary>
        public void AutologinWithSNS(PPEventHandler callback)
        {
            PPUtils.Log("PP::AutologinWithSNS");
            Instance.OnLogin = callback;
            autologinWithSNS(callback);
        }

        public void LoginByGuest(PPEventHandler callback)
        {
            PPUtils.Log("PP::LoginByGuest");
            Instance.OnLogin = callback;
            loginByGuest(callback);
        }

        /// <summary>
        /// The member id is passed as a long and reaches the facade as a Java long.
        /// </summary>
        public void LoginByMemberChoice(long targetMemberId, PPEventHandler callback)
        {
            PPUtils.Log("PP::LoginByMemberChoice - targetMemberId:" + targetMemberId);
            Instance.OnLogin = callback;
            loginByMemberChoice(targetMemberId, callback);
        }

        /// <summary>
        /// The helper compares the enum name with lowercase "google", so the permission check
        /// applies only when the member name matches that string exactly.
        /// </summary>
        public void LoginBySNS(Constants.ServiceProvider serviceProvider, PPEventHandler callback)
        {
            PPUtils.Log("PP::LoginBySNS - serviceProvider:" + serviceProvider);
            Instance.OnLogin = callback;
            loginBySNS(serviceProvider.ToString(), callback);
        }

        /// <summary>
        /// This overload calls the facade directly, so it skips the permission check of the
        /// provider-only overload.
        /// </summary>
        public void LoginBySNS(Constants.ServiceProvider serviceProvider, string accessToken, PPEventHandler callback)
        {
            PPUtils.Log("PP::LoginBySNS - serviceProvider: " + serviceProvider);
            Instance.OnLogin = callback;
            loginBySNS(serviceProvider.ToString(), accessToken, callback);
        }

        /// <summary>
        /// The access token is passed after the key and is not logged.
        /// </summary>
        public void LoginByAccessToken(string accessToken, PPEventHandler callback)
        {
            PPUtils.Log("PP::LoginByAccessToken");
            Instance.OnLogin = callback;
            loginByAccessToken(accessToken, callback);
        }

        /// <summary>
        /// The logout callback stored here takes priority in the "main" logout path.
        /// </summary>
        public void LogoutWithSNS(PPEventHandler callback)
        {
            PPUtils.Log("PP::LogoutWithSNS");
            Instance.OnLogout = callback;
            logoutWithSNS(callback);
        }

        /// <summary>
        /// No field is stored, so only the keyed callback gets this result.
        /// </summary>
        public void UnregisterBySNS(PPEventHandler callback)
        {
            PPUtils.Log("PP::UnregisterBySNS");
            unregisterBySNS(callback);
        }

        public void RevokeBySNS(PPEventHandler callback)
        {
            PPUtils.Log("PP::RevokeBySNS");
            revokeBySNS(callback);
        }

        /// <summary>
        /// A synchronous boolean query forwarded to the facade.
        /// </summary>
        public bool IsAvailableGuestLogin()
        {
            PPUtils.Log("PP::IsAvailableGuestLogin");
            return isAvailableGuestLogin();
        }

        public void CertifyValidAccount(String eventCode, PPEventHandler callback)
        {
            PPUtils.Log("PP::CertifyValidAccount");
            certifyValidAccount(eventCode, callback);
        }

        /// <summary>
        /// The token arrives asynchronously through the keyed callback.
        /// </summary>
        public void GetPushToken(PPEventHandler callback)
        {
            PPUtils.Log("PP::getPushToken");
            getPushToken(callback);
        }

        /// <summary>
        /// The source must be readable from the CPU for GetPixelBilinear to sample it, and the
        /// result is a new texture that the caller owns.
        /// </summary>
        public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
        {
            // Each side is clamped to TEXTURE_LIMIT (300), so a 1024x512 request gives a 300x300
            // result and the aspect ratio is not kept.
            targetWidth = targetWidth < TEXTURE_LIMIT ? targetWidth : TEXTURE_LIMIT;
            targetHeight = targetHeight < TEXTURE_LIMIT ? targetHeight : TEXTURE_LIMIT;

            // The new texture keeps the source's format and has no mipmaps.
            Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
            // Reading mip level 0 gives an array of exactly width times height entries, which the
            // loop fills in place.
            Color[] rpixels = result.GetPixels(0);
            // incX and incY are the steps between neighbouring output pixels in normalized
            // coordinates, so samples run from 0 up to (size-1)/size and never reach 1.
            float incX = (1.0f / (float)targetWidth);
            float incY = (1.0f / (float)targetHeight);
            // Output pixels are in row-major order. Pixel px maps to column px % width and row px
            // / width, sampled at normalized coordinates; for width 300, px 601 samples (1/300,
            // 2/300).
            for (int px = 0; px < rpixels.Length; px++)
            {
                // px / targetWidth is already integer division, so Floor leaves the row index
                // unchanged.
                rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth),
                                                       incY * Mathf.Floor(px / targetWidth));
            }
            // Writes all the sampled colours back into mip level 0 of the result.
            result.SetPixels(rpixels, 0);
            // Apply uploads the pixels to the GPU; without it the texture would not show the new
            // pixels when rendered.
            result.Apply();
            return result;
        }

        /// <summary>
        /// Creates the native facade only once, passing the current Unity activity to it; later
        /// calls do nothing while ppFacade is set.
        /// </summary>
        static void _initialize()
        {
            // This guard makes repeated calls, such as those after a controller rebuild, keep the
            // first facade.
            if (ppFacade == null)
            {
                // The class handle is used only to read the static currentActivity field.
                AndroidJavaClass mainClass = new AndroidJavaClass(MAIN_CLASS);
                ppFacade = new AndroidJavaObject(PPFACADE);
                // The facade receives the activity once, at construction; later activity changes
                // are not passed on.
                ppFacade.Call("initialize", mainClass.GetStatic<AndroidJavaObject>("currentActivity"));
            }
        }

        static void _finalize()
        {
        }

        /// <summary>
        /// Reading Instance before this is called is what makes ppFacade non-null.
        /// </summary>
        static void setProperties(String jsonString)
        {
            ppFacade.Call("setProperties", jsonString);
        }

        static void login(PPEventHandler callback)
        {
            // The key is the only argument here; registerCallback returns an empty key for a null
            // callback, so the call still has its argument.
            ppFacade.Call("login", registerCallback(callback));
        }

        static void logout(PPEventHandler callback)
        {
            // Any pending handler for a previous logout stays in handlerMap under its own key;
            // this call adds a new entry.
            ppFacade.Call("logout", registerCallback(callback));
        }

        static void loginById(String id, String password, PPEventHandler callback)
        {
        }

        static void loginByExternProvider(String provider, String providerUserSrl, String providerAccessToken, String ci, String ciIssueDate, PPEventHandler callback)
        {
            // The key comes first, then the provider, user id, token and the two ci values, in
            // that order.
            ppFacade.Call("loginByExternProvider", registerCallback(callback), provider, providerUserSrl, providerAccessToken, ci, ciIssueDate);
        }

        static void logoutByExternProvider(String provider, PPEventHandler callback)
        {
            ppFacade.Call("logoutByExternProvider", registerCallback(callback), provider);
        }

        static void unregisterMemberByExternProvider(String provider, PPEventHandler callback)
        {
            ppFacade.Call("unregisterMemberByExternProvider", registerCallback(callback), provider);
        }

        static void revokeMemberByExternProvider(String provider, PPEventHandler callback)
        {
            ppFacade.Call("revokeMemberByExternProvider", registerCallback(callback), provider);
        }

        static void memberInfo(PPEventHandler callback)
        {
        }

        static void appInfo(PPEventHandler callback)
        {
        }

        static void friends(PPEventHandler callback)
        {
        }

        static void openDashboard(PPEventHandler callback)
        {
            // The key is the only argument; dashboard events such as view close come back
            // separately under "main".
            ppFacade.Call("openDashboard", registerCallback(callback));
        }

        static void openPromotionBannerV2(string payload, PPEventHandler callback)
        {
            // The V2 helper calls the facade method named "openPromotionBanner", key first.
            ppFacade.Call("openPromotionBanner", registerCallback(callback), payload);
        }
        
        static void checkMaintenanceBanner(PPEventHandler callback)
        {
            ppFacade.Call("checkMaintenanceBanner", registerCallback(callback));
        }

        static void openCustomerCenter(String category, PPEventHandler callback)
        {
            // Here the key comes after the category. AndroidJavaObject.Call picks the Java method
            // by name and by a signature built from the argument types, so this order must match
            // the Java side.
            ppFacade.Call("openCustomerCenter", category, registerCallback(callback));
        }

        static void openTermsAndPolicy(PPEventHandler callback)
        {
            ppFacade.Call("openTermsAndPolicy", registerCallback(callback));
        }

		static bool purchase(string storeInAppId, PPEventHandler callback)
        {
            // The key comes last here, unlike login-type calls; the signature is (String, String).
            ppFacade.Call("purchase", storeInAppId, registerCallback(callback));
            return true;
        }

        static bool purchase(string storeInAppId, bool isFirstPay, PPEventHandler callback)
        {
            // isFirstPay makes the signature (String, boolean, String), distinct from the
            // string-payload overload.
            ppFacade.Call("purchase", storeInAppId, isFirstPay, registerCallback(callback));
            return true;
        }

        static bool purchase(string storeInAppId, string userPayload, PPEventHandler callback)
        {
            // Both leading arguments are strings, giving the signature (String, String, String).
            ppFacade.Call("purchase", storeInAppId, userPayload, registerCallback(callback));
            return true;
        }

        static bool purchase(string storeInAppId, bool isFirstPay, string userPayload, String ci, String ciIssueDate, PPEventHandler callback)
        {
            // Five values and then the key; the two ci strings sit between the payload and the
            // key.
            ppFacade.Call("purchase", storeInAppId, isFirstPay, userPayload, ci, ciIssueDate, registerCallback(callback));
            return true;
        }

        static void setPurchaseProperties(String purchaseId, String properties)
        {
        }

        static void finishPurchase(string payId, PPEventHandler callback)
        {
            // The value sent is what FinishPurchase received as its purchaseId.
            ppFacade.Call("finishPurchase", payId, registerCallback(callback));
        }

        /// <summary>
        /// Only payId is sent to the native side; purchaseId is not forwarded.
        /// </summary>
        static void finishPurchase(String purchaseId, String payId, PPEventHandler callback)
        {
            // The signature sent matches the two-argument overload above.
            ppFacade.Call("finishPurchase", payId, registerCallback(callback));
        }

        static void retryUnfinishedPurchase(PPEventHandler callback)
        {
            // Only the key is sent; the retry view's start and end are reported through the "main"
            // events.
            ppFacade.Call("retryUnfinishedPurchase", registerCallback(callback));
        }

        static void restoreCompletedPurchases()
        {
        }

        static void exportContacts(PPEventHandler callback)
        {
            ppFacade.Call("exportContacts", registerCallback(callback));
        }

        static void request(String path, String jsonParam, String method, bool requireAccessToken, String extraInfo, PPEventHandler callback)
        {
            // The callback key is the last of six arguments, after extraInfo.
            ppFacade.Call("request", path, jsonParam, method, requireAccessToken, extraInfo, registerCallback(callback));
        }

        static void resetDevice()
        {
            // Sent with no arguments and no key.
            ppFacade.Call("resetDevice");
        }

        static void sendInvitation(String encPhoneNumber, String snsUserSrl, String rewardId, bool isReview, PPEventHandler callback)
        {
            // Four values and then the key; isReview becomes a Java boolean.
            ppFacade.Call("sendInvitation", encPhoneNumber, snsUserSrl, rewardId, isReview,  registerCallback(callback));
        }

        static void shareInvitation(bool isReview, PPEventHandler callback)
        {
            ppFacade.Call("shareInvitation", isReview, registerCallback(callback));
        }

        static void openFriendBlock(PPEventHandler callback)
        {
            ppFacade.Call("openFriendBlock", registerCallback(callback));
        }

        static void openProfile(Constants.ProfileType profileType, PPEventHandler callback)
        {
            // The enum name goes first and the key last, the reverse of login-type calls.
            ppFacade.Call("openProfile", profileType.ToString(), registerCallback(callback));
        }

        /// <summary>
        /// Instance member, so the public wrapper calls it on the controller; it is reached the
        /// same way as the static helpers.
        /// </summary>
        public void openProfileImage(bool isPermission, string noPermissionMessage, PPEventHandler callback)
        {
            ppFacade.Call("openProfileImage", isPermission, noPermissionMessage, registerCallback(callback));
        }

        static void getProfile(Constants.ProfileType profileType, PPEventHandler callback)
        {
            // Same argument layout as openProfile: the enum name, then the key.
            ppFacade.Call("getProfile", profileType.ToString(), registerCallback(callback));
        }

        static void setProfile(Constants.ProfileType profileType, String value, PPEventHandler callback)
        {
        }

        static void getProfileAll(PPEventHandler callback)
        {
            ppFacade.Call("getProfileAll", registerCallback(callback));
        }

        static void vibrateCancel()
        {
            ppFacade.Call("vibrateCancel");
        }

        static void checkDeviceContacts(PPEventHandler callback)
        {
            ppFacade.Call("checkDeviceContacts", registerCallback(callback));
        }

        static void openMergeToBribevelID(PPEventHandler callback)
        {
            ppFacade.Call("openMergeToBribevelID", registerCallback(callback));
        }

        static bool checkSMSEnable()
        {
            // Call<bool> blocks until the Java method returns and converts its boolean result.
            return ppFacade.Call<bool>("checkSMSEnable");
        }

        static void openPersonCert(String eventCode, PPEventHandler callback)
        {
            // The key precedes the event code, although the public wrapper takes the event code
            // first.
            ppFacade.Call("openPersonCert", registerCallback(callback), eventCode);
        }

        static void openMemberApprovePurchase(PPEventHandler callback)
        {
        }

        static string getInfoFromDevice(string itemKey)
        {
            // The item key goes unchanged, and the Java string result is returned as it is.
            return ppFacade.Call<String>("getInfoFromDevice", itemKey);
        }

        static void setExternReferrer()
        {
            ppFacade.Call("setExternReferrer");
        }

        static void setAdvertisePolicy(bool adTermsAgree, bool adNightAgree)
        {
            ppFacade.Call("setAdvertisePolicy", adTermsAgree, adNightAgree);
        }

        static bool isAdvertiseTerm()
        {
            return ppFacade.Call<bool>("isAdvertiseTerm");
        }

        static bool isAdvertiseNightTerm()
        {
            return ppFacade.Call<bool>("isAdvertiseNightTerm");
        }

        static void unregisterAnonymousUser(PPEventHandler callback)
        {
            // The key is the only argument.
            ppFacade.Call("unregisterAnonymousUser", registerCallback(callback));
        }

        static void checkPublisherPolicy(PPEventHandler callback)
        {
            // The key is the only argument; the public wrapper has already stored the same
            // callback as the fallback.
            ppFacade.Call("checkPublisherPolicy", registerCallback(callback));
        }

        static void setPublisherPolicy(bool agree)
        {
            ppFacade.Call("setPublisherPolicy", agree);
        }

        static void setAgreeAllPolicy(bool agree)
        {
            ppFacade.Call("setAgreeAllPolicy", agree);
        }

        /// <summary>
        /// Agrees to all policies, then sets the advertising consent from the current push setting,
        /// with the night-time consent always false.
        /// </summary>
        static void setAllPolicyWithPush()
        {
            setAgreeAllPolicy(true);
            setAdvertisePolicy(isPushAllow(), false);
        }

        static void checkImeiTerms(PPEventHandler callback)
        {
            ppFacade.Call("checkImeiTerms", registerCallback(callback));
        }

        static void autoLogin(PPEventHandler callback)
        {
            ppFacade.Call("autoLogin", registerCallback(callback));
        }

        static void autologinWithSNS(PPEventHandler callback)
        {
            ppFacade.Call("autologinWithSNS", registerCallback(callback));
        }

        static void loginByGuest(PPEventHandler callback)
        {
            ppFacade.Call("loginByGuest", registerCallback(callback));
        }

        static void loginByMemberChoice(long targetMemberId, PPEventHandler callback)
        {
            // The key comes first, then the member id as a Java long.
            ppFacade.Call("loginByMemberChoice", registerCallback(callback), targetMemberId);
        }

        static void loginBySNS(String provider, PPEventHandler callback)
        {
            // Google SNS login checks the GET_ACCOUNTS permission first. When it is missing, the
            // callback fails with RESPONSE_PERMISSION_REQUIRED and no native call is made; a null
            // callback would throw here.
            if ("google".Equals(provider))
            {
                // A synchronous permission query; one facade call, made before any callback is
                // registered.
                if (!hasPermission(Constants.Android.Permission.GET_ACCOUNTS)) {
                    // Because the method returns right after this, no handlerMap entry is created
                    // for this attempt.
                    callback.Fail(Constants.RESPONSE_PERMISSION_REQUIRED);
                    return;
                }
            }
            // Providers other than "google", and "google" once the permission is present, reach
            // the facade with the key first.
            ppFacade.Call("loginBySNS", registerCallback(callback), provider);
        }

        static void loginByAccessToken(string accessToken, PPEventHandler callback)
        {
            ppFacade.Call("loginByAccessToken", registerCallback(callback), accessToken);
        }

        static void loginBySNS(String provider, String accessToken, PPEventHandler callback)
        {
            // Key, provider, then token; no permission check on this path.
            ppFacade.Call("loginBySNS", registerCallback(callback), provider, accessToken);
        }

        static void logoutWithSNS(PPEventHandler callback)
        {
            ppFacade.Call("logoutWithSNS", registerCallback(callback));
        }

        static void unregisterBySNS(PPEventHandler callback)
        {
            ppFacade.Call("unregisterBySNS", registerCallback(callback));
        }

        static void revokeBySNS(PPEventHandler callback)
        {
            ppFacade.Call("revokeBySNS", registerCallback(callback));
        }

        static bool isAvailableGuestLogin()
        {
            return ppFacade.Call<bool>("isAvailableGuestLogin");
        }

        static bool isPushAllow()
        {
            // Also called by setAllPolicyWithPush, to copy the push setting into the advertising
            // consent.
            return ppFacade.Call<bool>("isPushAllow");
        }

        static void setPushAllow(bool allow)
        {
            ppFacade.Call("setPushAllow", allow);
        }

        static bool isLocalPushAllow()
        {
            return ppFacade.Call<bool>("isLocalPushAllow");
        }

        static void setLocalPushAllow(bool allow)
        {
            ppFacade.Call("setLocalPushAllow", allow);
        }

        static void registerAlarm(int alarmId, long intervalTime, String jsonMessage)
        {
            // Argument types map to int, long and String on the Java side.
            ppFacade.Call("registerAlarm", alarmId, intervalTime, jsonMessage);
        }

        static void cancelAlarm(int alarmId)
        {
            ppFacade.Call("cancelAlarm", alarmId);
        }

        static string getPushClickInfo()
        {
            // A synchronous string query with no callback.
            return ppFacade.Call<String>("getPushClickInfo");
        }

        static void cancelNotification(String pushType)
        {
            ppFacade.Call("cancelNotification", pushType);
        }

        static void getSubscribedToTopicPush(PPEventHandler callback)
        {
            ppFacade.Call("getSubscribedToTopicPush", registerCallback(callback));
        }

        static void subscribeToTopicPush(String topic)
        {
            ppFacade.Call("subscribeToTopicPush", topic);
        }

        static void unsubscribeFromTopicPush(String topic)
        {
            ppFacade.Call("unsubscribeFromTopicPush", topic);
        }

        static void setBadgeCount(int count, long intervalTime)
        {
            ppFacade.Call("setBadgeCount", count, intervalTime);
        }

        static int getBadgeCount()
        {
            // Call<int> returns the Java int result directly.
            return ppFacade.Call<int>("getBadgeCount");
        }

        static void logTrackingEvent(string category, string action)
        {
            // The category and action are forwarded unchanged; no callback.
            ppFacade.Call("logTrackingEvent", category, action);
        }

        static void certifyValidAccount(String eventCode, PPEventHandler callback)
        {
            // The event code comes before the key here.
            ppFacade.Call("certifyValidAccount", eventCode, registerCallback(callback));
        }

        static void getPushToken(PPEventHandler callback)
        {
            ppFacade.Call("getPushToken", registerCallback(callback));
        }

        /// <summary>
        /// Permission names are sent with the "android.permission." prefix and joined by ':'; for
        /// example {CAMERA, GET_ACCOUNTS} becomes
        /// "android.permission.CAMERA:android.permission.GET_ACCOUNTS".
        /// </summary>
        static void grantPermissions(Constants.Android.Permission[] permissions, bool required, string popupMessage, PPEventHandler callback)
        {
            // An empty permission array gives an empty string from Join, which is still sent to
            // the facade.
            string[] _permissions = new string[permissions.Length];
            for (int i = 0; i < permissions.Length; i++)
            {
                // ToString on the enum yields the member name, so the Java-side name is built from
                // the enum member's spelling.
                _permissions[i] = PERMISSION_PREFIX + permissions[i].ToString();
            }

            // Order: key, the joined permission list, required, then the popup message.
            ppFacade.Call("grantPermissions", registerCallback(callback), string.Join(":", _permissions), required, popupMessage);
        }

        static void checkPPPermissions(Constants.Android.Permission[] permissions, PPEventHandler callback)
        {
            // Builds the same prefixed names as grantPermissions.
            string[] _permissions = new string[permissions.Length];
            for (int i = 0; i < permissions.Length; i++)
            {
                _permissions[i] = PERMISSION_PREFIX + permissions[i].ToString();
            }

            // Only the key and the joined list are sent; there is no required flag or popup text.
            ppFacade.Call("checkPPPermissions", registerCallback(callback), string.Join(":", _permissions));
        }

        static bool hasPermission(Constants.Android.Permission permission)
        {
            // Concatenating a string with the enum calls ToString, so GET_ACCOUNTS becomes
            // "android.permission.GET_ACCOUNTS".
            return ppFacade.Call<bool>("hasPermission", PERMISSION_PREFIX + permission);
        }

        /// <summary>
        /// Returns the subset of the given permissions that are not granted, in input order; an
        /// empty array means all of them are granted. This makes one native call per permission.
        /// </summary>
        static Constants.Android.Permission[] hasPermissions(Constants.Android.Permission[] permissions)
        {
            List<Constants.Android.Permission> needsPermissions = new List<Constants.Android.Permission>();
            // An empty input returns an empty array without any facade call.
            for (int i = 0; i < permissions.Length; i++)
            {
                // Each check is a separate synchronous facade call.
                if (!hasPermission(permissions[i]))
                {
                    needsPermissions.Add(permissions[i]);
                }
            }
            // Input order is kept because entries are appended in array order.
            return needsPermissions.ToArray();
        }
    }
}
#endregion
