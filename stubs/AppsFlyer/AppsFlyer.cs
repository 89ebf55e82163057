// Stand-in for the AppsFlyer Unity SDK (old static API): the key, app id, launch and events are logged to the
// engine log; the conversion-data request answers through UnitySendMessage-style messages to the named object,
// with an error, as there is no attribution service.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class AppsFlyer
{
	static string devKey;
	static string appId;

	public static void setAppsFlyerKey(string key)
	{
		devKey = key;
		Debug.Log("AppsFlyer: dev key set");
	}

	public static void setAppID(string id)
	{
		appId = id;
		Debug.Log("AppsFlyer: app id " + id);
	}

	public static void trackAppLaunch()
	{
		Debug.Log("AppsFlyer: app launch (" + appId + ")");
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		var sb = new StringBuilder();
		if (eventValues != null)
			foreach (var pair in eventValues)
				sb.Append(sb.Length > 0 ? ", " : "").Append(pair.Key).Append('=').Append(pair.Value);
		Debug.Log("AppsFlyer: event " + eventName + " {" + sb + "}");
	}

	public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
	{
		Debug.Log("AppsFlyer: conversion data requested");
		GameObject go = GameObject.Find(callbackObject);
		if (go != null && !string.IsNullOrEmpty(callbackFailedMethod))
			go.SendMessage(callbackFailedMethod, "no attribution service", SendMessageOptions.DontRequireReceiver);
	}
}
