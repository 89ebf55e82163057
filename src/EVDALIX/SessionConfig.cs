/*
 * Loads and checks the session configuration. Setup runs a timed coroutine that reports an
 * ErrorCode and a message to a callback. OnLoadConfig flattens a parsed config table into string
 * key/value pairs and stores them in the shared config pool, using IsType and IsTerminal to decide
 * which leaf values become strings. CheckVersion builds on Setup to gate startup: it either calls
 * back, sends the user to the install URL when an upgrade is needed, or quits after a config
 * error.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using EVDALIX.Popup;
using EVDALIX.Tools;
namespace EVDALIX {
    public sealed partial class SessionConfig : BaseSystem<SessionConfig> {
        public enum ErrorCode {
            Success,
            /// <summary>
            /// None shares value 0 with Success, so a check against Success also matches a code
            /// produced as None.
            /// </summary>
            None = Success,
            InvalidURL,
            InvalidPlatform,
            InvalidConfig,
            InvalidNetwork,
            Timeout,
            WWWFail,
            RunningGame,
            RunningService,
        }
        /// <summary>
        /// Pass-through to the shared Session singleton: reads and writes go straight to its
        /// CurrentState and keep no local copy.
        /// </summary>
        Session.State State {
            get {
                return SingletonNetwork<Session>.Instance.CurrentState;
            }
            set {
                SingletonNetwork<Session>.Instance.CurrentState = value;
            }
        }
        public void Setup(System.Action<SessionConfig.ErrorCode, string> callback) {
            // The default timeout comes from the environment's target property. The callback is
            // handed to the coroutine, so the outcome can arrive after Setup has returned.
            Coroutine coroutine = StartCoroutine(Setup(Environment.Instance.TargetProperty.DefaultTimeout, callback));
        }
        /// <summary>
        /// Returns true only if every step completes. Any exception while flattening, storing or
        /// setting up network info yields false, and ConfigDatas may already have been replaced if
        /// a later step threw.
        /// </summary>
        public bool OnLoadConfig(object table) {
            bool result;
            try {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                // The empty prefix starts the walk at the root of the table.
                DigestObject(dictionary, table, string.Empty);
                Singleton<DataPool.ConfigInfo>.Instance.ConfigDatas = dictionary;
                // Runs only after the new map has been stored in ConfigDatas.
                Singleton<DataPool.NetworkInfo>.Instance.Setup();
                Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > dump :");
                foreach (KeyValuePair<string, string> current in dictionary) {
                    Log(System.Reflection.MethodBase.GetCurrentMethod().Name + "[" + current.Key + "] " + current.Value);
                }
                result = true;
            } catch (Exception) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Compares the runtime type's full name without regard to case, so only that exact type
        /// matches. For example, a boxed int gives "System.Int32".
        /// </summary>
        bool IsType(object obj, string type) {
            return string.Equals(obj.GetType().ToString(), type, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// With a null valueString this only tests whether obj is a leaf. With a non-null
        /// valueString it also writes the leaf's text into it.
        /// </summary>
        bool IsTerminal(object obj, ref string valueString) {
            if (this.IsType(obj, "System.String") || this.IsType(obj, "System.Double") || this.IsType(obj, "System.Int32")) {
                if (valueString != null) {
                    valueString = obj.ToString();
                }
                return true;
            }
            if (this.IsType(obj, "System.Boolean")) {
                if (valueString != null) {
                    // Boolean.ToString gives "True" or "False"; lowercasing stores "true" or
                    // "false".
                    valueString = obj.ToString().ToLower();
                }
                return true;
            }
            // Every other type, including Int64 and Single, is not a leaf and leaves valueString
            // unchanged.
            return false;
        }
        /// <summary>
        /// Returns false at once, before the check has finished. The callback runs later, and only
        /// when Setup reports Success and no upgrade is needed.
        /// </summary>
        public bool CheckVersion(System.Action callback) {
            this.Setup(delegate(SessionConfig.ErrorCode code, string message) {
                if (code == SessionConfig.ErrorCode.Success) {
                    if (CommonTools.NeedToUpgrade()) {
                        PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.NeedToUpgrade.Title", "POPUP.MESSAGE.NeedToUpgrade", 10f, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
                        popup.ActionCommand = delegate(PopupMessage.Command command) {
                            // Any command on the upgrade popup opens the install URL taken from
                            // the loaded config.
                            popup.ActionCommand = null;
                            Application.OpenURL(Singleton<DataPool.ConfigInfo>.Instance.FindInfo("app_info.install_url"));
                        };
                    } else {
                        if (null != callback) {
                            callback();
                        }
                    }
                } else {
                    // Any code other than Success shows the config-lost popup, and confirming it
                    // quits the application.
                    PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Error.Title", "POPUP.MESSAGE.ConfigLost", 10f, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
                    popup.ActionCommand = delegate(PopupMessage.Command command) {
                        popup.ActionCommand = null;
                        Application.Quit();
                    };
                }
            });
            return false;
        }
    }
}
