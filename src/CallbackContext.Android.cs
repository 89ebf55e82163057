using System.Collections;
using UnityEngine;

partial class CallbackContext {

	/// <summary>
	/// Copies the request headers into a java.util.HashMap for the native downloader; keys and values are
	/// passed as strings.
	/// </summary>
	private static AndroidJavaObject HashtableToAndroid(Hashtable table) {
		AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
		foreach(DictionaryEntry entry in table) {
			map.Call<AndroidJavaObject>("put", entry.Key.ToString(), entry.Value == null ? string.Empty : entry.Value.ToString());
		}
		return map;
	}
}
