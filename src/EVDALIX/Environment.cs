/*
 * Holds per-build environment settings as a ScriptableObject loaded from Resources: six
 * EnvironmentField blocks of endpoints, ports and keys (one per Target), the selected target, two
 * maintenance bypass flags, a test flag, and the list of scene bundles. Instance loads the asset
 * lazily and falls back to a blank in-memory object when none is found. Initialize may then
 * override the target and both bypass flags from a JSON intent string, and TargetProperty maps
 * whichever target is current to its matching field block. Property setters call DirtyEditor,
 * whose body is empty, so they only change the in-memory field.
 */
using UnityEngine;
using System;
using System.Collections;

namespace EVDALIX
{
	/// <summary>
	/// Environment field.
	/// </summary>
	[Serializable]
	public sealed class EnvironmentField
	{
		#region Fields

		//
		// Fields
		public enum Target { Dev, DQ, TQ, Review, RDY, Live }
		/// <summary>
		/// Each block Environment creates is passed its own Target, so this default of Live only
		/// stays for blocks built that way.
		/// </summary>
		public Target TargetEnvironment = Target.Live;
		public string FacebookAppName = string.Empty;
		public int PPAppID = 0;
		public string PPAppKey = string.Empty;
		public string PPAppSecret = string.Empty;
		public SelleDor.Unity.Constants.TargetServer PPTargetServer = SelleDor.Unity.Constants.TargetServer.REAL;
		public string GCMID = string.Empty;
		public string ZalnotroMediaID = string.Empty;
		public string ZalnotroMediaSecretKey = string.Empty;
		public string ZalnotroServiceJson = string.Empty;
		public string ZalnotroBundle = string.Empty;
		public string ConfigURL = string.Empty;
		public string CheckAliveURL = string.Empty;
		public string APIURL = string.Empty;
		public string GenesisAPIURL = string.Empty;
		public string PrefsPostfix = string.Empty;
		public string GameServer = string.Empty;
		public int GameServerPort = 0;
		public string PolicyServer = string.Empty;
		public int PolicyServerPort = 0;
		public float DefaultTimeout = 10f;

		/// <summary>
		/// Calls CommonTools.AddressByHostName on every read; this class stores no resolved
		/// address.
		/// </summary>
		public string GameServerAddress { get { return Tools.CommonTools.AddressByHostName(GameServer); } }

		#endregion


		#region Contructor

		//
		// Contructor

		public EnvironmentField(EnvironmentField.Target target) { TargetEnvironment = target; }

		#endregion
	}

	/// <summary>
	/// Asset bundle field.
	/// </summary>
	[Serializable]
	public class AssetBundleField
	{
		#region Fields

		//
		// Fields
		public enum Platform
		{
			/// <summary>
			/// The six members match the six entries of Platforms below.
			/// </summary>
			StandaloneWindows,
			Android,
			iOS,
			WebPlayer,
			WebGL,
			WSAPlayer
		}

		public string SceneName = string.Empty;
		public string ScenePath = string.Empty;
		/// <summary>
		/// Sized to six flags, the same count as Platform members, and all false until set
		/// elsewhere.
		/// </summary>
		public bool[] Platforms = new bool[6];

		#endregion


		#region Constructor

		//
		// Constructor

		public AssetBundleField(string name, string path)
		{
			// Only the name and path are set; the Platforms flags keep their all-false default.
			this.SceneName = name;
			this.ScenePath = path;
		}

		#endregion
	}

	public class Environment : ScriptableObject
	{
		#region Fields

		//
		// Fields
		// It required to implement asset name and link in StandardSDK or Toolkit.
		private const string assetName = "ENVIRONMENT.MOB";
		private const string assetPath = "EVDALIX/SYSTEM/Environment/Resources";

		// Android keystore path.
		[SerializeField] private string version = string.Empty;
		/// <summary>
		/// Only serialized data sets this field, because the AndroidKeyStore setter discards what
		/// it is given.
		/// </summary>
		[SerializeField] private string androidKeyStore = string.Empty;
		[SerializeField] private string openURL = string.Empty;

