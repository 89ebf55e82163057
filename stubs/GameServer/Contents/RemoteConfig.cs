// Stand-in for the remote config service: the JSON document the client downloads from its
// environment's ConfigURL. Every server in it is this stand-in's own endpoint.
using System.Collections.Generic;
using Json = MiniJSON.Json;
using Obj = System.Collections.Generic.Dictionary<string, object>;

namespace StandIn
{
	public static class RemoteConfig
	{
		/// <summary>Path of the contents base inside the HTTP server; commands follow it ("/contents/lobby").</summary>
		public const string ContentsPath = "/contents";
		public const string ConfigPath = "/config";
		public const string AssetsPath = "/assets/";
		/// <summary>Path of the events' pages, each under its serial ("/event/1").</summary>
		public const string EventsPath = "/event/";

		/// <summary>
		/// The config for a game server at klpHost:klpPort and web pages under webBase ("http://host:port").
		/// </summary>
		public static string Build(string klpHost, int klpPort, string webBase, string contentsPath = ContentsPath, string minVersion = "1.0.0")
		{
			Obj server = new Obj { { "host", klpHost }, { "port", (long)klpPort }, { "timeout", 10L } };
			Obj config = new Obj
			{
				{ "gameservers", new List<object> { server } },
				{ "policyservers", new List<object> { new Obj(server) } },
				{ "url", new Obj
					{
						{ "contents_server", webBase + contentsPath },
						{ "assetfile_server", webBase + AssetsPath },
						{ "exchange_url", webBase + "/exchange" },
						{ "gamerating_url", webBase + "/gamerating" },
						{ "premium_item", webBase + "/premium" },
						{ "review_url", webBase + "/review" },
					}
				},
				{ "app_info", new Obj { { "install_url", webBase + "/install" }, { "min_version", minVersion } } },
			};
			return Json.Serialize(config);
		}
	}
}
