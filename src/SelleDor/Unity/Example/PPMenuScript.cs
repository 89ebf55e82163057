/*
 * Sample menu that draws two columns of IMGUI buttons, each of which starts one call on the
 * PPPlugController or PPInteractiveWebview singleton and logs the result through PPUtils.Log.
 * Start subscribes handlers to the singletons' events and OnDestroy removes the same set, so the
 * two lists must stay in step. The init button builds a property JSON from SelleDorSettings and
 * hands it to PPPlugController.Initialize. CalculateUIProperty picks font and button sizes from
 * the screen width, and OnGUI stacks the buttons using those sizes on every GUI pass.
 */
using UnityEngine;

using System.Collections.Generic;

using GAF;
using GAF.Core;

using SelleDor.Unity;

namespace SelleDor.Unity.Example {
public class PPMenuScript : MonoBehaviour {
	bool storeReady = false;
	private Vector2 scrollPosition = new Vector2 (0,0);

	/// <summary>
	/// Each += registers a method of this object on a singleton. OnDestroy must remove exactly the
	/// same set, or the singleton would keep calling into this object after it is destroyed.
	/// </summary>
	void Start () {
		PPPlugController.Instance.OnViewClose+=OnViewClose;
		PPPlugController.Instance.OnProfileChange+=OnProfileChange;
		PPPlugController.Instance.OnRetryPurchase+=OnRetryPurchase;
		PPPlugController.Instance.OnRetryUnfinishedPurchaseStart+=OnRetryUnfinishedPurchaseStart;
		PPPlugController.Instance.OnRetryUnfinishedPurchaseEnd+=OnRetryUnfinishedPurchaseEnd;
		PPInteractiveWebview.Instance.OnSpinnerBegin+=OnWebviewBegin;
		PPInteractiveWebview.Instance.OnSpinnerEnd+=OnWebviewComplete;

	}

	void OnDestroy(){
		PPPlugController.Instance.OnViewClose-=OnViewClose;
		PPPlugController.Instance.OnProfileChange-=OnProfileChange;
		PPPlugController.Instance.OnRetryPurchase-=OnRetryPurchase;
		PPPlugController.Instance.OnRetryUnfinishedPurchaseStart-=OnRetryUnfinishedPurchaseStart;
		PPPlugController.Instance.OnRetryUnfinishedPurchaseEnd-=OnRetryUnfinishedPurchaseEnd;
		PPInteractiveWebview.Instance.OnSpinnerBegin-=OnWebviewBegin;
		PPInteractiveWebview.Instance.OnSpinnerEnd-=OnWebviewComplete;		
	}

	void OnLogin( string success, string fail){
	}

	void OnViewClose( string msg ) {
		PPUtils.Log( "OnViewClose", msg );
	}

	void OnProfileChange( string msg ) {
		PPUtils.Log( "OnProfileChange", msg );
	}

	void OnRetryPurchase( string msg ) {
		PPUtils.Log( "OnRetryPurchase", msg );
	}

	void OnRetryUnfinishedPurchaseStart( string msg ) {
		PPUtils.Log( "OnRetryUnfinishedPurchaseStart", msg );
	}
	
	void OnRetryUnfinishedPurchaseEnd( string msg ) {
		PPUtils.Log( "OnRetryUnfinishedPurchaseEnd", msg );
	}
	

	void OnIncompletePurchase( string msg) {
		PPUtils.Log( "OnIncompletePurchase", msg );
	}

	void OnWebviewBegin( ) {
		PPUtils.Log( "OnWebviewBegin" );
	}
	
	void OnWebviewComplete( ) {
		PPUtils.Log( "OnWebviewComplete" );
	}

	private void Init(){
		// The builder collects the app credentials and options from SelleDorSettings; these calls
		// only set values before ToJSON.
		PropertyBuilder builder = new PropertyBuilder (SelleDorSettings.BribevelAppId, SelleDorSettings.BribevelAppKey, SelleDorSettings.BribevelAppSecret)
			.TargetServer (SelleDorSettings.TargetServer)
			.LogLevel (SelleDorSettings.LogLevel)
			.ShareUdid (false)
			.AndroidUseImei (true)
			.UseAnalytics (true);
		
		PropertyBuilder skeleton  = builder.AndroidMarket (SelleDorSettings.AndroidMarket)
			.AndroidScreenOrientation (SelleDorSettings.AndroidScreenOrientation)
			.AndroidCsboardOrientation (SelleDorSettings.AndroidCSBoardOrientation);
		string propertyJson = builder.ToJSON ();
		
		// Initialize receives the whole configuration as the single JSON string produced by
		// ToJSON.
		PPPlugController.Instance.Initialize ( propertyJson );
	}
	
