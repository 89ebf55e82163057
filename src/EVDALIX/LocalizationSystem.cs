/*
 * Loads one language's string table from a text asset and answers key lookups from it. The
 * language comes from the Localization setting: Awake subscribes to settings changes and applies
 * the stored value once. Each change runs the CurrentLanguage setter, which finds an asset named
 * after the language, reads it into stringTable and broadcasts OnLocalize through UIRoot so
 * listeners refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace EVDALIX {
	public sealed class LocalizationSystem : BaseSystem<LocalizationSystem> {
		
        [SerializeField] TextAsset[] languageAssets;
		
		SystemLanguage currentLanguage = SystemLanguage.Unknown;
		[SerializeField] SystemLanguage defaultLanguage = SystemLanguage.English;
		[SerializeField] string assetFolder = "Languages/";
		
		Dictionary<string, string> stringTable = new Dictionary<string, string>();
        
		/// <summary>
		/// Setting the same language does nothing. Assets are matched by name to the enum text,
		/// e.g. Korean finds an asset called "Korean", either in languageAssets or, only when that
		/// array is null, at Resources "Languages/Korean".
		/// </summary>
		public SystemLanguage CurrentLanguage {
			get { return currentLanguage; }
			set {
				if (currentLanguage != value) {
                    if (languageAssets != null)
                    {
                        foreach (TextAsset asset in languageAssets)
                        {
                            if (asset.name == value.ToString())
                            {
                                Load(asset);
                                return;
                            }
                        }
                    }
                    else
                    {
                        TextAsset asset = Resources.Load(assetFolder + value.ToString(), typeof(TextAsset)) as TextAsset;

                        if (asset != null)
                        {
                            Load(asset);
                            return;
                        }
                    }
                    // With no match it retries once with defaultLanguage; if that also fails,
                    // currentLanguage and the table stay as they were.
                    if (value != defaultLanguage)
                                CurrentLanguage = defaultLanguage;
                }
			}
		}
		
		void Load(TextAsset asset) {
			// Taking the language from the asset name keeps CurrentLanguage equal to what was
			// actually loaded.
			currentLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), asset.name);
			
			ByteReader reader  = new ByteReader(asset);
			stringTable = reader.ReadDictionary();
			
			UIRoot.Broadcast("OnLocalize", this);
		}
		
		protected override void Awake() {
			base.Awake();
            SingletonNetwork<SettingSystem>.Instance.ActionSettings += OnUpdateSettings;
            OnUpdateSettings(SettingSystem.SettingTypes.Localization);
		}
		
		void OnUpdateSettings(SettingSystem.SettingTypes type) {
			if (type == SettingSystem.SettingTypes.Localization) {
				string languageName;
				languageName = SingletonNetwork<SettingSystem>.Instance.GetProfile(type, out languageName);
				CurrentLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), languageName);
			}
		}
		
		public string Localize(string key) {
			if (!Application.isPlaying)
				return key;
			
			if (string.IsNullOrEmpty(key))
				return string.Empty;
			
			string value;
			//If no entry was found in the string table, fall back on the key
			if (!stringTable.TryGetValue(key, out value)) {
				Warning(MethodBase.GetCurrentMethod().Name + " > localization key not found: " + key);
				return key;
			}
			
			return value;
		}
        
	} // class

} // namespace
