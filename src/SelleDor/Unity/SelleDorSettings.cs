/*
 * Stores the SDK's configuration as a Unity ScriptableObject asset and exposes it through static
 * properties. Values sit in small serializable group classes, one per login provider, push service
 * or platform, held in private serialized fields of a single shared instance. Each static accessor
 * goes through Instance, which on first use loads the asset named SelleDorSettings from a
 * Resources folder, or creates an unsaved in-memory object when none is found. Per-value setters
 * go through updateProperty, which writes and calls DirtyEditor only when the value differs.
 * IsValid checks the required credentials and the settings of enabled providers, and GetBaseUrl
 * maps the target server to a base address.
 */
using UnityEngine;
using SelleDor;

namespace SelleDor.Unity
{
    [System.Serializable]
    public class SelleDorSettings : ScriptableObject
    {
        #region Json
        /// <summary>
        /// Inside SelleDorSettings the name SelleDor resolves to this nested class before the
        /// namespace of the same name, so the field below uses this type.
        /// </summary>
        [System.Serializable]
        public class SelleDor
        {
            public int appId;
            /// <summary>
            /// Strings default to empty rather than null, so updateProperty compares them with
            /// Equals instead of always taking its null branch.
            /// </summary>
            public string appKey = string.Empty;
            public string appSecret = string.Empty;
        };

        [System.Serializable]
        public class Google
        {
            /// <summary>
            /// When true, IsValid requires this provider's id fields to be filled in; when false
            /// they are not checked.
            /// </summary>
            public bool support;
            public string clientId = string.Empty;
            public string iosClientId = string.Empty;
        };

        [System.Serializable]
        public class Facebook
        {
            public bool support;
            public string appId = string.Empty;
        };

        [System.Serializable]
        public class Naver
        {
            public bool support;
            public string appId = string.Empty;
            public string appName = string.Empty;
            public string appSecret = string.Empty;
            public string appCallbackIntent = string.Empty;
        };

        [System.Serializable]
        public class Kakao
        {
            public bool support;
            public string appKey = string.Empty;
        };

        [System.Serializable]
        public class Push
        {
            public string firebaseAppId = string.Empty;
            public string firebaseSenderId = string.Empty;
        };

        [System.Serializable]
        public class Android
        {
            /// <summary>
            /// These fields have no initializer, so they start at each enum's zero value.
            /// </summary>
            public Constants.Android.Market market;
            public Constants.Android.ScreenOrientation screenOrientation;
            public Constants.Android.ScreenOrientation csboardOrientation;
        };

        [System.Serializable]
        public class iOS
        {
            /// <summary>
            /// Initializers apply to newly created objects; an asset that Unity deserializes gets
            /// its stored values instead.
            /// </summary>
            public Constants.iOS.SupportedScreenOrientation screenOrientation = Constants.iOS.SupportedScreenOrientation.ALL;
            public Constants.iOS.SupportedScreenOrientation csboardOrientation = Constants.iOS.SupportedScreenOrientation.ALL;
            public Constants.iOS.PurchaseVersion purchaseVersion = Constants.iOS.PurchaseVersion.V3;
        };

        [System.Serializable]
        public class WSA
        {
            public string appVersion = string.Empty;
        };

        [System.Serializable]
        public class Windows
        {
            /// <summary>
            /// A new object starts at 480 wide by 640 high.
            /// </summary>
            public int browserHeight = 640;
            public int browserWidth = 480;
        };
        #endregion Json

        #region Settings Singleton
#pragma warning disable 0649
        [SerializeField]
        private SelleDor selleDor;
        [SerializeField]
        private Google google;
        [SerializeField]
        private Facebook facebook;
        [SerializeField]
        private Naver naver;
        [SerializeField]
        private Kakao kakao;
        [SerializeField]
        private Push push;
        [SerializeField]
        private Android android;
        [SerializeField]
        private iOS ios;
        [SerializeField]
        private WSA wsa;
        [SerializeField]
        private Windows windows;
        [SerializeField]
        private Constants.TargetServer targetServer;
        /// <summary>
        /// With no access modifier this field is private, like the others, and [SerializeField]
        /// still lets Unity store it.
        /// </summary>
        [SerializeField] Constants.LogLevel logLevel;
#pragma warning restore 0649

