using EVDALIX;
using EVDALIX.Popup;
using Player;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests.Shell
{
	// The lobby's forms played by taps, as the Player delivers them: "<object path>" sends OnClick to that object.
	[Collection("Engine")]
	public class LobbyFormTests
	{
		/// <summary>A tap through the Player, run past the mouse's release that sends its click.</summary>
		internal static void Tap(string path)
		{
			PlayerHost.Deliver(path);
			for (int i = 0; i < 3; i++)
				EngineLoop.RunFrame();
		}

		static string BGM()
		{
			string value;
			SettingSystem.Instance.GetProfile(SettingSystem.SettingTypes.SoundBGM, out value);
			return value;
		}

		// From the lobby's menu button to its settings popup.
		static void OpenSettings()
		{
			Tap("Lobby/menuButton");
			Assert.True(PopupLobbyMenu.IsVisible);
			Tap("POPUP.LobbyMenu/settingsButton");
			Assert.True(StartupTests.RunUntil(() => PopupSettings.IsVisible));
		}

		static bool IsChecked(string path)
		{
			return GameObject.Find(path).GetComponent<UICheckbox>().isChecked;
		}

		[Fact]
		public void A_setting_switched_off_in_the_settings_popup_is_kept_across_a_restart()
		{
			StandIn.GameServer server = StartupTests.StartServer();
			try
			{
				StartupTests.EnterLobby(server);
				OpenSettings();
				Assert.True(IsChecked("POPUP.Settings/BGM/BGMON"));

				Tap("POPUP.Settings/BGM/BGMOFF");
				Assert.Equal("False", BGM());

				// A restart: a new world started up to the lobby again, with what PlayerPrefs kept.
				Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Disconnect();
				StartupTests.ResetWorld();
				EngineLoop.SceneLoader = StartupTests.LoadScene;
				EngineLoop.LoadScene("Startup");
				Assert.True(StartupTests.RunUntil(StartupTests.InLobby));
				OpenSettings();

				Assert.True(IsChecked("POPUP.Settings/BGM/BGMOFF"));
				Assert.False(IsChecked("POPUP.Settings/BGM/BGMON"));
				Assert.Equal("False", BGM());
			}
			finally
			{
				StartupTests.Leave(server);
			}
		}

		[Fact]
		public void A_message_is_answered_ok_by_a_tap_on_its_ok_button()
		{
			StartupTests.UseGame();
			StartupTests.ResetWorld();
			PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.ConfigLost", 0f, PopupMessage.Type.OkCancel);
			PopupMessage.Command? answer = null;
			popup.ActionCommand = command => answer = command;
			EngineLoop.RunFrame();

			Tap("POPUP.Message/ok");

			Assert.Equal(PopupMessage.Command.Ok, answer);
			Assert.True(EngineLoop.RunUntil(() => !PopupMessage.IsVisible, 60));
			EngineLoop.Shutdown();
		}
	}
}
