/*
 * Null-tolerant Unity helpers for the shell and the games. Calls that show or enable objects first
 * check the target and whether the state would change. Buttons go through NGUI's UIButton when it
 * is present and through the collider otherwise. Server data feeds the rest: remote config
 * (ConfigInfo) decides scene versions and forced upgrades, compact UTC strings become dates, and
 * money and time become display text. Animation helpers return the play length, and the blend
 * helpers use Time.time, for callers that wait or tween.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using EVDALIX.DataPool;
using EVDALIX.Popup;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EVDALIX.Tools
{
	/// <summary>
	/// Helpers shared by the shell and the games: showing objects and buttons, animations, scenes,
	/// money and time text, config checks and logging.
	/// </summary>
	public static class CommonTools
	{
		/// <summary>
		/// Exact format tried first by UTCToDateTime, before a general invariant-culture parse.
		/// </summary>
		private const string DateFormat = "yyyyMMddHHmmss";

		/// <summary>
		/// Gates Log only; LogWarning writes whatever this holds.
		/// </summary>
		public static bool DebugLog { get; set; }

		#region - Active / Enable -
		public static void SetActive(GameObject target, bool state)
		{
			// Compares activeSelf, not activeInHierarchy, so an object switched on under an
			// inactive parent counts as already active and is left alone.
			if (target != null && target.activeSelf != state)
				target.SetActive(state);
		}

		public static void SetActive(Component target, bool state)
		{
			if (target != null)
				SetActive(target.gameObject, state);
		}

		public static void SetActive(IEnumerable<GameObject> targets, bool state)
		{
			// A null collection does nothing; null elements fall through to the single-target
			// overload, which ignores them.
			if (targets == null)
				return;
			foreach (GameObject target in targets)
				SetActive(target, state);
		}

		public static void SetActive(IEnumerable<Component> targets, bool state)
		{
			if (targets == null)
				return;
			foreach (Component target in targets)
				SetActive(target, state);
		}

		public static bool GetActive(GameObject target)
		{
			return target != null && target.activeSelf;
		}

		public static bool GetActive(Component target)
		{
			return target != null && GetActive(target.gameObject);
		}

		/// <summary>
		/// A button is enabled through its NGUI button; a plain object through its collider.
		/// </summary>
		public static void SetButtonEnable(GameObject target, bool state)
		{
			if (target == null)
				return;

			UIButton button = target.GetComponent<UIButton>();
			// When a UIButton exists its isEnabled is the only thing changed; the collider is not
			// touched on this path.
			if (button != null)
			{
				button.isEnabled = state;
				return;
			}

			SetEnable(target, state);
		}

		public static void SetButtonEnable(Component target, bool state)
		{
			if (target != null)
				SetButtonEnable(target.gameObject, state);
		}

		public static void SetButtonEnable(IEnumerable<GameObject> targets, bool state)
		{
			if (targets == null)
				return;
			foreach (GameObject target in targets)
				SetButtonEnable(target, state);
		}

		public static void SetButtonEnable(IEnumerable<Component> targets, bool state)
		{
			if (targets == null)
				return;
			foreach (Component target in targets)
				SetButtonEnable(target, state);
		}

		public static bool GetButtonEnable(GameObject target)
		{
			if (target == null)
				return false;

			UIButton button = target.GetComponent<UIButton>();
			if (button != null)
				return button.isEnabled;

			// Without a UIButton the answer comes from the collider, as in GetEnable.
			return GetEnable(target);
		}

		public static bool GetButtonEnable(Component target)
		{
			return target != null && GetButtonEnable(target.gameObject);
		}

		/// <summary>
		/// Enables or disables touch on an object: its collider.
		/// </summary>
		public static void SetEnable(GameObject target, bool state)
		{
			if (target == null)
				return;

			Collider collider = target.GetComponent<Collider>();
			if (collider != null)
				collider.enabled = state;
		}

		public static void SetEnable(Component target, bool state)
		{
			if (target != null)
				SetEnable(target.gameObject, state);
		}

		public static bool GetEnable(GameObject target)
		{
			if (target == null)
				return false;

			Collider collider = target.GetComponent<Collider>();
			// An object with no collider reports enabled, although SetEnable cannot disable it.
			return collider == null || collider.enabled;
		}
		#endregion

		#region - Animation -
		/// <summary>
		/// Plays the default clip; returns how long it runs at that speed.
		/// </summary>
		public static float PlayAnimation(Animation animation, float speed)
		{
			if (animation == null || animation.clip == null)
				return 0f;

			return PlayAnimation(animation, animation.clip.name, speed);
		}

		public static float PlayAnimation(Animation animation, string clipName, float speed)
		{
			if (animation == null || string.IsNullOrEmpty(clipName))
				return 0f;

			AnimationState state = animation[clipName];
			if (state == null)
				return 0f;

			state.speed = speed;
			// A negative speed starts at the end of the clip so it plays backwards over its full
			// length.
			state.time = (speed < 0f) ? state.length : 0f;
			animation.Play(clipName);

			// Duration is length over absolute speed: a 2-second clip at speed -0.5 returns 4.
			// Speed 0 returns 0 even though the clip is frozen rather than finished.
			return (speed == 0f) ? 0f : state.length / Mathf.Abs(speed);
		}

		public static float PlayAnimation(Animator animator, string clipName, float speed)
		{
			if (animator == null || string.IsNullOrEmpty(clipName))
				return 0f;

			animator.speed = speed;
			// Layer -1 and normalized time 0 restart the state from its beginning.
			animator.Play(clipName, -1, 0f);

			float length = 0f;
			if (animator.runtimeAnimatorController != null)
			{
				// The length comes from the controller's clip with the same name as the state;
				// when none matches, 0 is returned although the state still plays.
				foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
				{
					if (clip != null && clip.name == clipName)
						length = clip.length;
				}
			}

			return (speed == 0f) ? 0f : length / Mathf.Abs(speed);
		}

		public static void StopAnimation(Animation animation)
		{
			if (animation != null)
				animation.Stop();
		}
		#endregion

		#region - Scene / Popup -
		/// <summary>
		/// Loads a scene in place of the current one (or beside it when additive); with closePopups the
		/// open popups are closed first.
		/// </summary>
		public static void LoadScene(string sceneName, bool additive, bool closePopups)
		{
			// Popups are closed before the load call, so a Single load starts with none open.
			if (closePopups)
				ResetPopups();

			SceneManager.LoadScene(sceneName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
		}

		public static void ResetPopups()
		{
			// When the popup system reports inactive, nothing is closed.
			if (PopupBaseSystem.IsActive)
				PopupBaseSystem.Instance.CloseAll();
		}

		/// <summary>
		/// Version of a scene's asset bundle from the remote config ("scene_version.&lt;scene&gt;"), 0 when absent.
		/// </summary>
		public static int SceneVersion(string sceneName)
		{
			int version = 0;
			// TryParse leaves 0 on a missing or non-numeric value, which the caller treats as no
			// version.
			int.TryParse(Singleton<ConfigInfo>.Instance.FindInfo("scene_version." + sceneName), out version);
			return version;
		}

		/// <summary>
		/// True when the config's minimum app version ("app_info.min_version") is above this build's.
		/// </summary>
		public static bool NeedToUpgrade()
		{
			string required = Singleton<ConfigInfo>.Instance.FindInfo("app_info.min_version");
			if (string.IsNullOrEmpty(required))
				return false;

			// Negative means this build is older than the required minimum.
			return CompareVersion(Environment.Instance.Version, required) < 0;
		}

		private static int CompareVersion(string a, string b)
		{
			// Components compare as integers, so "1.10" is above "1.9", and a missing or
			// non-numeric part counts as 0, making "1.2" equal to "1.2.0".
			string[] pa = (a ?? string.Empty).Split('.');
			string[] pb = (b ?? string.Empty).Split('.');
			for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
			{
				int va = 0, vb = 0;
				if (i < pa.Length) int.TryParse(pa[i], out va);
				if (i < pb.Length) int.TryParse(pb[i], out vb);
				if (va != vb)
					return va.CompareTo(vb);
			}
			return 0;
		}

		/// <summary>
		/// The launch parameters the environment reads, as a JSON object ("" when none was given).
		/// </summary>
		public static string GetIntent()
		{
			// Only these three keys are read; values have backslashes and quotes escaped so the
			// JSON string stays well formed.
			string[] keys = { "build_id", "disablePPMaintenance", "bypassSlotMaintenance" };
			var items = new List<string>();
			foreach (string key in keys)
			{
				string value = PluginTools.GetExecParam(key);
				if (!string.IsNullOrEmpty(value))
					items.Add("\"" + key + "\":\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
			}
			// No values give an empty string, not "{}".
			return items.Count == 0 ? string.Empty : "{" + string.Join(",", items.ToArray()) + "}";
		}

		public static bool ConvertAPIBool(string value)
		{
			if (string.IsNullOrEmpty(value))
				return false;

			value = value.Trim().ToLower();
			// Trimmed and lower-cased; any other text, such as "on", is false.
			return value == "true" || value == "y" || value == "yes" || value == "1";
		}

		public static string GetSystemLanguage()
		{
			return Application.systemLanguage.ToString();
		}

		/// <summary>
		/// A PlayerPrefs key kept per signed-in member.
		/// </summary>
		public static string GetUserKey(string key)
		{
			// For example "sound" with GSN 42 becomes "sound_42".
			return key + "_" + Singleton<MyInfo>.Instance.GSN;
		}

		public static bool HasSafeBox()
		{
			MyInfo.SafeInfo safe = Singleton<MyInfo>.Instance.Safe;
			// The safe box counts only with a positive class and an expiry still after the server
			// clock.
			return safe != null && safe.Class > 0 && safe.ExpireDate > Singleton<ClientInfo>.Instance.ServerTime;
		}

		/// <summary>
		/// Opens a page in the browser, passing the install code as the referrer.
		/// </summary>
		public static void OpenURL(string url, string installCode)
		{
			if (string.IsNullOrEmpty(url))
				return;

			if (!string.IsNullOrEmpty(installCode))
				url += (url.Contains("?") ? "&" : "?") + "referrer=" + Uri.EscapeDataString(installCode);

			Application.OpenURL(url);
		}

		public static void OpenApp(string appId, string installCode)
		{
			// Builds a store details link through the market scheme and passes it to OpenURL.
			if (!string.IsNullOrEmpty(appId))
				OpenURL("market://details?id=" + appId, installCode);
		}

		public static void AutoScaleCanvas(int width, int height)
		{
			foreach (UnityEngine.UI.CanvasScaler scaler in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.CanvasScaler>())
			{
				scaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
				scaler.referenceResolution = new Vector2(width, height);
				// Matches height when the screen is wider than the reference aspect, else width: a
				// 2400x1080 screen against 1280x720 gives 2.22 > 1.78, so 1. Mathf.Max keeps a
				// zero height from dividing by zero.
				scaler.matchWidthOrHeight = ((float)Screen.width / Mathf.Max(1, Screen.height) > (float)width / Mathf.Max(1, height)) ? 1f : 0f;
			}
		}

		public static string Clipboard
		{
			get { return ClipboardTools.GetString(); }
		}

		/// <summary>
		/// Some keyboards report "+" and "-" only as typed text, not as key codes.
		/// </summary>
		public static bool UnityKeyDownBugfix(string key)
		{
			string typed = Input.inputString;
			// Looks for the key inside this frame's typed text instead of a key code.
			return !string.IsNullOrEmpty(typed) && typed.Contains(key);
		}
		#endregion

		#region - Network -
		public static string LocalIP()
		{
			try
			{
				foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
				{
					if (address.AddressFamily == AddressFamily.InterNetwork)
						return address.ToString();
				}
			}
			catch (Exception)
			{
			}
			return "0.0.0.0";
		}

		public static string AddressByHostName(string host)
		{
			if (string.IsNullOrEmpty(host))
				return string.Empty;

			IPAddress parsed;
			// A literal address is returned unchanged without a DNS lookup.
			if (IPAddress.TryParse(host, out parsed))
				return host;

			try
			{
				foreach (IPAddress address in Dns.GetHostAddresses(host))
				{
					if (address.AddressFamily == AddressFamily.InterNetwork)
						return address.ToString();
				}
			}
			catch (Exception)
			{
			}
			// The host name itself comes back when lookup fails or finds no IPv4 address.
			return host;
		}
		#endregion

		#region - Time -
		/// <summary>
		/// Server dates are UTC "yyyyMMddHHmmss".
		/// </summary>
		public static DateTime UTCToDateTime(string value)
		{
			DateTime result;
			// Parsed values keep an unspecified kind; DateTime.MinValue marks text that neither
			// parse accepts.
			if (DateTime.TryParseExact(value, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
				return result;
			if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
				return result;
			return DateTime.MinValue;
		}

		public static DateTime UTCToLocalTime(string value)
		{
			DateTime result = UTCToDateTime(value);
			// The MinValue failure marker and MaxValue are returned unconverted.
			if (result == DateTime.MinValue || result == DateTime.MaxValue)
				return result;
			// Marking the value as UTC makes ToLocalTime shift it by the device's offset.
			return DateTime.SpecifyKind(result, DateTimeKind.Utc).ToLocalTime();
		}

		public static bool IsNextDay(DateTime current, DateTime last)
		{
			// Calendar dates only: 23:59 then 00:01 counts as the next day.
			return current.Date > last.Date;
		}

		public static bool IsNext24Hour(DateTime current, DateTime last)
		{
			// Elapsed time, unlike IsNextDay; 23:59 then 00:01 is not 24 hours.
			return (current - last).TotalHours >= 24.0;
		}

		/// <summary>
		/// Same to the second (server dates carry no fractions).
		/// </summary>
		public static bool EqualDateTime(DateTime a, DateTime b)
		{
			// Within one second in either direction.
			return Math.Abs((a - b).TotalSeconds) < 1.0;
		}

		public static string TimeToString(DateTime time)
		{
			return time.ToString("yyyy.MM.dd HH:mm");
		}

		/// <summary>
		/// "3d", "5h", "12m" (the largest unit); with seconds, "0m 40s" style below one minute.
		/// </summary>
		public static string DisplayShortTime(TimeSpan span, bool seconds)
		{
			// Negative spans, such as a passed deadline, clamp to zero.
			if (span < TimeSpan.Zero)
				span = TimeSpan.Zero;

			if (span.TotalDays >= 1.0)
				return span.Days + "d";
			if (span.TotalHours >= 1.0)
				return span.Hours + "h";
			// A 40-second span gives "0m" when seconds is false and "40s" when true.
			if (span.TotalMinutes >= 1.0 || !seconds)
				return span.Minutes + "m";
			return span.Seconds + "s";
		}

		public static string DisplayLongTime(TimeSpan span)
		{
			if (span < TimeSpan.Zero)
				span = TimeSpan.Zero;

			// Seconds are dropped: 1 day 3 h 5 m becomes "1d 03h 05m".
			return string.Format("{0}d {1:00}h {2:00}m", span.Days, span.Hours, span.Minutes);
		}

		public static string DisplayDefaultTime(TimeSpan span, bool days)
		{
			if (span < TimeSpan.Zero)
				span = TimeSpan.Zero;

			if (days && span.Days > 0)
				return string.Format("{0}d {1:00}:{2:00}:{3:00}", span.Days, span.Hours, span.Minutes, span.Seconds);
			// Without the day form hours are totalled: 26 h 5 m 9 s becomes "26:05:09".
			return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
		}
		#endregion

		#region - Money -
		/// <summary>
		/// The index equals how many times the amount was divided by 1000.
		/// </summary>
		private static readonly string[] units = { "", "K", "M", "B", "T" };

		/// <summary>
		/// Money text. Normal shortens to K/M/B/T, OneUnit shortens by one unit at most, FullMoney keeps
		/// every digit. comma: thousands separators; sign: "+" before positive amounts; point: one
		/// decimal in a shortened amount; space: a space between the number and its unit.
		/// </summary>
		public static string MoneyFormat(this long money, MoneyCurrency currency = MoneyCurrency.None, MoneyType type = MoneyType.Normal, bool comma = true, bool sign = false, bool point = false, bool space = false)
		{
			bool negative = money < 0;
			long value = Math.Abs(money);

			int unit = 0;
			double shortValue = value;
			if (type != MoneyType.FullMoney)
			{
				int maxUnit = (type == MoneyType.OneUnit) ? 1 : units.Length - 1;
				// Dividing stops below 10000, so four-digit amounts stay whole. 1,234,567 gives
				// 1234.567 after one step, printed "1,234K", or "1,234.5K" with point; OneUnit
				// allows at most that one step.
				while (unit < maxUnit && shortValue >= 10000.0)
				{
					shortValue /= 1000.0;
					unit++;
				}
			}

			string number;
			if (unit == 0)
			{
				number = comma ? value.ToString("#,0", CultureInfo.InvariantCulture) : value.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				// Truncates rather than rounds, so a shortened amount never shows more than it
				// holds.
				double truncated = point ? Math.Floor(shortValue * 10.0) / 10.0 : Math.Floor(shortValue);
				number = truncated.ToString(comma ? (point ? "#,0.#" : "#,0") : (point ? "0.#" : "0"), CultureInfo.InvariantCulture);
				number += (space ? " " : string.Empty) + units[unit];
			}

			// The minus comes from the original sign; "+" needs sign and a positive amount, so
			// zero gets neither.
			string prefix = negative ? "-" : ((sign && money > 0) ? "+" : string.Empty);
			return prefix + number;
		}

		/// <summary>
		/// Korean units (조, 억, 만): showing at most unitCount of them (0: all).
		/// </summary>
		public static string MoneyFormatKorean(long money, int unitCount = 0)
		{
			// Zero needs its own answer because the loop skips zero parts and would leave the text
			// empty.
			if (money == 0)
				return "0";

			string[] names = { "조", "억", "만", "" };
			long[] sizes = { 1000000000000L, 100000000L, 10000L, 1L };

			StringBuilder text = new StringBuilder(money < 0 ? "-" : string.Empty);
			long rest = Math.Abs(money);
			int shown = 0;
			for (int i = 0; i < sizes.Length; i++)
			{
				// 123,456,789 splits into 1 억, 2,345 만 and 6,789, giving "1억 2,345만 6,789"; zero
				// parts are skipped and do not count toward unitCount.
				long part = rest / sizes[i];
				rest %= sizes[i];
				if (part == 0)
					continue;

				if (shown > 0)
					text.Append(' ');
				text.Append(part.ToString("#,0", CultureInfo.InvariantCulture)).Append(names[i]);

				// With unitCount 0 this never matches, since shown is at least 1 here.
				if (++shown == unitCount)
					break;
			}
			return text.ToString();
		}

		/// <summary>
		/// Plus/minus sign and comma form: "+1,000", "-500".
		/// </summary>
		public static string MoneyFormatPMCR(long money, bool sign, bool comma)
		{
			// FullMoney keeps every digit, so point and space would not apply.
			return MoneyFormat(money, MoneyCurrency.None, MoneyType.FullMoney, comma, sign, false, false);
		}

		/// <summary>
		/// Moves from one value to another over blendTime seconds since startTime (game time).
		/// </summary>
		public static float BlendLeaner(float from, float to, float startTime, float blendTime)
		{
			// A zero or negative blend time jumps straight to the target, avoiding a division by
			// zero.
			if (blendTime <= 0f)
				return to;

			// Clamping holds from before startTime and to after it ends; from 0 to 100 over 2
			// seconds, 0.5 s in gives 25.
			float t = Mathf.Clamp01((Time.time - startTime) / blendTime);
			return from + (to - from) * t;
		}

		public static long BlendLeaner(long from, long to, float startTime, float blendTime)
		{
			if (blendTime <= 0f)
				return to;

			float t = Mathf.Clamp01((Time.time - startTime) / blendTime);
			// The scaled difference is computed in double and truncated toward zero.
			return from + (long)((to - from) * (double)t);
		}
		#endregion

		#region - Log -
		public static void Log(string method, string message = "")
		{
			// Written only while DebugLog is on.
			if (DebugLog)
				Debug.Log(method + " > " + message);
		}

		public static void LogWarning(string method, string message = "")
		{
			// Warnings bypass DebugLog.
			Debug.LogWarning(method + " > " + message);
		}
		#endregion
	}
}