        // Asset/Resource/SelleDorSettings.asset 에서 값 로딩
        private const string SelleDorSettingsAssetName = "SelleDorSettings";
        private const string SelleDorSettingsPath = "SelleDorSDK/Resources";
        private const string SelleDorSettingsAssetExtension = ".asset";

        /// <summary>
        /// The single cache behind every static accessor. Instance fills it on first use and again
        /// if the object is destroyed.
        /// </summary>
        private static SelleDorSettings instance;

        /// <summary>
        /// Group-level setters assign the whole object directly and never call DirtyEditor. Editing
        /// fields on a returned group object in place also skips updateProperty; SettingsChanged
        /// exists for those cases.
        /// </summary>
        public static SelleDor SelleDorProperty
        {
            get
            {
                return Instance.selleDor;
            }
            set
            {
                Instance.selleDor = value;
            }
        }

        public static Google GoogleProperty
        {
            get
            {
                return Instance.google;
            }
            set
            {
                Instance.google = value;
            }
        }

        public static Facebook FacebookProperty
        {
            get
            {
                return Instance.facebook;
            }
            set
            {
                Instance.facebook = value;
            }
        }

        public static Naver NaverProperty
        {
            get
            {
                return Instance.naver;
            }
            set
            {
                Instance.naver = value;
            }
        }

        public static Kakao KakaoProperty
        {
            get
            {
                return Instance.kakao;
            }
            set
            {
                Instance.kakao = value;
            }
        }

        public static Push PushProperty
        {
            get
            {
                return Instance.push;
            }
            set
            {
                Instance.push = value;
            }
        }

        public static Android AndroidProperty
        {
            get
            {
                return Instance.android;
            }
            set
            {
                Instance.android = value;
            }
        }

        public static iOS iOSProperty
        {
            get
            {
                return Instance.ios;
            }
            set
            {
                Instance.ios = value;
            }
        }

        public static WSA WSAProperty
        {
            get
            {
                return Instance.wsa;
            }
            set
            {
                Instance.wsa = value;
            }
        }

        public static Windows WindowsProperty
        {
            get
            {
                return Instance.windows;
            }
            set
            {
                Instance.windows = value;
            }
        }

        /// <summary>
        /// From here on, setters route through updateProperty, so assigning the current value again
        /// causes no dirty mark.
        /// </summary>
        public static Constants.TargetServer TargetServer
        {
            get
            {
                return Instance.targetServer;
            }
            set
            {
                updateProperty(ref Instance.targetServer, value);
            }
        }

        public static Constants.LogLevel LogLevel
        {
            get
            {
                return Instance.logLevel;
            }
            set
            {
                updateProperty(ref Instance.logLevel, value);
            }
        }

        /// <summary>
        /// Reads and writes the selleDor group, so that group must be non-null.
        /// </summary>
        public static int BribevelAppId
        {
            get
            {
                return Instance.selleDor.appId;
            }
            set
            {
                // Passing Instance.selleDor.appId by ref works because selleDor is a class: the
                // field lives in the shared heap object, and updateProperty writes straight into
                // it.
                updateProperty(ref Instance.selleDor.appId, value);
            }
        }

        public static string BribevelAppKey
        {
            get
            {
                return Instance.selleDor.appKey;
            }
            set
            {
                updateProperty(ref Instance.selleDor.appKey, value);
            }
        }

        public static string BribevelAppSecret
        {
            get
            {
                return Instance.selleDor.appSecret;
            }
            set
            {
                updateProperty(ref Instance.selleDor.appSecret, value);
            }
        }

        public static bool SupportGoogle
        {
            get
            {
                return Instance.google.support;
            }
            set
            {
                updateProperty(ref Instance.google.support, value);
            }
        }

        public static string GoogleClientId
        {
            get
            {
                return Instance.google.clientId;
            }
            set
            {
                updateProperty(ref Instance.google.clientId, value);
            }
        }

        public static string GoogleIosClientId
        {
            get
            {
                return Instance.google.iosClientId;
            }
            set
            {
                updateProperty(ref Instance.google.iosClientId, value);
            }
        }

        public static bool SupportFacebook
        {
            get
            {
                return Instance.facebook.support;
            }
            set
            {
                updateProperty(ref Instance.facebook.support, value);
            }
        }

