/*
 * Tests ImageCache against a loopback TCP server that answers HTTP requests with a fixed PNG and
 * counts each one. A second fetch of the same URL must finish at once with no new request, and a
 * 404 must surface as the error text with no bytes. Wait pumps engine frames because downloads
 * complete across frames.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Hosting;
using Xunit;

// The image-cache cluster (ImageCache, CachedWWW, CallbackContext, MemoryContext, LruCache) over the native cached
// downloader's stand-in, against a loopback HTTP server that counts the requests it serves.
[Collection("Engine")]
public class ImageCacheTests
{
	/// <summary>
	/// Body served for paths containing /img/; the first test expects a texture of width 1 from it.
	/// </summary>
	static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

	sealed class ImageServer : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system pick a free port, which the constructor reads back after Start.
		/// </summary>
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		public int Requests;
		public string Url;

		public ImageServer()
		{
			this.listener.Start();
			// A fresh GUID in the path means no cache entry from an earlier test shares this URL.
			this.Url = "http://127.0.0.1:" + ((IPEndPoint)this.listener.LocalEndpoint).Port + "/img/" + Guid.NewGuid().ToString("N") + ".png";
			Task.Run(this.Serve);
		}

		async Task Serve()
		{
			try
			{
				while (true)
				{
					using (TcpClient c = await this.listener.AcceptTcpClientAsync())
					using (NetworkStream s = c.GetStream())
					{
						StreamReader r = new StreamReader(s, Encoding.ASCII);
						string first = await r.ReadLineAsync();
						// Skips the header lines up to the blank line, or to end of stream, where
						// ReadLineAsync returns null.
						while (!string.IsNullOrEmpty(await r.ReadLineAsync())) { }
						Interlocked.Increment(ref this.Requests);
						// Any path without /img/ gets a 404 with an empty body.
						bool found = first != null && first.Contains("/img/");
						byte[] body = found ? Png : new byte[0];
						// Connection: close together with Content-Length ends each connection
						// after one response, so every request is counted once.
						byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: image/png\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
						await s.WriteAsync(head, 0, head.Length);
						await s.WriteAsync(body, 0, body.Length);
					}
				}
			}
			catch (ObjectDisposedException) { }
			catch (SocketException) { }
		}

		public void Dispose() { this.listener.Stop(); }
	}

	static bool Wait(Func<bool> done)
	{
		// Runs at most 500 frames with a 5 ms sleep each, then returns the final check.
		for (int i = 0; i < 500 && !done(); i++) { EngineLoop.RunFrame(); Thread.Sleep(5); }
		return done();
	}

	[Fact]
	public void ImageFetchedTwiceIsServedFromTheCacheTheSecondTime()
	{
		EngineLoop.Reset();
		using (ImageServer server = new ImageServer())
		{
			ImageCache first = new ImageCache(server.Url, false);
			Assert.True(Wait(() => first.isDone));
			Assert.Null(first.error);
			Assert.Equal(Png, first.bytes);
			Assert.Equal(1, first.texture.width);

			ImageCache second = new ImageCache(server.Url, false);

			// No frames run before this check, so the second fetch completes synchronously from
			// cache and the server count stays at 1.
			Assert.True(second.isDone);
			Assert.Equal(Png, second.bytes);
			Assert.Equal(1, server.Requests);
		}
	}

	[Fact]
	public void FailedDownloadReportsStatusAndMessage()
	{
		EngineLoop.Reset();
		using (ImageServer server = new ImageServer())
		{
			ImageCache missing = new ImageCache(server.Url.Replace("/img/", "/none/"), true);
			Assert.True(Wait(() => missing.isDone));

			Assert.Equal("404 Not Found", missing.error);
			Assert.Null(missing.bytes);
		}
	}
}