		// This is real startup target server environment.
		[SerializeField] private EnvironmentField.Target target = EnvironmentField.Target.Live;

		// Environment field.
		[SerializeField] public EnvironmentField Dev = new EnvironmentField(EnvironmentField.Target.Dev);
		/// <summary>
		/// One block per Target value; TargetProperty returns the one that matches the target
		/// field.
		/// </summary>
		[SerializeField] public EnvironmentField DQ = new EnvironmentField(EnvironmentField.Target.DQ);
		[SerializeField] public EnvironmentField TQ = new EnvironmentField(EnvironmentField.Target.TQ);
		[SerializeField] public EnvironmentField Review = new EnvironmentField(EnvironmentField.Target.Review);
		[SerializeField] public EnvironmentField RDY = new EnvironmentField(EnvironmentField.Target.RDY);
		[SerializeField] public EnvironmentField Live = new EnvironmentField(EnvironmentField.Target.Live);

		// Bypass maintenance.
		[SerializeField] private bool bypassMaintenance = false;
		/// <summary>
		/// Both flags default to false and are changed at runtime only when the intent carries the
		/// matching keys.
		/// </summary>
		[SerializeField] private bool bypassSlotMaintenance = false;

		[SerializeField] private bool pcsTest = false;

		// This is AssetBundle name and path for AssetBundleSystem.
		// Don't forgot to register the asset name in Toolkit for AssetBundleBuilder.
		[SerializeField] public AssetBundleField[] AssetBundles =
		{								// Startup Scene
										new AssetBundleField("Startup", "Assets/EVDALIX/Lobby/Scenes/Startup.unity"),
										// Lobby Scene
										new AssetBundleField("Lobby", "Assets/EVDALIX/Lobby/Scenes/Lobby.unity"),
										// Slot A001
										new AssetBundleField("MACHINE-A001", "Assets/EVDALIX/GAMES/SLOTS/A0/A001/Scenes/MACHINE-A001.unity"),
										// Slot A002
										new AssetBundleField("MACHINE-A002", "Assets/EVDALIX/GAMES/SLOTS/A0/A002/Scenes/MACHINE-A002.unity"),
										// Slot A003
										new AssetBundleField("MACHINE-A003", "Assets/EVDALIX/GAMES/SLOTS/A0/A003/Scenes/MACHINE-A003.unity"),
										// Slot A004
										new AssetBundleField("MACHINE-A004", "Assets/EVDALIX/GAMES/SLOTS/A0/A004/Scenes/MACHINE-A004.unity"),
										// Slot C001
										new AssetBundleField("MACHINE-C001", "Assets/EVDALIX/GAMES/SLOTS/C0/C001/Scenes/MACHINE-C001.unity"),
										// Slot D001
										new AssetBundleField("MACHINE-D001", "Assets/EVDALIX/GAMES/SLOTS/D0/D001/Scenes/MACHINE-D001.unity"),
										// Slot D002
										new AssetBundleField("MACHINE-D002", "Assets/EVDALIX/GAMES/SLOTS/D0/D002/Scenes/MACHINE-D002.unity"),
										// Slot D005
										new AssetBundleField("MACHINE-D005", "Assets/EVDALIX/GAMES/SLOTS/D0/D005/Scenes/MACHINE-D005.unity"),
										// Slot G001
										new AssetBundleField("MACHINE-G001", "Assets/EVDALIX/GAMES/SLOTS/G0/G001/Scenes/MACHINE-G001.unity"),
										// Slot G002
										new AssetBundleField("MACHINE-G002", "Assets/EVDALIX/GAMES/SLOTS/G0/G002/Scenes/MACHINE-G002.unity"),
										// Slot I001
										new AssetBundleField("MACHINE-I001", "Assets/EVDALIX/GAMES/SLOTS/I0/I001/Scenes/MACHINE-I001.unity"),
										// Slot I002
										new AssetBundleField("MACHINE-I002", "Assets/EVDALIX/GAMES/SLOTS/I0/I002/Scenes/MACHINE-I002.unity"),
										// Slot I003
										new AssetBundleField("MACHINE-I003", "Assets/EVDALIX/GAMES/SLOTS/I0/I003/Scenes/MACHINE-I003.unity"),
										// Slot I004
										new AssetBundleField("MACHINE-I004", "Assets/EVDALIX/GAMES/SLOTS/I0/I004/Scenes/MACHINE-I004.unity"),
										// Slot I005
										new AssetBundleField("MACHINE-I005", "Assets/EVDALIX/GAMES/SLOTS/I0/I005/Scenes/MACHINE-I005.unity"),
										// Slot I006
										new AssetBundleField("MACHINE-I006", "Assets/EVDALIX/GAMES/SLOTS/I0/I006/Scenes/MACHINE-I006.unity"),
										// Slot I007
										new AssetBundleField("MACHINE-I007", "Assets/EVDALIX/GAMES/SLOTS/I0/I007/Scenes/MACHINE-I007.unity"),
										// Slot I008
										new AssetBundleField("MACHINE-I008", "Assets/EVDALIX/GAMES/SLOTS/I0/I008/Scenes/MACHINE-I008.unity"),
										// Slot I009
										new AssetBundleField("MACHINE-I009", "Assets/EVDALIX/GAMES/SLOTS/I0/I009/Scenes/MACHINE-I009.unity"),
										// Slot I010
										new AssetBundleField("MACHINE-I010", "Assets/EVDALIX/GAMES/SLOTS/I0/I010/Scenes/MACHINE-I010.unity"),
		};

