/*
 * Serves as a Unity component whose public methods each make one call on PPPlugController.Instance
 * and write the outcome through PPUtils.Log, so scene buttons or other callers can try the
 * platform features one at a time. Start subscribes private logging handlers to eight controller
 * events, and OnDestroy removes the same eight, so event output is logged only while the component
 * is alive. Most calls that report back take a PPEventHandler built from two lambdas: the first
 * logs a success message and the second a failure message. A few calls return a bool or string at
 * once and log it directly. Init turns SelleDorSettings values into a JSON property string for
 * Initialize, and the Go methods switch between example scenes by name.
 */
using UnityEngine;
using SelleDor.Unity;
using SelleDor.Unity.Example;
using System;
using System.Collections.Generic;

namespace SelleDor.Unity.Example
{
    /// <summary>
    /// Holds no fields of its own. Every method reads or changes state only through
    /// PPPlugController.Instance, SelleDorSettings, PPUtils.Log or scene loading.
    /// </summary>
    public class PPExampleBase : MonoBehaviour
    {

        /// <summary>
        /// Empty. Unity creates MonoBehaviour instances itself, and the event wiring is done in
        /// Start rather than here.
        /// </summary>
        public PPExampleBase ()
        {

        }
		
		#region Unity Base Methods
		private void Start ()
		{
			// Start runs once before the component's first frame update. Each += here must stay
			// matched by the -= in OnDestroy, or a handler would stay attached after the component
			// is gone.
			PPPlugController.Instance.OnViewClose += OnViewClose;
			PPPlugController.Instance.OnProfileChange += OnProfileChange;
			PPPlugController.Instance.OnRetryPurchase += OnRetryPurchase;
			PPPlugController.Instance.OnRetryUnfinishedPurchaseStart += OnRetryUnfinishedPurchaseStart;
			PPPlugController.Instance.OnRetryUnfinishedPurchaseEnd += OnRetryUnfinishedPurchaseEnd;
			PPPlugController.Instance.OnPushReceived += OnPushReceived;
			// This handler takes no message argument, unlike the seven others, so it logs only the
			// event name.
			PPPlugController.Instance.onPushClicked += OnPushClicked;
			PPPlugController.Instance.OnNewbie += OnNewbie;
		}
		
		private void OnDestroy ()
		{
			// Removes exactly the eight handlers added in Start. Without this, the controller's
			// events would still reference the component after it is destroyed, for example when a
			// Go method below replaces the scene and its objects.
			PPPlugController.Instance.OnViewClose -= OnViewClose;
			PPPlugController.Instance.OnProfileChange -= OnProfileChange;
			PPPlugController.Instance.OnRetryPurchase -= OnRetryPurchase;
			PPPlugController.Instance.OnRetryUnfinishedPurchaseStart -= OnRetryUnfinishedPurchaseStart;
			PPPlugController.Instance.OnRetryUnfinishedPurchaseEnd -= OnRetryUnfinishedPurchaseEnd;
			PPPlugController.Instance.OnPushReceived -= OnPushReceived;
			PPPlugController.Instance.onPushClicked -= OnPushClicked;
			PPPlugController.Instance.OnNewbie -= OnNewbie;
		}

		private void OnViewClose (string msg)
		{
			// Each event handler in this region only logs the event name with the message the
			// controller passes. None of them changes any state.
			PPUtils.Log ("OnViewClose", msg);
		}

		private void OnProfileChange (string msg)
		{
			PPUtils.Log ("OnProfileChange", msg);
		}

		private void OnRetryPurchase (string msg)
		{
			PPUtils.Log ("OnRetryPurchase", msg);
		}

		private void OnRetryUnfinishedPurchaseStart (string msg)
		{
			PPUtils.Log ("OnRetryUnfinishedPurchaseStart", msg);
		}
		
		private void OnRetryUnfinishedPurchaseEnd (string msg)
		{
			PPUtils.Log ("OnRetryUnfinishedPurchaseEnd", msg);
		}

		private void OnIncompletePurchase(string msg)
		{
			PPUtils.Log("OnIncompletePurchase", msg);
		}
		
		private void OnPushReceived (string msg)
		{
			PPUtils.Log ("OnPushReceived", msg);
		}

		private void OnPushClicked ()
		{
			PPUtils.Log ("onPushClicked");
		}

		private void OnNewbie (string msg)
		{
			PPUtils.Log ("OnNewbie", msg);
		}
		#endregion // Unity Base Methods
		
		/// MainView => select Level
		public void GoHome ()
		{
			// LoadLevel replaces the open scene with the named one. The name must match a scene
			// included in the build; otherwise Unity reports an error and no scene loads.
			Application.LoadLevel ("PPExample");
		}
		
		public void GoAndroidExample ()
		{
			Application.LoadLevel ("PPAndroidExample");
		}

		public void GoIOSExample ()
		{
			Application.LoadLevel ("PPIOSExample");
		}

		public void GoWSAExample ()
		{
			Application.LoadLevel ("PPWSAExample");
		}

		public void GoWindowsExample()
		{
			Application.LoadLevel ("PPWindowsExample");
		}
		
