/*
 * Forwards a request command to the plugin controller and logs the success or failure reply.
 */
using UnityEngine;

// for using functions
using SelleDor.Unity;

using System;

public class WSAScript : MonoBehaviour {
    // Use this for initialization
    void Start () { 
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    /// <summary>
    /// paramStr is "method|url|body": "get|/status|" sends GET to /status with a null body, because
    /// an empty third field becomes null. Fewer than three fields throws IndexOutOfRangeException.
    /// </summary>
    public void Reqeust(string paramStr) {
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
}
