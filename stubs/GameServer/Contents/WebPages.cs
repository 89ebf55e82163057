// Stand-in for the web pages the game opens in its web view (PopupWebView) that the remote config names
// (game rating, exchange; an event's page is the contents module's). Each is a plain HTML page naming
// itself, with the link that closes the web view.
using System.Net;

namespace StandIn
{
	public sealed class WebPagesModule : IGameServerModule
	{
		public void Register(GameServer server)
		{
			foreach (string path in new[] { "/gamerating", "/exchange" })
			{
				server.Routes.Register(path, delegate (HttpListenerContext context)
				{
					string page = WebUtility.HtmlEncode(context.Request.Url.PathAndQuery);
					HttpRoutes.Reply(context, 200, "text/html", "<html><head><title>" + page + "</title></head><body><h1>" + page + "</h1><a href=\"uniwebview://closewindow\">close</a></body></html>");
				});
			}
		}
	}
}
