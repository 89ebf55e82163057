/*
 * Drives the Android SDK from one MonoBehaviour through public methods with no parameters or with
 * string parameters. Most of them log a "PP::" label, build their arguments, and call the
 * singleton PPPlugController.Instance. Calls that report an outcome take a PPEventHandler made of
 * two anonymous delegates: the first logs a "succ" line and the second a "fail" line, each with
 * the SDK's message. Methods that take one string unpack several values by splitting it on '|'
 * with StringUtil.SplitParam and then parsing each part, so a part that fails to parse throws
 * before the controller is reached. The class keeps no fields. Its only shared state is the
 * controller singleton, whose events Start subscribes and OnDestroy unsubscribes, and which Init
 * configures through Initialize.
 */
using System;
using UnityEngine;
using SelleDor.Unity;
using static SelleDor.Unity.Constants.Android;

/// <summary>
/// MonoBehaviour that drives each SDK feature from a public method and logs its outcome. Start and
/// OnDestroy keep the SDK event subscriptions in matching pairs.
/// </summary>
public class AndroidScript : MonoBehaviour {
    
    /// <summary>
    /// Unity calls Start once for this component, before its first frame update. Each += turns a
    /// method of this instance into a delegate, so the controller keeps a reference to this object
    /// until the matching -= in OnDestroy runs.
    /// </summary>
    void Start() {
        // Every += here has a matching -= in OnDestroy. If one is added without the other, the
        // singleton controller keeps calling handlers on a destroyed object.
        PPPlugController.Instance.OnViewClose += OnViewClose;
        // Each event gets exactly one handler from this class, so the order of these subscriptions
        // does not change which handler runs for a given event.
        PPPlugController.Instance.OnProfileChange += OnProfileChange;
        PPPlugController.Instance.OnRetryPurchase += OnRetryPurchase;
        PPPlugController.Instance.OnRetryUnfinishedPurchaseStart += OnRetryUnfinishedPurchaseStart;
        PPPlugController.Instance.OnRetryUnfinishedPurchaseEnd += OnRetryUnfinishedPurchaseEnd;
        PPPlugController.Instance.OnPushReceived += OnPushReceived;
        // OnPushClicked takes no parameters, so onPushClicked's delegate type carries no payload.
        // The other seven handlers subscribed here each take a string.
        PPPlugController.Instance.onPushClicked += OnPushClicked;
        PPPlugController.Instance.OnNewbie += OnNewbie;
    }

    /// <summary>
    /// Removes the same handlers Start added so they stop firing once this object is gone. Any
    /// event added in Start must also be removed here.
    /// </summary>
    void OnDestroy() {
        // Removal works because a delegate made from the same method on the same instance compares
        // equal to the one added in Start. A different target or a different method would not
        // match, and the original handler would stay attached.
        PPPlugController.Instance.OnViewClose -= OnViewClose;
        PPPlugController.Instance.OnProfileChange -= OnProfileChange;
        PPPlugController.Instance.OnRetryPurchase -= OnRetryPurchase;
        PPPlugController.Instance.OnRetryUnfinishedPurchaseStart -= OnRetryUnfinishedPurchaseStart;
        PPPlugController.Instance.OnRetryUnfinishedPurchaseEnd -= OnRetryUnfinishedPurchaseEnd;
        PPPlugController.Instance.OnPushReceived -= OnPushReceived;
        PPPlugController.Instance.onPushClicked -= OnPushClicked;
        PPPlugController.Instance.OnNewbie -= OnNewbie;
    }

    /// <summary>
    /// Each string handler passes a fixed label and the SDK's message to the two-argument
    /// PPUtils.Log and does nothing else. These handlers record that the event fired and change no
    /// state.
    /// </summary>
    void OnViewClose(string msg) {
        PPUtils.Log("OnViewClose", msg);
    }

    void OnProfileChange(string msg) {
        PPUtils.Log("OnProfileChange", msg);
    }

    void OnRetryPurchase(string msg) {
        PPUtils.Log("OnRetryPurchase", msg);
    }

    void OnRetryUnfinishedPurchaseStart(string msg) {
        PPUtils.Log("OnRetryUnfinishedPurchaseStart", msg);
    }
    
    void OnRetryUnfinishedPurchaseEnd(string msg) {
        PPUtils.Log("OnRetryUnfinishedPurchaseEnd", msg);
    }
    
    /// <summary>
    /// This handler is not subscribed in Start or OnDestroy, so no event reaches it from this
    /// class.
    /// </summary>
    void OnIncompletePurchase(string msg) {
        PPUtils.Log("OnIncompletePurchase", msg);
    }
    
    void OnPushReceived(string msg) {
        PPUtils.Log("OnPushReceived", msg);
    }
    
    /// <summary>
    /// Uses the one-argument PPUtils.Log because this event delivers no message to print.
    /// </summary>
    void OnPushClicked() {
        PPUtils.Log("onPushClicked");
    }

    void OnNewbie(string msg) {
        PPUtils.Log("OnNewbie", msg);
    }

    // init

    public void Init() {
        // The builder's constructor takes the app id, key and secret from SelleDorSettings. The
        // chained setters mix settings values with literals, so ShareUdid is always false here and
        // AndroidUseImei and UseAnalytics are always true, whatever SelleDorSettings holds.
        PPUtils.Log("PP::Init");

        // The builder collects the settings and turns them into one JSON string. The result only
        // takes effect once it is passed to Initialize below.
        string jsonStr = new PropertyBuilder(SelleDorSettings.BribevelAppId, SelleDorSettings.BribevelAppKey, SelleDorSettings.BribevelAppSecret)
            .TargetServer(SelleDorSettings.TargetServer)
            .LogLevel(SelleDorSettings.LogLevel)
            .ShareUdid(false)
            .AndroidUseImei(true)
            .UseAnalytics(true)
            .AndroidMarket(SelleDorSettings.AndroidMarket)
            .AndroidScreenOrientation(SelleDorSettings.AndroidScreenOrientation)
            .AndroidCsboardOrientation(SelleDorSettings.AndroidCSBoardOrientation)
            .ToJSON();

        // Takes the JSON produced by the builder above, not the builder itself.
        PPPlugController.Instance.Initialize(jsonStr);
    }

