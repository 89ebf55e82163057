// Stand-in for the ads mediation SDK's Android side (com.nps.zalnotro.*, behind the C# layer in src/Zalnotro):
// the SDK core (initialize, user id, unit status), the offer wall and rewarded videos, and their model objects. There is
// always an ad to fill a request once the SDK is initialized; results go to the listener proxy the C# side handed over,
// by method name, on the main thread at the next frame(s). Error codes are the numbers of Zalnotro.Model.ZalnotroError.ErrorCode.
// A rewarded video watched to its end is reported, as the ad network reports it, to the reward callback of the media
// (the URL a real network keeps for the media from its dashboard; here $ZALNOTRO_CALLBACK_URL).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using AndroidNative;
using UnityEngine;

namespace ZalnotroNative
{
	[JavaClass("com.nps.zalnotro.core.Zalnotro")]
	public class Zalnotro
	{
		internal const int INITIALIZE_ERROR = 2, INVALID_REQUEST = 4;
		static readonly object gate = new object();
		static readonly HttpClient http = new HttpClient();
		static string mediaId;
		static string userId;

		/// <summary>The network's record of the media's reward callback; none: views are not reported.</summary>
		public static string CallbackUrl = System.Environment.GetEnvironmentVariable("ZALNOTRO_CALLBACK_URL");

		internal static bool Initialized { get { lock (gate) return mediaId != null; } }

		/// <summary>A media needs its id and secret; an empty one leaves the SDK uninitialized. The SDK starts with no video loaded.</summary>
		public static void initialize(Activity activity, string mediaId, string mediaSecret, string callbackTag)
		{
			lock (gate) Zalnotro.mediaId = string.IsNullOrEmpty(mediaId) || string.IsNullOrEmpty(mediaSecret) ? null : mediaId;
			RewardedVideoAd.Clear();
			Debug.Log("[Zalnotro native] initialize media " + mediaId + (Initialized ? string.Empty : ": no media id or secret"));
		}

		public static bool setUserId(string userId)
		{
			if (string.IsNullOrEmpty(userId)) return false;
			lock (gate) Zalnotro.userId = userId;
			return true;
		}

		/// <summary>
		/// The network's report of a rewarded view to the media's server: a GET of the callback with media_id, user_id,
		/// unit_id, reward_type and reward_amount, sent in the background; its answer is logged.
		/// </summary>
		internal static void ReportView(string unitId, string rewardType, int rewardAmount)
		{
			string url, media, user;
			lock (gate) { url = CallbackUrl; media = mediaId; user = userId; }
			if (string.IsNullOrEmpty(url))
			{
				Debug.Log("[Zalnotro native] no reward callback for media " + media);
				return;
			}
			url += (url.Contains("?") ? "&" : "?") + "media_id=" + Uri.EscapeDataString(media ?? string.Empty) + "&user_id=" + Uri.EscapeDataString(user ?? string.Empty)
				+ "&unit_id=" + Uri.EscapeDataString(unitId) + "&reward_type=" + Uri.EscapeDataString(rewardType) + "&reward_amount=" + rewardAmount;
			http.GetAsync(url).ContinueWith(t => Debug.Log("[Zalnotro native] reward callback of user " + user + ": "
				+ (t.IsFaulted ? t.Exception.GetBaseException().Message : (int)t.Result.StatusCode + " " + t.Result.Content.ReadAsStringAsync().Result)));
		}

		public static void getUnitStatus(string unitId, AndroidJavaProxy callback)
		{
			ZalnotroError error = !Initialized ? new ZalnotroError(INITIALIZE_ERROR, "not initialized")
				: string.IsNullOrEmpty(unitId) ? new ZalnotroError(INVALID_REQUEST, "no unit id") : null;
			UnitStatus status = error == null ? new UnitStatus(unitId, true) : null;
			Listener.Later(callback, "onResult", error, status);
		}
	}

	[JavaClass("com.nps.zalnotro.ads.OfferwallAd")]
	public class OfferwallAd
	{
		static readonly object gate = new object();
		static bool showing;

		/// <summary>False while an offer wall is already showing; otherwise it opens, then closes when the user leaves.</summary>
		public static bool show(Activity activity, string unitId, AndroidJavaProxy listener)
		{
			ZalnotroError error = Listener.Check(unitId);
			if (error != null)
			{
				Listener.Later(listener, "onFailedToShow", unitId, error);
				return true;
			}
			lock (gate)
			{
				if (showing) return false;
				showing = true;
			}
			Debug.Log("[Zalnotro native] offer wall " + unitId + " opened");
			Listener.Later(listener, "onOpened", unitId);
			Listener.Later(2, () =>
			{
				lock (gate) showing = false;
				Debug.Log("[Zalnotro native] offer wall " + unitId + " closed");
				listener.Invoke("onClosed", new object[] { unitId });
			});
			return true;
		}
	}

