/*
 * Runs the KLP client library against real servers on loopback: each test starts its own
 * GameServer, connects one or more clients, and steps through login, rooms, web calls, keep-alive,
 * pause and resume, kick-out, forwards, redirect and WebSocket. Events are taken by polling
 * PopEvent against a deadline. Server state is only read under its Sync lock. Every server and
 * client made is recorded, so Dispose can close them after each test whatever its outcome.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ELTATEC;
using Newtonsoft.Json.Linq;
using StandIn;
using Xunit;

namespace Game.Tests.KLP
{
	/// <summary>
	/// KLPClient (the library's engine) against the stand-in game server on loopback.
	/// </summary>
	public class KLPClientTests : IDisposable
	{
		/// <summary>
		/// Filled by StartServer, Connect and the tests that create clients themselves; Dispose
		/// walks both lists, closing clients before stopping servers.
		/// </summary>
		readonly List<GameServer> servers = new List<GameServer>();
		readonly List<IKLPClient> clients = new List<IKLPClient>();

		public void Dispose()
		{
			foreach (IKLPClient client in clients)
				client.Close(false);
			foreach (GameServer server in servers)
				server.Stop();
		}

		GameServer StartServer()
		{
			GameServer server = new GameServer();
			// No ports are fixed here; tests read them back from KlpPort and HttpPort.
			server.Start(0, 0);
			servers.Add(server);
			return server;
		}

		IKLPClient Connect(GameServer server)
		{
			IKLPClient client = KLPClient.CreateClient();
			clients.Add(client);
			Assert.True(client.Connect(GameServer.Host, server.KlpPort));
			Assert.Equal(KLPEventType.Connected, NextEvent(client).EventType);
			return client;
		}

		/// <summary>
		/// PopEvent gives null while the queue is empty, so this polls every 5 ms and throws
		/// TimeoutException once the deadline, 5 s by default, has passed.
		/// </summary>
		static IKLPEvent NextEvent(IKLPClient client, int timeOutMs = 5000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < timeOutMs)
			{
				IKLPEvent klpEvent = client.PopEvent();
				if (klpEvent != null)
					return klpEvent;
				Thread.Sleep(5);
			}
			throw new TimeoutException("no KLP event");
		}

		/// <summary>
		/// The next event must be a received message of exactly type T.
		/// </summary>
		static T Next<T>(IKLPClient client) where T : class, IAnswer
		{
			IKLPEvent klpEvent = NextEvent(client);
			Assert.Equal(KLPEventType.RecvMessage, klpEvent.EventType);
			Assert.IsType<T>(klpEvent.Message);
			return (T)klpEvent.Message;
		}

		/// <summary>
		/// The condition runs under the server's Sync lock on every poll, and the test fails once 5
		/// s have passed.
		/// </summary>
		static void WaitFor(GameServer server, Func<bool> condition)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (true)
			{
				lock (server.Sync)
					if (condition())
						return;
				Assert.True(watch.ElapsedMilliseconds < 5000);
				Thread.Sleep(5);
			}
		}

		/// <summary>
		/// MemberInfo is ver2| followed by compact JSON. The same token logs into the same account,
		/// as the duplicate-login test shows by its GSN, and the kick flag is written as yes or no.
		/// </summary>
		static ReqLogin Login(string token, bool kickout)
		{
			JObject info = new JObject(
				new JProperty("selledor", token),
				new JProperty("asset_req_kick", kickout ? "yes" : "no"),
				new JProperty("udid", "device-" + token));
			ReqLogin login = new ReqLogin();
			login.SSN = SSN.Selledor2;
			login.MembershipType = MembershipType.BribevelLoginYYYYMMDD;
			login.MemberInfo = "ver2|" + info.ToString(Newtonsoft.Json.Formatting.None);
			return login;
		}

		[Fact]
		public void Client_logs_in_joins_and_leaves_a_room_and_calls_the_web_gateway()
		{
			GameServer server = StartServer();
			// The command adds the body's amount to the account and answers with the new balance.
			server.ContentsCommands.Register("/test/deposit", delegate (Account account, JObject body)
			{
				account.Balance += (long)body["amount"];
				return new ContentsReply(0, new JObject(new JProperty("balance", account.Balance)));
			});
			IKLPClient client = Connect(server);

			Assert.True(client.Send(Login("token-a", false)));
			AnsLogin ansLogin = Next<AnsLogin>(client);
			Assert.Equal(ErrorCode.Success, ansLogin.Result.Code);
			NtfLoginComplete complete = Next<NtfLoginComplete>(client);
			Assert.False(complete.IsAttached);
			Assert.Equal(UserLocationType.Lobby, complete.UserLocation.Type);

			ReqRandomJoinRoom join = new ReqRandomJoinRoom();
			join.CategoryID = 30207;
			join.UserInfo = "{\"nickName\":\"a\"}";
			join.SearchCondition = "ver2|type=default|category_id=30207|max_users=1";
			join.RoomOption = "";
			join.AutoCreate = true;
			client.Send(join);
			AnsRandomJoinRoom joined = Next<AnsRandomJoinRoom>(client);
			Assert.Equal(ErrorCode.Success, joined.Result.Code);
			Assert.Equal(30207, (int)joined.CategoryID);
			lock (server.Sync)
				Assert.Equal((long)joined.RoomID, server.FindAccount(ansLogin.GSN).Room.Id);

			// With the base path set to /base, a call to /base/test/deposit is answered by the
			// command registered as /test/deposit; 250 more than InitialBalance comes back.
			string url = "http://contents.test/base/test/deposit";
			server.ContentsBasePath = "/base";
			ReqBribevelBusinessContents call = new ReqBribevelBusinessContents();
			call.URL = url;
			call.BusineesContentsMessage = "{\"amount\":250}";
			client.Send(call);
			AnsBribevelBusinessContents answer = Next<AnsBribevelBusinessContents>(client);
			Assert.Equal(url, answer.URL);
			JObject json = JObject.Parse(answer.BusinessContentsMessage);
			Assert.Equal(0, (int)json["error_code"]);
			Assert.Equal(server.InitialBalance + 250, (long)json["body"]["balance"]);

			client.Send(new ReqLeaveRoom());
			Assert.Equal(ErrorCode.Success, Next<AnsLeaveRoom>(client).Result.Code);
			lock (server.Sync)
				Assert.Null(server.FindAccount(ansLogin.GSN).Room);
		}

		[Fact]
		public void Idle_link_is_kept_alive_by_pings()
		{
			GameServer server = StartServer();
			IKLPClient client = KLPClient.CreateClient();
			clients.Add(client);
			// A ping after 1 s of quiet, the link dropped after 3 s: a pong may come 2 s late on a busy machine.
			((KLPClient)client).SetOptions(new Dictionary<KLPLibraryOptionKeys, double> { { KLPLibraryOptionKeys.KeepAliveTimeOut, 3.0 } });
			Assert.True(client.Connect(GameServer.Host, server.KlpPort));
			Assert.Equal(KLPEventType.Connected, NextEvent(client).EventType);
			client.Send(Login("token-p", false));
			Next<AnsLogin>(client);
			Next<NtfLoginComplete>(client);

			// Three keep-alive times idle: the link stays up on at least one ping in each.
			Thread.Sleep(9000);

			// No event after the idle time means no disconnect was queued, and the logout answer
			// below shows the link still carries requests.
			Assert.Null(client.PopEvent());
			lock (server.Sync)
				Assert.True(server.OnlineAccounts.Single().Session.PingCount >= 3);
			client.Send(new ReqLogout());
			Assert.Equal(ErrorCode.Success, Next<AnsLogout>(client).Result.Code);
		}

		[Fact]
		public void Paused_user_who_loses_the_link_is_attached_to_the_room_at_the_next_login()
		{
			GameServer server = StartServer();
			IKLPClient client = Connect(server);
			client.Send(Login("token-z", false));
			long gsn = Next<AnsLogin>(client).GSN;
			Next<NtfLoginComplete>(client);
			ReqCreateAndJoinRoom create = new ReqCreateAndJoinRoom();
			create.CategoryID = 10102;
			create.UserInfo = "{}";
			create.RoomOption = "";
			client.Send(create);
			long roomId = Next<AnsCreateAndJoinRoom>(client).RoomID;

			// The pause must reach the server, setting PausedUntil ahead of now, before the link
			// is closed.
			client.Pause(30);
			WaitFor(server, () => server.FindAccount(gsn).PausedUntil > DateTime.Now);
			client.Close(false);
			WaitFor(server, () => server.FindAccount(gsn).Session == null);

			IKLPClient again = Connect(server);
			again.Send(Login("token-z", false));
			Assert.Equal(ErrorCode.Success, Next<AnsLogin>(again).Result.Code);
			NtfLoginComplete complete = Next<NtfLoginComplete>(again);
			// The next login is attached and placed back in the room created before the link was
			// lost.
			Assert.True(complete.IsAttached);
			Assert.Equal(UserLocationType.Room, complete.UserLocation.Type);
			Assert.Equal(roomId, (long)complete.UserLocation.RoomID);
		}

		[Fact]
		public void Connect_to_a_closed_port_gives_the_disconnect_event()
		{
			// A listener bound to port 0 gets a free port and is stopped at once, leaving a port
			// with nothing listening.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			IKLPClient client = KLPClient.CreateClient();
			clients.Add(client);
			// Connect returns true even though nothing listens; the failure comes afterwards as
			// the Disconnect event.
			Assert.True(client.Connect(GameServer.Host, port));

			Assert.Equal(KLPEventType.Disconnect, NextEvent(client).EventType);
			// The same client can connect again after the failed attempt.
			Assert.True(client.Connect(GameServer.Host, port));
		}

		[Fact]
		public void Duplicate_login_is_refused_until_it_asks_to_kick_out()
		{
			GameServer server = StartServer();
			IKLPClient first = Connect(server);
			first.Send(Login("token-d", false));
			long gsn = Next<AnsLogin>(first).GSN;
			Next<NtfLoginComplete>(first);

			IKLPClient second = Connect(server);
			second.Send(Login("token-d", false));
			AnsLogin refused = Next<AnsLogin>(second);
			Assert.NotEqual(ErrorCode.Success, refused.Result.Code);
			// The refusal's contents result carries error_code 1.
			Assert.Equal(1, (int)JObject.Parse(refused.ContentResult)["error_code"]);

			second.Send(Login("token-d", true));
			AnsLogin accepted = Next<AnsLogin>(second);
			Assert.Equal(ErrorCode.Success, accepted.Result.Code);
			Assert.Equal(gsn, (long)accepted.GSN);
			Next<NtfLoginComplete>(second);

			// The displaced first client gets a logout with KickByAdmin and then an ErrorRecv
			// event.
			Assert.Equal(RemoveUserReason.KickByAdmin, Next<NtfLogout>(first).Reason);
			Assert.Equal(KLPEventType.ErrorRecv, NextEvent(first).EventType);
		}

		[Fact]
		public void Object_forward_reaches_the_other_users_from_its_sender()
		{
			GameServer server = StartServer();
			IKLPClient sender = Connect(server);
			sender.Send(Login("token-s", false));
			long senderGsn = Next<AnsLogin>(sender).GSN;
			Next<NtfLoginComplete>(sender);
			IKLPClient other = Connect(server);
			other.Send(Login("token-o", false));
			Next<AnsLogin>(other);
			Next<NtfLoginComplete>(other);

			ForwardToObject bigWin = new ForwardToObject();
			// Serial -1 as a user destination sends to the other users, and the receiver sees the
			// sender's GSN as the source serial.
			bigWin.Destination = new ObjectId(ObjectType.User, -1L);
			bigWin.Message = "{\"header\":{\"type\":\"bigwin\"}}";
			sender.Send(bigWin);

			ForwardFromObject received = Next<ForwardFromObject>(other);
			Assert.Equal(senderGsn, received.Source.serial);
			Assert.Equal("{\"header\":{\"type\":\"bigwin\"}}", (string)received.Message);
			// After 200 ms the sender still has nothing queued, so it is not sent its own message.
			Thread.Sleep(200);
			Assert.Null(sender.PopEvent());
		}

		[Fact]
		public void Paused_client_with_a_callback_gets_a_forward_once()
		{
			GameServer server = StartServer();
			IKLPClient sender = Connect(server);
			sender.Send(Login("token-t", false));
			Next<AnsLogin>(sender);
			Next<NtfLoginComplete>(sender);
			IKLPClient paused = Connect(server);
			paused.Send(Login("token-u", false));
			Next<AnsLogin>(paused);
			Next<NtfLoginComplete>(paused);
			List<IKLPEvent> called = new List<IKLPEvent>();
			// The callback runs on another thread, so its list is locked on every add and read.
			paused.Pause(30, delegate (IKLPEvent klpEvent) { lock (called) called.Add(klpEvent); });

			ForwardToObject bigWin = new ForwardToObject();
			bigWin.Destination = new ObjectId(ObjectType.User, -1L);
			bigWin.Message = "{\"header\":{\"type\":\"bigwin\"}}";
			sender.Send(bigWin);
			Stopwatch watch = Stopwatch.StartNew();
			while (true)
			{
				lock (called)
					if (called.Count > 0)
						break;
				Assert.True(watch.ElapsedMilliseconds < 5000);
				Thread.Sleep(5);
			}
			paused.Resume();

			Thread.Sleep(200);
			// After resuming, the callback holds exactly one event, the forward, and the queue is
			// empty, so the forward was delivered once and not also queued.
			lock (called)
				Assert.IsType<ForwardFromObject>(called.Single().Message);
			Assert.Null(paused.PopEvent());
		}

		[Fact]
		public void IncorrectServer_answer_reconnects_to_the_named_gateway_and_logs_in_there()
		{
			GameServer target = StartServer();
			GameServer redirecting = StartServer();
			// The redirecting server answers login with the target's host and port. The single
			// online account ends up on the target with the returned GSN, so the client
			// reconnected and logged in there.
			redirecting.LoginRedirectHost = GameServer.Host;
			redirecting.LoginRedirectPort = target.KlpPort;
			IKLPClient client = Connect(redirecting);

			client.Send(Login("token-r", false));

			AnsLogin ansLogin = Next<AnsLogin>(client);
			Assert.Equal(ErrorCode.Success, ansLogin.Result.Code);
			Next<NtfLoginComplete>(client);
			lock (target.Sync)
				Assert.Equal((long)ansLogin.GSN, target.OnlineAccounts.Single().Gsn);
		}

		[Fact]
		public void Client_logs_in_over_websocket()
		{
			GameServer server = StartServer();
			IKLPClient client = KLPClient.CreateClient();
			clients.Add(client);
			// The WebSocket link uses the server's HTTP port and the /klp path, then carries the
			// same login.
			Assert.True(client.Connect("ws://" + GameServer.Host + ":" + server.HttpPort + "/klp"));
			Assert.Equal(KLPEventType.Connected, NextEvent(client).EventType);

			client.Send(Login("token-w", false));

			Assert.Equal(ErrorCode.Success, Next<AnsLogin>(client).Result.Code);
			Next<NtfLoginComplete>(client);
		}
	}
}