		public void GoExtraExample ()
		{
			Application.LoadLevel ("PPExampleExtra");
		}
		
		#region PP Platform Common Methods

		public void Init ()
		{
			PPUtils.Log ("PP::Init");

			// PropertyBuilder takes the app id, key and secret from SelleDorSettings, and each
			// chained call adds one option. ShareUdid, AndroidUseImei and UseAnalytics are fixed
			// here rather than read from settings.
			PropertyBuilder builder = new PropertyBuilder (SelleDorSettings.BribevelAppId, SelleDorSettings.BribevelAppKey, SelleDorSettings.BribevelAppSecret)
                .TargetServer (SelleDorSettings.TargetServer)
                .LogLevel(SelleDorSettings.LogLevel)
                .ShareUdid(false)
                .AndroidUseImei(true)
                .UseAnalytics(true);
            // The value this chain returns is discarded, and ToJSON is read from builder itself.
            // These Android settings therefore reach the JSON only through changes the calls make
            // to builder.
            builder.AndroidMarket(SelleDorSettings.AndroidMarket)
                .AndroidScreenOrientation(SelleDorSettings.AndroidScreenOrientation)
                .AndroidCsboardOrientation(SelleDorSettings.AndroidCSBoardOrientation);

			string propertyJSON = builder.ToJSON ();

			// The controller receives the whole configuration as this single JSON string, built
			// from the values set above.
			PPPlugController.Instance.Initialize(propertyJSON);
		}

