/*
 * Checks that turning background music off through SettingSystem stores "False" in player prefs
 * under the setting's name and mutes a music source already playing.
 */
using EVDALIX;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests.Shell
{
	[Collection("Engine")]
	public class SettingTests
	{
		[Fact]
		public void A_sound_setting_is_kept_in_player_prefs_and_mutes_the_playing_music()
		{
			StartupTests.UseGame();
			StartupTests.ResetWorld();
			// Prefs are cleared so the stored value can only come from this test's SetProfile.
			UnityEngine.PlayerPrefs.DeleteAll();
			// Systems an earlier world left behind are let go, so both are made afresh.
			SoundSystem.Destroy();
			SettingSystem.Destroy();
			SettingSystem.Instance.Initialize();
			AudioSource music = SoundSystem.Instance.PlaySoundBGM(AudioClip.Create("music", 44100, 1, 44100, false), 0f, true);
			// A frame runs so the unmuted state is in place before the first check.
			EngineLoop.RunFrame();
			Assert.False(music.mute);

			SettingSystem.Instance.SetProfile(SettingSystem.SettingTypes.SoundBGM, false.ToString());
			EngineLoop.RunFrame();

			Assert.Equal("False", EVDALIX.PlayerPrefs.GetString(SettingSystem.SettingTypes.SoundBGM.ToString()));
			Assert.True(music.mute);
			// Shuts the engine down so later tests start from a fresh world.
			EngineLoop.Shutdown();
		}
	}
}