		/// <summary>
		/// Shared cache filled by the Instance getter and replaced by SelectAssetDatabase.
		/// </summary>
		private static Environment instance;

		#endregion


		#region Properties

		//
		// Properties

		public static Environment Instance
		{
			get
			{
				// Loads only on first access or after the cache has been set back to null.
				if (instance == null)
				{
					// Resources.Load gives null when no asset has this name, and the as cast gives
					// null when the asset is another type.
					instance = Resources.Load(assetName) as Environment;
					if (instance == null)
					{
						// The fallback has every field at its default (target Live, empty strings,
						// zero ports) and is not saved as an asset.
						instance = ScriptableObject.CreateInstance<Environment>();
					}
				}

				return instance;
			}
		}

		#endregion
		

		#region Methods

		//
		// Methods
		//ENVIRONMENT.MOB SetUp
		public bool Initialize()
		{
			// A null or empty intent skips every override and leaves the serialized values in
			// place.
			string intentString = Tools.CommonTools.GetIntent();

			if (!string.IsNullOrEmpty(intentString))
			{
				// The decoded value is cast straight to Hashtable, so the intent must decode to a
				// JSON object; any other non-null decoded type makes this cast throw.
				var data = (Hashtable)Procurios.Public.JSON.JsonDecode(intentString);

				if (data.ContainsKey("build_id"))
				{
					string strTarget = data["build_id"].ToString();
					if (!string.IsNullOrEmpty(strTarget))
					{
						// Enum.Parse is case-sensitive here and throws on names outside Target:
						// "DQ" selects DQ while "dq" throws; a numeric string such as "2" is
						// accepted and selects TQ. Assigning through the Target property also
						// calls DirtyEditor when the value changes.
						Target = (EnvironmentField.Target)Enum.Parse(typeof(EnvironmentField.Target), strTarget);
					}
				}

				// The intent key here is disablePPMaintenance, but the value is stored in
				// BypassMaintenance.
				if (data.ContainsKey("disablePPMaintenance"))
				{
					var strValue = data["disablePPMaintenance"].ToString();
					if (!string.IsNullOrEmpty(strValue))
					{
						BypassMaintenance = Tools.CommonTools.ConvertAPIBool(strValue);
					}
				}

				if (data.ContainsKey("bypassSlotMaintenance"))
				{
					var strValue = data["bypassSlotMaintenance"].ToString();
					if (!string.IsNullOrEmpty(strValue))
					{
						BypassSlotMaintenance = Tools.CommonTools.ConvertAPIBool(strValue);
					}
				}
			}

			// Always returns true; bad intent data surfaces as an exception rather than as false.
			return true;
		}