		public void Login ()
		{
			PPUtils.Log ("PP::Login");

			// PPEventHandler pairs a success lambda with a failure lambda. The same pattern
			// repeats through the methods below, where mostly the log prefix changes.
			PPPlugController.Instance.Login (new PPEventHandler ((string msg) => {
				PPUtils.Log ("Login succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("Login fail: ", msg);
			}));
		}

		public void OpenMergeToBribevelId ()
		{
			PPUtils.Log ("PP::OpenMergeToBribevelId");
			
			PPPlugController.Instance.OpenMergeToBribevelID (new PPEventHandler ((string msg) => {
				PPUtils.Log ("OpenMergeToBribevelId succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("OpenMergeToBribevelId fail: ", msg);
			}));
		}
		
		public void Logout ()
		{
			PPUtils.Log ("PP::Logout");
			
			PPPlugController.Instance.Logout (new PPEventHandler ((string msg) => {
				PPUtils.Log ("Logout succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("Logout fail: ", msg);
			}));
		}
		
		public void UnregisterAnonymousUser ()
		{
			PPUtils.Log ("PP::UnregisterAnonymousUser");
			
			PPPlugController.Instance.UnregisterAnonymousUser (new PPEventHandler ((string msg) => {
				PPUtils.Log ("UnregisterAnonymousUser succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("UnregisterAnonymousUser fail: ", msg);
			}));
		}
		
		public void CheckPublisherPolicy ()
		{
			PPUtils.Log ("PP::CheckPublisherPolicy");

			PPPlugController.Instance.CheckPublisherPolicy (new PPEventHandler ((string succ) => {
				PPUtils.Log ("CheckPublisherPolicy succ: ", succ);
			}, (string fail) => {
				PPUtils.Log ("CheckPublisherPolicy fail: ", fail);
			}));
		}
		
		public void SetPublisherPolicy ()
		{
			PPUtils.Log ("PP::SetPublisherPolicy");

			// Passes a fixed false and no handler, so unlike CheckPublisherPolicy nothing about
			// the outcome is logged.
			PPPlugController.Instance.SetPublisherPolicy (false);
		}
		
		public void SetAdvertisePolicy ()
		{
			PPUtils.Log ("PP::SetAdvertisePolicy");

			// Both flags are fixed to false, and no handler is passed, so only the log line above
			// marks the call.
			PPPlugController.Instance.SetAdvertisePolicy (false, false);
		}
		
		public void IsAdvertiseTerm ()
		{
			PPUtils.Log ("PP::IsAdvertiseTerm");
			
			// Returns synchronously, so the result is logged on the next line rather than from a
			// callback. The same holds for IsAdvertiseNightTerm and CheckSMSEnable.
			bool result = PPPlugController.Instance.IsAdvertiseTerm ();
			
			PPUtils.Log ("result: " + result);
		}
		
		public void IsAdvertiseNightTerm ()
		{
			PPUtils.Log ("PP::IsAdvertiseNightTerm");

			bool result = PPPlugController.Instance.IsAdvertiseNightTerm ();

			PPUtils.Log ("result: " + result);
		}
		
		public void OpenTermsAndPolicy ()
		{
			PPUtils.Log ("PP::OpenTermsAndPolicy");

			PPPlugController.Instance.OpenTermsAndPolicy (new PPEventHandler ((string succ) => {
				PPUtils.Log ("OpenTermsAndPolicy succ: ", succ);
			}, (string fail) => {
				PPUtils.Log ("OpenTermsAndPolicy fail: ", fail);
			}));
		}
		
		public void CheckImeiTerms ()
		{
			PPUtils.Log ("PP::CheckImemTerms");
			
			PPPlugController.Instance.CheckImeiTerms (new PPEventHandler ((string succ) => {
				PPUtils.Log ("CheckImemTerms succ: ", succ);
			}, (string fail) => {
				PPUtils.Log ("CheckImemTerms fail: ", fail);
			}));
		}
		
		public void OpenPersonCert ()
		{
			PPUtils.Log ("PP::OpenPersonCert");

			PPPlugController.Instance.OpenPersonCert ("test", new PPEventHandler ((string succ) => {
				PPUtils.Log ("OpenPersonCert succ: ", succ);
			}, (string fail) => {
				PPUtils.Log ("OpenPersonCert fail: ", fail);
			}));
		}

		public void CheckMaintenanceBanner ()
		{
			PPUtils.Log ("PP::CheckMaintenanceBanner");

			PPPlugController.Instance.CheckMaintenanceBanner (new PPEventHandler ((string succ) => {
				PPUtils.Log ("CheckMaintenanceBanner succ: ", succ);
			}, (string fail) => {
				PPUtils.Log ("CheckMaintenanceBanner fail: ", fail);
			}));
		}
		
		public void OpenPromotionBanner ()
		{
			PPUtils.Log ("PP::OpenPromotionBanner");

			string bannerPayload = "banner payload";
			PPPlugController.Instance.OpenPromotionBanner (bannerPayload, new PPEventHandler ((string succ) => {
				PPUtils.Log ("OpenPromotionBanner succ: ", succ);
			}, (string fail) => {
				PPUtils.Log ("OpenPromotionBanner fail: ", fail);
			}));
		}

		public void OpenCustomerCenter ()
		{
			PPUtils.Log ("PP::OpenCustomerCenter");

			PPPlugController.Instance.OpenCustomerCenter (String.Empty, new PPEventHandler ((string succ) => {
				PPUtils.Log ("OpenCustomerCenter succ: ", succ);
			}, (string fail) => {
				PPUtils.Log ("OpenCustomerCenter fail: ", fail);
			}));
		}

		public void SetAllPolicyWithPush ()
		{
			// Makes the call without logging first and passes no handler, so nothing appears in
			// the log for this method.
			PPPlugController.Instance.SetAllPolicyWithPush ();
		}
		
		public void PushSend ()
		{
			PPUtils.Log ("PP::PushSend");

            // The message is a JSON object literal with title, content, type and url fields. It is
            // embedded unquoted in the payload below.
            string message = "{\"title\" : \"Title\", \"content\" : \"Content\", \"type\" : \"ad\", \"url\":\"http://push.example/abcdefG\"}";
            // The int is concatenated into a quoted string, giving {"member_ids":"6286530",
            // "message" : {"title" : "Title", ...}}. member_ids is therefore sent as a JSON
            // string, while message stays a nested object.
            string payload = "{\"member_ids\":\"" + 6286530 + "\", \"message\" : " + message + "}";
            // Sends the payload through the controller's generic Request as a POST to the
            // "/c2dm/3/publish" path, rather than through PushPublish below. The failure lambda
            // logs whatever message comes back.
            PPPlugController.Instance.Request("/c2dm/3/publish", payload, "POST", true, null, new PPEventHandler ((string msg) => {
				PPUtils.Log ("PushSend succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("PushSend fail: ", msg);
			}));
		}
		
		public void UpdatePushAllow ()
		{
			PPUtils.Log ("PP::UpdatePushAllow");

			// Reads the current flag and writes its negation, so each call flips the setting. For
			// example, if IsPushAllow returns true, SetPushAllow(false) is called and the log
			// shows "PP::UpdatePushAllow : False".
			bool allow = PPPlugController.Instance.IsPushAllow ();
			PPPlugController.Instance.SetPushAllow (!allow);
			PPUtils.Log ("PP::UpdatePushAllow : " + !allow);
		}
		
		public void RegisterLocalPush ()
		{
			PPUtils.Log ("PP::RegisterLocalPush");
            string pushMessage = "{\"title\" : \"Title\", \"content\" : \"Content\", \"type\" : \"game\"}";
			int second = 3000; // ms
			// Id 1234 is the same one CancelLocalPush passes, so that cancel refers to the alarm
			// registered here. RegisterAlarm in the Windows region uses 1000 instead.
			PPPlugController.Instance.RegisterAlarm (1234, second, pushMessage);
		}
		
		public void CancelLocalPush ()
		{
			PPUtils.Log ("PP::CancelLocalPush");

			PPPlugController.Instance.CancelAlarm (1234);
		}

		public void UpdateLocalPushAllow ()
		{
			PPUtils.Log ("PP::UpdateLocalPushAllow");

			// Same toggle as UpdatePushAllow, applied to the local push flag: the value read is
			// inverted, written back, and the inverted value is logged.
			bool allow = PPPlugController.Instance.IsLocalPushAllow ();
			PPPlugController.Instance.SetLocalPushAllow (!allow);
			PPUtils.Log ("PP::UpdateLocalPushAllow : " + !allow);
		}
		
		public void GetPushClickInfo ()
		{
			PPUtils.Log ("PP::GetPushClickInfo");
			// Logs the return value in the same expression. String concatenation turns a null
			// result into empty text rather than throwing.
			PPUtils.Log ("PP::GetPushClickInfo : " + PPPlugController.Instance.GetPushClickInfo ());
		}
		
		public void CancelNotification ()
		{
			PPUtils.Log ("PP::CancelNotification");
            PPPlugController.Instance.CancelNotification(null);
		}
		
		public void GetSubscribedToTopicPush ()
		{
			PPUtils.Log ("PP::getSubscribedToTopicPush");

			// The topic list is reported only through the handler, while SubscribeToTopicPush and
			// UnsubscribeFromTopicPush below pass no handler and log nothing about their outcome.
			PPPlugController.Instance.GetSubscribedToTopicPush (new PPEventHandler ((string msg) => {
				PPUtils.Log ("SubscribedToTopic succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("SubscribedToTopic fail: ", msg);
			}));
		}
		
		public void SubscribeToTopicPush ()
		{
			PPUtils.Log ("PP::subscribeToTopicPush");

			// Uses the same topic name as UnsubscribeFromTopicPush, so the two calls name one
			// topic.
			PPPlugController.Instance.SubscribeToTopicPush ("test");
		}
		
		public void UnsubscribeFromTopicPush ()
		{
			PPUtils.Log ("PP::unsubscribeFromTopicPush");
			
			PPPlugController.Instance.UnsubscribeFromTopicPush ("test");
		}
		
		public void OpenDashboard ()
		{
			PPUtils.Log ("PP::OpenDashboard");

			PPPlugController.Instance.OpenDashboard (new PPEventHandler ((string msg) => {
				PPUtils.Log ("OpenDashboard succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("OpenDashboard fail: ", msg);
			}));
		}

		public void OpenProfile (string profileTypeString)
		{
			PPUtils.Log("PP::OpenProfile - profileType:" + profileTypeString);

			// Enum.Parse is case-sensitive and throws ArgumentException when the string is null,
			// empty or not a member name. A numeric string such as "1" also parses, even to a
			// number the enum does not define.
			Constants.ProfileType profileType = (Constants.ProfileType)Enum.Parse(typeof(Constants.ProfileType), profileTypeString);
			PPPlugController.Instance.OpenProfile (profileType, new PPEventHandler ((string msg) => {
				PPUtils.Log ("OpenProfile succ: ", msg);
			}, (string msg) => {
				// The failure path digs a numeric or named code out of the JSON message. It looks
				// only at result_code nested inside a "value" object; a message without those keys
				// is logged and then ignored.
				PPUtils.Log ("OpenProfile fail: ", msg);
				Dictionary<string, object> jsonObj = JSON.FromJson<Dictionary<string, object>>(msg);
				if (jsonObj.ContainsKey("value")){
					Dictionary<string, object> value = jsonObj["value"] as Dictionary<string, object>;
					if (value.ContainsKey("result_code"))
					{
						// result_code is turned into text before parsing. A number 5 becomes "5",
						// which maps to the ErrorCode with value 5, and a name maps to its member.
						Constants.ErrorCode code = (Constants.ErrorCode)Enum.Parse(typeof(Constants.ErrorCode), value["result_code"].ToString());
						// Only the six nickname-related codes get an extra ERROR line. Any other
						// code falls through every branch without further logging.
						if (code.Equals(Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME)) {
							PPUtils.Log("ERROR: " + Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME.ToString());
						}
						else if (code.Equals(Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_MIN)) {
							PPUtils.Log("ERROR: " + Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_MIN.ToString());
						}
						else if (code.Equals(Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_MAX)) {
							PPUtils.Log("ERROR: " + Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_MAX.ToString());
						}
						else if (code.Equals(Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NNUM)) {
							PPUtils.Log("ERROR: " + Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NNUM.ToString());
						}
						else if (code.Equals(Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NNUMREPEAT)) {
							PPUtils.Log("ERROR: " + Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NNUMREPEAT.ToString());
						}
						else if (code.Equals(Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NCONSONANT_VOWEL)) {
							PPUtils.Log("ERROR: " + Constants.ErrorCode.API_ERR_REQ_ILLEGAL_NICKNAME_NCONSONANT_VOWEL.ToString());
						}
					}
				}
			}));
		}

		public void OpenProfileImage (bool isPermission, string noPermissionMessage)
		{
			// No log line precedes this call. Its failure lambda parses msg the same way as
			// OpenProfile down to the ErrorCode, but has no nickname branches after it.
			PPPlugController.Instance.OpenProfileImage (isPermission, noPermissionMessage, new PPEventHandler ((string msg) => {
				PPUtils.Log ("OpenProfileImage succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("OpenProfileImage fail: ", msg);
				Dictionary<string, object> jsonObj = JSON.FromJson<Dictionary<string, object>>(msg);
				if (jsonObj.ContainsKey("value")){
					Dictionary<string, object> value = jsonObj["value"] as Dictionary<string, object>;
					if (value.ContainsKey("result_code"))
					{
						Constants.ErrorCode code = (Constants.ErrorCode)Enum.Parse(typeof(Constants.ErrorCode), value["result_code"].ToString());
					}
				}
			}));
		}

		public void GetProfileAll ()
		{
			PPUtils.Log ("PP::GetProfileAll");

			PPPlugController.Instance.GetProfileAll (new PPEventHandler ((string msg) => {
				PPUtils.Log ("GetProfileAll succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("GetProfileAll fail: ", msg);
			}));
		}
		
		public void GetProfile (string profileTypeString)
		{
			PPUtils.Log ("PP::GetProfile");
			
			// Parses profileTypeString with the same Enum.Parse rules as OpenProfile, so an
			// unknown name throws before the controller is called.
			Constants.ProfileType profileType = (Constants.ProfileType)Enum.Parse(typeof(Constants.ProfileType), profileTypeString);
			PPPlugController.Instance.GetProfile (profileType, new PPEventHandler ((string msg) => {
				PPUtils.Log ("GetProfile succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("GetProfile fail: ", msg);
			}));
		}

		public void OpenFriendBlock ()
		{
			PPUtils.Log ("PP::OpenFriendBlock");

			PPPlugController.Instance.OpenFriendBlock (new PPEventHandler ((string msg) => {
				PPUtils.Log ("OpenFriendBlock succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("OpenFriendBlock fail: ", msg);
			}));
		}
		
		public void ExportContacts ()
		{
			PPUtils.Log ("PP::ExportContacts");

			PPPlugController.Instance.ExportContacts (new PPEventHandler ((string msg) => {
				PPUtils.Log ("ExportContacts succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("ExportContacts fail: ", msg);
			}));
		}
		
		public void CheckDeviceContacts ()
		{
			PPUtils.Log ("PP::CheckDeviceContacts");
			
			PPPlugController.Instance.CheckDeviceContacts (new PPEventHandler ((string msg) => {
				PPUtils.Log ("CheckDeviceContacts succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("CheckDeviceContacts fail: ", msg);
			}));
		}

		public void SendInvitation ()
		{
			PPUtils.Log ("PP::SendInvitation");

			string externId = "010-1234-5678";
			string recommenderBribevelId = "123456789";
			string recommenderNickName = "abcdef";
			bool isMultiple = true;
			// All four arguments are fixed values set above. isMultiple is true here, while
			// ShareInvitation passes false.
			PPPlugController.Instance.SendInvitation (externId, recommenderBribevelId, recommenderNickName, isMultiple, new PPEventHandler ((string msg) => {
				PPUtils.Log ("SendInvitation succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("SendInvitation fail: ", msg);
			}));
		}
		
		public void ShareInvitation ()
		{
			PPUtils.Log ("PP::ShareInvitation");

			bool isMultiple = false;
			PPPlugController.Instance.ShareInvitation (isMultiple, new PPEventHandler ((string msg) => {
				PPUtils.Log ("ShareInvitation succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("ShareInvitation fail: ", msg);
			}));
		}
		
		#endregion // PP Platform Common Methods


		#region PP Platform Android Methods

		public void GetInfoFromDevice ()
		{
			PPUtils.Log ("PP::GetInfoFromDevice");

			// Each key is queried in its own call and logged on its own line, so a result for one
			// key does not affect the other two.
			PPUtils.Log ("udid : " + PPPlugController.Instance.GetInfoFromDevice ("udid"));
			PPUtils.Log ("imei : " + PPPlugController.Instance.GetInfoFromDevice ("imei"));
			PPUtils.Log ("phone : " + PPPlugController.Instance.GetInfoFromDevice ("phone"));
		}
		
		public void CheckSMSEnable ()
		{
			PPUtils.Log ("PP::CheckSMSEnable");

			bool result = PPPlugController.Instance.CheckSMSEnable ();
			PPUtils.Log ("result: " + result);
		}
		
		#endregion


        #region PP Platform iOS Methods

        public void LoginById ()
        {
            PPUtils.Log ("PP::LoginById");
            
            string id = "myid@mail.com";
            string password = "my password";
            PPPlugController.Instance.LoginById (id, password, new PPEventHandler ((string msg) => {
                PPUtils.Log ("LoginById succ: ", msg);
            }, (string msg) => {
                PPUtils.Log ("LoginById fail: ", msg);
            }));
        }
        
        public void AutoLogin ()
        {
            PPUtils.Log ("PP::AutoLogin");
            PPPlugController.Instance.AutoLogin (new PPEventHandler ((string msg) => {
                PPUtils.Log ("AutoLogin succ: ", msg);
            }, (string msg) => {
                PPUtils.Log ("AutoLogin fail: ", msg);
            }));
        }
        
        public void AuthLoginWithSNS ()
        {
            PPUtils.Log ("PP::AuthLoginWithSNS");

            // The method name says AuthLoginWithSNS, but it calls the controller's
            // AutologinWithSNS.
            PPPlugController.Instance.AutologinWithSNS (new PPEventHandler ((string msg) => {
                PPUtils.Log ("AuthLoginWithSNS succ: ", msg);
            }, (string msg) => {
                PPUtils.Log ("AuthLoginWithSNS fail: ", msg);
            }));
        }

        public void LoginByGuest ()
        {
            PPUtils.Log ("PP::LoginByGuest");

            PPPlugController.Instance.LoginByGuest (new PPEventHandler ((string msg) => {
                PPUtils.Log ("LoginByGuest succ: ", msg);
            }, (string msg) => {
                PPUtils.Log ("LoginByGuest fail: ", msg);
            }));
        }

        public void LoginByMemberChoice ()
        {
            PPUtils.Log ("PP::LoginByMemberChoice");

            // 10 * 1000 gives 10000, kept in a long to match the parameter passed below.
            long autoLoginCheckTimeMilliseconds = 10 * 1000;

            // The ten-second window goes to the controller with the handler; this method does no
            // timing of its own.
            PPPlugController.Instance.LoginByMemberChoice (autoLoginCheckTimeMilliseconds, new PPEventHandler ((string msg) => {
                PPUtils.Log ("LoginByMemberChoice succ: ", msg);
            }, (string msg) => {
                PPUtils.Log ("LoginByMemberChoice fail: ", msg);
            }));
        }

        public void LoginBySNSGoogle (string accessToken)
        {
            PPUtils.Log ("PP::LoginBySNS-Google");
            
            var serviceProvider = Constants.ServiceProvider.google;
            // Each LoginBySNS wrapper only fixes the provider and forwards its token to
            // loginBySNS, which picks the overload.
            loginBySNS (serviceProvider, accessToken);
        }

        public void LoginBySNSFacebook (string accessToken)
        {
            PPUtils.Log ("PP::LoginBySNS-Facebook");
            
            var serviceProvider = Constants.ServiceProvider.facebook;
            loginBySNS (serviceProvider, accessToken);
        }
        
        public void LoginBySNSNaver (string accessToken)
        {
            PPUtils.Log ("PP::LoginBySNS-Naver");
            
            var serviceProvider = Constants.ServiceProvider.naver;
            loginBySNS (serviceProvider, accessToken);
        }
        
        public void LoginBySNSKakao (string accessToken)
        {
            PPUtils.Log ("PP::LoginBySNS-Kakao");
            
            var serviceProvider = Constants.ServiceProvider.kakao;
            loginBySNS (serviceProvider, accessToken);
        }

        private void loginBySNS (Constants.ServiceProvider serviceProvider, string accessToken)
        {
            // A null or empty token, for instance "" from a UI field, selects the overload without
            // a token. Any other string goes to the overload that takes accessToken. Both branches
            // log the same success and failure text.
            if (string.IsNullOrEmpty (accessToken))
            {
                PPPlugController.Instance.LoginBySNS (serviceProvider, new PPEventHandler ((string msg) => {
                    PPUtils.Log ("LoginBySNS succ: ", msg);
                }, (string msg) => {
                    PPUtils.Log ("LoginBySNS fail: ", msg);
                }));
            }
            else 
            {
                PPPlugController.Instance.LoginBySNS (serviceProvider, accessToken, new PPEventHandler ((string msg) => {
                    PPUtils.Log ("LoginBySNS succ: ", msg);
                }, (string msg) => {
                    PPUtils.Log ("LoginBySNS fail: ", msg);
                }));
            }
        }

        public void LoginByAccessToken (string accessToken)
        {
            PPUtils.Log ("PP::LoginByAccessToken");
            
            PPPlugController.Instance.LoginByAccessToken (accessToken, new PPEventHandler ((string msg) => {
                PPUtils.Log ("LoginByAccessToken succ: ", msg);
            }, (string msg) => {
                PPUtils.Log ("LoginByAccessToken fail: ", msg);
            }));
        }

        public void LogoutWithSNS ()
        {
            PPUtils.Log ("PP::LogoutWithSNS");

            PPPlugController.Instance.LogoutWithSNS (new PPEventHandler ((string msg) => {
                PPUtils.Log ("LogoutWithSNS succ: ", msg);
            }, (string msg) => {
                PPUtils.Log ("LogoutWithSNS fail: ", msg);
            }));
        }

        public void IsAvailableGuestLogin ()
        {
            PPUtils.Log ("PP::IsAvailableGuestLogin");

            bool result = PPPlugController.Instance.IsAvailableGuestLogin ();

            PPUtils.Log ("result : " + result);
        }

        public void LoginByExternProvider ()
        {
            PPUtils.Log ("PP::LoginByExternProvider");

            Constants.ServiceProvider serviceProvider = Constants.ServiceProvider.kakao;
            string serviceProviderUserSerial = "provider user serial";
            string accessToken = "provider access token";
            string nickname = string.Empty;
            string profileImageUrl = string.Empty;

            PPPlugController.Instance.LoginByExternProvider (serviceProvider, serviceProviderUserSerial, accessToken, nickname, profileImageUrl, new PPEventHandler ((string msg) => {
                PPUtils.Log ("LoginByExternProvider succ: ", msg);
            }, (string msg) =>
            {
                PPUtils.Log("LoginByExternProvider fail: ", msg);
            }));
        }

        public void LogoutByExternProvider ()
        {
            PPUtils.Log ("PP::LogoutByExternProvider");

            Constants.ServiceProvider serviceProvider = Constants.ServiceProvider.kakao;

            PPPlugController.Instance.LogoutByExternProvider (serviceProvider, new PPEventHandler ((string msg) => {
                PPUtils.Log ("LogoutByExternProvider succ: ", msg);
            }, (string msg) =>
                {
                    PPUtils.Log("LogoutByExternProvider fail: ", msg);
                }));
        }

        public void UnregisterMemberByExternProvider ()
        {
            PPUtils.Log ("PP::UnregisterMemberByExternProvider");

            Constants.ServiceProvider serviceProvider = Constants.ServiceProvider.kakao;

            PPPlugController.Instance.UnregisterMemberByExternProvider (serviceProvider, new PPEventHandler ((string msg) => {
                PPUtils.Log ("UnregisterMemberByExternProvider succ: ", msg);
            }, (string msg) =>
                {
                    PPUtils.Log("UnregisterMemberByExternProvider fail: ", msg);
                }));
        }

        public void RevokeMemberByExternProvider ()
        {
            PPUtils.Log ("PP::RevokeMemberByExternProvider");

            Constants.ServiceProvider serviceProvider = Constants.ServiceProvider.kakao;

            PPPlugController.Instance.RevokeMemberByExternProvider (serviceProvider, new PPEventHandler ((string msg) => {
                PPUtils.Log ("RevokeMemberByExternProvider succ: ", msg);
            }, (string msg) =>
                {
                    PPUtils.Log("RevokeMemberByExternProvider fail: ", msg);
                }));
        }

        /// <summary>
        /// Purchase1 to Purchase4 call four Purchase overloads that add arguments in turn. They
        /// pass nothing extra, then a first-purchase flag, then a payload string, and finally the
        /// flag, payload, ci and ciIssueDate together.
        /// </summary>
        public void Purchase1 (string productId)
        {
            PPUtils.Log("PP::Purchase storeInAppId - " + productId);
            
            bool isSetStarted = PPPlugController.Instance.Purchase(productId, new PPEventHandler((string msg) => {
                PPUtils.Log ("Purchase succ: ", msg);
            }, (string msg) =>
            {
                PPUtils.Log ("Purchase fail: ", msg);
            }));
        }
        
        public void Purchase2 (string productId)
        {
            PPUtils.Log("PP::Purchase storeInAppId, isFirstPay");
            // Random.value lies in [0, 1], so the flag is chosen afresh on each call. For example,
            // 0.3 gives true and 0.7 gives false.
            bool isFirstPurchase = (UnityEngine.Random.value < 0.5f) ? true : false;
            bool isSetStarted = PPPlugController.Instance.Purchase(productId, isFirstPurchase, new PPEventHandler((string msg) => {
                PPUtils.Log ("Purchase succ: ", msg);
            }, (string msg) =>
            {
                PPUtils.Log ("Purchase fail: ", msg);
            }));
        }
        
        public void Purchase3 (string productId)
        {
            PPUtils.Log("PP::Purchase storeInAppId, userPayload");
            string payload = "MY PAYLOAD";
            bool isSetStarted = PPPlugController.Instance.Purchase(productId, payload, new PPEventHandler((string msg) => {
                PPUtils.Log ("Purchase succ: ", msg);
            }, (string msg) =>
            {
                PPUtils.Log ("Purchase fail: ", msg);
            }));
        }
        
        public void Purchase4 (string productId)
        {
            PPUtils.Log("PP::Purchase storeInAppId, isFirstPay, userPayload, ci, ciIssueDate");
            bool isFirstPurchase = (UnityEngine.Random.value < 0.5f) ? true : false;
            string payload = "MY PAYLOAD";
            string ci = "MY CI";
            string ciIssueDate = "CI ISSUE DATE";
            PPPlugController.Instance.Purchase(productId, isFirstPurchase, payload, ci, ciIssueDate, new PPEventHandler((string msg) => {
                PPUtils.Log ("Purchase succ: ", msg);
            }, (string msg) =>
            {
                PPUtils.Log ("Purchase fail: ", msg);
            }));
        }
        
        public void RetryUnfinishedPurchase ()
        {
            PPUtils.Log ("PP::RetryUnfinishedPurchase");
           
            PPPlugController.Instance.RetryUnfinishedPurchase (new PPEventHandler ((string msg) => {
                PPUtils.Log ("RetryUnfinishedPurchase succ: ", msg);
            }, (string msg) =>
            {
                PPUtils.Log ("RetryUnfinishedPurchase fail: ", msg);
            }));
        }
        
        public void FinishPurchase1 ()
        {
            PPUtils.Log ("PP::FinishPurchase");
            
            string purchaseId = "PURCHASE01";

            // FinishPurchase1 first asks for unfinished purchases and finishes them inside the
            // success callback. A failure is only logged, and nothing is finished.
            PPPlugController.Instance.RetryUnfinishedPurchase (new PPEventHandler ((string msg) => {
                // Expects "value" to hold a list of objects, each with a string "pay_id". A
                // missing key or a different shape throws from the direct cast or indexer inside
                // this callback.
                var json = JSON.FromJson<Dictionary<string, object>>(msg);
                var paylist = (List<object>)json["value"];
                // The foreach casts each list element to a dictionary. An empty list finishes
                // nothing.
                foreach (Dictionary<string, object> pay in paylist)
                {
                    // Each pay_id goes to the one-id FinishPurchase overload with a null handler,
                    // so the outcome of each finish is not logged.
                    PPPlugController.Instance.FinishPurchase((string)pay["pay_id"], null);
                }
            }, (string msg) =>
            {
                PPUtils.Log ("RetryUnfinishedPurchase fail: ", msg);
            }));
        }

        public void FinishPurchase2 ()
        {
            PPUtils.Log ("PP::FinishPurchase purchaseId, payId");
            
            string purchaseId = "PURCHASE01";
            string payId = "PAY01";
            
            // Uses the two-id overload with fixed ids and a null handler. Unlike FinishPurchase1,
            // it does not first query unfinished purchases.
            PPPlugController.Instance.FinishPurchase(purchaseId, payId, null);
        }
        
        public void RestoreCompletedPurchases ()
        {
            PPUtils.Log ("PP::RestoreCompletedPurchases");

            PPPlugController.Instance.RestoreCompletedPurchases ();
        }
        
        public void ResetDevice ()
        {
            PPUtils.Log ("PP:ResetDevice");

            PPPlugController.Instance.ResetDevice ();
        }

        #endregion // PP Platform iOS Methods


        #region PP Platform Windows Methods

        public void OpenProfileNoCallback (string profileTypeString)
        {
            PPUtils.Log ("PP::OpenProfile - profileType:" + profileTypeString);
            
            Constants.ProfileType profileType = (Constants.ProfileType)Enum.Parse(typeof(Constants.ProfileType), profileTypeString);
            // Same parsing and throwing rules as OpenProfile, but the handler is null, so the
            // profile view's result is never logged here.
            PPPlugController.Instance.OpenProfile (profileType, null);
        }

        public void RegisterAlarm ()
        {
            PPUtils.Log ("PP::RegisterAlarm");

            int uniqueId = 1000;
            int second = 1000;
            string message = "{}";
            // Registers alarm 1000, the id CancelAlarm below uses, with an empty JSON object as
            // its message.
            PPPlugController.Instance.RegisterAlarm (uniqueId, second, message);
        }

        public void CancelAlarm ()
        {
            PPUtils.Log ("PP::CancelAlarm");

            int uniqueId = 1000;
            PPPlugController.Instance.CancelAlarm (uniqueId);
        }

        public void OpenMemberApprovePurchase ()
        {
            PPUtils.Log ("PP::OpenMemberApprovePurchase");

            PPPlugController.Instance.OpenMemberApprovePurchase (new PPEventHandler ((string succ) => {
                PPUtils.Log ("OpenMemberApprovePurchase succ: ", succ);
            }, (string fail) => {
                PPUtils.Log ("OpenMemberApprovePurchase fail: ", fail);
            }));
        }

        public void SetExternReferrer ()
        {
            PPUtils.Log ("PP::SetExternReferrer");
            
            PPPlugController.Instance.SetExternReferrer ();
        }

        #endregion // PP Platform Windows Methods
        
        
        #region PP Platform Svaged Methods
		
		public void IsPushAllow ()
		{
			PPUtils.Log ("PP::IsPushAllow : " + PPPlugController.Instance.IsPushAllow ());
		}
		
		/// <summary>
		/// With the default, a caller that passes no argument enables push. The value is logged as
		/// "True" or "False" before it is set.
		/// </summary>
		public void SetPushAllow (bool allow = true)
		{
			PPUtils.Log ("PP::SetPushAllow - allow: " + allow.ToString ());
			
			PPPlugController.Instance.SetPushAllow (allow);
		}
		
		public void PushPublish (string memberIds, string message)
		{
			PPUtils.Log ("PP::PushPublish - memberIds: " + memberIds + ", message: " + message);
			
			// Splits on '|' so one string can carry several ids. "111|222" gives ["111", "222"], a
			// trailing '|' adds an empty last element, and an empty string yields one empty id.
			string[] ids = memberIds.Split ('|');
			
			// The message string is passed on as given, unlike PushSend, which builds the request
			// body itself.
			PPPlugController.Instance.PushPublish (ids, message, new PPEventHandler ((string msg) => {
				PPUtils.Log ("PushPublish succ: ", msg);
			}, (string msg) => {
				PPUtils.Log ("PushPublish fail: ", msg);
			}));
		}
		
		public void IsLocalPushAllow ()
		{
			// Logs the result in the same expression, as IsPushAllow does for the remote flag.
			PPUtils.Log ("PP::IsLocalPushAllow : " + PPPlugController.Instance.IsLocalPushAllow ());
		}
		
		public void SetLocalPushAllow (bool allow = true)
		{
			PPUtils.Log ("PP::SetLocalPushAllow - allow: " + allow.ToString ());
			
			// Sets the flag directly; UpdateLocalPushAllow instead flips whatever the current
			// value is.
			PPPlugController.Instance.SetLocalPushAllow (allow);
		}
		
		#endregion
    }
}
