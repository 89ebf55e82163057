/*
 * Drives the game against the test game server from StartupTests.StartServer. The first test
 * routes the video-reward callback to that server, watches a video from the popup, and expects
 * today's view count and the balance to rise by the offered reward. The second serves a config
 * that requires version 9.0.0 and expects start-up to stop at the upgrade message without logging
 * in.
 */
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Popup;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Environment = EVDALIX.Environment;

namespace Game.Tests.Shell
{
	// What the Android build (UNITY_ANDROID) brings in: the rewarded videos, and the version check of the start-up.
	[Collection("Engine")]
	public class AndroidBuildTests
	{
		[Fact]
		public void A_watched_rewarded_video_counts_as_the_days_view_and_pays_the_reward_offered_for_it()
		{
			StandIn.GameServer server = StartupTests.StartServer();
			// The callback URL is static, so it is saved here and restored in finally for later
			// tests.
			string callback = ZalnotroNative.Zalnotro.CallbackUrl;
			ZalnotroNative.Zalnotro.CallbackUrl = "http://" + StandIn.GameServer.Host + ":" + server.HttpPort + StandIn.VideoRewards.CallbackPath;
			try
			{
				StandIn.Account account = StartupTests.EnterLobby(server);
				VideoAdsInfo info = Singleton<VideoAdsInfo>.Instance;
				// Clearing RewardInfo makes the wait below succeed only once fresh reward data
				// arrives after the popup opens.
				info.RewardInfo = null;
				PopupVideoAds popup = PopupVideoAds.Create();
				Assert.True(StartupTests.RunUntil(() => info.RewardInfo.Count > 0));
				long views = info.TodayViewCount, before = Singleton<MyInfo>.Instance.Balance;
				// Takes the reward for the next view; for example, 2 views so far asks
				// GetReward(3).
				int reward = info.GetReward((int)views + 1);
				Assert.True(reward > 0);

				popup.transform.Find("watchButton").SendMessage("OnClick");

				Assert.True(StartupTests.RunUntil(() => info.TodayViewCount == views + 1 && Singleton<MyInfo>.Instance.Balance == before + reward));
				// The lock on server.Sync is held because the server updates accounts on its own
				// threads.
				lock (server.Sync)
					Assert.Equal(before + reward, account.Balance);
			}
			finally
			{
				ZalnotroNative.Zalnotro.CallbackUrl = callback;
				StartupTests.Leave(server);
			}
		}

		[Fact]
		public void A_config_asking_a_newer_version_stops_the_start_up_at_the_update_message()
		{
			StandIn.GameServer server = StartupTests.StartServer();
			server.Routes.Register(StandIn.RemoteConfig.ConfigPath, context => StandIn.HttpRoutes.Reply(context, 200, "application/json",
				StandIn.RemoteConfig.Build(StandIn.GameServer.Host, server.KlpPort, "http://" + StandIn.GameServer.Host + ":" + server.HttpPort, server.ContentsBasePath, "9.0.0")));
			try
			{
				StartupTests.UseGame();
				StartupTests.ResetWorld();
				// Start-up runs from empty PlayerPrefs.
				UnityEngine.PlayerPrefs.DeleteAll();
				Environment.Instance.TargetProperty.ConfigURL = "http://" + StandIn.GameServer.Host + ":" + server.HttpPort + StandIn.RemoteConfig.ConfigPath;
				EngineLoop.SceneLoader = StartupTests.LoadScene;
				EngineLoop.LoadScene("Startup");

				Assert.True(StartupTests.RunUntil(() => PopupMessage.IsVisible));
				Assert.Equal(LocalizationSystem.Instance.Localize("POPUP.MESSAGE.NeedToUpgrade"), PopupMessage.Instance.MessageText);
				// Runs two more rounds so any further start-up step would have had time to reach
				// login before the checks below.
				StartupTests.RunUntil(() => false, 2);
				Assert.NotEqual(SessionAuth.State.LoginSuccess, SessionAuth.Instance.CurrentState);
				lock (server.Sync)
					Assert.Empty(server.OnlineAccounts);
			}
			finally
			{
				StartupTests.Leave(server);
			}
		}
	}
}
