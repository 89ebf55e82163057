/*
 * Draws a Unity sample menu with immediate-mode GUI, where each button calls the PPPlugController
 * singleton and logs its success or failure reply. Start subscribes five handlers to controller
 * events and OnDestroy removes the same five, so the singleton keeps no delegates pointing at a
 * destroyed menu. Most handlers only log the message. The retry-purchase handler parses its JSON
 * and completes the purchase. OnGUI rebuilds its styles and layout on every call and places
 * buttons in two columns sized by PPMenuScript.CalculateUIProperty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SelleDor.Unity.Example
{
    public class PPAnotherMenuScript : MonoBehaviour
    {
        Vector2 scrollPosition = new Vector2(0, 0);

        // Use this for initialization
        void Start()
        {
            // Subscriptions go on the shared singleton, so each one here must have a matching
            // removal in OnDestroy.
            PPPlugController.Instance.OnProfileChange += OnProfileChange;
            PPPlugController.Instance.OnViewClose += OnViewClose;

            PPPlugController.Instance.OnRetryPurchase += OnRetryPurchase;
            PPPlugController.Instance.OnRetryUnfinishedPurchaseStart += OnRetryUnfinishedPurchaseStart;
            PPPlugController.Instance.OnRetryUnfinishedPurchaseEnd += OnRetryUnfinishedPurchaseEnd;
        }

        void OnDestroy()
        {
            // Removes exactly the handlers added in Start. If this were skipped, reloading the
            // scene would stack duplicate handlers on the singleton.
            PPPlugController.Instance.OnProfileChange -= OnProfileChange;
            PPPlugController.Instance.OnViewClose -= OnViewClose;

            PPPlugController.Instance.OnRetryPurchase -= OnRetryPurchase;
            PPPlugController.Instance.OnRetryUnfinishedPurchaseStart -= OnRetryUnfinishedPurchaseStart;
            PPPlugController.Instance.OnRetryUnfinishedPurchaseEnd -= OnRetryUnfinishedPurchaseEnd;
        }

        void OnProfileChange(string msg)
        {
            PPUtils.Log("OnProfileChange", msg);
        }

        void OnViewClose(string msg)
        {
            PPUtils.Log("OnViewClose", msg);
        }

        /// <summary>
        /// Expects a JSON object whose "value" entry is itself an object with string fields
        /// transaction_id and pay_id. A missing key makes the dictionary indexer throw
        /// KeyNotFoundException. A non-string value becomes null through the as cast.
        /// </summary>
        void OnRetryPurchase(string msg)
        {
            PPUtils.Log("OnRetryPurchase2", msg);
            var result = JSON.FromJson<Dictionary<string, object>>(msg);
            var product = result["value"] as Dictionary<string, object>;
            var transaction_id = product["transaction_id"] as string;
            var pay_id = product["pay_id"] as string;

            // The handler argument is null, so this menu logs no reply for the finished purchase.
            PPPlugController.Instance.FinishPurchase(transaction_id, pay_id, null);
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

        void OnGUI()
        {
            // New styles are built on each OnGUI call, so font changes below never carry over
            // between calls.
            GUIStyle sLabel = new GUIStyle("label");
            GUIStyle sButton = new GUIStyle("button");
            GUIStyle sHeader = new GUIStyle("label");
            sHeader.fontSize = 30;
            sHeader.fontStyle = FontStyle.Bold;

            // calculate ui rectangle properties
            int uiWidth = 0;
            int uiHeight = 0;
            int uiFontSize = 0;
            // Fills the font size and the button width and height from the shared menu script, so
            // both sample scenes lay out the same way.
            PPMenuScript.CalculateUIProperty(out uiFontSize, out uiWidth, out uiHeight);

            // draw buttons and output area
            float x = 10;
            float y = 50;
            float w = uiWidth;
            float h = uiHeight;
            // Vertical distance between button tops is the button height plus a 20-pixel gap. For
            // example, h = 60 gives step = 80, so buttons start at y = 50, 130, 210.
            float step = h + 20;

            sLabel.fontSize = uiFontSize;
            sButton.fontSize = uiFontSize;

            // The header takes the band from y = 0 to y = 50, just above where the first button
            // starts.
            GUI.Label(new Rect(x, 0, Screen.width, y), "This is another sample scene", sHeader);

            // The left column starts at x = 20. One rect is reused and moved down by step after
            // each button.
            x = x + 10; Rect rect = new Rect(x, y, w, h);
            if (GUI.Button(rect, "CheckPublisherPolicy", sButton))
            {
                // PPEventHandler takes the success callback first and the failure callback second.
                PPPlugController.Instance.CheckPublisherPolicy(new PPEventHandler(
                    msg => { PPUtils.Log("CheckPublisherPolicy suc: ", msg); },
                    msg => { PPUtils.Log("CheckPublisherPolicy fail: ", msg); }));
            }
            // The rect moves down after every button, whether or not it was pressed, so the layout
            // stays fixed.
            rect.y += step;

            if (GUI.Button(rect, "autologinWithSNS", sButton))
            {
                PPPlugController.Instance.AutologinWithSNS(new PPEventHandler(
                    msg => { PPUtils.Log("autologinWithSNS suc: ", msg); },
                    msg => { PPUtils.Log("autologinWithSNS fail: ", msg); }));
            }
            rect.y += step;

            if (GUI.Button(rect, "loginByGuest", sButton))
            {
                PPPlugController.Instance.LoginByGuest(new PPEventHandler(
                    msg => { PPUtils.Log("loginByGuest suc: ", msg); },
                    msg => { PPUtils.Log("loginByGuest fail: ", msg); }));
            }
            rect.y += step;

            if (GUI.Button(rect, "loginByFacebook", sButton))
            {
                PPPlugController.Instance.LoginBySNS(Constants.ServiceProvider.facebook, new PPEventHandler(
                    msg => { PPUtils.Log("loginBySNS suc: ", msg); },
                    msg => { PPUtils.Log("loginBySNS fail: ", msg); }));
            }
            rect.y += step;


            if (GUI.Button(rect, "loginByGoogle", sButton))
            {
                PPUtils.Log("[OnGUI]::loginByGoogle");
                PPPlugController.Instance.LoginBySNS(Constants.ServiceProvider.google, new PPEventHandler(
                    msg => { PPUtils.Log("loginBySNS suc: ", msg); },
                    msg => { PPUtils.Log("loginBySNS fail: ", msg); }));
            }
            rect.y += step;

            if (GUI.Button(rect, "loginByNaver", sButton))
            {
                PPUtils.Log("[OnGUI]::loginByNaver");
                PPPlugController.Instance.LoginBySNS(Constants.ServiceProvider.naver, new PPEventHandler(
                    msg => { PPUtils.Log("loginBySNS suc: ", msg); },
                    msg => { PPUtils.Log("loginBySNS fail: ", msg); }));
            }
            rect.y += step;

            if (GUI.Button(rect, "loginByKakao", sButton))
            {
                PPUtils.Log("[OnGUI]::loginByKakao");
                var accessToken = "access token from kakao";
                // Unlike the Facebook, Google and Naver buttons, this one uses the LoginBySNS
                // overload that also takes an access-token string.
                PPPlugController.Instance.LoginBySNS(Constants.ServiceProvider.kakao, accessToken, new PPEventHandler(
                    msg => { PPUtils.Log("loginBySNS suc: ", msg); },
                    msg => { PPUtils.Log("loginBySNS fail: ", msg); }));
            }

            // Starts the right column. Screen.width / 2 uses integer division, so a
            // 1080-pixel-wide screen gives x = 540 + 20 = 560.
            rect.x = (Screen.width / 2) + 20;
            // Resets to the same top as the left column so the two columns line up.
            rect.y = 50;
            if (GUI.Button(rect, "change scene to main scene", sButton))
            {
                Application.LoadLevel("PPSampleScene");
            }
            rect.y += step;

            if (GUI.Button(rect, "grantPermissions", sButton))
            {
                PPUtils.Log("[OnGUI]::grantPermissions");
                // The three requested permissions go to HasPermissions. The array it returns is
                // what gets passed on to GrantPermissions.
                var denialPermissions = PPPlugController.Instance.HasPermissions(new Constants.Android.Permission[]{
                        Constants.Android.Permission.CAMERA,
                        Constants.Android.Permission.READ_PHONE_STATE,
                        Constants.Android.Permission.GET_ACCOUNTS});

                // The grant request is made only when the returned array has at least one entry.
                // An empty array means no call at all.
                if (0 < denialPermissions.Length) { 
                    PPPlugController.Instance.GrantPermissions(denialPermissions, new PPEventHandler(
                        msg => { PPUtils.Log("grant permissions suc: ", msg); },
                        msg => { PPUtils.Log("grant permission fail: ", msg); }));
                }
            }
            rect.y += step;


            if (GUI.Button(rect, "loginBySNS with access token", sButton))
            {
                // Same overload as the Kakao button, here with Facebook as the provider.
                PPPlugController.Instance.LoginBySNS(Constants.ServiceProvider.facebook, "access token", new PPEventHandler(
                   msg => { PPUtils.Log("loginBySNS with access token suc: ", msg); },
                   msg => { PPUtils.Log("loginBySNS with access token fail: ", msg); }));
            }
            rect.y += step;

            if (GUI.Button(rect, "loginByMemberChoice", sButton))
            {
                PPPlugController.Instance.LoginByMemberChoice(1234, new PPEventHandler(
                    msg => { PPUtils.Log("loginByMemberChoice suc: ", msg); },
                    msg => { PPUtils.Log("loginByMemberChoice fail: ", msg); }));
            }
            rect.y += step;

            if (GUI.Button(rect, "loginByAccessToken", sButton))
            {
                var accessToken = "my access token";
                PPPlugController.Instance.LoginByAccessToken(accessToken, new PPEventHandler(
                    msg => { PPUtils.Log("loginByAccessToken suc: ", msg); },
                    msg => { PPUtils.Log("loginByAccessToken fail: ", msg); }));
            }
            rect.y += step;

            if (GUI.Button(rect, "logoutWithSNS", sButton))
            {
                PPPlugController.Instance.LogoutWithSNS(new PPEventHandler(
                    msg => { PPUtils.Log("logoutWithSNS suc: ", msg); },
                    msg => { PPUtils.Log("logoutWithSNS fail: ", msg); }));
            }
            rect.y += step;

            if (GUI.Button(rect, "setAdvertisePolicy", sButton))
            {
                // Reads both advertising consent flags before writing, so each press flips the day
                // and night settings to the opposite of their current state.
                bool isAgreeAd = PPPlugController.Instance.IsAdvertiseTerm();
                bool isAgreeNightAd = PPPlugController.Instance.IsAdvertiseNightTerm();
                PPPlugController.Instance.SetAdvertisePolicy(!isAgreeAd, !isAgreeNightAd);
            }
        }
    }
}
