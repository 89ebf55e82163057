/*
 * Keeps app settings as strings keyed by setting name, backed by PlayerPrefs. Initialize fills the
 * cache from PlayerPrefs or from defaults. SetProfile updates the cache and PlayerPrefs, then
 * notifies ActionSettings subscribers and UIRoot listeners, while GetProfile reads only the cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using EVDALIX.Tools;

namespace EVDALIX {
    public sealed class SettingSystem : BaseSystem<SettingSystem> {

        public enum SettingTypes {
            Localization,
            SoundBGM,
            SoundEFX,
            Vibration,
            GraphicQuality,
            SleepTimeout,
            PLUSE_IMG,
            GPStatus,
        }

        /// <summary>
        /// Subscribers receive the changed type and read the new value back with GetProfile.
        /// </summary>
        public Action<SettingTypes> ActionSettings = null;

        Dictionary<string, string> settings = new Dictionary<string, string>();

        protected override void Awake() {
            base.Awake();

            Initialize();
        }

        /// <summary>
        /// PLUSE_IMG and GPStatus get no default here, so they are in the cache only after
        /// SetProfile.
        /// </summary>
        public override void Initialize() {
            if (gameObject.GetComponent<UIRoot>() == null) {
                UIRoot uiRoot = gameObject.AddComponent<UIRoot>();
            }

            LoadProfile(SettingTypes.SoundBGM, true.ToString());
            LoadProfile(SettingTypes.SoundEFX, true.ToString());
            LoadProfile(SettingTypes.Vibration, true.ToString());
            LoadProfile(SettingTypes.GraphicQuality, GraphicSystem.Quality.High.ToString());
            LoadProfile(SettingTypes.Localization, CommonTools.GetSystemLanguage());
            LoadProfile(SettingTypes.SleepTimeout, ((int)SleepTimeout.NeverSleep).ToString());
        }

        //설정값을 읽어들인다
        // setting 값이 PlayerPrefs에 없으면 defaultValue로 set.
        void LoadProfile(SettingTypes type, string defaultValue) {
            string profileKey = type.ToString();
            settings[profileKey] = PlayerPrefs.GetString(profileKey, defaultValue);
        }

        public void SetProfile(SettingTypes type, string setValue) {
            string profileKey = type.ToString();

            // The cache is written before subscribers run because they read the value back through
            // GetProfile.
            settings[profileKey] = setValue;
            PlayerPrefs.SetString(profileKey, setValue);
            if (ActionSettings != null) ActionSettings(type);

            UIRoot.Broadcast("OnSettings", type);
        }

        public string GetProfile(SettingTypes type, out string getValue) {
            string profileKey = type.ToString();
            if (settings.TryGetValue(profileKey, out getValue)) {
                return getValue;
            }
            // A missing key yields the setting name itself, e.g. GPStatus yields "GPStatus", with
            // a warning.
            getValue = profileKey;
            Warning(MethodBase.GetCurrentMethod().Name + " > profile key not found: " + profileKey);
            return getValue;
        }

        public int GetProfile(SettingTypes type, out int getValue) {
            string getString;
            GetProfile(type, out getString);

            // Text that is not an integer, including the name returned for a missing key, gives 0.
            if (!int.TryParse(getString, out getValue)) getValue = 0;

            return getValue;
        }

    } // class

}// namespace
