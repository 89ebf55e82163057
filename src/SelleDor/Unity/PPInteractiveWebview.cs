using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelleDor.Unity
{
    /// <summary>
    /// The platform's interactive web view (exchange pages and the like), drawn by the native side. Calls
    /// go to the native web view; its answers come back to this object's OnEvent as "key|method|param":
    /// the spinner events, and the one-shot result of each call, kept by key like PPPlugController does.
    /// </summary>
    public sealed class PPInteractiveWebview : MonoBehaviour
    {
        private static PPInteractiveWebview _instance;
        private static AndroidJavaObject webview;
        private static IDictionary<string, PPEventHandler> handlerMap = new Dictionary<string, PPEventHandler>();
        private static string OBJECT_NAME = "PPInteractiveWebview", MAIN_CLASS = "com.unity3d.player.UnityPlayer", WEBVIEW = "com.selledor.unity3d.PPInteractiveWebview";

        /// Called when the page starts loading.
        public event Action OnSpinnerBegin;

        /// Called when the page has loaded.
        public event Action OnSpinnerEnd;

        #region Singleton

        public static PPInteractiveWebview Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject newGameObject = GameObject.Find(OBJECT_NAME);
                    if (newGameObject == null)
                    {
                        newGameObject = new GameObject(OBJECT_NAME);
                    }

                    _instance = newGameObject.GetComponent<PPInteractiveWebview>();
                    if (_instance == null)
                    {
                        _instance = newGameObject.AddComponent<PPInteractiveWebview>();
                    }

                    DontDestroyOnLoad(newGameObject);

                    if (webview == null)
                    {
                        AndroidJavaClass mainClass = new AndroidJavaClass(MAIN_CLASS);
                        webview = new AndroidJavaObject(WEBVIEW);
                        webview.Call("initialize", mainClass.GetStatic<AndroidJavaObject>("currentActivity"), OBJECT_NAME);
                    }
                }

                return _instance;
            }
        }

        #endregion

        public void LoadWebview(string url, bool isTransparent, PPEventHandler callback)
        {
            PPUtils.Log("PPInteractiveWebview::LoadWebview - url:" + url + ", isTransparent:" + isTransparent);
            webview.Call("loadWebview", registerCallback(callback), url, isTransparent);
        }

        public void UnloadWebview()
        {
            PPUtils.Log("PPInteractiveWebview::UnloadWebview");
            webview.Call("unloadWebview");
        }

        public void checkMaintenance(PPEventHandler callback)
        {
            PPUtils.Log("PPInteractiveWebview::checkMaintenance");
            webview.Call("checkMaintenance", registerCallback(callback));
        }

        /// <summary>
        /// Receives "key|method|param" from the native web view. The spinner methods raise the events; any
        /// other method goes to the handler registered under key, once, to Fail when the method name
        /// contains "Fail".
        /// </summary>
        public void OnEvent(string msg)
        {
            string key, method, param;
            try
            {
                int firstIdx = msg.IndexOf('|');
                int secIdx = msg.IndexOf('|', firstIdx + 1);
                key = msg.Substring(0, firstIdx);
                method = msg.Substring(firstIdx + 1, secIdx - firstIdx - 1);
                param = msg.Substring(secIdx + 1);
            }
            catch (Exception e)
            {
                PPUtils.LogError("PPInteractiveWebview parse error. source:" + msg + ",e:" + e);
                return;
            }

            switch (method)
            {
                case "onSpinnerBegin":
                    if (this.OnSpinnerBegin != null)
                    {
                        this.OnSpinnerBegin();
                    }
                    return;
                case "onSpinnerEnd":
                    if (this.OnSpinnerEnd != null)
                    {
                        this.OnSpinnerEnd();
                    }
                    return;
            }

            PPEventHandler callback;
            if (!handlerMap.TryGetValue(key, out callback))
            {
                PPUtils.LogWarning("Unregistered webview handler: " + method);
                return;
            }
            handlerMap.Remove(key);

            if (method.Contains("Fail"))
            {
                callback.Fail(param);
            }
            else
            {
                callback.Success(param);
            }
        }

        private static String registerCallback(PPEventHandler callback)
        {
            if (callback == null)
                return string.Empty;

            String key = Guid.NewGuid().ToString();
            handlerMap.Add(key, callback);
            return key;
        }
    }
}