	[JavaClass("com.nps.zalnotro.ads.RewardedVideoAd")]
	public class RewardedVideoAd
	{
		/// <summary>The video loadAll fills: it is not tied to one unit.</summary>
		const string AnyUnit = "";
		static readonly object gate = new object();
		static readonly List<string> loaded = new List<string>();
		static bool showing;

		public static void loadAll(Activity activity, AndroidJavaProxy listener) { Load(AnyUnit, listener); }

		public static void load(Activity activity, string unitId, AndroidJavaProxy listener)
		{
			ZalnotroError error = Listener.Check(unitId);
			if (error != null)
			{
				Listener.Later(listener, "onFailedToLoad", unitId, error);
				return;
			}
			Load(unitId, listener);
		}

		static void Load(string unitId, AndroidJavaProxy listener)
		{
			if (!Zalnotro.Initialized)
			{
				Listener.Later(listener, "onFailedToLoad", unitId, new ZalnotroError(Zalnotro.INITIALIZE_ERROR, "not initialized"));
				return;
			}
			lock (gate)
				if (!loaded.Contains(unitId)) loaded.Add(unitId);
			Listener.Later(listener, "onLoaded", unitId);
		}

		internal static void Clear()
		{
			lock (gate) loaded.Clear();
		}

		public static bool isLoaded(string unitId)
		{
			lock (gate) return loaded.Contains(unitId) || loaded.Contains(AnyUnit);
		}

		/// <summary>Plays the first loaded video to its end: opened, rewarded, closed. False while one is playing.</summary>
		public static bool show(Activity activity, AndroidJavaProxy listener)
		{
			string unitId;
			lock (gate)
			{
				if (showing) return false;
				unitId = loaded.FirstOrDefault(u => u != AnyUnit) ?? loaded.FirstOrDefault();
				if (unitId == null)
				{
					Listener.Later(listener, "onFailedToShow", string.Empty, new ZalnotroError(6, "no video loaded"));
					return true;
				}
				loaded.Remove(unitId);
				showing = true;
			}
			Debug.Log("[Zalnotro native] rewarded video " + unitId + " opened");
			Listener.Later(listener, "onOpened", unitId);
			Listener.Later(2, () =>
			{
				Zalnotro.ReportView(unitId, "reward", 1);
				listener.Invoke("onRewarded", new object[] { unitId, "reward", 1 });
				lock (gate) showing = false;
				Debug.Log("[Zalnotro native] rewarded video " + unitId + " closed");
				listener.Invoke("onClosed", new object[] { unitId });
			});
			return true;
		}
	}

	[JavaClass("com.nps.zalnotro.model.ZalnotroError")]
	public class ZalnotroError
	{
		readonly int code;
		readonly string message;
		public ZalnotroError(int code, string message) { this.code = code; this.message = message; }
		public int getCode() { return this.code; }
		public string getMessage() { return this.message; }
	}

	[JavaClass("com.nps.zalnotro.model.UnitStatus")]
	public class UnitStatus
	{
		readonly string unitId;
		readonly bool available;
		public UnitStatus(string unitId, bool available) { this.unitId = unitId; this.available = available; }
		public string getUnitId() { return this.unitId; }
		public bool isAvailable() { return this.available; }
	}

	/// <summary>Calls into the C# listener proxies, on the main thread, as the SDK's UI-thread handler does.</summary>
	static class Listener
	{
		internal static ZalnotroError Check(string unitId)
		{
			if (!Zalnotro.Initialized) return new ZalnotroError(Zalnotro.INITIALIZE_ERROR, "not initialized");
			if (string.IsNullOrEmpty(unitId)) return new ZalnotroError(Zalnotro.INVALID_REQUEST, "no unit id");
			return null;
		}

		internal static void Later(AndroidJavaProxy listener, string method, params object[] args)
		{
			Later(1, () => listener.Invoke(method, args));
		}

		/// <summary>Runs after the given number of frames.</summary>
		internal static void Later(int frames, System.Action action)
		{
			if (frames <= 1) AndroidJavaRegistry.RunOnMainThread(action);
			else AndroidJavaRegistry.RunOnMainThread(() => Later(frames - 1, action));
		}
	}
}