	/// <summary>
	/// Button width is half the screen minus 50 at every size, while font size and button height
	/// step down through four tiers using strict greater-than checks. For example, Screen.width
	/// 1000 gives btnWidth 450, fontSize 24 and btnHeight 60. A width of exactly 1200 still falls
	/// into the 24/60 tier.
	/// </summary>
	public static void CalculateUIProperty(out int fontSize, out int btnWidth, out int btnHeight) {
		btnWidth = Screen.width / 2 - 50;

		if(Screen.width > 1200){
			fontSize = 32;
			btnHeight = 80;
		} else if (Screen.width > 900) {
			fontSize = 24;
			btnHeight = 60;
		} else if (Screen.width > 600) {
			fontSize = 20;
			btnHeight = 50;
		} else {
			fontSize = 16;
			btnHeight = 40;
		}

	}


	void Update() {
		
	}
	
	/// <summary>
	/// Styles and layout are rebuilt on every OnGUI call, so sizes follow the current Screen.width.
	/// The left column sits at x 20 and the right column at Screen.width/2 + 20. With btnWidth of
	/// Screen.width/2 - 50 this leaves a 50-pixel gap: at width 1000 the left buttons span 20 to
	/// 470 and the right column starts at 520.
	/// </summary>
	void OnGUI() {
		GUIStyle labelStyle = new GUIStyle("label");
		GUIStyle btnStyle = new GUIStyle("button");
		
		GUIStyle progressStyle = new GUIStyle("label");
		progressStyle.fontSize = 30;
		progressStyle.fontStyle = FontStyle.Bold;
		
		int btnWidth = 0;
		int btnHeight = 0;
		int fontSize = 0;

		CalculateUIProperty (out fontSize, out btnWidth, out btnHeight);

		int startY = 50;
		// Row spacing is the button height plus a 20-pixel gap. At width 1000 that is 80, so
		// left-column buttons start at y 50, 130, 210 and so on.
		int addY = btnHeight + 20;

		labelStyle.fontSize = fontSize;
		btnStyle.fontSize = fontSize;
		
		//label
		GUI.Label( new Rect(10, 0, Screen.width, 50), "This is main sample scene", progressStyle);
		
		//buttons
		Rect btnRect = new Rect(20, startY, btnWidth, btnHeight);
		// GUI.Button returns true only for the pass in which the click completes, so each click
		// runs Init exactly once, and every further click runs it again.
		if ( GUI.Button(btnRect, "init", btnStyle) ) {
			PPUtils.Log("[OnGUI]::init");
			this.Init();
		}


		btnRect.y += addY;
		if (GUI.Button(btnRect, "login", btnStyle)) {
			PPUtils.Log("[OnGUI]::checkMaintenanceBanner");
            // Login is started only from the success callback of CheckMaintenanceBanner. If that
            // check fails, only the failure is logged and no login is attempted.
            PPPlugController.Instance.CheckMaintenanceBanner(new PPEventHandler((string msg) => {
                PPUtils.Log("CheckMaintenanceBanner succ: ", msg);
                PPUtils.Log("[OnGUI]::login");
                PPPlugController.Instance.Login(new PPEventHandler((string msg2) => {
                    PPUtils.Log("login succ: ", msg2);
                }, (msg2) =>
                {
                    PPUtils.Log("login fail: ", msg2);
                }));
            }, (string msg) =>
            {
                PPUtils.Log("CheckMaintenanceBanner fail: ", msg);
            }));
		}


		btnRect.y += addY;
		if (GUI.Button(btnRect, "openDashboard", btnStyle)) {
			PPUtils.Log("[OnGUI]::openDashboard");
			// Null is passed instead of a handler, so nothing about this call's result is logged
			// here.
			PPPlugController.Instance.OpenDashboard( null );
		}
		
		btnRect.y += addY;
		if (GUI.Button(btnRect, "openPromotionBanner", btnStyle)) {
			PPUtils.Log("[OnGUI]::openPromotionBanner");
            string bannerPayload = "banner payload";
            PPPlugController.Instance.OpenPromotionBanner( bannerPayload, new PPEventHandler(( string msg ) => {
				PPUtils.Log("OpenPromotionBanner succ: ", msg);
			}, ( string msg ) => {
				PPUtils.Log("OpenPromotionBanner fail: ", msg);
			})
            );
		}

		btnRect.y += addY;
		if (GUI.Button(btnRect, "openCustomerCenter", btnStyle)) {
			PPUtils.Log("[OnGUI]::openCustomerCenter");
			PPPlugController.Instance.OpenCustomerCenter(string.Empty, null);
		}

		btnRect.y += addY;
		if (GUI.Button(btnRect, "purchase", btnStyle)) {
            PPUtils.Log("[OnGUI]::testPayment");
            PPPlugController.Instance.Purchase("inappid", new PPEventHandler((string msg) => {
                PPUtils.Log("request purchase suc: ", msg);
			}, (string msg) => {
                PPUtils.Log("request purchase fail: ", msg);
			}));
		}

		btnRect.y += addY;
		if (GUI.Button(btnRect, "OpenInteractiveWebView", btnStyle)) {
			PPUtils.Log("[OnGUI]::OpenInteractiveWebView");
			// Both calls start in the same click: LoadWebview doesn't wait for the
			// checkMaintenance result, and each call reports through its own handler.
			PPInteractiveWebview.Instance.checkMaintenance(new PPEventHandler((string msg) => {
                PPUtils.Log("InteractiveWebView checkMaintenance suc: ", msg);
			}, (string msg) => {
                PPUtils.Log("InteractiveWebView checkMaintenance fail: ", msg);
			}));
			// The page is addressed by a path under StreamingAssets, which UniWebViewHelper turns
			// into a URL.
			PPInteractiveWebview.Instance.LoadWebview( UniWebViewHelper.streamingAssetURLForPath("SelleDorSDK/exchange_sample.html") , false, new PPEventHandler((string msg) => {
                PPUtils.Log("OpenInteractiveWebView suc: ", msg);
			}, (string msg) => {
                PPUtils.Log("OpenInteractiveWebView fail: ", msg);
			}));
		}

		// For the second column, x moves right and y restarts at startY, so its rows line up with
		// those of the first column.
		btnRect.x = Screen.width / 2 + 20;
		btnRect.y = startY;
		if (GUI.Button(btnRect, "change scene to another scene", btnStyle)) {
			// Loading another scene by name destroys this component unless it is kept across
			// loads. Destroying it runs OnDestroy, which detaches the event handlers.
			Application.LoadLevel("PPSampleAnotherScene");
		}

		btnRect.y += addY;
		if (GUI.Button(btnRect, "nickname profile", btnStyle)) {
			PPUtils.Log("[OnGUI]::openProfile for Nickname");
			// The nickname and image profile buttons differ only in the Constants.ProfileType
			// value they pass.
			PPPlugController.Instance.OpenProfile(Constants.ProfileType.nickname, new PPEventHandler((string msg) => {
				PPUtils.Log("request openProfile for nickname suc: ", msg);
			}, (string msg) => {
				PPUtils.Log("request openProfile for nickname fail: ", msg);
                System.Collections.Generic.Dictionary<string,object> dic = JSON.FromJson<System.Collections.Generic.Dictionary<string,object>>(msg);
			}));
		}

		btnRect.y += addY;
		if (GUI.Button(btnRect, "image profile", btnStyle)) {
            PPUtils.Log("[OnGUI]::openProfile for image");
			PPPlugController.Instance.OpenProfile(Constants.ProfileType.image, new PPEventHandler((string msg) => {
				PPUtils.Log("request openProfile for image suc: ", msg);
			}, (string msg) => {
				PPUtils.Log("request openProfile for image fail: ", msg);
			}));
		}

        btnRect.y += addY;
        if (GUI.Button(btnRect, "LoginByExternProvider", btnStyle))
        {
            PPPlugController.Instance.LoginByExternProvider( Constants.ServiceProvider.sns, "1234", "provideaccesstoken", "ci", string.Empty, new PPEventHandler((string msg) =>
            {
                PPUtils.Log("LoginByExternProvider suc: ", msg);
            }, (string msg) =>
            {
                PPUtils.Log("LoginByExternProvider fail: ", msg);
            }));
        }

        btnRect.y += addY;
        if (GUI.Button(btnRect, "LogoutByExternProvider", btnStyle))
        {
            // Logout, unregister and revoke all pass Constants.ServiceProvider.kakao and only log
            // the returned message.
            PPPlugController.Instance.LogoutByExternProvider(Constants.ServiceProvider.kakao, new PPEventHandler((string msg) =>
            {
                PPUtils.Log("LogoutByExternProvider suc: ", msg);
            }, (string msg) =>
            {
                PPUtils.Log("LogoutByExternProvider fail: ", msg);
            }));
        }

        btnRect.y += addY;
        if (GUI.Button(btnRect, "UnregisterMemberByExternProvider", btnStyle))
        {
            PPPlugController.Instance.UnregisterMemberByExternProvider(Constants.ServiceProvider.kakao, new PPEventHandler((string msg) =>
            {
                PPUtils.Log("UnregisterMemberByExternProvider suc: ", msg);
            }, (string msg) =>
            {
                PPUtils.Log("UnregisterMemberByExternProvider fail: ", msg);
            }));
        }

        btnRect.y += addY;
        if (GUI.Button(btnRect, "RevokeMemberByExternProvider", btnStyle))
        {
            PPPlugController.Instance.RevokeMemberByExternProvider(Constants.ServiceProvider.kakao, new PPEventHandler((string msg) =>
            {
                PPUtils.Log("RevokeMemberByExternProvider suc: ", msg);
            }, (string msg) =>
            {
                PPUtils.Log("RevokeMemberByExternProvider fail: ", msg);
            }));
        }

    }
}

}