		public void SelectAssetDatabase(string assetName)
		{
			// The parameter shadows the assetName constant. If nothing is found under the given
			// name, instance becomes null and the next Instance read reloads the default asset.
			instance = Resources.Load(assetName) as Environment;
		}

		#endregion


		#region Properties

		//
		// Properties

		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		/// <value>The version.</value>
		public string Version
		{
			get { return version; }
			set
			{
				// DirtyEditor is called only when the value actually changes; setting the same
				// version again does nothing.
				if (version != value)
				{
					version = value;
					DirtyEditor();
				}
			}
		}

		/// <summary>
		/// Gets or sets the android key store.
		/// </summary>
		/// <value>The android key store.</value>
		public string AndroidKeyStore
		{
			get { return androidKeyStore; }
			// The setter body is empty, so assignments are discarded and the getter keeps
			// returning the serialized value.
			set { } 
		}

		public string OpenURL
		{
			get { return openURL; }
			// Unlike the other setters, this one calls DirtyEditor even when the value is
			// unchanged.
			set { openURL = value; DirtyEditor(); }
		}

		/// <summary>
		/// Gets or sets the target.
		/// </summary>
		/// <value>The target.</value>
		public EnvironmentField.Target Target
		{
			get { return target; }
			set
			{
				if (target != value)
				{
					target = value;
					DirtyEditor();
				}
			}
		}

		/// <summary>
		/// Gets the target property.
		/// </summary>
		/// <value>The target property.</value>
		public EnvironmentField TargetProperty
		{
			get
			{
				EnvironmentField env;

				// Each Target value maps to the field of the same name; an out-of-range value such
				// as (Target)99 falls through to Live.
				if (target == EnvironmentField.Target.Live)
				{
					env = Live;
				}
				else if (target == EnvironmentField.Target.Dev)
				{
					env = Dev;
				}
				else if (target == EnvironmentField.Target.DQ)
				{
					env = DQ;
				}
				else if (target == EnvironmentField.Target.TQ)
				{
					env = TQ;
				}
				else if (target == EnvironmentField.Target.RDY)
				{
					env = RDY;
				}
				else if (target == EnvironmentField.Target.Review)
				{
					env = Review;
				}
				else
				{
					env = Live;
				}

				return env;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Environment"/> bypass maintenance.
		/// </summary>
		/// <value><c>true</c> if bypass maintenance; otherwise, <c>false</c>.</value>
		public bool BypassMaintenance
		{
			// Read by callers as the setting that comes from the intent key disablePPMaintenance.
			get { return bypassMaintenance; }
			set
			{
				if (bypassMaintenance != value)
				{
					bypassMaintenance = value;
					DirtyEditor();
				}
			}
		}

		public bool BypassSlotMaintenance
		{
			// Set from the intent key of the same name in Initialize.
			get { return bypassSlotMaintenance; }
			set
			{
				if (bypassSlotMaintenance != value)
				{
					bypassSlotMaintenance = value;
					DirtyEditor();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Environment"/> PCS test.
		/// </summary>
		/// <value><c>true</c> if PCS test; otherwise, <c>false</c>.</value>
		public bool PCSTest
		{
			// The intent never changes this flag; it comes from serialized data or the setter.
			get { return pcsTest; }
			set
			{
				if (pcsTest != value)
				{
					pcsTest = value;
					DirtyEditor();
				}
			}
		}

		#endregion


		#region Utility Methods

		//
		// Utility Methods

		/// <summary>
		/// Unity DirtyEditor function in this asset object.
		/// </summary>
		public void DirtyEditor()
		{
		}

		#endregion
	}
}
