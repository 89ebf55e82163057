using System.Collections;
using SelleDor.Unity.MiniJSON;
using UnityEngine;

namespace SelleDor.Unity
{
    /// <summary>
    /// Sends dictionaries to MiniJSON and everything else to Unity JsonUtility. The two differ in
    /// what they accept and produce.
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// Returns object from JSON.
        /// </summary>
        /// <param name="json">A valid JSON string.</param>
        /// <param name="type">The type of the object to create.</param>
        /// <returns>The object from the JSON string.</returns>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the json string is <c>null</c> or Empty!
        /// </exception>
        public static object FromJson(string json, System.Type type)
        {
            // This goes through JsonUtility, unlike the generic overload below, so the type must
            // be a JsonUtility-compatible class or struct.
            return JsonUtility.FromJson(json, type);
        }

        /// <summary>
        /// Returns object from JSON.
        /// </summary>
        /// <param name="json">A valid JSON string.</param>
        /// <typeparam name="T">The type of the object to create.</typeparam>
        /// <returns>The object from the JSON string.</returns>
        public static T FromJson<T>(string json)
        {
            // This goes through MiniJSON, which returns Dictionary<string,object>, List<object>,
            // string, long, double, bool or null. If T does not match, the cast throws. If
            // MiniJSON returns null and T is a value type, the cast also throws.
            return (T)MiniJSON.Json.Deserialize(json);
        }

        /// <summary>
        /// Overwrites data in an object by reading from a JSON string.
        /// </summary>
        /// <param name="json">A valid JSON string.</param>
        /// <param name="objectToOverwrite">The object to overwrite data in.</param>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the json string is <c>null</c> or Empty!
        /// </exception>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // This fills fields on an existing instance, so fields missing from the JSON keep
            // their current values.
            JsonUtility.FromJsonOverwrite(json, objectToOverwrite);
        }

        /// <summary>
        /// Generate a JSON representation for the public fields of an object.
        /// </summary>
        /// <returns>The JSON-encoded string.</returns>
        /// <param name="obj">A Dictionary{string, object} or a Unity JsonUtility-compatible single object.</param>
        public static string ToJson(object obj)
        {
            // Any IDictionary goes to MiniJSON, because JsonUtility does not serialize
            // dictionaries. Lists and arrays do not match this check.
            if (obj is IDictionary)
            {
                return MiniJSON.Json.Serialize(obj);
            }

            // A top-level list, array or primitive is not supported by JsonUtility.
            return JsonUtility.ToJson(obj);
        }

        /// <summary>
        /// Generate a JSON representation for the public fields of an object.
        /// </summary>
        /// <param name="obj">A Dictionary{string, object} or a Unity JsonUtility-compatible single object.</param>
        /// <param name="prettyPrint">Use PrettyPrint for Unity JsonUtility-compatible objects.</param>
        /// <returns>The JSON-encoded string.</returns>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj is IDictionary)
            {
                // prettyPrint is ignored for dictionaries, so the output stays compact.
                return MiniJSON.Json.Serialize(obj);
            }

            return JsonUtility.ToJson(obj, prettyPrint);
        }
    }
}
