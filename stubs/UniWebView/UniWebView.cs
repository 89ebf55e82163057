// Stand-in for the UniWebView 2.x plug-in (native web view): url, insets, Load/Show/Hide and its events. Nothing
// is shown. Load raises OnLoadBegin, fetches the page (http(s) through HttpClient, file:// from disk) and raises
// OnLoadComplete on a later frame; a uniwebview:// address raises OnReceivedMessage instead, as a page's link
// to that scheme would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public struct UniWebViewEdgeInsets
{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		this.top = aTop;
		this.left = aLeft;
		this.bottom = aBottom;
		this.right = aRight;
	}
}

// A message from the page: scheme://path?key=value&key=value
public struct UniWebViewMessage
{
	public string rawMessage { get; private set; }
	public string scheme { get; private set; }
	public string path { get; private set; }
	public Dictionary<string, string> args { get; private set; }

	public UniWebViewMessage(string rawMessage) : this()
	{
		this.rawMessage = rawMessage ?? "";
		this.args = new Dictionary<string, string>();
		string rest = this.rawMessage;
		int schemeEnd = rest.IndexOf("://", StringComparison.Ordinal);
		if (schemeEnd >= 0)
		{
			this.scheme = rest.Substring(0, schemeEnd);
			rest = rest.Substring(schemeEnd + 3);
		}
		else
		{
			this.scheme = "";
		}

		int q = rest.IndexOf('?');
		string query = q >= 0 ? rest.Substring(q + 1) : "";
		this.path = Uri.UnescapeDataString(q >= 0 ? rest.Substring(0, q) : rest).TrimEnd('/');
		foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string key = Uri.UnescapeDataString(eq >= 0 ? pair.Substring(0, eq) : pair);
			string value = eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' ')) : "";
			this.args[key] = value;
		}
	}
}

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void LoadBeginDelegate(UniWebView webView, string loadingUrl);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event LoadCompleteDelegate OnLoadComplete;
	public event LoadBeginDelegate OnLoadBegin;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

	[SerializeField] UniWebViewEdgeInsets _insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public string url;

	bool visible;
	string content;

	public UniWebViewEdgeInsets insets { get { return this._insets; } set { this._insets = value; } }

	public void Load()
	{
		string aUrl = this.url;
		if (string.IsNullOrEmpty(aUrl)) return;
		if (aUrl.StartsWith("uniwebview://", StringComparison.OrdinalIgnoreCase))
		{
			if (this.OnReceivedMessage != null) this.OnReceivedMessage(this, new UniWebViewMessage(aUrl));
			return;
		}
		if (this.OnLoadBegin != null) this.OnLoadBegin(this, aUrl);
		// A new load replaces one still under way.
		this.StopAllCoroutines();
		this.StartCoroutine(this.Fetch(aUrl));
	}

	IEnumerator Fetch(string aUrl)
	{
		Task<string> task = FetchAsync(aUrl);
		while (!task.IsCompleted) yield return null;

		bool success = task.Status == TaskStatus.RanToCompletion;
		string error = success ? "" : (task.Exception != null ? task.Exception.GetBaseException().Message : "load failed");
		if (success) this.content = task.Result;
		if (this.OnLoadComplete != null) this.OnLoadComplete(this, success, error);
	}

	static async Task<string> FetchAsync(string aUrl)
	{
		Uri uri = new Uri(aUrl);
		if (uri.IsFile) return await File.ReadAllTextAsync(uri.LocalPath).ConfigureAwait(false);
		using (HttpResponseMessage response = await http.GetAsync(uri).ConfigureAwait(false))
		{
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
		}
	}

	public void Show()
	{
		this.visible = true;
	}

	public void Hide()
	{
		this.visible = false;
	}

	void OnDestroy()
	{
		this.visible = false;
	}
}

public static class UniWebViewHelper
{
	public static string streamingAssetURLForPath(string path)
	{
		return new Uri(Path.Combine(Application.streamingAssetsPath, path)).AbsoluteUri;
	}
}
