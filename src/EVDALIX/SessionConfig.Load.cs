/*
 * Downloads the remote configuration in a coroutine and reports exactly one ErrorCode with a
 * message to the callback: InvalidURL, Timeout, WWWFail, InvalidConfig or Success. The JSON root
 * must be an object, and OnLoadConfig must accept it. DigestObject flattens nested JSON into
 * dotted keys. For example, {"Slot":{"Lines":[5,9]}} yields slot.lines.count=2, slot.lines[0]=5
 * and slot.lines[1]=9.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace EVDALIX {
    /// <summary>
    /// Loading half of SessionConfig: downloads the remote config from the environment's ConfigURL
    /// and flattens it into the dotted keys ConfigInfo is read with.
    /// </summary>
    public sealed partial class SessionConfig {
        /// <summary>
        /// The timeout is in seconds of Time.time, which follows Time.timeScale.
        /// </summary>
        IEnumerator Setup(float timeout, System.Action<SessionConfig.ErrorCode, string> callback) {
            string url = Environment.Instance.TargetProperty.ConfigURL;
            SessionConfig.ErrorCode code = SessionConfig.ErrorCode.Success;
            string message = string.Empty;

            if (string.IsNullOrEmpty(url)) {
                code = SessionConfig.ErrorCode.InvalidURL;
                message = "no config url";
            } else {
                Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > " + url);
                WWW www = new WWW(url);
                float startTime = Time.time;
                // Yields one frame per pass until the request finishes or the timeout elapses.
                while (!www.isDone && (Time.time - startTime) < timeout) {
                    yield return null;
                }

                // On timeout the message is the URL itself. The unfinished request is still
                // disposed below.
                if (!www.isDone) {
                    code = SessionConfig.ErrorCode.Timeout;
                    message = url;
                } else if (!string.IsNullOrEmpty(www.error)) {
                    code = SessionConfig.ErrorCode.WWWFail;
                    message = www.error;
                } else {
                    object table = Json.Deserialize(www.text);
                    // Both a non-object root and a rejection by OnLoadConfig count as
                    // InvalidConfig, with the raw body as the message.
                    if (!(table is Dictionary<string, object>) || !this.OnLoadConfig(table)) {
                        code = SessionConfig.ErrorCode.InvalidConfig;
                        message = www.text;
                    }
                }
                www.Dispose();
            }

            // The callback runs once, at the end, for every outcome. A null callback is allowed.
            if (null != callback) {
                callback(code, message);
            }
        }

        /// <summary>
        /// Objects add ".name" (lower case), lists add "[i]" and a ".count" entry; leaves are stored as text.
        /// </summary>
        void DigestObject(Dictionary<string, string> dictionary, object obj, string prefix) {
            // A JSON null adds no key, so it cannot be told apart from an absent entry.
            if (obj == null) {
                return;
            }

            string valueString = string.Empty;
            if (this.IsTerminal(obj, ref valueString)) {
                // Plain assignment, so a later duplicate key overwrites the earlier one.
                dictionary[prefix] = valueString;
                return;
            }

            Dictionary<string, object> table = obj as Dictionary<string, object>;
            if (table != null) {
                foreach (KeyValuePair<string, object> item in table) {
                    // Keys are lower-cased, so "Slot" and "slot" collide and the later one wins.
                    string key = item.Key.ToLower();
                    // At the root the prefix is empty, so top-level keys get no leading dot.
                    this.DigestObject(dictionary, item.Value, string.IsNullOrEmpty(prefix) ? key : prefix + "." + key);
                }
                return;
            }

            IList list = obj as IList;
            if (list != null) {
                // The count is written even for an empty list, which yields only ".count" = "0".
                dictionary[prefix + ".count"] = list.Count.ToString();
                for (int i = 0; i < list.Count; i++) {
                    this.DigestObject(dictionary, list[i], prefix + "[" + i + "]");
                }
                return;
            }

            // Integers come from the JSON decoder as long, which IsTerminal does not list.
            dictionary[prefix] = Convert.ToString(obj, CultureInfo.InvariantCulture);
        }
    }
}
