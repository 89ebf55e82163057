using System;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Popup;
using Player;
using UnityEngine;
using UnityEngine.Hosting;
using Newtonsoft.Json.Linq;
using Xunit;
using Environment = EVDALIX.Environment;
using Lobby = EVDALIX.UI.Lobby.Lobby;

namespace Game.Tests.Shell
{
	// Kept across scene loads: calls Reached once the condition holds, then quits the player.
	public class ShellProbe : MonoBehaviour
	{
		public static Func<bool> Until;
		public static Action Reached;
		public static bool Done;

		void Update()
		{
			if (Done || Until == null || !Until())
				return;
			Action reached = Reached;
			Reached = null;
			if (reached != null)
				reached();
			if (Reached == null)
			{
				Done = true;
				Application.Quit();
			}
		}
	}

	// Start class of the scene "LocalLobbyStart": goes to the offline lobby at once.
	public class LocalLobbyStart : MonoBehaviour
	{
		void Start()
		{
			SessionConnection.Instance.LoadLocalLobby();
		}
	}

	[Collection("Engine")]
	public class StartupTests
	{
		// The game's assembly answers the scene loads; its Resources are found from this source file
		// when the build output lies outside the repository.
		internal static void UseGame([System.Runtime.CompilerServices.CallerFilePath] string source = "")
		{
			if (!PlayerHost.SearchAssemblies.Contains(typeof(Session).Assembly))
				PlayerHost.SearchAssemblies.Add(typeof(Session).Assembly);
			if (!System.IO.Directory.Exists(UnityEngine.Resources.RootPath))
				System.Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(source), "../../../Resources")));
		}

		// Starts the Startup scene (paced in real time: the config, the sign-in and the game server are
		// real loopback traffic) and stops when the probe is done or after the given seconds.
		static void RunStartup(string configUrl, Func<bool> until, Action reached, float seconds, bool paced = true)
		{
			UseGame();
			ResetWorld();
			UnityEngine.PlayerPrefs.DeleteAll();
			ShellProbe.Done = false;
			ShellProbe.Until = until;
			ShellProbe.Reached = reached;
			GameObject probe = new GameObject("ShellProbe");
			probe.AddComponent<ShellProbe>();
			UnityEngine.Object.DontDestroyOnLoad(probe);

			Environment.Instance.TargetProperty.ConfigURL = configUrl;
			PlayerHost.Run("Startup", (int)(seconds * 30f), 1f / 30f, paced);
			Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Disconnect();
		}

		// A new engine world. The game never destroys its systems, but the reset does: the connector
		// and the ads SDK's rewarded video (plain objects) drop their event handlers, and SessionConnection,
		// whose OnDestroy keeps its instance, is forgotten so that the next start-up makes a new one.
		internal static void ResetWorld()
		{
			EngineLoop.Reset();
			Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.SetKLPEventHandler(null);
			foreach (System.Reflection.FieldInfo handler in typeof(Zalnotro.Ads.RewardedVideoAd).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
				handler.SetValue(Zalnotro.Ads.RewardedVideoAd.Instance, null);
			typeof(SingletonNetwork<SessionConnection>).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		}

		static ELTATEC.IKLPEvent NextEvent(ELTATEC.IKLPClient client)
		{
			for (int i = 0; i < 500; i++)
			{
				ELTATEC.IKLPEvent klpEvent = client.PopEvent();
				if (klpEvent != null)
					return klpEvent;
				System.Threading.Thread.Sleep(10);
			}
			throw new TimeoutException("no KLP event");
		}

		internal static bool InLobby()
		{
			return Session.IsActive && Session.Instance.CurrentState == Session.State.InLobby && Lobby.IsActive;
		}

		/// <summary>The Player's answer to a scene load: the scene's plain form, else its start class.</summary>
		internal static void LoadScene(string name)
		{
			GameObject form = Resources.Load("Scenes/" + name, typeof(GameObject)) as GameObject;
			if (form != null) { UnityEngine.Object.Instantiate(form).name = form.name; return; }
			Type start = PlayerHost.FindStartClass(name);
			if (start != null) new GameObject(start.Name).AddComponent(start);
		}

		/// <summary>Frames on the simulated clock, with a little real time (ms a frame) for the loopback answers.</summary>
		internal static bool RunUntil(Func<bool> condition, double seconds = 20, int sleep = 10)
		{
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed.TotalSeconds > seconds) return false;
				EngineLoop.RunFrame();
				System.Threading.Thread.Sleep(sleep);
			}
			return true;
		}

		/// <summary>A new world started up against the server to its lobby, frame by frame; the account it signed in.</summary>
		internal static StandIn.Account EnterLobby(StandIn.GameServer server)
		{
			UseGame();
			Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Disconnect();
			ResetWorld();
			UnityEngine.PlayerPrefs.DeleteAll();
			Environment.Instance.TargetProperty.ConfigURL = ConfigUrl(server);
			EngineLoop.SceneLoader = LoadScene;
			EngineLoop.LoadScene("Startup");
			Assert.True(RunUntil(InLobby));
			lock (server.Sync) return server.AccountFor(Singleton<MyInfo>.Instance.AccessToken);
		}

		/// <summary>Enters the game's room from the lobby and waits until its machine holds the reset state.</summary>
		internal static T EnterRoom<T>(StandIn.GameServer server, EVDALIX.ELTATEC.NEMOGameSSN game, Func<T, bool> reset, out StandIn.Account account, uint category = 1) where T : EVDALIX.Games.GameMain
		{
			account = EnterLobby(server);
			Assert.True(SingletonNetwork<SessionGame>.Instance.StartGame(game, category));
			T machine = null;
			// Instance would make a bare GameMain in the lobby, whose Start asks to join (and so sit down) a second time.
			Assert.True(RunUntil(() => EVDALIX.Games.GameMain.IsActive && (machine = EVDALIX.Games.GameMain.Instance as T) != null && reset(machine)));
			return machine;
		}

		/// <summary>Enters an I0 machine's room from the lobby (its category, e.g. 4 for I004): the machine logs in to the M4 service and shows its reels.</summary>
		internal static T EnterI0Machine<T>(StandIn.GameServer server, uint category, out StandIn.Account account) where T : EVDALIX.Games.I0.SlotMachine
		{
			Environment.Instance.TargetProperty.GenesisAPIURL = "http://" + StandIn.GameServer.Host + ":" + server.HttpPort;
			// Init builds the reels while they are hidden; the machine shows them once it has started (I008 once the
			// player has closed its intro panel, which waits for a tap when the loading page is gone).
			return EnterRoom<T>(server, EVDALIX.ELTATEC.NEMOGameSSN.NGSSN_SLOTMACHINE_I0, m =>
			{
				GameObject intro = GameObject.Find("IntroPanel");
				if (intro != null && intro.GetComponent<EVDALIX.Games.I0.I008.IntroPanel>().OnClosed != null && GameObject.Find("LoadingPage") == null)
					intro.transform.Find("BtnClose").SendMessage("OnClick");
				return m.ReelPlayer.Reels.Initialized && m.ReelPlayer.gameObject.activeInHierarchy;
			}, out account, category);
		}

		/// <summary>A new world in local mode with the given balance: enters the game's machine and waits for its reset.</summary>
		internal static T EnterLocal<T>(EVDALIX.ELTATEC.NEMOGameSSN game, long balance, Func<T, bool> reset) where T : EVDALIX.Games.GameMain
		{
			UseGame();
			Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Disconnect();
			ResetWorld();
			Singleton<MyInfo>.Instance.Balance = balance;
			EngineLoop.SceneLoader = LoadScene;
			SingletonNetwork<Session>.Instance.CurrentState = Session.State.LocalMode;
			Assert.True(SingletonNetwork<SessionGame>.Instance.StartGame(game, 1));
			T machine = null;
			Assert.True(EngineLoop.RunUntil(() => (machine = EVDALIX.Games.GameMain.Instance as T) != null && reset(machine), 100));
			return machine;
		}

		/// <summary>Disconnects, leaves a new world and stops the server.</summary>
		internal static void Leave(StandIn.GameServer server)
		{
			Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Disconnect();
			EngineLoop.SceneLoader = null;
			ResetWorld();
			server.Stop();
		}

		internal static StandIn.GameServer StartServer()
		{
			StandIn.GameServer server = new StandIn.GameServer();
			server.Start(0, 0);
			return server;
		}

		static string ConfigUrl(StandIn.GameServer server)
		{
			return "http://" + StandIn.GameServer.Host + ":" + server.HttpPort + StandIn.RemoteConfig.ConfigPath;
		}

		[Fact]
		public void Startup_reaches_the_lobby_with_my_info_from_the_lobby_answer()
		{
			StandIn.GameServer server = StartServer();
			try
			{
				long balance = -1;
				string[] slots = null;
				RunStartup(ConfigUrl(server), InLobby, () =>
				{
					balance = Singleton<MyInfo>.Instance.Balance;
					slots = Singleton<SlotInfo>.Instance.SlotDatas.Keys.ToArray();
				}, 20f);

				Assert.True(ShellProbe.Done, "the start-up did not reach the lobby");
				lock (server.Sync)
					Assert.Equal(server.AccountFor(Singleton<MyInfo>.Instance.AccessToken).Balance, balance);
				Assert.Contains("A001", slots);
				Assert.Equal("Lobby", EngineLoop.ActiveScene);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void A_config_that_cannot_be_loaded_ends_in_the_config_lost_message_and_quit()
		{
			StandIn.GameServer server = StartServer();
			string url = ConfigUrl(server);
			server.Stop();

			string shown = null;
			RunStartup(url, () => PopupMessage.IsVisible, () => { shown = PopupMessage.Instance.MessageText; ShellProbe.Reached = () => { }; }, 30f, false);

			Assert.Equal(LocalizationSystem.Instance.Localize("POPUP.MESSAGE.ConfigLost"), shown);
			Assert.True(EngineLoop.QuitRequested, "the player did not quit");
		}

		[Fact]
		public void A_duplicate_login_retries_with_kick_out()
		{
			StandIn.GameServer server = StartServer();
			ELTATEC.IKLPClient other = ELTATEC.KLPClient.CreateClient();
			try
			{
				RunStartup(ConfigUrl(server), InLobby, null, 20f);
				Assert.True(ShellProbe.Done);
				string token = Singleton<MyInfo>.Instance.AccessToken;
				StandIn.Account account;
				lock (server.Sync)
					account = server.AccountFor(token);

				// Another device signs in with the same account and stays connected.
				Assert.True(other.Connect(StandIn.GameServer.Host, server.KlpPort));
				Assert.Equal(ELTATEC.KLPEventType.Connected, NextEvent(other).EventType);
				JObject info = new JObject(new JProperty("selledor", token), new JProperty("asset_req_kick", "yes"), new JProperty("udid", "other-device"));
				ELTATEC.ReqLogin login = new ELTATEC.ReqLogin();
				login.SSN = ELTATEC.SSN.Selledor2;
				login.MembershipType = ELTATEC.MembershipType.BribevelLoginYYYYMMDD;
				login.MemberInfo = "ver2|" + info.ToString(Newtonsoft.Json.Formatting.None);
				Assert.True(other.Send(login));
				Assert.IsType<ELTATEC.AnsLogin>(NextEvent(other).Message);
				StandIn.KlpSession first;
				lock (server.Sync)
					first = account.Session;
				Assert.NotNull(first);

				// The game's login is refused as a duplicate, then retried with kick-out.
				RunStartup(ConfigUrl(server), InLobby, null, 20f);

				Assert.True(ShellProbe.Done, "the second start-up did not reach the lobby");
				lock (server.Sync)
					Assert.NotSame(first, account.Session);
			}
			finally
			{
				other.Close(false);
				server.Stop();
			}
		}

		[Fact]
		public void Claiming_a_gift_raises_the_balance_by_the_gift()
		{
			StandIn.GameServer server = StartServer();
			try
			{
				long before = 0, reward = 0, after = 0;
				RunStartup(ConfigUrl(server), InLobby, () =>
				{
					GiftData gift = Singleton<GiftInfo>.Instance.GiftDatas.Values.First();
					before = Singleton<MyInfo>.Instance.Balance;
					reward = gift.Reward;
					bool claimed = false;
					SessionService.Instance.ActionClaimGift += (message) => claimed = true;
					PopupInventory.Create().ClaimGift(gift.Serial);
					ShellProbe.Until = () => claimed;
					ShellProbe.Reached = () => after = Singleton<MyInfo>.Instance.Balance;
				}, 25f);

				Assert.True(ShellProbe.Done, "no claim answer");
				Assert.True(reward > 0);
				Assert.Equal(before + reward, after);
			}
			finally
			{
				server.Stop();
			}
		}

		// A label at font size 20 (a narrow character is 10 wide), cut by an ellipsis at the given limits.
		static EVDALIX.UI.UILabelEllipsis Ellipsis(float lines, float width)
		{
			EngineLoop.Reset();
			GameObject go = new GameObject("label");
			go.transform.localScale = new Vector3(20f, 20f, 1f);
			go.AddComponent<UILabel>().font = new GameObject("font").AddComponent<UIFont>();
			EVDALIX.UI.UILabelEllipsis ellipsis = go.AddComponent<EVDALIX.UI.UILabelEllipsis>();
			System.Reflection.BindingFlags field = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			typeof(EVDALIX.UI.UILabelEllipsis).GetField("maxLineCount", field).SetValue(ellipsis, lines);
			typeof(EVDALIX.UI.UILabelEllipsis).GetField("maxLineWidth", field).SetValue(ellipsis, width);
			return ellipsis;
		}

		[Fact]
		public async System.Threading.Tasks.Task An_ellipsis_wider_than_the_line_is_all_that_is_left_of_an_overflowing_text()
		{
			EVDALIX.UI.UILabelEllipsis ellipsis = Ellipsis(1f, 25f);
			System.Threading.Tasks.Task set = System.Threading.Tasks.Task.Run(() => ellipsis.text = "abcdef");
			Assert.True(set == await System.Threading.Tasks.Task.WhenAny(set, System.Threading.Tasks.Task.Delay(5000)), "the setter does not end");
			Assert.Equal("...", ellipsis.text);
		}

		[Fact]
		public void A_text_that_wraps_to_exactly_the_line_limit_gets_no_ellipsis()
		{
			EVDALIX.UI.UILabelEllipsis ellipsis = Ellipsis(2f, 400f);
			ellipsis.text = new string('a', 30) + " " + new string('b', 30);
			Assert.Equal(new string('a', 30) + "\n" + new string('b', 30), ellipsis.text);
		}

		[Fact]
		public void Picking_a_daily_bonus_box_raises_the_balance_by_the_loot_and_its_multiplier()
		{
			StandIn.GameServer server = StartServer();
			try
			{
				long before = 0, after = 0;
				DailyBonusInfo.Claim claim = null;
				RunStartup(ConfigUrl(server), () => InLobby() && PopupDailyBonus.IsVisible, () =>
				{
					before = Singleton<MyInfo>.Instance.Balance;
					bool claimed = false;
					SessionService.Instance.ActionClaimDailyBonus += (message) => claimed = true;
					// A tap on the fourth box of the entry popup.
					PopupDailyBonus.Instance.transform.Find("boxes/box3").gameObject.SendMessage("OnClick");
					ShellProbe.Until = () => claimed;
					ShellProbe.Reached = () =>
					{
						after = Singleton<MyInfo>.Instance.Balance;
						claim = Singleton<DailyBonusInfo>.Instance.ClaimInfo;
					};
				}, 25f);

				Assert.True(ShellProbe.Done, "no daily bonus claim answer");
				Assert.Equal(3, claim.Index);
				Assert.Equal(before + claim.SpinLoot + claim.SpinLoot * claim.Multiplier / 100, after);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void Local_mode_reaches_the_local_lobby_without_a_server()
		{
			UseGame();
			ResetWorld();
			ShellProbe.Done = false;
			ShellProbe.Until = () => Lobby.IsActive && !PopupLoading.IsVisible;
			ShellProbe.Reached = null;
			GameObject probe = new GameObject("ShellProbe");
			probe.AddComponent<ShellProbe>();
			UnityEngine.Object.DontDestroyOnLoad(probe);
			PlayerHost.SearchAssemblies.Add(typeof(LocalLobbyStart).Assembly);

			PlayerHost.Run("LocalLobbyStart", 300, 1f / 30f, false);

			Assert.True(ShellProbe.Done, "the local lobby was not loaded");
			Assert.Equal(new[] { "A002" }, Singleton<SlotInfo>.Instance.SlotDatas.Keys.ToArray());
		}
	}
}