        public static string FacebookAppId
        {
            get
            {
                return Instance.facebook.appId;
            }
            set
            {
                updateProperty(ref Instance.facebook.appId, value);
            }
        }

        public static bool SupportNaver
        {
            get
            {
                return Instance.naver.support;
            }
            set
            {
                updateProperty(ref Instance.naver.support, value);
            }
        }

        public static string NaverAppId
        {
            get
            {
                return Instance.naver.appId;
            }
            set
            {
                updateProperty(ref Instance.naver.appId, value);
            }
        }

        public static string NaverAppName
        {
            get
            {
                return Instance.naver.appName;
            }
            set
            {
                updateProperty(ref Instance.naver.appName, value);
            }
        }

        public static string NaverAppSecret
        {
            get
            {
                return Instance.naver.appSecret;
            }
            set
            {
                updateProperty(ref Instance.naver.appSecret, value);
            }
        }

        public static string NaverAppCallbackIntent
        {
            get
            {
                return Instance.naver.appCallbackIntent;
            }
            set
            {
                updateProperty(ref Instance.naver.appCallbackIntent, value);
            }
        }

        public static bool SupportKakao
        {
            get
            {
                return Instance.kakao.support;
            }
            set
            {
                updateProperty(ref Instance.kakao.support, value);
            }
        }

        public static string KakaoAppKey
        {
            get
            {
                return Instance.kakao.appKey;
            }
            set
            {
                updateProperty(ref Instance.kakao.appKey, value);
            }
        }

        public static string FirebaseAppId
        {
            get
            {
                return Instance.push.firebaseAppId;
            }
            set
            {
                updateProperty(ref Instance.push.firebaseAppId, value);
            }
        }

        public static string FirebaseSenderId
        {
            get
            {
                return Instance.push.firebaseSenderId;
            }
            set
            {
                updateProperty(ref Instance.push.firebaseSenderId, value);
            }
        }

        public static Constants.Android.Market AndroidMarket
        {
            get
            {
                return Instance.android.market;
            }
            set
            {
                updateProperty(ref Instance.android.market, value);
            }
        }

        public static Constants.Android.ScreenOrientation AndroidScreenOrientation
        {
            get
            {
                return Instance.android.screenOrientation;
            }
            set
            {
                updateProperty(ref Instance.android.screenOrientation, value);
            }
        }

        public static Constants.Android.ScreenOrientation AndroidCSBoardOrientation
        {
            get
            {
                return Instance.android.csboardOrientation;
            }
            set
            {
                updateProperty(ref Instance.android.csboardOrientation, value);
            }
        }

        public static Constants.iOS.SupportedScreenOrientation iOSScreenOrientation
        {
            get
            {
                return Instance.ios.screenOrientation;
            }
            set
            {
                updateProperty(ref Instance.ios.screenOrientation, value);
            }
        }

        public static Constants.iOS.SupportedScreenOrientation iOSCSBoardOrientation
        {
            get
            {
                return Instance.ios.csboardOrientation;
            }
            set
            {
                updateProperty(ref Instance.ios.csboardOrientation, value);
            }
        }

        public static Constants.iOS.PurchaseVersion iOSPurchaseVersion
        {
            get
            {
                return Instance.ios.purchaseVersion;
            }
            set
            {
                updateProperty(ref Instance.ios.purchaseVersion, value);
            }
        }

        public static string WsaAppVersion
        {
            get
            {
                return Instance.wsa.appVersion;
            }
            set
            {
                updateProperty(ref Instance.wsa.appVersion, value);
            }
        }

        public static int WindowsBrowserHeight
        {
            get
            {
                return Instance.windows.browserHeight;
            }
            set
            {
                updateProperty(ref Instance.windows.browserHeight, value);
            }
        }

        public static int WindowsBrowserWidth
        {
            get
            {
                return Instance.windows.browserWidth;
            }
            set
            {
                updateProperty(ref Instance.windows.browserWidth, value);
            }
        }

