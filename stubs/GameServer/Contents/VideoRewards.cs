// Stand-in for the contents server's rewarded videos: the reward table "/user_video_reward" offers, and the ad
// network's report of a watched video (its callback, GET /zalnotro/callback?user_id=<platform member id>&unit_id=..,
// the user id the client gave the ads SDK), which counts as the member's view of the day and pays the reward offered
// for that view. The member's client is told by the pushes ChangeMoneyNotify (its balance) and AddMsgNotify (on
// which it asks "/user_video_reward" again).
using System;
using System.Collections.Generic;
using System.Net;
using Json = MiniJSON.Json;
using Obj = System.Collections.Generic.Dictionary<string, object>;

namespace StandIn
{
	public sealed class VideoRewards : IGameServerModule
	{
		public const string CallbackPath = "/zalnotro/callback";
		/// <summary>The n-th view of a day pays Rewards[n - 1]; views past the table pay its last value.</summary>
		static readonly long[] Rewards = { 1000, 2000, 3000 };

		/// <summary>The "video_reward_info" of "/user_video_reward": today's view count and the table.</summary>
		public static Obj Info(ContentsAccount a, DateTime now)
		{
			List<object> rewards = new List<object>();
			for (int view = 1; view <= Rewards.Length; view++)
				rewards.Add(new Obj { { "view", (long)view }, { "reward", Rewards[view - 1] } });
			return new Obj { { "today_view_count", (long)ViewsToday(a, now) }, { "video_reward", rewards } };
		}

		/// <summary>The views counted on the day of now (UTC); a new day starts from none.</summary>
		static int ViewsToday(ContentsAccount a, DateTime now)
		{
			if (a.VideoViewsDay != now.Date)
			{
				a.VideoViewsDay = now.Date;
				a.VideoViewsToday = 0;
			}
			return a.VideoViewsToday;
		}

		public void Register(GameServer server)
		{
			server.Routes.Register(CallbackPath, delegate (HttpListenerContext context)
			{
				string user = context.Request.QueryString["user_id"];
				long member;
				lock (server.Sync)
				{
					// The account the member signs in with: the key of its platform token.
					Account account = null;
					if (long.TryParse(user, out member))
						server.accountsByKey.TryGetValue(SelleDorNative.PPAccount.TokenFor(member), out account);
					if (account == null)
					{
						HttpRoutes.Reply(context, 404, "text/plain", "no member " + user);
						return;
					}
					ContentsAccount a = account.Contents;
					int view = ViewsToday(a, DateTime.UtcNow) + 1;
					long reward = Rewards[Math.Min(view, Rewards.Length) - 1];
					a.VideoViewsToday = view;
					ContentsService.Earn(a, reward);
					Console.WriteLine("[GameServer] video reward: member " + member + ", view " + view + " today (unit " + context.Request.QueryString["unit_id"] + "), " + reward + " paid, balance " + a.Balance);
					server.NotifyContents(account, ContentsService.ChangeMoneyNotify(a));
					server.NotifyContents(account, Json.Serialize(new Obj { { "cmd", "AddMsgNotify" }, { "param", new Obj() } }));
					HttpRoutes.Reply(context, 200, "application/json", Json.Serialize(new Obj { { "view", (long)view }, { "reward", reward } }));
				}
			});
		}
	}
}
