// Stand-in for the contents server and the remote config service: registers the contents commands
// with the KLP web-gateway relay and serves the config (GET /config) and the events' pages over HTTP.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Json = MiniJSON.Json;
using Obj = System.Collections.Generic.Dictionary<string, object>;

namespace StandIn
{
	public sealed class ContentsModule : IGameServerModule
	{
		public void Register(GameServer server)
		{
			ContentsService service = new ContentsService(string.Empty);
			foreach (string command in new List<string>(service.Commands))
			{
				string path = command;
				server.ContentsCommands.Register(path, delegate (Account account, JObject body)
				{
					service.WebBase = WebBase(server);
					long errorCode;
					Obj request = Json.Deserialize(body == null ? "{}" : body.ToString(Newtonsoft.Json.Formatting.None)) as Obj;
					Obj reply = service.Run(path, account.Contents, request, out errorCode);
					// A quest reward's answer carries no asset: the new balance is pushed.
					if (path == "/quest/apply" && errorCode == 0 && (long)reply["reward_val"] + (long)reply["bonus_reward_val"] > 0)
						server.NotifyContents(account, ContentsService.ChangeMoneyNotify(account.Contents));
					return new ContentsReply((int)errorCode, JToken.Parse(Json.Serialize(reply)));
				});
			}

			server.Routes.Register(RemoteConfig.ConfigPath, delegate (System.Net.HttpListenerContext context)
			{
				HttpRoutes.Reply(context, 200, "application/json", RemoteConfig.Build(GameServer.Host, server.KlpPort, WebBase(server), server.ContentsBasePath));
			});

			// An event's page (its launch_url with the member's gsn, usn and hash): the member is the online one the
			// hash was made for (its gsn here is the sign-in platform's); the promotion's page pays out.
			server.Routes.Register(RemoteConfig.EventsPath, delegate (System.Net.HttpListenerContext context)
			{
				long serial;
				string page = null;
				long.TryParse(context.Request.Url.AbsolutePath.Substring(RemoteConfig.EventsPath.Length), out serial);
				lock (server.Sync)
				{
					foreach (Account account in server.OnlineAccounts)
					{
						long before = account.Balance;
						page = service.EventPage(account.Contents, serial, context.Request.QueryString["hash"]);
						if (page == null)
							continue;
						if (account.Balance != before)
							server.NotifyContents(account, ContentsService.ChangeMoneyNotify(account.Contents));
						break;
					}
				}
				if (page == null)
					HttpRoutes.Reply(context, 403, "text/plain", "not this member's event page");
				else
					HttpRoutes.Reply(context, 200, "text/html", page);
			});

			// The asset-file server: a scene bundle ("<scene>.<version>.unity.android") is a plain file
			// naming its scene; the player loads scenes by name.
			server.Routes.Register(RemoteConfig.AssetsPath, delegate (System.Net.HttpListenerContext context)
			{
				string file = context.Request.Url.AbsolutePath.Substring(RemoteConfig.AssetsPath.Length);
				int dot = file.IndexOf('.');
				if (dot <= 0 || !file.EndsWith(".unity.android", System.StringComparison.Ordinal))
					HttpRoutes.Reply(context, 404, "text/plain", "no asset " + file);
				else
					HttpRoutes.Reply(context, 200, "application/octet-stream", System.Text.Encoding.UTF8.GetBytes(file.Substring(0, dot)));
			});
		}

		static string WebBase(GameServer server)
		{
			return "http://" + GameServer.Host + ":" + server.HttpPort;
		}
	}
}