        /// <summary>
        /// Writes value into the referenced field and calls DirtyEditor, but only when the value
        /// changes. Example: setting WindowsBrowserWidth to 480 while it is already 480 does
        /// nothing; setting it to 600 writes and dirties.
        /// </summary>
        static void updateProperty<T>(ref T property, T value)
        {
            // For value types such as int, bool and enums, the null test is always false, so
            // Equals alone decides. For strings, a null current value always takes the branch,
            // even when the new value is also null.
            if (property == null || !property.Equals(value))
            {
                property = value;
                DirtyEditor();
            }
        }

        /// <summary>
        /// Loads the asset named by SelleDorSettingsAssetName from any Resources folder on first
        /// use. Unity's overloaded == also treats a destroyed object as null, which triggers a
        /// reload.
        /// </summary>
        static SelleDorSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    // Resource 폴더의 에셋을 로딩
                    instance = Resources.Load(SelleDorSettingsAssetName, typeof(SelleDorSettings)) as SelleDorSettings;

                    if (instance == null)
                    {
                        // generic Asset을 생성
                        instance = ScriptableObject.CreateInstance<SelleDorSettings>();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Checks settings in a fixed order and stops at the first failure: it logs exactly one
        /// error and returns false. Example: with credentials set, SupportGoogle true and an empty
        /// GoogleClientId, it logs the Google error and never reaches Facebook, Naver or Kakao.
        /// </summary>
        public static bool IsValid()
        {
            // Zero, the value a new object starts with, fails here along with negative ids.
            if (BribevelAppId <= 0)
            {
                Debug.LogError("You didn't specify a SelleDor App ID.");
                return false;
            }

            if (string.IsNullOrEmpty(BribevelAppKey))
            {
                Debug.LogError("You didn't specify a SelleDor App Key.");
                return false;
            }

            if (string.IsNullOrEmpty(BribevelAppSecret))
            {
                Debug.LogError("You didn't specify a SelleDor App Secret.");
                return false;
            }

            // Provider checks run only for providers flagged as supported, so a disabled
            // provider's fields may stay empty.
            if (SupportGoogle)
            {
                if (string.IsNullOrEmpty(GoogleClientId))
                {
                    Debug.LogError("You didn't specify a Google Client ID.");
                    return false;
                }
            }

            if (SupportFacebook)
            {
                if (string.IsNullOrEmpty(FacebookAppId))
                {
                    Debug.LogError("You didn't specify a Facebook App ID.");
                    return false;
                }
            }

            // Naver needs three values, checked one at a time, so only the first empty one is
            // reported.
            if (SupportNaver)
            {
                if (string.IsNullOrEmpty(NaverAppId))
                {
                    Debug.LogError("You didn't specify a Naver App ID.");
                    return false;
                }

                if (string.IsNullOrEmpty(NaverAppName))
                {
                    Debug.LogError("You didn't specify a Naver App Name.");
                    return false;
                }

                if (string.IsNullOrEmpty(NaverAppSecret))
                {
                    Debug.LogError("You didn't specify a Naver App Secret.");
                    return false;
                }
            }

            if (SupportKakao)
            {
                if (string.IsNullOrEmpty(KakaoAppKey))
                {
                    Debug.LogError("You didn't specify a Kakao App Key.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the raw field through Instance, so it never calls DirtyEditor. Each of the four
        /// named servers maps to its own base address.
        /// </summary>
        public static string GetBaseUrl()
        {
            switch (Instance.targetServer)
            {
                case Constants.TargetServer.DEV:
                    return "http://rdy.gameplatform.example";
                case Constants.TargetServer.QA:
                    return "http://qa.gameplatform.example";
                case Constants.TargetServer.TQ:
                    return "http://tq.gameplatform.example";
                case Constants.TargetServer.REAL:
                    return "https://gameplatform.example";
            }
            // Any other enum value falls through to an empty string, so callers need to handle an
            // empty result.
            return string.Empty;
        }

        /// <summary>
        /// Lets callers request a dirty mark after changes that bypass updateProperty, such as
        /// replacing a group or editing a returned group object in place.
        /// </summary>
        public static void SettingsChanged()
        {
            DirtyEditor();
        }
        #endregion Settings Singleton

        /// <summary>
        /// The one hook that updateProperty and SettingsChanged call after a change; as written,
        /// its body is empty.
        /// </summary>
        static void DirtyEditor()
        {
        }
    }
}
