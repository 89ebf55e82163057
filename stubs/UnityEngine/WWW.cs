// Stand-in for the Unity engine: UnityEngine.WWW (the legacy download object, here over HttpClient; the engine
// loop waits on it through isDone) and UnityEngine.Advertisements.Advertisement (Unity Ads as a build with the Ads
// service on: the engine initializes it on startup, and an ad always fills a placement).
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();

		readonly string requestUrl;
		readonly Task<HttpResponseMessage> request;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly int cacheVersion = -1;
		byte[] data;
		string failure;
		Texture2D loadedTexture;
		AssetBundle loadedBundle;

		public WWW(string url)
		{
			this.requestUrl = url;
			try
			{
				this.request = http.GetAsync(url, this.cancel.Token);
			}
			catch (Exception e)
			{
				this.failure = e.Message;
			}
		}

		WWW(string url, int version) : this(url)
		{
			this.cacheVersion = version;
		}

		/// <summary>Downloads unless this url and version were downloaded before; marks them cached once done.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url, version);
		}

		public string url { get { return this.requestUrl; } }

		public bool isDone
		{
			get
			{
				this.Finish();
				return this.request == null || this.request.IsCompleted;
			}
		}

		public float progress { get { return this.isDone ? 1f : 0f; } }

		/// <summary>Null on success; the failure text (or the HTTP status) otherwise.</summary>
		public string error
		{
			get
			{
				this.Finish();
				return this.failure;
			}
		}

		public byte[] bytes
		{
			get
			{
				this.Finish();
				return this.data ?? new byte[0];
			}
		}

		public string text
		{
			get
			{
				byte[] body = this.bytes;
				int skip = body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(body, skip, body.Length - skip);
			}
		}

		public Texture2D texture
		{
			get
			{
				if (this.loadedTexture == null && this.isDone && this.failure == null)
				{
					this.loadedTexture = new Texture2D(2, 2);
					this.loadedTexture.LoadImage(this.bytes);
				}
				return this.loadedTexture;
			}
		}

		/// <summary>The downloaded bundle, named after the file it came from.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (this.loadedBundle == null && this.isDone && this.failure == null)
				{
					this.loadedBundle = new AssetBundle();
					this.loadedBundle.name = System.IO.Path.GetFileName(new Uri(this.requestUrl).AbsolutePath);
					this.loadedBundle.isStreamedSceneAssetBundle = true;
				}
				return this.loadedBundle;
			}
		}

		public void Dispose()
		{
			if (this.request != null && !this.request.IsCompleted)
				this.cancel.Cancel();
		}

		void Finish()
		{
			if (this.request == null || !this.request.IsCompleted || this.data != null || this.failure != null)
				return;

			if (this.request.IsCanceled)
			{
				this.failure = "canceled";
				return;
			}
			if (this.request.IsFaulted)
			{
				Exception e = this.request.Exception.GetBaseException();
				this.failure = e.Message;
				return;
			}

			HttpResponseMessage response = this.request.Result;
			this.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
			if (!response.IsSuccessStatusCode)
				this.failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			else if (this.cacheVersion >= 0)
				Caching.MarkCached(this.requestUrl, this.cacheVersion);
		}
	}
}

namespace UnityEngine.Advertisements
{
	public static partial class Advertisement
	{
		/// <summary>Initialized by the engine on startup: true once the player has run its first frame.</summary>
		public static bool isInitialized { get { return Time.frameCount > 0; } }
		/// <summary>The default placement; once initialized a video is always cached for it.</summary>
		public static bool IsReady() { return isInitialized; }
		public static bool IsReady(string placementId) { return isInitialized && !string.IsNullOrEmpty(placementId); }
	}
}
