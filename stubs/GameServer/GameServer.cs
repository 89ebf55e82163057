// Stand-in for the game server (the KLP "user gateway" with its lobby, room, web-gateway and friends
// servers behind it) and for the HTTP servers the game calls, in one loopback process. Answers are
// computed from the requests and the per-account state; nothing is canned.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandIn
{
	/// <summary>
	/// The whole stand-in: a KLP gateway on TCP, an HTTP side (route registry, and the KLP gateway over
	/// WebSocket at /klp), and the state they share. Start(klpPort, httpPort) binds 127.0.0.1 only
	/// (0 = ephemeral; KlpPort/HttpPort tell the bound ports). Other files extend it without touching
	/// this one: a class implementing IGameServerModule is found by reflection and its Register(server)
	/// fills Routes, ContentsCommands and RoomHandlers. Every handler runs under Sync.
	/// </summary>
	public class GameServer
	{
		public readonly object Sync = new object();

		#region Settings
		/// <summary>Balance of a new account.</summary>
		public long InitialBalance = 1000000;
		/// <summary>Path of the contents server inside url.contents_server; the web-gateway relay strips it from the Url.</summary>
		public string ContentsBasePath = "/contents";
		/// <summary>A session that sends nothing this long (outside a pause) is closed.</summary>
		public double SessionTimeoutSeconds = 60;
		/// <summary>Capacity of a room created without a max_users search condition.</summary>
		public int DefaultMaxUsers = 1;
		/// <summary>Contents_error_code of a join to a full room.</summary>
		public int RoomFullContentsError = 1;
		/// <summary>When set, every login is answered IncorrectServer with this gateway's address.</summary>
		public string LoginRedirectHost;
		public int LoginRedirectPort;
		#endregion

		public readonly HttpRoutes Routes = new HttpRoutes();
		public readonly ContentsCommands ContentsCommands = new ContentsCommands();
		public readonly RoomHandlers RoomHandlers = new RoomHandlers();

		internal readonly Dictionary<string, Account> accountsByKey = new Dictionary<string, Account>();
		internal readonly Dictionary<long, Account> accountsByGsn = new Dictionary<long, Account>();
		internal readonly List<KlpSession> sessions = new List<KlpSession>();
		internal readonly Dictionary<long, Room> rooms = new Dictionary<long, Room>();
		long nextGsn = 100001;
		long nextRoomId = 1;

		TcpListener klpListener;
		HttpServer httpServer;
		Thread reaper;
		volatile bool running;

		public GameServer()
		{
			foreach (Type type in typeof(GameServer).Assembly.GetTypes())
			{
				if (typeof(IGameServerModule).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
					((IGameServerModule)Activator.CreateInstance(type)).Register(this);
			}
		}

		/// <summary>The address everything binds: this machine's loopback.</summary>
		public static string Host
		{
			get { return IPAddress.Loopback.ToString(); }
		}

		public int KlpPort { get; private set; }
		public int HttpPort { get; private set; }

		public void Start(int klpPort, int httpPort)
		{
			this.klpListener = new TcpListener(IPAddress.Loopback, klpPort);
			this.klpListener.Start();
			this.KlpPort = ((IPEndPoint)this.klpListener.LocalEndpoint).Port;

			this.httpServer = new HttpServer(this);
			this.HttpPort = this.httpServer.Start(httpPort);

			this.running = true;
			StartThread(this.AcceptLoop, "klp accept");
			this.reaper = StartThread(this.ReapLoop, "klp reaper");
		}

		public void Stop()
		{
			this.running = false;
			try { this.klpListener.Stop(); } catch (Exception) { }
			this.httpServer.Stop();
			KlpSession[] open;
			lock (this.Sync)
				open = this.sessions.ToArray();
			foreach (KlpSession session in open)
				session.Close();
		}

		static Thread StartThread(ThreadStart start, string name)
		{
			Thread thread = new Thread(start);
			thread.Name = name;
			thread.IsBackground = true;
			thread.Start();
			return thread;
		}

		void AcceptLoop()
		{
			while (this.running)
			{
				TcpClient tcp;
				try
				{
					tcp = this.klpListener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				tcp.NoDelay = true;
				NetworkStream stream = tcp.GetStream();
				KlpSession session = new KlpSession(this,
					delegate { return ELTATEC.KLPFraming.ReadFrame(stream); },
					delegate (byte[] bytes) { ELTATEC.KLPFraming.WriteFrame(stream, bytes); },
					delegate { tcp.Dispose(); });
				this.Attach(session);
			}
		}

		internal void Attach(KlpSession session)
		{
			lock (this.Sync)
				this.sessions.Add(session);
			session.Start();
		}

		/// <summary>Closes silent sessions and frees the seats of paused users whose pause is over.</summary>
		void ReapLoop()
		{
			while (this.running)
			{
				Thread.Sleep(500);
				List<KlpSession> silent = new List<KlpSession>(), quiet = new List<KlpSession>();
				lock (this.Sync)
				{
					DateTime now = DateTime.Now;
					foreach (KlpSession session in this.sessions)
					{
						bool paused = session.Account != null && session.Account.PausedUntil > now;
						if (!paused && (now - session.LastReceived).TotalSeconds > this.SessionTimeoutSeconds)
							silent.Add(session);
						// A client that only receives does not ping: the gateway pings a link quiet for a third of the time.
						else if (!paused && (now - session.LastReceived).TotalSeconds > this.SessionTimeoutSeconds / 3 && (now - session.LastPinged).TotalSeconds > this.SessionTimeoutSeconds / 3)
							quiet.Add(session);
					}
					foreach (Account account in this.accountsByGsn.Values)
					{
						if (account.Session == null && account.Room != null && account.PausedUntil <= now)
							this.LeaveRoom(account);
					}
				}
				foreach (KlpSession session in silent)
					session.Close();
				foreach (KlpSession session in quiet)
					session.Ping();
			}
		}

		#region State (callers hold Sync)
		/// <summary>The account of a login key, made on first use.</summary>
		public Account AccountFor(string key)
		{
			Account account;
			if (!this.accountsByKey.TryGetValue(key, out account))
			{
				account = new Account();
				account.Key = key;
				account.Gsn = this.nextGsn++;
				account.Balance = this.InitialBalance;
				this.accountsByKey[key] = account;
				this.accountsByGsn[account.Gsn] = account;
			}
			return account;
		}

		public Account FindAccount(long gsn)
		{
			Account account;
			this.accountsByGsn.TryGetValue(gsn, out account);
			return account;
		}

		public IEnumerable<Account> OnlineAccounts
		{
			get { return this.accountsByGsn.Values.Where(a => a.Session != null).ToList(); }
		}

		public Room FindRoom(long roomId)
		{
			Room room;
			this.rooms.TryGetValue(roomId, out room);
			return room;
		}

		public IEnumerable<Room> Rooms
		{
			get { return this.rooms.Values.ToList(); }
		}

		public Room CreateRoom(int categoryId, int maxUsers, byte[] option, int gameType = 0)
		{
			Room room = new Room(this, this.nextRoomId++, categoryId, maxUsers, option);
			room.GameType = gameType;
			room.Handler = this.RoomHandlers.Create(room);
			this.rooms[room.Id] = room;
			return room;
		}

		public void JoinRoom(Account account, Room room)
		{
			if (account.Room == room)
				return;
			if (account.Room != null)
				this.LeaveRoom(account);
			account.Room = room;
			room.Members.Add(account);
			if (room.Handler != null)
				room.Handler.OnJoin(room, account);
		}

		/// <summary>The last user out closes the room.</summary>
		public void LeaveRoom(Account account)
		{
			Room room = account.Room;
			if (room == null)
				return;
			room.Members.Remove(account);
			account.Room = null;
			if (room.Handler != null)
				room.Handler.OnLeave(room, account);
			if (room.Members.Count == 0)
				this.rooms.Remove(room.Id);
		}

		/// <summary>Takes the account out of its room on the server's own decision and tells it (NtfLeaveRoom).</summary>
		public void KickFromRoom(Account account, ELTATEC.RemoveUserReason reason)
		{
			if (account.Room == null)
				return;
			this.LeaveRoom(account);
			if (account.Session != null)
			{
				bridetia.klp.protocol.user_gateway_to_client.NtfLeaveRoom message = new bridetia.klp.protocol.user_gateway_to_client.NtfLeaveRoom();
				message.Reason = (int)reason;
				account.Session.SendGateway(bridetia.klp.protocol.user_gateway_to_client.MessageType.kNtfLeaveRoom, message);
			}
		}

		/// <summary>Pushes a web-gateway notification (NtfBribevelBusinessContents) to an online account.</summary>
		public void NotifyContents(Account account, string json)
		{
			if (account.Session != null)
				account.Session.NotifyContents(json);
		}

		/// <summary>Pushes a notice ("type$line$line") to every online account.</summary>
		public void Notice(string notice)
		{
			foreach (Account account in this.OnlineAccounts)
				account.Session.Notice(notice);
		}

		internal void Detach(KlpSession session)
		{
			this.sessions.Remove(session);
			Account account = session.Account;
			if (account == null || account.Session != session)
				return;
			account.Session = null;
			// A paused user keeps the seat until the pause ends, so a login in time is attached to it.
			if (account.PausedUntil <= DateTime.Now)
				this.LeaveRoom(account);
		}
		#endregion
	}
}
