// Stand-in for the game server: the contents (web) server behind the web gateway.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace StandIn
{
	/// <summary>Answer of a contents command: {"error_code": ErrorCode, "body": Body}.</summary>
	public struct ContentsReply
	{
		public int ErrorCode;
		public JToken Body;

		public ContentsReply(int errorCode, JToken body)
		{
			this.ErrorCode = errorCode;
			this.Body = body;
		}
	}

	/// <summary>A command: the calling account and the JSON body it sent (an object, empty when none).</summary>
	public delegate ContentsReply ContentsCommand(Account account, JObject body);

	/// <summary>
	/// Command path ("/lobby", "/quest/info": the Url after url.contents_server) to its handler. Called
	/// under GameServer.Sync; a later Register of a path replaces the earlier one.
	/// </summary>
	public class ContentsCommands
	{
		/// <summary>error_code of a path nobody registered.</summary>
		public const int UnknownCommand = 404;

		readonly Dictionary<string, ContentsCommand> commands = new Dictionary<string, ContentsCommand>();

		public void Register(string path, ContentsCommand command)
		{
			this.commands[path] = command;
		}

		public ContentsReply Run(string path, Account account, JObject body)
		{
			ContentsCommand command;
			if (!this.commands.TryGetValue(path, out command))
				return new ContentsReply(UnknownCommand, new JObject(new JProperty("path", path)));
			return command(account, body);
		}

		/// <summary>The JSON text the client receives.</summary>
		public static string ToJson(ContentsReply reply)
		{
			JObject json = new JObject();
			json["error_code"] = reply.ErrorCode;
			json["body"] = reply.Body ?? new JObject();
			return json.ToString(Newtonsoft.Json.Formatting.None);
		}
	}
}
