/*
 * Sends payloads as JSON through a coroutine and offers static JSON helpers. DoPost passes a
 * string payload through unchanged and serializes any other object with CTCToJsonString, then
 * starts runPost with the result. Both static helpers build the same serializer settings, so text
 * written by one reads back through the other.
 */
using UnityEngine;

using Genesis.M4.Web.Client;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I018
{
	public class CTCJsonRestClient : JsonRestClient
	{
		public CTCJsonRestClient () : base ()
		{

		}
		
		public override void DoPost (object payload, string url)
		{
			if (string.IsNullOrEmpty (url)) {
				throw new GameInitializationException ("URI is required");
			}
			
			string data = string.Empty;
			// A string is assumed to be JSON already; serializing it again would wrap it in
			// quotes.
			if (payload is string) {
				data	= payload.ToString ();
			}
			else {
				
				data = CTCToJsonString (payload);
			}
			
			Coroutine coroutine = StartCoroutine (runPost (data, url));
		}
		
		public static string CTCToJsonString (object o)
		{
			var serializer = new JsonSerializer ();
			serializer.Converters.Add (new JavaScriptDateTimeConverter ());
			// Null properties are left out of the output, and missing ones stay at their defaults
			// when reading.
			serializer.NullValueHandling = NullValueHandling.Ignore;
			serializer.ContractResolver = new CTCCamelCase ();
			
			var sw = new System.IO.StringWriter ();
			var writer = new JsonTextWriter (sw);

			serializer.Serialize (writer, o);
			
			return sw.ToString ();
		}
		
		public static T CTCFromJsonString<T> (string json)
		{
			var serializer = new JsonSerializer ();
			serializer.Converters.Add (new JavaScriptDateTimeConverter ());
			serializer.NullValueHandling = NullValueHandling.Ignore;
			// This must match the resolver in CTCToJsonString, or property names written by one
			// would not map back in the other.
			serializer.ContractResolver = new CTCCamelCase ();

			var sr = new System.IO.StringReader (json);
			var reader = new JsonTextReader (sr);
			
			return serializer.Deserialize<T> (reader);
		}
	}
}
