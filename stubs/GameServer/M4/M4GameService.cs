// Stand-in for the M4 game service of the I0 games: HTTP/JSON under /m4/{gameservice|development}/.
// A login takes a token the KLP contents call /genesis_ott handed out (it stays good for its account) and gives the
// account's user id (and a cookie naming it); init opens a session on a game of M4Games; spins draw
// random stops on that game's strips (a development spin: the reels it names), pay its lines and scatters,
// and move the account's balance.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Genesis.M4.Web.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class M4GameService : IGameServerModule
	{
		const string CookieName = "m4user";
		const string DevReels = "DEV:REELS|";

		class Session
		{
			public string Id;
			public Account Account;
			public M4GameDefinition Game;
			public SpinRequest LastRequest;
			public string LastSpin;
		}

		GameServer server;
		/// <summary>Draws the reel stops; a test may give it a seed.</summary>
		public Random Random = new Random();
		readonly Dictionary<string, Account> otts = new Dictionary<string, Account>();
		readonly Dictionary<string, Account> users = new Dictionary<string, Account>();
		readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
		readonly Dictionary<string, string> userData = new Dictionary<string, string>();
		/// <summary>Each player's last spin result of each game, which a later session asks for (last_spin).</summary>
		readonly Dictionary<string, string> lastSpins = new Dictionary<string, string>();
		Account lastLogin;

		public void Register(GameServer server)
		{
			this.server = server;
			server.ContentsCommands.Register("/genesis_ott", this.IssueOtt);
			server.Routes.Register("/m4/", this.Serve);
		}

		/// <summary>The KLP contents call: a fresh one-time token for the calling account.</summary>
		ContentsReply IssueOtt(Account account, JObject body)
		{
			string token = Guid.NewGuid().ToString("N");
			this.otts[token] = account;
			return new ContentsReply(0, new JObject(new JProperty("token", token)));
		}

		void Serve(HttpListenerContext context)
		{
			string body = HttpRoutes.ReadBody(context);
			// "/m4/gameservice/play/spin/abc" gives "play/spin/abc".
			string[] parts = context.Request.Url.AbsolutePath.Split(new char[] { '/' }, 3, StringSplitOptions.RemoveEmptyEntries);
			string call = parts.Length > 2 ? parts[2] : string.Empty;
			Cookie cookie = context.Request.Cookies[CookieName];
			int status = 200;
			string answer;
			lock (this.server.Sync)
			{
				try
				{
					Account account = (cookie != null && this.users.ContainsKey(cookie.Value)) ? this.users[cookie.Value] : this.lastLogin;
					answer = this.Answer(call, body, ref account);
					if (account != null)
						context.Response.Headers.Add("Set-Cookie", CookieName + "=" + UserId(account) + "; Path=/");
				}
				catch (M4Error e)
				{
					status = e.Status;
					GenericResponse error = new GenericResponse();
					error.error = new Error();
					error.error.Reason = e.Message;
					error.error.Path = context.Request.Url.AbsolutePath;
					answer = ToJson(error);
				}
			}
			HttpRoutes.Reply(context, status, "application/json", answer);
		}

		class M4Error : Exception
		{
			public readonly int Status;

			public M4Error(int status, string reason) : base(reason)
			{
				this.Status = status;
			}
		}

		string Answer(string call, string body, ref Account account)
		{
			string[] words = call.Split('/');
			if (call == "login")
			{
				PartnerUserLoginRequest login = FromJson<PartnerUserLoginRequest>(body);
				Property token = login == null ? null : login.LoginProperties.FirstOrDefault(p => p.Name == "session_token");
				Account owner;
				if (token == null || token.Value == null || !this.otts.TryGetValue(token.Value, out owner))
					throw new M4Error(401, "Invalid token");
				account = owner;
				this.users[UserId(account)] = account;
				this.lastLogin = account;
				return ToJson(new UserIdResponse { UserId = UserId(account) });
			}
			if (account == null)
				throw new M4Error(401, "Invalid user");
			if (words[0] == "init" && words.Length == 2)
			{
				M4GameDefinition game;
				if (!M4Games.All.TryGetValue(words[1], out game))
					throw new M4Error(404, "Unknown game " + words[1]);
				Session session = new Session { Id = Guid.NewGuid().ToString("N"), Account = account, Game = game };
				this.sessions[session.Id] = session;
				return ToJson(new UserSessionStartResponse { SessionToken = session.Id, Balance = account.Balance, Currency = "evsavo", Game = game.ToArtifact() });
			}
			if (call == "balance" || call == "dev/balance")
				return ToJson(new UserBalanceResponse { Balance = account.Balance, Currency = "evsavo" });

			Session current = this.SessionOf(words[words.Length - 1]);
			if (current == null && words.Length > 2)
				current = this.SessionOf(words[words.Length - 2]);
			if (current == null)
				throw new M4Error(404, "No game session");
			string verb = string.Join("/", words.Take(words.Length - 1).Where(w => w != current.Id));

			switch (verb)
			{
				case "play/spin":
				{
					SpinRequest request = FromJson<SpinRequest>(body);
					if (request == null)
						throw new M4Error(400, "No spin request");
					return this.Spin(current, request, true);
				}
				case "play/dev/spin":
				{
					// An injected spin: the request and the reels (a gaff, one reel a column) it is to show.
					DevelopmentSpinRequest dev = FromJson<DevelopmentSpinRequest>(body);
					if (dev == null || dev.request == null)
						throw new M4Error(400, "No spin request");
					return this.Spin(current, dev.request, true, null, dev.matrix);
				}
				case "play/run_feature":
				case "play/dev/run_feature":
				{
					// The feature belongs to a spin already paid for: it plays free on the request it names.
					FeatureRunRequest run = FromJson<FeatureRunRequest>(body);
					SpinRequest request = (run != null && run.SpinRequest != null) ? run.SpinRequest : current.LastRequest;
					if (request == null)
						throw new M4Error(400, "No spin to run the feature on");
					return this.Spin(current, request, false, run);
				}
				case "play/feature_only_game/run_feature":
				case "play/feature_only_game/dev/run_feature":
				{
					// A feature-only game's spin is the run of its feature, paid; a development run may name the reels
					// to show (its player choice: "DEV:REELS|" and the reels' JSON in Base64).
					FeatureRunRequest run = string.IsNullOrWhiteSpace(body) ? null : (FeatureRunRequest)Serializer().Deserialize(new JsonTextReader(new StringReader(body)), current.Game.FeatureRunRequestType);
					if (run == null || run.SpinRequest == null)
						throw new M4Error(400, "No spin request");
					string choice = verb.Contains("/dev/") && run.FeatureToPlay != null && run.FeatureToPlay.PlayerChoices != null ? run.FeatureToPlay.PlayerChoices.FirstOrDefault() : null;
					Reel[] forced = choice != null && choice.StartsWith(DevReels) ? FromJson<Reel[]>(Encoding.UTF8.GetString(Convert.FromBase64String(choice.Substring(DevReels.Length)))) : null;
					return this.Spin(current, run.SpinRequest, true, run, forced);
				}
				case "spin_request_key":
				case "dev/spin_request_key":
				{
					SpinRequest request = FromJson<SpinRequest>(body);
					if (request == null)
						throw new M4Error(400, "No spin request");
					return ToJson(new SpinRequestKeyResponse { Key = M4GameDefinition.Key(current.Id + request.SignableData()) });
				}
				case "last_spin":
				case "dev/last_spin":
				{
					string last;
					return this.lastSpins.TryGetValue(UserId(account) + "/" + current.Game.Id, out last) ? last : "null";
				}
				case "user_data/read":
				{
					string data;
					return this.userData.TryGetValue(UserId(account), out data) ? data : "{}";
				}
				case "user_data/write":
					this.userData[UserId(account)] = body;
					return "{\"success\":true}";
				case "play/feature_only_game/list_features":
					return ToJson(current.Game.Features);
				case "play/feature_only_game/first_order":
					return ToJson(new OrderResponse { Order = Guid.NewGuid().ToString("N") });
			}
			throw new M4Error(404, "Unknown call " + call);
		}

		Session SessionOf(string id)
		{
			Session session;
			this.sessions.TryGetValue(id, out session);
			return session;
		}

		/// <summary>One spin, or (run given) a feature the game plays on it; its result is the game's.</summary>
		string Spin(Session session, SpinRequest request, bool charge, FeatureRunRequest run = null, Reel[] forced = null)
		{
			M4GameDefinition game = session.Game;
			long totalBet = request.TotalBet();
			if (totalBet <= 0)
				throw new M4Error(400, "Invalid amount bet");
			if (charge && totalBet > session.Account.Balance)
				throw new M4Error(402, "Insufficient funds");
			game.Forced = forced;
			string last;
			game.LastResult = this.lastSpins.TryGetValue(UserId(session.Account) + "/" + game.Id, out last) ? JObject.Parse(last) : null;
			JObject result;
			try
			{
				result = run == null ? game.Play(request, totalBet, this.Random) : game.RunFeature(run, request, totalBet, this.Random);
			}
			finally
			{
				game.Forced = null;
			}

			long win = game.Payout(result, run);
			if (charge)
			{
				session.Account.Balance -= totalBet;
				// The machine's room counts the paid spin (level and quest notices) and its win (the lobby's broadcast).
				if (session.Account.Room != null && session.Account.Room.Handler is Rooms.I0Room room)
					room.OnM4Spin(session.Account, totalBet, win);
			}
			session.Account.Balance += win;
			session.LastRequest = request;

			JObject json = JObject.FromObject(new SpinResponse { CurrentBalance = session.Account.Balance, Currency = "evsavo" }, Serializer());
			json["spin_result"] = result;
			session.LastSpin = json.ToString(Formatting.None);
			this.lastSpins[UserId(session.Account) + "/" + game.Id] = result.ToString(Formatting.None);
			return session.LastSpin;
		}

		static string UserId(Account account)
		{
			return "m4-" + account.Gsn;
		}

		/// <summary>The client's JSON rules: snake_case names (CamelCase resolver), nulls left out.</summary>
		public static JsonSerializer Serializer()
		{
			JsonSerializer serializer = new JsonSerializer();
			serializer.NullValueHandling = NullValueHandling.Ignore;
			serializer.ContractResolver = new CamelCase();
			return serializer;
		}

		static string ToJson(object value)
		{
			StringWriter writer = new StringWriter();
			Serializer().Serialize(writer, value);
			return writer.ToString();
		}

		static T FromJson<T>(string json)
		{
			if (string.IsNullOrWhiteSpace(json))
				return default(T);
			return Serializer().Deserialize<T>(new JsonTextReader(new StringReader(json)));
		}
	}
}
