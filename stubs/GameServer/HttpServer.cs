// Stand-in for the game's HTTP servers (remote config, contents, M4 game service, downloads): an
// HttpListener on 127.0.0.1 whose routes others register, plus the KLP gateway over WebSocket at /klp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;

namespace StandIn
{
	/// <summary>Handles one HTTP request; the handler writes and closes the response (HttpRoutes.Reply helps).</summary>
	public delegate void HttpRouteHandler(HttpListenerContext context);

	/// <summary>Path prefix to handler; the longest matching prefix wins.</summary>
	public class HttpRoutes
	{
		readonly Dictionary<string, HttpRouteHandler> routes = new Dictionary<string, HttpRouteHandler>();

		public void Register(string pathPrefix, HttpRouteHandler handler)
		{
			lock (this.routes)
				this.routes[pathPrefix] = handler;
		}

		public HttpRouteHandler Find(string path)
		{
			lock (this.routes)
			{
				string best = this.routes.Keys.Where(p => path.StartsWith(p, StringComparison.Ordinal)).OrderByDescending(p => p.Length).FirstOrDefault();
				return best == null ? null : this.routes[best];
			}
		}

		public static void Reply(HttpListenerContext context, int status, string contentType, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		public static void Reply(HttpListenerContext context, int status, string contentType, string body)
		{
			Reply(context, status, contentType, Encoding.UTF8.GetBytes(body));
		}

		public static string ReadBody(HttpListenerContext context)
		{
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				return reader.ReadToEnd();
		}
	}

	class HttpServer
	{
		const string KlpPath = "/klp";

		readonly GameServer server;
		HttpListener listener;

		public HttpServer(GameServer server)
		{
			this.server = server;
		}

		/// <summary>HttpListener takes no port 0, so an ephemeral port is found by binding one first.</summary>
		public int Start(int port)
		{
			for (int attempt = 0; ; attempt++)
			{
				int chosen = port;
				if (port == 0)
				{
					TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					chosen = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
				}
				HttpListener http = new HttpListener();
				http.Prefixes.Add("http://" + GameServer.Host + ":" + chosen + "/");
				try
				{
					http.Start();
				}
				catch (HttpListenerException)
				{
					if (port != 0 || attempt >= 10)
						throw;
					continue;
				}
				this.listener = http;
				Thread thread = new Thread(this.Loop);
				thread.Name = "http";
				thread.IsBackground = true;
				thread.Start();
				return chosen;
			}
		}

		public void Stop()
		{
			try { this.listener.Close(); } catch (Exception) { }
		}

		void Loop()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = this.listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(delegate { this.Serve(context); });
			}
		}

		void Serve(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath;
			try
			{
				if (path == KlpPath && context.Request.IsWebSocketRequest)
				{
					this.ServeKlp(context);
					return;
				}
				Console.WriteLine("[GameServer] http " + path);
				HttpRouteHandler handler = this.server.Routes.Find(path);
				if (handler == null)
					HttpRoutes.Reply(context, 404, "text/plain", "no route for " + path);
				else
					handler(context);
			}
			catch (Exception e)
			{
				Console.WriteLine("[GameServer] http " + path + " failed: " + e.Message);
				try { HttpRoutes.Reply(context, 500, "text/plain", e.Message); } catch (Exception) { }
			}
		}

		/// <summary>One binary message is one datagram in KLPFraming's wire form.</summary>
		void ServeKlp(HttpListenerContext context)
		{
			WebSocket socket = context.AcceptWebSocketAsync(null).GetAwaiter().GetResult().WebSocket;
			object sendLock = new object();
			KlpSession session = new KlpSession(this.server,
				delegate { return ELTATEC.KLPFraming.ReadMessage(socket); },
				delegate (byte[] bytes) { lock (sendLock) ELTATEC.KLPFraming.WriteMessage(socket, bytes); },
				delegate { socket.Abort(); socket.Dispose(); });
			this.server.Attach(session);
		}
	}
}
