// Stand-in for the platform's native interactive web view (com.selledor.unity3d.PPInteractiveWebview, behind
// SelleDor.Unity.PPInteractiveWebview). A page load shows the spinner, opens the page and, the page done, closes it with
// a success result; an empty address fails. Answers go by UnitySendMessage to the object named at initialize, as
// "key|method|param" to OnEvent.
using System;
using System.Collections.Generic;
using AndroidNative;
using UnityEngine;

namespace SelleDorNative
{
	[JavaClass("com.selledor.unity3d.PPInteractiveWebview")]
	public class PPInteractiveWebview
	{
		string receiver;
		string openUrl;

		public void initialize(Activity activity, string gameObjectName)
		{
			this.receiver = gameObjectName;
		}

		public void loadWebview(string key, string url, bool isTransparent)
		{
			if (string.IsNullOrEmpty(url))
			{
				Debug.Log("[PP native] web view: no address to load");
				this.Send(key, "onLoadWebviewFail", Result(300, "LOGIC_FAIL"));
				return;
			}
			this.Send(string.Empty, "onSpinnerBegin", string.Empty);
			this.openUrl = url;
			Debug.Log("[PP native] web view opened: " + url);
			this.Send(string.Empty, "onSpinnerEnd", string.Empty);
			Debug.Log("[PP native] web view closed: " + url);
			this.openUrl = null;
			this.Send(key, "onLoadWebview", Result(0, url));
		}

		public void unloadWebview()
		{
			Debug.Log("[PP native] web view unloaded" + (this.openUrl != null ? ": " + this.openUrl : string.Empty));
			this.openUrl = null;
		}

		public void checkMaintenance(string key)
		{
			this.Send(key, "onCheckMaintenance", MiniJSON.Json.Serialize(new Dictionary<string, object> { { "response_code", 0 }, { "value", new Dictionary<string, object> { { "maintenance", false } } } }));
		}

		static string Result(int code, string value)
		{
			return MiniJSON.Json.Serialize(new Dictionary<string, object> { { "response_code", code }, { "value", value } });
		}

		void Send(string key, string method, string param)
		{
			UnityPlayer.UnitySendMessage(this.receiver, "OnEvent", key + "|" + method + "|" + param);
		}
	}
}
