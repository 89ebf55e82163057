/*
 * Drives the plugin controller from public methods and logs what comes back. Start subscribes
 * logging handlers to the controller's events and finds the content panel; OnDestroy removes the
 * same handlers. The public methods parse their string arguments (pipe-delimited fields or enum
 * names), call the controller and log the success or failure reply from callbacks. Login and the
 * profile-opening methods hide the content panel before the call and show it again from both
 * callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

// for using functions
using SelleDor.Unity;

using System;

public class WindowsScript : MonoBehaviour {
    /// <summary>
    /// Fixed address list read only by getUrl, which returns one entry at random.
    /// </summary>
    private string[] urls = new string[]{
        "http://billing.example\\/Store\\/rds.example?act=pay&site_id=SITE&site_srl=10000000&svc_code=SERVICE&location=LOCATION0001&site_tid=10000000%3A1000000000&user_ip=203.0.113.10&seed=0&fingerprint=FINGERPRINT_PLACEHOLDER",
        "http://portal.example",
        "http://portal-plus.example"
    };

    // Use this for initialization
    void Start () {
        // init callback
        PPPlugController.Instance.OnViewClose += OnViewClose;
        PPPlugController.Instance.OnProfileChange += OnProfileChange;
        PPPlugController.Instance.OnRetryPurchase += OnRetryPurchase;
        PPPlugController.Instance.OnRetryUnfinishedPurchaseStart += OnRetryUnfinishedPurchaseStart;
        PPPlugController.Instance.OnRetryUnfinishedPurchaseEnd += OnRetryUnfinishedPurchaseEnd;
        PPPlugController.Instance.OnPushReceived += OnPushReceived;
        PPPlugController.Instance.onPushClicked += OnPushClicked;
        PPPlugController.Instance.OnNewbie += OnNewbie;

        // The panel is looked up by absolute path only when no reference is set yet; if nothing
        // matches, gameObj stays null and later calls to activateContent throw.
        if (gameObj == null)
        {
            gameObj = GameObject.Find("/Canvas/ContentPanel");   
        }
    }

    /// <summary>
    /// Removes exactly the handlers Start added; otherwise the controller's events would keep
    /// delegates bound to this destroyed component.
    /// </summary>
    void OnDestroy() {
        // remove callback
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
    /// The event handlers below only write the event name and its message to the log; OnPushClicked
    /// receives no message.
    /// </summary>
    void OnViewClose(string msg)
    {
        PPUtils.Log("OnViewClose", msg);
    }

    void OnProfileChange(string msg)
    {
        PPUtils.Log("OnProfileChange", msg);
    }

    void OnRetryPurchase(string msg)
    {
        PPUtils.Log("OnRetryPurchase", msg);
    }

    void OnRetryUnfinishedPurchaseStart(string msg)
    {
        PPUtils.Log("OnRetryUnfinishedPurchaseStart", msg);
    }

    void OnRetryUnfinishedPurchaseEnd(string msg)
    {
        PPUtils.Log("OnRetryUnfinishedPurchaseEnd", msg);
    }

    void OnIncompletePurchase(string msg)
    {
        PPUtils.Log("OnIncompletePurchase", msg);
    }

    void OnPushReceived(string msg)
    {
        PPUtils.Log("OnPushReceived", msg);
    }

    void OnPushClicked()
    {
        PPUtils.Log("onPushClicked");
    }

    void OnNewbie(string msg)
    {
        PPUtils.Log("OnNewbie", msg);
    }

    /// <summary>
    /// Builds the initialization settings as JSON and hands them to the controller. App id, key,
    /// secret, server and log level come from SelleDorSettings; UDID sharing is off, while Android
    /// IMEI use and analytics are on.
    /// </summary>
    public void Init()
    {
        PPUtils.Log("PP::Init");
        PropertyBuilder builder = new PropertyBuilder(
            SelleDorSettings.BribevelAppId,
            SelleDorSettings.BribevelAppKey,
            SelleDorSettings.BribevelAppSecret
        )
        .TargetServer(SelleDorSettings.TargetServer)
        .LogLevel(SelleDorSettings.LogLevel)
        .ShareUdid(false)
        .AndroidUseImei(true)
        .UseAnalytics(true);
        // The Android options are chained onto the same builder, so they end up in the JSON
        // produced below.
        builder
        .AndroidMarket(SelleDorSettings.AndroidMarket)
        .AndroidScreenOrientation(SelleDorSettings.AndroidScreenOrientation)
        .AndroidCsboardOrientation(SelleDorSettings.AndroidCSBoardOrientation);
        // ToJSON runs after every option is set; options added after this line would not reach
        // Initialize.
        string json = builder.ToJSON();
        PPPlugController.Instance.Initialize(json);
    }
    

    /// <summary>
    /// Hides the content panel while the login runs and re-enables it from either callback, so the
    /// panel comes back whether login succeeds or fails.
    /// </summary>
    public void Login()
    {
        activateContent(gameObj, false);

        PPUtils.Log("PP::Login");
        PPPlugController.Instance.Login(new PPEventHandler(
        (msg) =>
        {
            PPUtils.Log("Login succ: ", msg);
            activateContent(gameObj, true);
        },
        (msg) =>
        {
            PPUtils.Log("Login fail: ", msg);
            activateContent(gameObj, true);
        }
        ));
    }

    /// <summary>
    /// Only logs the reply; unlike Login, the content panel is not touched.
    /// </summary>
    public void Logout()
    {
        PPUtils.Log("PP::Logout");
        PPPlugController.Instance.Logout(new PPEventHandler(
        (msg) =>
        {
            PPUtils.Log("Logout succ: ", msg);
        },
        (msg) =>
        {
            PPUtils.Log("Logout fail: ", msg);
        }
        ));
    }

    /// <summary>
    /// Expects two pipe-separated booleans, advertise first and night messages second: "true|false"
    /// gives advertise true and messageNight false. Boolean.Parse ignores case and surrounding
    /// spaces and throws FormatException on other text; fewer than two fields throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void SetAdvertisePolicy(string paramStr)
    {
        PPUtils.Log("PP::SetAdvertisePolicy paramStr : " + paramStr);
        string[] paramTokens = StringUtil.SplitParam(paramStr, '|');
        bool advertise = Boolean.Parse(paramTokens[0]);
        bool messageNight = Boolean.Parse(paramTokens[1]);
        PPPlugController.Instance.SetAdvertisePolicy(advertise, messageNight);
    }

    /// <summary>
    /// Calls the controller synchronously and only logs the returned flag; nothing is returned to
    /// the caller.
    /// </summary>
    public void IsAdvertiseTerm()
    {
        PPUtils.Log("PP::IsAdvertiseTerm");
        bool result = PPPlugController.Instance.IsAdvertiseTerm();
        PPUtils.Log("result: " + result);
    }

    public void IsAdvertiseNightTerm()
    {
        PPUtils.Log("PP::IsAdvertiseNightTerm");
        bool result = PPPlugController.Instance.IsAdvertiseNightTerm();
        PPUtils.Log("result: " + result);
    }

    /// <summary>
    /// OpenTermsAndPolicy, CheckImeiTerms, CheckMaintenanceBanner and GetProfileAll share one
    /// shape: log the call, invoke the controller, then log the success or failure message.
    /// </summary>
    public void OpenTermsAndPolicy()
    {
        PPUtils.Log("PP::OpenTermsAndPolicy");
        PPPlugController.Instance.OpenTermsAndPolicy(new PPEventHandler(
        (msg) =>
        {
            PPUtils.Log("OpenTermsAndPolicy succ: ", msg);
        },
        (msg) =>
        {
            PPUtils.Log("OpenTermsAndPolicy fail: ", msg);
        }
        ));
    }

    public void CheckImeiTerms()
    {
        PPUtils.Log("PP::CheckImemTerms");
        PPPlugController.Instance.CheckImeiTerms(new PPEventHandler(
        (msg) =>
        {
            PPUtils.Log("CheckImemTerms succ: ", msg);
        },
        (msg) =>
        {
            PPUtils.Log("CheckImemTerms fail: ", msg);
        }
        ));
    }

    public void CheckMaintenanceBanner()
    {
        PPUtils.Log("PP::CheckMaintenanceBanner");
        PPPlugController.Instance.CheckMaintenanceBanner(new PPEventHandler(
        (msg) =>
        {
            PPUtils.Log("CheckMaintenanceBanner succ: ", msg);
        },
        (msg) =>
        {
            PPUtils.Log("CheckMaintenanceBanner fail: ", msg);
        }
        ));
    }

    /// <summary>
    /// Passes an empty string as the first argument; the replies are only logged.
    /// </summary>
    public void OpenCustomerCenter()
    {
        PPUtils.Log("PP::OpenCustomerCenter");
        PPPlugController.Instance.OpenCustomerCenter(string.Empty, new PPEventHandler(
        (msg) =>
        {
            PPUtils.Log("OpenCustomerCenter succ: ", msg);
        },
        (msg) =>
        {
            PPUtils.Log("OpenCustomerCenter fail: ", msg);
        }
        ));
    }

    /// <summary>
    /// profileTypeString must be a Constants.ProfileType member name (case-sensitive) or a numeric
    /// value; unknown text throws ArgumentException. The panel is hidden before parsing, so a throw
    /// here leaves it hidden.
    /// </summary>
    public void OpenProfile(string profileTypeString)
    {
        activateContent(gameObj, false);

        PPUtils.Log("PP::OpenProfile - profileType:" + profileTypeString);
        Constants.ProfileType profileType = (Constants.ProfileType)Enum.Parse(typeof(Constants.ProfileType), profileTypeString);
        PPPlugController.Instance.OpenProfile(profileType, new PPEventHandler(
        (msg) =>
        {
            PPUtils.Log("OpenProfile succ: ", msg);
            activateContent(gameObj, true);
        },
        (msg) =>
        {
            PPUtils.Log("OpenProfile fail: ", msg);
            activateContent(gameObj, true);
        }
        ));
    }

    /// <summary>
    /// Expects "flag|url": "true|img.png" gives isBG true and imageURL img.png. The URL is only the
    /// second field, so a URL containing '|' is cut at that character. Panel handling matches
    /// Login.
    /// </summary>
    public void OpenProfileImage(string paramStr)
    {
        activateContent(gameObj, false);

        PPUtils.Log("PP::OpenProfileImage paramStr : " + paramStr);
        string[] paramTokens = StringUtil.SplitParam(paramStr, '|');
        bool isBG = Boolean.Parse(paramTokens[0]);
        string imageURL = paramTokens[1];
        PPPlugController.Instance.OpenProfileImage(isBG, imageURL, new PPEventHandler(
           (msg) =>
           {
               PPUtils.Log("OpenProfileImage succ: ", msg);
               activateContent(gameObj, true);
           },
            (msg) =>
            {
                PPUtils.Log("OpenProfileImage fail: ", msg);
                activateContent(gameObj, true);
            }
       ));
    }

    public void GetProfileAll()
    {
        PPUtils.Log("PP::GetProfileAll");
        PPPlugController.Instance.GetProfileAll(new PPEventHandler(
        (msg) =>
        {
            PPUtils.Log("GetProfileAll succ: ", msg);
        },
        (msg) =>
        {
            PPUtils.Log("GetProfileAll fail: ", msg);
        }
        ));
    }

    /// <summary>
    /// Uses the same name parsing as OpenProfile but reads the profile without hiding the content
    /// panel.
    /// </summary>
    public void GetProfile(string profileTypeString)
    {
        PPUtils.Log("PP::GetProfile");
        Constants.ProfileType profileType = (Constants.ProfileType)Enum.Parse(typeof(Constants.ProfileType), profileTypeString);
        PPPlugController.Instance.GetProfile(profileType, new PPEventHandler(
        (msg) =>
        {
            PPUtils.Log("GetProfile succ: ", msg);
        },
        (msg) =>
        {
            PPUtils.Log("GetProfile fail: ", msg);
        }
        ));
    }

    /// <summary>
    /// Expects "method|url|body": "post|/items|" sends POST to /items with a null body, because an
    /// empty third field becomes null. Fewer than three fields throws IndexOutOfRangeException, and
    /// a body containing '|' keeps only the part before it.
    /// </summary>
    public void Reqeust(string paramStr)
    {
        PPUtils.Log("PP::Reqeust paramStr : " + paramStr);

        string[] paramTokens = StringUtil.SplitParam(paramStr, '|');
        string url = paramTokens[1];

        string body = paramTokens[2] != "" ? paramTokens[2] : null;
        string method = paramTokens[0].ToUpper();

        PPPlugController.Instance.Request(url, body, method, true, null, new PPEventHandler(
        (msg) =>
        {
            PPUtils.Log("reqeustPost succ: ", msg);
        },
        (msg) =>
        {
            PPUtils.Log("reqeustPost fail: ", msg);
        }
        ));
    }

    /// <summary>
    /// This method and every method down to MessageBox only log the call and a warning; any
    /// arguments they take are ignored.
    /// </summary>
    public void LoginByBribevelWeb(string accessToken)
    {
        PPUtils.Log("PP::LoginByBribevelWeb");
        PPUtils.LogWarning("Only Windows works");
    }

    public void InitWebBrowser()
    {
        PPUtils.Log("PP::InitWebBrowser");
        PPUtils.LogWarning("Only Windows works");
    }

    public void NavigateModal1()
    {
        PPUtils.Log("PP::NavigateModal1");
        PPUtils.LogWarning("Only Windows works");
    }

    public void NavigateModal2(string url = null)
    {
        PPUtils.Log("PP::NavigateModal2");
        PPUtils.LogWarning("Only Windows works");
    }

    public void Navigate1()
    {
        PPUtils.Log("PP::Navigate1");
        PPUtils.LogWarning("Only Windows works");
    }

    public void Navigate2(string url = null)
    {
        PPUtils.Log("PP::Navigate2");
        PPUtils.LogWarning("Only Windows works");
    }

    public void MessageBox()
    {
        PPUtils.Log("PP::MessageBox");
        PPUtils.LogWarning("Only Windows works");
    }

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so with three entries the index is 0, 1
    /// or 2.
    /// </summary>
    private string getUrl()
    {
        return urls[UnityEngine.Random.Range(0, urls.Length)];
    }

    /// <summary>
    /// Content panel found in Start and shared by every method that hides and restores it.
    /// </summary>
    private GameObject gameObj;
    /// <summary>
    /// A thin wrapper over SetActive; content must be non-null.
    /// </summary>
    private void activateContent(GameObject content, bool active)
    {
        content.SetActive(active);
    }
}
