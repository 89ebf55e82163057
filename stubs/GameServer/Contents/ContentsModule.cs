// Stand-in for the contents server and the remote config service: registers the contents commands
// with the KLP web-gateway relay and serves the config over HTTP (GET /config).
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
					return new ContentsReply((int)errorCode, JToken.Parse(Json.Serialize(reply)));
				});
			}

			server.Routes.Register(RemoteConfig.ConfigPath, delegate (System.Net.HttpListenerContext context)
			{
				HttpRoutes.Reply(context, 200, "application/json", RemoteConfig.Build(GameServer.Host, server.KlpPort, WebBase(server)));
			});
		}

		static string WebBase(GameServer server)
		{
			return "http://" + GameServer.Host + ":" + server.HttpPort;
		}
	}
}
