/*
 * Runs every plugin request and routes its completion back to the matching CachedWWW. A lazily
 * created GameObject hosts the single component; its unique name is passed to the plugin as the
 * receiver of the OnComplete message. Each request gets a fresh key, stored in mCallers together
 * with its plugin context. OnComplete looks the key up, hands the context to SetDone and drops the
 * entry, while OnDestroy cancels and disposes whatever is still pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

partial class CallbackContext : MonoBehaviour {

	const string CALLBACK_METHOD = "OnComplete";

	static CallbackContext instance;
	
	GameObject mContainer;
	
	Dictionary<string, Pair<AndroidJavaObject, CachedWWW>> mCallers;
	
	
	public static string GenerateUUID() {
		return System.Guid.NewGuid().ToString();
	}
	
	public static CallbackContext SharedInstance {
		get {
			if(instance == null) {
				string name = "CachedWWW.CallbackContext." + CallbackContext.GenerateUUID();
				GameObject obj = new GameObject(name);
				
				instance = obj.AddComponent<CallbackContext>();
				instance.Prepare(obj);
			}
			return instance;
		}
	}
	
	private void Prepare(GameObject container) {
		mContainer = container;
		mCallers = new Dictionary<string,Pair<AndroidJavaObject, CachedWWW>>();
	}
	
	
	public void StartQuery(CachedWWW caller, string url, Hashtable headers, bool ignoreCache) {
		DoQuery(caller, url, headers, ignoreCache);
	}
	
	private void DoQuery(CachedWWW caller, string url, Hashtable headers, bool ignoreCache) {
		using (AndroidJavaObject obj = new AndroidJavaObject("com.selledor.unity3d.CachedWWW")) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				
				if (headers == null) {
					headers = new Hashtable();
				}
				// Every request carries the Unity version header, which is also written into a
				// caller-supplied table.
				headers["X-Unity-Version"] = Application.unityVersion;
				
				string key = CachedWWW.GenerateKey();
				AndroidJavaObject hashHeaders = HashtableToAndroid(headers);
				AndroidJavaObject reqContext = obj.Call<AndroidJavaObject>("queryData", activity, name, CALLBACK_METHOD, key, url, hashHeaders, ignoreCache);
				// Requests for which the plugin returns no context are never registered, so no
				// completion reaches their caller.
				if(reqContext != null) {
					mCallers.Add(key, new Pair<AndroidJavaObject, CachedWWW>(reqContext, caller));
				}
				if(hashHeaders != null) {
					hashHeaders.Dispose();
				}
			}
		}
		}
	}
	
	
	/// <summary>
	/// The parameter carries the request key generated in DoQuery, not the URL.
	/// </summary>
	private void OnComplete(string url) {
		Pair<AndroidJavaObject, CachedWWW> p = mCallers[url];
		if(p != null) {
			AndroidJavaObject r = p.First;
			CachedWWW w = p.Second;
			w.SetDone(r);
		}
		mCallers.Remove(url);
	}
	
	void OnDestroy () {
		if(mCallers == null) return;
		
		foreach(KeyValuePair<string, Pair<AndroidJavaObject, CachedWWW>> entry in mCallers) {
			AndroidJavaObject o = entry.Value.First;
			bool p = o.Call<bool>("cancel", true);
			o.Dispose();
			entry.Value.Second.Dispose();
		}
		mCallers.Clear();
	}
}
