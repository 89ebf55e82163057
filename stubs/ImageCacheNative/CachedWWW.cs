// Stand-in for the platform SDK's native cached downloader (com.selledor.unity3d.CachedWWW, behind the game's CachedWWW,
// ImageCache and CallbackContext): HTTP GET on a worker thread with a disk cache keyed by URL, answering by
// UnitySendMessage(receiver, method, request key) when done; the C# side then reads the request context.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AndroidNative;
using UnityEngine;

namespace ImageCacheNative
{
	[JavaClass("com.selledor.unity3d.CachedWWW")]
	public class CachedWWW
	{
		static readonly HttpClient http = new HttpClient();
		static readonly object gate = new object();
		static string cacheDir;

		/// <summary>Opens the disk cache; while it is closed, requests go to the network only.</summary>
		public static bool open(Activity activity)
		{
			string dir = Path.Combine(Application.temporaryCachePath, "CachedWWW");
			Directory.CreateDirectory(dir);
			lock (gate) cacheDir = dir;
			return true;
		}

		public static void close() { lock (gate) cacheDir = null; }

		public static void flush() { }

		public static void delete()
		{
			string dir = Path.Combine(Application.temporaryCachePath, "CachedWWW");
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir)) File.Delete(f);
		}

		public RequestContext queryData(Activity activity, string receiver, string callbackMethod, string key, string url, HashMap headers, bool ignoreCache)
		{
			string dir;
			lock (gate) dir = cacheDir;
			RequestContext context = new RequestContext();
			context.Start(dir, url, headers, ignoreCache, () => UnityPlayer.UnitySendMessage(receiver, callbackMethod, key));
			return context;
		}

		static string FileFor(string dir, string url)
		{
			return Path.Combine(dir, Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(url))).ToLowerInvariant());
		}

		[JavaClass("com.selledor.unity3d.CachedWWW$RequestContext")]
		public class RequestContext
		{
			readonly CancellationTokenSource cancellation = new CancellationTokenSource();
			volatile bool done;
			byte[] data;
			int statusCode;
			string message = string.Empty;
			bool cached;

			internal void Start(string dir, string url, HashMap headers, bool ignoreCache, Action onDone)
			{
				Task.Run(async () =>
				{
					try
					{
						string file = dir != null ? FileFor(dir, url) : null;
						if (file != null && !ignoreCache && File.Exists(file))
						{
							this.data = File.ReadAllBytes(file);
							this.cached = true;
							this.statusCode = 200;
							this.message = "OK";
						}
						else
						{
							using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url))
							{
								if (headers != null)
									foreach (DictionaryEntry h in (IDictionary)headers)
										req.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value == null ? string.Empty : h.Value.ToString());
								using (HttpResponseMessage res = await http.SendAsync(req, this.cancellation.Token))
								{
									this.statusCode = (int)res.StatusCode;
									this.message = res.ReasonPhrase ?? string.Empty;
									if (res.IsSuccessStatusCode)
									{
										this.data = await res.Content.ReadAsByteArrayAsync(this.cancellation.Token);
										if (file != null) File.WriteAllBytes(file, this.data);
									}
								}
							}
						}
					}
					catch (OperationCanceledException)
					{
						return;
					}
					catch (Exception e)
					{
						this.data = null;
						this.statusCode = 0;
						this.message = e.Message;
					}
					this.done = true;
					onDone();
				});
			}

			public bool hasData() { return this.data != null; }
			public byte[] getData() { return this.data; }
			public int getStatusCode() { return this.statusCode; }
			public string getMessage() { return this.message; }
			public bool isCached() { return this.cached; }

			public bool cancel(bool mayInterruptIfRunning)
			{
				if (this.done) return false;
				this.cancellation.Cancel();
				return true;
			}
		}
	}
}