    // member api

    public void Login() {
        // A new PPEventHandler is built on each call. Its two anonymous delegates capture no
        // locals, so the handler keeps no state between calls and only logs. Every PPEventHandler
        // built in this class has this same shape.
        PPUtils.Log("PP::Login");

        // specify message handlers
        PPPlugController.Instance.Login(
                                            new PPEventHandler(
                                                    delegate(string msg) {
                                                        // The first constructor argument is the delegate
                                                        // labelled success and the second the one labelled
                                                        // failure. Swapping them would swap which log line
                                                        // each outcome produces.
                                                        PPUtils.Log("Login succ: ", msg);
                                                    }, 
                                                    delegate(string msg) {
                                                        PPUtils.Log("Login fail: ", msg);
                                                    }
                                            )
                                       );
    }

    /// <summary>
    /// The controller method called is OpenMergeToBribevelID. Its outcome comes back only through
    /// the handler, not as a return value.
    /// </summary>
    public void OpenMergeToBribevelId() {
        PPUtils.Log("PP::OpenMergeToBribevelId");

        // specify message handlers
        PPPlugController.Instance.OpenMergeToBribevelID(
                new PPEventHandler(
                        delegate(string msg) {
                            PPUtils.Log("OpenMergeToBribevelId succ: ", msg);
                        }, 
                        delegate(string msg) {
                            PPUtils.Log("OpenMergeToBribevelId fail: ", msg);
                        }
                )
        );
    }

    /// <summary>
    /// Nothing in this class records whether a user is logged in, so Logout reaches the controller
    /// even if no login call was made first.
    /// </summary>
    public void Logout() {
        PPUtils.Log("PP::Logout");

        // specify message handlers
        PPPlugController.Instance.Logout(
                    new PPEventHandler(
                            delegate(string msg) {
                                PPUtils.Log("Logout succ: ", msg);
                            }, 
                            delegate(string msg) {
                                PPUtils.Log("Logout fail: ", msg);
                            }
                    )
        );
    }

    /// <summary>
    /// No user is named here. The call carries only the handler, and its outcome appears only in
    /// the log.
    /// </summary>
    public void UnregisterAnonymousUser() {
        PPUtils.Log("PP::UnregisterAnonymousUser");

        // specify message handlers
        PPPlugController.Instance.UnregisterAnonymousUser(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("UnregisterAnonymousUser succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("UnregisterAnonymousUser fail: ", msg);
                                            }
                                    )
        );
    }


    /**
     *-----------------------
     * Policy
     *-----------------------
     */
    public void CheckPublisherPolicy() {
        // Reports through the handler, while SetPublisherPolicy below takes a flag and passes no
        // handler, so only this method logs a policy result.
        PPUtils.Log("PP::CheckPublisherPolicy");

        // specify message handlers
        PPPlugController.Instance.CheckPublisherPolicy(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("CheckPublisherPolicy succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("CheckPublisherPolicy fail: ", msg);
                                            }
                                    )
        );
    }

    /// <summary>
    /// Always passes the literal false, so this method cannot turn the flag on. Passing true
    /// requires changing that literal.
    /// </summary>
    public void SetPublisherPolicy() {
        PPUtils.Log("PP::SetPublisherPolicy");
        // set true if you want to check user accept
        PPPlugController.Instance.SetPublisherPolicy(false);
    }

    /// <summary>
    /// Expects two booleans joined by '|'. If SplitParam returns ["true", "False"],
    /// allowAdvertiseTerm is true and allowNightAdvertiseTerm is false. Boolean.Parse ignores case
    /// and surrounding white space but throws FormatException for other text such as "1" or "yes".
    /// </summary>
    public void SetAdvertisePolicy(string paramStr) {
        PPUtils.Log("PP::SetAdvertisePolicy paramStr : " + paramStr);

        // 1. split parameter string
        string[] splitStr = StringUtil.SplitParam(paramStr, '|');

        // 2. set parameter
        bool allowAdvertiseTerm = Boolean.Parse(splitStr[0]);
        // With fewer than two parts, splitStr[1] throws IndexOutOfRangeException. Neither flag
        // then reaches SetAdvertisePolicy, even though the first part already parsed.
        bool allowNightAdvertiseTerm = Boolean.Parse(splitStr[1]);

        PPPlugController.Instance.SetAdvertisePolicy(allowAdvertiseTerm, allowNightAdvertiseTerm);
    }

    public void IsAdvertiseTerm() {
        PPUtils.Log("PP::IsAdvertiseTerm");

        // IsAdvertiseTerm returns a bool at once rather than through a handler. Concatenating it
        // prints "result: True" or "result: False".
        bool returnBool = PPPlugController.Instance.IsAdvertiseTerm();
        PPUtils.Log("result: " + returnBool);
    }

    public void IsAdvertiseNightTerm() {
        PPUtils.Log("PP::IsAdvertiseNightTerm");

        // Uses the same read-and-log pattern as IsAdvertiseTerm, with no handler and no change of
        // state.
        bool returnBool = PPPlugController.Instance.IsAdvertiseNightTerm();
        PPUtils.Log("result: " + returnBool);
    }

    public void OpenTermsAndPolicy() {
        PPUtils.Log("PP::OpenTermsAndPolicy");

        // Only the handler is passed, so the outcome of this screen is visible only through the
        // two log lines below.
        PPPlugController.Instance.OpenTermsAndPolicy(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("OpenTermsAndPolicy succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("OpenTermsAndPolicy fail: ", msg);
                                            }
                                    )
        );
    }

    public void CheckImeiTerms() {
        PPUtils.Log("PP::CheckImemTerms");

        PPPlugController.Instance.CheckImeiTerms(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("CheckImemTerms succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("CheckImemTerms fail: ", msg);
                                            }
                                    )
        );
    }

    public void OpenPersonCert() {
        PPUtils.Log("PP::OpenPersonCert");

        // The redirect URL is the fixed string "test". The method takes no parameters, so every
        // call sends the same value.
        string redirectURL = "test";
        PPPlugController.Instance.OpenPersonCert(redirectURL, 
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("OpenPersonCert succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("OpenPersonCert fail: ", msg);
                                            }
                                    )
        );
    }

    public void CheckMaintenanceBanner() {
        PPUtils.Log("PP::CheckMaintenanceBanner");

        // Only the handler is passed. The result of the check shows up solely as a succ or fail
        // log line.
        PPPlugController.Instance.CheckMaintenanceBanner(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("CheckMaintenanceBanner succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("CheckMaintenanceBanner fail: ", msg);
                                            }
                                    )
        );
    }

    public void OpenPromotionBanner() {
        PPUtils.Log("PP::OpenPromotionBanner");
        
        // A fixed payload string. Callers cannot supply their own because the method takes no
        // parameters.
        string payLoad = "banner payload";
        PPPlugController.Instance.OpenPromotionBanner(payLoad, 
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("OpenPromotionBanner succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("OpenPromotionBanner fail: ", msg);
                                            }
                                    )
        );
    }

    public void OpenCustomerCenter() {
        PPUtils.Log("PP::OpenCustomerCenter");

        // Passes string.Empty as the first argument rather than null.
        PPPlugController.Instance.OpenCustomerCenter(string.Empty,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("OpenCustomerCenter succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("OpenCustomerCenter fail: ", msg);
                                            }
                                    )
        );
    }


    /**
     *-----------------------
     * Push
     *-----------------------
     */

    public void SetAllPolicyWithPush() {
        // default.xml에 PUSH_TOPIC을 설정시 자동 호출 (SDK Version 2.11 이상),
        // 그외 경우 직접 호출하여 해당 구독을 받도록 하여야 함
        PPPlugController.Instance.SetAllPolicyWithPush();
    }

    /// <summary>
    /// Builds the request body by string concatenation, so the JSON is exactly what the literals
    /// spell out. messageJsonStr becomes the nested message object and bodyJsonStr wraps it with
    /// the member id field. No value comes from an argument, so every call sends the same body to
    /// the same path.
    /// </summary>
    public void PushSend() {
        PPUtils.Log("PP::PushSend");

        // set parameters
        string messageJsonStr = "{"
          + "\"title\" : \"Title\""
          + ", \"content\" : \"Content\""
          + ", \"type\" : \"ad\""
          + ", \"url\":\"http://sample.example/abcdefG\""
          + "}";
        // The member number is concatenated into a quoted string, giving "member_ids":"6286530".
        // The message object is embedded unquoted as nested JSON.
        string bodyJsonStr = "{"
          + "\"member_ids\":\"" + 6286530 + "\""
          + ", \"message\" : " + messageJsonStr
          + "}";

        // Sends the hand-built JSON body with POST. The true and null arguments are passed on to
        // Request unchanged.
        PPPlugController.Instance.Request("/c2dm/3/publish", bodyJsonStr, "POST", true, null,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("PushSend succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("PushSend fail: ", msg);
                                            }
                                    )
        );
    }

    /// <summary>
    /// The logged value is recomputed as !isAllow rather than read back with IsPushAllow, so it
    /// shows what was requested, not what the controller reports afterwards. For example, if
    /// IsPushAllow returns true, SetPushAllow(false) is called and "PP::UpdatePushAllow : False" is
    /// logged.
    /// </summary>
    public void UpdatePushAllow() {
        PPUtils.Log("PP::UpdatePushAllow");

        // Reads the current setting and writes its opposite, so each call flips it. Two calls
        // restore the original value.
        bool isAllow = PPPlugController.Instance.IsPushAllow();
        PPPlugController.Instance.SetPushAllow(!isAllow);
        PPUtils.Log("PP::UpdatePushAllow : " + !isAllow);
    }

    // LocalPush

    public void RegisterLocalPush() {
        // The message JSON has title, content and type fields and no url field, unlike the one
        // PushSend builds. The 3000 passed below goes in the position that RegisterAlarm further
        // down names atTimeMillis.
        PPUtils.Log("PP::RegisterLocalPush");

        // set parameters
        string messageJsonStr = "{"
          + "\"title\" : \"Title\""
          + ", \"content\" : \"Content\""
          + ", \"type\" : \"game\""
          + "}";

        // Request code 1234 is the key CancelLocalPush uses. Changing it here without changing
        // CancelAlarm there leaves the alarm uncancelled.
        PPPlugController.Instance.RegisterAlarm(1234, 3000, messageJsonStr);
    }

    /// <summary>
    /// Cancels by request code alone. The time and message given at registration play no part, so
    /// only the code has to match.
    /// </summary>
    public void CancelLocalPush() {
        PPUtils.Log("PP::CancelLocalPush");

        // Must match the request code used in RegisterLocalPush.
        PPPlugController.Instance.CancelAlarm(1234);
    }

    public void UpdateLocalPushAllow() {
        PPUtils.Log("PP::UpdateLocalPushAllow");

        // Toggles the local push setting the same way UpdatePushAllow toggles remote push.
        bool isAllow = PPPlugController.Instance.IsLocalPushAllow();
        // The printed value is the negation just sent, not a fresh read, just as in
        // UpdatePushAllow.
        PPPlugController.Instance.SetLocalPushAllow(!isAllow);
        PPUtils.Log("PP::UpdateLocalPushAllow : " + !isAllow);
    }

    public void GetPushClickInfo() {
        PPUtils.Log("PP::GetPushClickInfo");

        // If GetPushClickInfo returns null, string concatenation treats it as empty. The line then
        // ends right after the colon instead of throwing.
        PPUtils.Log("PP::GetPushClickInfo : " + PPPlugController.Instance.GetPushClickInfo());
    }

    public void CancelNotification() {
        PPUtils.Log("PP::CancelNotification");

        // Passes null through to CancelNotification.
        PPPlugController.Instance.CancelNotification(null);
    }

    public void GetSubscribedToTopicPush() {
        PPUtils.Log("PP::getSubscribedToTopicPush");

        // The result arrives through the handler. SubscribeToTopicPush and
        // UnsubscribeFromTopicPush below pass no handler and return nothing, so only this method
        // shows the subscription state in the log.
        PPPlugController.Instance.GetSubscribedToTopicPush(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("SubscribedToTopic succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("SubscribedToTopic fail: ", msg);
                                            }
                                    )
        );
    }

    public void SubscribeToTopicPush() {
        PPUtils.Log("PP::subscribeToTopicPush");
        
        // Subscribe and unsubscribe both use the topic "test", so calling them in turn undoes this
        // subscription. Changing one literal without the other leaves a topic subscribed.
        string topic = "test";
        PPPlugController.Instance.SubscribeToTopicPush(topic);
    }

    public void UnsubscribeFromTopicPush() {
        PPUtils.Log("PP::unsubscribeFromTopicPush");

        string topic = "test";
        PPPlugController.Instance.UnsubscribeFromTopicPush(topic);
    }

    /**
     *-----------------------
     * Profile
     *-----------------------
     */

    public void OpenDashboard() {
        // Only the handler is passed. No profile type is chosen here, unlike OpenProfile below.
        PPUtils.Log("PP::OpenDashboard");

        // specify message handlers
        PPPlugController.Instance.OpenDashboard(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("OpenDashboard succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("OpenDashboard fail: ", msg);
                                            }
                                    )
        );
    }

    /// <summary>
    /// profileTypeString must exactly match a ProfileType name. Enum.Parse is called without the
    /// ignoreCase flag, so a name that differs only in case also throws.
    /// </summary>
    public void OpenProfile(string profileTypeString) {
        PPUtils.Log("PP::OpenProfile - profileType:" + profileTypeString);
        // Enum.Parse throws ArgumentException if the string is not a ProfileType member name, so
        // OpenProfile is never reached.
        Constants.ProfileType profileType = (Constants.ProfileType) Enum.Parse(typeof(Constants.ProfileType), profileTypeString);
        PPPlugController.Instance.OpenProfile(profileType, 
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("OpenProfile succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("OpenProfile fail: ", msg);
                                            }
                                    )
        );
    }

    /// <summary>
    /// Expects a boolean and a payload joined by '|'. If SplitParam returns ["false", "abc"],
    /// didUpdateProfile is false and payLoad is "abc". Any parts after the second are ignored.
    /// </summary>
    public void OpenProfileImage(string paramStr) {
        PPUtils.Log("PP::OpenProfileImage paramStr : " + paramStr);
        
        // 1. split parameter string
        string[] splitStr = StringUtil.SplitParam(paramStr, '|');
        
        // 2. set parameter
        bool didUpdateProfile = System.Boolean.Parse(splitStr[0]);
        // With only one part, this index throws IndexOutOfRangeException after the bool has
        // parsed, so OpenProfileImage is not called.
        string payLoad = splitStr[1];
        
        PPPlugController.Instance.OpenProfileImage(didUpdateProfile, payLoad, 
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("OpenProfileImage succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("OpenProfileImage fail: ", msg);
                                            }
                                    )
        );
    }

    /// <summary>
    /// Fetches without naming a type, while GetProfile below passes one ProfileType parsed from its
    /// argument.
    /// </summary>
    public void GetProfileAll() {
        PPUtils.Log("PP::GetProfileAll");

        PPPlugController.Instance.GetProfileAll(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("GetProfileAll succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("GetProfileAll fail: ", msg);
                                            }
                                    )
        );
    }

    /// <summary>
    /// Enum.Parse also accepts a numeric string, so "2" yields the ProfileType value 2 whether or
    /// not a named member has that value, and no exception is thrown.
    /// </summary>
    public void GetProfile(string profileTypeString) {
        // Unlike OpenProfile, this log line leaves out profileTypeString, so a parse failure here
        // leaves no record of the rejected value in this class's log.
        PPUtils.Log("PP::GetProfile");

        // Same parsing rule as OpenProfile: an unknown name throws before the request.
        Constants.ProfileType profileType = (Constants.ProfileType) Enum.Parse(typeof(Constants.ProfileType), profileTypeString);
        PPPlugController.Instance.GetProfile(profileType, 
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("GetProfile succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("GetProfile fail: ", msg);
                                            }
                                    )
        );
    }


    /**
     *-----------------------
     * Contacts
     *-----------------------
     */

    public void OpenFriendBlock() {
        // OpenFriendBlock, ExportContacts and CheckDeviceContacts each pass only a handler, so
        // nothing in this class chooses which contacts or friends are involved.
        PPUtils.Log("PP::OpenFriendBlock");

        PPPlugController.Instance.OpenFriendBlock(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("OpenFriendBlock succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("OpenFriendBlock fail: ", msg);
                                            }
                                        )
        );
    }

    public void ExportContacts() {
        PPUtils.Log("PP::ExportContacts");

        PPPlugController.Instance.ExportContacts(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("ExportContacts succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("ExportContacts fail: ", msg);
                                            }
                                    )
        );
    }

    public void CheckDeviceContacts() {
        PPUtils.Log("PP::CheckDeviceContacts");

        PPPlugController.Instance.CheckDeviceContacts(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("CheckDeviceContacts succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("CheckDeviceContacts fail: ", msg);
                                            }
                                    )
        );
    }

    public void SendInvitation() {
        PPUtils.Log("PP::SendInvitation");

        string phone = "010-1234-5678"; //a string of decimal number / personal info
        string target_id = "123456789"; //a string of decimal number / personal info
        string gameCode = "abcdef";     //game code in App Builder
        // true sends the invitation as SMS, and false shows a popup.
        bool isMessage = true;          //this is SMS if true, else POPUP

        // The arguments go in the order phone, target id, game code, SMS flag, handler. All four
        // values are the fixed locals above, so each call sends the same invitation.
        PPPlugController.Instance.SendInvitation(phone,
                                                 target_id,
                                                 gameCode,
                                                 isMessage,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("SendInvitation succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("SendInvitation fail: ", msg);
                                            }
                                    )
        );
    }

    public void ShareInvitation() {
        PPUtils.Log("PP::ShareInvitation");

        // false is passed as the login-check flag.
        bool isLoginCheck = false;
        PPPlugController.Instance.ShareInvitation(isLoginCheck,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("ShareInvitation succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("ShareInvitation fail: ", msg);
                                            }
                                    )
        );
    }

    public void GetInfoFromDevice() {
        PPUtils.Log("PP::GetInfoFromDevice");

        // Queries the device one key at a time, and each key is a separate call.
        PPUtils.Log("udid : " + PPPlugController.Instance.GetInfoFromDevice("udid"));
        // Each key is queried and logged in its own statement. A null result for one key prints as
        // empty through concatenation and does not stop the next query.
        PPUtils.Log("imei : " + PPPlugController.Instance.GetInfoFromDevice("imei"));
        PPUtils.Log("phone : " + PPPlugController.Instance.GetInfoFromDevice("phone"));
    }

    public void CheckSMSEnable() {
        PPUtils.Log("PP::CheckSMSEnable");

        // A synchronous bool, logged as True or False. It is not used to decide whether
        // SendInvitation sends SMS.
        bool returnBool = PPPlugController.Instance.CheckSMSEnable();
        PPUtils.Log("result: " + returnBool);
    }

    /**
     *-----------------------
     * Login
     *-----------------------
     */

    public void LoginById() {
        PPUtils.Log("PP::LoginById");

        // Both credentials are fixed literals passed to LoginById unchanged. The method takes no
        // parameters, so using another account means changing these two lines.
        string loginId = "myid@mail.example";
        string loginPassword = "my password";

        PPPlugController.Instance.LoginById(loginId, loginPassword,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("LoginById succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("LoginById fail: ", msg);
                                            }
                                    )
        );
    }

    public void AutoLogin()
    {
        PPUtils.Log("PP::AutoLogin");

        // No credentials are passed, only the handler.
        PPPlugController.Instance.AutoLogin(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("AutoLogin succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("AutoLogin fail: ", msg);
                                            }
                                    )
        );
    }

    public void AuthLoginWithSNS()
    {
        PPUtils.Log("PP::AuthLoginWithSNS");

        // Calls the controller's AutologinWithSNS with only a handler. No provider or token is
        // given, unlike the loginBySNS helper below.
        PPPlugController.Instance.AutologinWithSNS(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("AuthLoginWithSNS succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("AuthLoginWithSNS fail: ", msg);
                                            }
                                    )
        );
    }

    public void LoginByGuest() {
        PPUtils.Log("PP::LoginByGuest");

        // Only a handler is passed, so guest login carries no id from this class.
        // IsAvailableGuestLogin below reads a bool but is not consulted first.
        PPPlugController.Instance.LoginByGuest(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("LoginByGuest succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("LoginByGuest fail: ", msg);
                                            }
                                    )
        );
    }

    public void LoginByMemberChoice() {
        PPUtils.Log("PP::LoginByMemberChoice");

        // The member number is the fixed int 10000, so every call chooses the same member.
        int memberNo = 10000;
        PPPlugController.Instance.LoginByMemberChoice(memberNo,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("LoginByMemberChoice succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("LoginByMemberChoice fail: ", msg);
                                            }
                                    )
        );
    }


    /**
     *-----------------------
     * LoginBySNS
     *-----------------------
     */

    public void LoginBySNSGoogle(string accessToken) {
        PPUtils.Log("PP::LoginBySNS-Google");

        // The four public SNS wrappers differ only in the provider value and the log label. Each
        // forwards accessToken unchanged, so an empty string from the caller takes the tokenless
        // branch in loginBySNS.
        loginBySNS(Constants.ServiceProvider.google, accessToken);
    }

    public void LoginBySNSFacebook(string accessToken) {
        PPUtils.Log("PP::LoginBySNS-Facebook");

        loginBySNS(Constants.ServiceProvider.facebook, accessToken);
    }

    public void LoginBySNSNaver(string accessToken) {
        PPUtils.Log("PP::LoginBySNS-Naver");

        loginBySNS(Constants.ServiceProvider.naver, accessToken);
    }

    public void LoginBySNSKakao(string accessToken) {
        PPUtils.Log("PP::LoginBySNS-Kakao");

        loginBySNS(Constants.ServiceProvider.kakao, accessToken);
    }

    /// <summary>
    /// Has no access modifier, so it is private in C#. Only the four wrappers above call it.
    /// </summary>
    void loginBySNS(Constants.ServiceProvider serviceProvider, string accessToken) {

        // A null or empty token uses the overload without a token, and any other value is passed
        // on as given.
        if (String.IsNullOrEmpty(accessToken)) {
            PPPlugController.Instance.LoginBySNS(serviceProvider, 
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("LoginBySNS succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("LoginBySNS fail: ", msg);
                                            }
                                    )
            );
        }
        else {
            // Same handlers as the branch above, so both paths log identically.
            PPPlugController.Instance.LoginBySNS(serviceProvider, accessToken, 
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("LoginBySNS succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("LoginBySNS fail: ", msg);
                                            }
                                    )
            );
        }
    }

    /// <summary>
    /// Unlike loginBySNS, this passes accessToken without checking for null or empty, so the
    /// controller gets whatever the caller sent.
    /// </summary>
    public void LoginByAccessToken(string accessToken) {
        PPUtils.Log("PP::LoginByAccessToken");

        PPPlugController.Instance.LoginByAccessToken(accessToken, 
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("LoginByAccessToken succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("LoginByAccessToken fail: ", msg);
                                            }
                                    )
        );
    }

    public void LogoutWithSNS() {
        PPUtils.Log("PP::LogoutWithSNS");

        // No provider is passed. Only the handler is given, so the provider choice is left to the
        // controller.
        PPPlugController.Instance.LogoutWithSNS(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("LogoutWithSNS succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("LogoutWithSNS fail: ", msg);
                                            }
                                    )
        );
    }

    public void IsAvailableGuestLogin() {
        PPUtils.Log("PP::IsAvailableGuestLogin");

        // Read synchronously and logged. The result is not used to decide anything in this class.
        bool returnBool = PPPlugController.Instance.IsAvailableGuestLogin();
        PPUtils.Log("result : " + returnBool);
    }

    public void LoginByExternProvider() {
        PPUtils.Log("PP::LoginByExternProvider");

        // All four extern-provider methods below use kakao, so a login made here is the one they
        // log out, unregister or revoke.
        Constants.ServiceProvider serviceProvider = Constants.ServiceProvider.kakao;
        // The nickname and profile URL are string.Empty, not null. Only the serial and access
        // token are non-empty literals.
        string providerUserSerial = "provider user serial";
        string providerAccessToken = "provider access token";
        string providerNickName = string.Empty;
        string providerProfileURL = string.Empty;

        PPPlugController.Instance.LoginByExternProvider(serviceProvider,
                                                        providerUserSerial,
                                                        providerAccessToken,
                                                        providerNickName,
                                                        providerProfileURL,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("LoginByExternProvider succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("LoginByExternProvider fail: ", msg);
                                            }
                                    )
        );
    }

    public void LogoutByExternProvider() {
        PPUtils.Log("PP::LogoutByExternProvider");

        Constants.ServiceProvider serviceProvider = Constants.ServiceProvider.kakao;

        PPPlugController.Instance.LogoutByExternProvider(serviceProvider,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("LogoutByExternProvider succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("LogoutByExternProvider fail: ", msg);
                                            }
                                    )
        );
    }

    public void UnregisterMemberByExternProvider() {
        PPUtils.Log("PP::UnregisterMemberByExternProvider");

        Constants.ServiceProvider serviceProvider = Constants.ServiceProvider.kakao;

        PPPlugController.Instance.UnregisterMemberByExternProvider(serviceProvider,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("UnregisterMemberByExternProvider succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("UnregisterMemberByExternProvider fail: ", msg);
                                            }
                                    )
        );
    }

    public void RevokeMemberByExternProvider() {
        PPUtils.Log("PP::RevokeMemberByExternProvider");

        Constants.ServiceProvider serviceProvider = Constants.ServiceProvider.kakao;

        PPPlugController.Instance.RevokeMemberByExternProvider(serviceProvider,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("RevokeMemberByExternProvider succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("RevokeMemberByExternProvider fail: ", msg);
                                            }
                                    )
        );
    }


    /**
     *-----------------------
     * IAP
     *-----------------------
     */

    public void Purchase(string productId) {
        // productId is forwarded unchanged and is also printed in the log label, so a logged
        // outcome can be matched to the id that was requested.
        PPUtils.Log("PP::Purchase storeInAppId - " + productId);

        PPPlugController.Instance.Purchase(productId,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("Purchase succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("Purchase fail: ", msg);
                                            }
                                    )
        );
    }

    public void PurchaseFirst(string productId) {
        PPUtils.Log("PP::Purchase storeInAppId, isFirstPay");

        // Declared without a value. The definite-assignment rule is still met because both
        // branches below assign it before it is read.
        bool isFirstPay;
        // UnityEngine.Random.value is in [0, 1], so each branch runs about half the time.
        if (UnityEngine.Random.value < 0.5) {
            isFirstPay = true;
        } else {
            isFirstPay = false;
        }

        // This overload takes the first-pay flag, unlike the plain Purchase(productId, handler).
        PPPlugController.Instance.Purchase(productId, isFirstPay,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                // Every Purchase variant logs its outcome under the
                                                // same "Purchase succ" and "Purchase fail" text.
                                                // Only the earlier PP:: label tells the overloads
                                                // apart in the log.
                                                PPUtils.Log("Purchase succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("Purchase fail: ", msg);
                                            }
                                    )
        );
    }

    public void PurchaseUserPayload(string productId) {
        PPUtils.Log("PP::Purchase storeInAppId, userPayload");

        // A fixed payload. This overload takes a string where PurchaseFirst passes a bool, and the
        // argument types decide which Purchase overload is called.
        string payload = "MY PAYLOAD";

        PPPlugController.Instance.Purchase(productId, payload,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("Purchase succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("Purchase fail: ", msg);
                                            }
                                    )
        );
    }

    public void PurchaseCi(string productId) {
        PPUtils.Log("PP::Purchase storeInAppId, isFirstPay, userPayload, ci, ciIssueDate");

        // True about half the time. The "&& true" does not change the result.
        bool isFirstPay = UnityEngine.Random.value < 0.5 && true;
        string userPayload = "MY PAYLOAD";
        string ci = "MY CI";
        string ciIssueDate = "CI ISSUE DATE";

        // The five-value overload takes the product id, the first-pay flag, the user payload, ci
        // and the ci issue date, then the handler. The three strings are fixed literals.
        PPPlugController.Instance.Purchase(productId, isFirstPay, userPayload, ci, ciIssueDate,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("Purchase succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("Purchase fail: ", msg);
                                            }
                                    )
        );
    }

    public void RetryUnfinishedPurchase() {
        PPUtils.Log("PP::RetryUnfinishedPurchase");

        // The OnRetryUnfinishedPurchaseStart and OnRetryUnfinishedPurchaseEnd handlers subscribed
        // in Start log under their own labels, separate from the two labels used here.
        PPPlugController.Instance.RetryUnfinishedPurchase(
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("RetryUnfinishedPurchase succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("RetryUnfinishedPurchase fail: ", msg);
                                            }
                                    )
        );
    }

    public void FinishPurchase() {
        PPUtils.Log("PP::FinishPurchase purchaseId, payId");

        // Both ids are fixed literals, so every call names the same purchase and pay ids.
        string purchaseId = "PURCHASE01";
        string payId = "PAY01";
        // The cast picks the overload that takes a PPEventHandler, since a bare null would not say
        // which overload is meant.
        PPPlugController.Instance.FinishPurchase(purchaseId, payId, (PPEventHandler)null); //eventHandler is not needed
    }

    public void RestoreCompletedPurchases() {
        PPUtils.Log("PP::RestoreCompletedPurchases");

        // No handler is passed and nothing is returned, so this class logs nothing about the
        // result.
        PPPlugController.Instance.RestoreCompletedPurchases();
    }


    /*
     *-----------------------
     * Support Lower PPLUG Version through { 2.11 (530) ~ 2.22.0 (730) 
     *-----------------------
     */
    public void ResetDevice() {
        PPUtils.Log("PP:ResetDevice");

        // No arguments and no handler are passed. Only the label is logged.
        PPPlugController.Instance.ResetDevice();
    }

    public void OpenProfileNoCallback(string profileTypeString) {
        PPUtils.Log("PP::OpenProfile - profileType:" + profileTypeString);
        // Same parsing as OpenProfile, but passes no handler, so no success or failure is logged.
        Constants.ProfileType profileType = (Constants.ProfileType) Enum.Parse(typeof(Constants.ProfileType), profileTypeString);
        PPPlugController.Instance.OpenProfile(profileType, null);
    }

    /**
     * Local Push을 예약 하고 [atTimeMillis] 시간에 Local Push가 Message로 전송 된다
     * @param requestCode : 예약하고자 하는 Local Push의 Unique ID로 Alarm 예약 시 등록한다, 차후 예약 취소에 사용됨
     * @param atTimeMillis : 예약하는 시간
     * @param message : Local Push로 전송할 Message
     */
    public void RegisterAlarm() {
        PPUtils.Log("PP::RegisterAlarm");
        // The same code must be passed to CancelAlarm to cancel this alarm, which is why both
        // methods use 1000.
        int requestCode = 1000;
        // The message "{}" is an empty JSON object, so this alarm carries no title, content or
        // type fields, unlike the message RegisterLocalPush builds.
        long atTimeMillis = 1000;
        String message = "{}";
        PPPlugController.Instance.RegisterAlarm(requestCode, atTimeMillis, message);
    }

    /**
     * Local Push 예약을 취소한다
     * @param requestCode : 취소하고자 하는 Local Push의 Unique ID로 Alarm 예약 시 등록한 값을 입력한다
     */
    public void CancelAlarm() {
        PPUtils.Log("PP::CancelAlarm");
        // This code is separate from the 1234 that RegisterLocalPush and CancelLocalPush use, so
        // the two alarms are registered and cancelled independently.
        int requestCode = 1000;
        // Cancels only the alarm registered with request code 1000.
        PPPlugController.Instance.CancelAlarm(requestCode);
    }

    /**
     * login시 PPLUG SDK 설정(pplug_sdk_configuration.xml[loginSheet])에 따라 결제 화면이 오픈되는 로그인 API
     */
    public void OpenMemberApprovePurchase() {
        PPUtils.Log("PP::OpenMemberApprovePurchase");


        // Only the handler is passed. Outcomes are logged under the OpenMemberApprovePurchase
        // labels.
        PPPlugController.Instance.OpenMemberApprovePurchase(
                new PPEventHandler(
                        delegate(string msg) {
                            PPUtils.Log("OpenMemberApprovePurchase succ: ", msg);
                        }, 
                        delegate(string msg) {
                            PPUtils.Log("OpenMemberApprovePurchase fail: ", msg);
                        }
                )
        );
    }

    public void SetExternReferrer() {
        PPUtils.Log("PP::SetExternReferrer");

        PPPlugController.Instance.SetExternReferrer();
    }

    public void IsPushAllow() {
        // The bool is concatenated directly, so the line reads "PP::IsPushAllow : True" or
        // "PP::IsPushAllow : False".
        PPUtils.Log("PP::IsPushAllow : " + PPPlugController.Instance.IsPushAllow());
    }

    /// <summary>
    /// With no argument, this turns push on.
    /// </summary>
    public void SetPushAllow(bool allow=true) {
        // allow.ToString() gives "True" or "False", the same form in which IsPushAllow's value
        // appears in its log line.
        PPUtils.Log("PP::SetPushAllow - allow: " + allow.ToString());

        PPPlugController.Instance.SetPushAllow(allow);
    }

    public void PushPublish(string memberIds, string message) {
        // message is passed unchanged. For example, "7|8" and "hi" send the ids ["7", "8"] with
        // the message "hi". An empty memberIds sends one empty id rather than none, because Split
        // returns a single empty string.
        PPUtils.Log("PP::PushPublish - memberIds: " + memberIds + ", message: " + message);

        // Splits on '|', so "1|2|3" becomes three member ids. A null memberIds throws
        // NullReferenceException.
        PPPlugController.Instance.PushPublish(memberIds.Split('|'), message,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("PushPublish succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("PushPublish fail: ", msg);
                                            }
                                    )
        );
    }

    public void IsLocalPushAllow() {
        // Reads the local push flag once and logs it without changing it.
        PPUtils.Log("PP::IsLocalPushAllow : " + PPPlugController.Instance.IsLocalPushAllow());
    }

    /// <summary>
    /// With no argument, this turns local push on.
    /// </summary>
    public void SetLocalPushAllow(bool allow = true) {
        // The label is logged before the controller call, so the requested value appears in the
        // log even if that call throws.
        PPUtils.Log("PP::SetLocalPushAllow - allow: " + allow.ToString());
        PPPlugController.Instance.SetLocalPushAllow(allow);
    }

    public void Reqeust(string paramStr) {
        // paramStr has the form method|path|body. If SplitParam returns ["post", "/a", "x"],
        // method is "POST", param is "/a" and messageBody is "x". At least three parts are needed
        // because splitStr[2] is read, and with two parts an IndexOutOfRangeException is thrown
        // before Request.
        PPUtils.Log("PP::Reqeust paramStr : " + paramStr);

        // 1. split parameter string
        string[] splitStr = StringUtil.SplitParam(paramStr, '|');

        // 2. set parameter
        String param = splitStr[1];
        // An empty third part is passed on as null, meaning no body. For example, "get|/path|"
        // sends GET with a null body.
        string messageBody = (splitStr[2] == string.Empty) ? null : splitStr[2];
        // The method is uppercased, so "post" and "POST" both become "POST".
        string method = splitStr[0].ToUpper();
        // The trailing true and null are the same literals PushSend passes. The two methods call
        // Request the same way apart from path, body and method.
        PPPlugController.Instance.Request(param, messageBody, method, true, null,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("reqeustPost succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("reqeustPost fail: ", msg);
                                            }
                                    )
        );
    }


    /**
     * Android 6.0+지원 및 targetSdkVersion 23+를 위해 필수 Permission을 체크하여 OS Dialog를 제공한다.
     * - 3번 거부시 Alert Dialog를 통한 Deep 링크 이동 지원을 통해 APP 설정간 Permission ON/OFF 가능
     * - APP 시작시 필요한 권한들 요청시 이용하는 것을 권장함.
     * @param params : "|" 구분 후, 첫번째 String에 true 설정 시 Permission 허용 Dialog가 띄워 진다, 두번째 String은 title, 나머지는 권한 명을 입력, 고객초기메세지용 사용하는 POST_NOTIFICATIONS 제외
     *  ex. "true|title|READ_CONTACTS|READ_PHONE_STATE"
     */
    public void GrantPermissions(string paramStr) {
        // Convert.ToBoolean returns false for a null string. For other text it behaves like
        // Boolean.Parse and throws FormatException unless the text is true or false in any case.
        PPUtils.Log("PP::GrantPermissions - paramStr: " + paramStr);

        // 1. split parameter string
        string[] splitStr = StringUtil.SplitParam(paramStr, '|');

        // 2. set parameter
        bool needToShowDialog = System.Convert.ToBoolean(splitStr[0]);
        // At least two parts are needed. With fewer, this index throws IndexOutOfRangeException.
        string title = splitStr[1];

        // The first two parts are the dialog flag and the title, and the rest are permission
        // names. For example, "true|title|READ_CONTACTS|READ_PHONE_STATE" splits into 4 parts,
        // giving 2 permissions.
        var permissionsLength = splitStr.Length - 2;
        // With exactly two parts, permissionsLength is 0 and an empty array is passed, so the
        // dialog flag and title are sent with no permissions.
        Permission[] permissions = new Permission[permissionsLength];
        // Part i + 2 fills slot i, keeping the input order. With four parts, slot 0 gets part 2
        // and slot 1 gets part 3.
        for (int i=0; i<permissionsLength; i++) {
            string tempPermission = splitStr[i + 2];
            // Enum.Parse matches names case-sensitively here. A name that is not a Permission
            // member throws ArgumentException before any request is sent.
            permissions[i] = (Permission) Enum.Parse(typeof(Permission), tempPermission);
        }

        // All parsing finishes before this call, so the controller receives either the whole
        // permission list or no call at all.
        PPPlugController.Instance.GrantPermissions(permissions, needToShowDialog, title,
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("GrantPermissions succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("GrantPermissions fail: ", msg);
                                            }
                                    )
        );
    }

    /**
     * Android 6.0+지원 및 targetSdkVersion 23+를 위해 필수 Permission을 체크한다.
     * @param paramStr : "|" 구분, 인자로 전달된 권한 체크후 결과 전달 {@link Permission}, ex. "READ_CONTACTS|READ_PHONE_STATE"
     */

    public void CheckPPPermissions(string paramStr) {
        PPUtils.Log("PP::CheckPPPermissions - paramStr: " + paramStr);

        // 1. split parameter string
        string[] splitStr = StringUtil.SplitParam(paramStr, '|');

        // Every part is a permission name here. There is no flag or title prefix, unlike
        // GrantPermissions.
        var permissionsLength = splitStr.Length;
        // The array length equals the part count, so slot i comes straight from part i, with no
        // offset like the i + 2 in GrantPermissions.
        Permission[] permissions = new Permission[permissionsLength];
        // If the split yields no parts, the loop does not run and an empty array is still passed
        // to CheckPPPermissions.
        for (int i=0; i<permissionsLength; i++) {
            string tempPermission = splitStr[i];
            // An unknown permission name throws here, so none of the list is checked.
            permissions[i] = (Permission) Enum.Parse(typeof(Permission), tempPermission);
        }

        // 2. set parameter
        PPPlugController.Instance.CheckPPPermissions(permissions, 
                                    new PPEventHandler(
                                            delegate(string msg) {
                                                PPUtils.Log("CheckPPPermissions succ: ", msg);
                                            }, 
                                            delegate(string msg) {
                                                PPUtils.Log("CheckPPPermissions fail: ", msg);
                                            }
                                    )
        );
    }
}
