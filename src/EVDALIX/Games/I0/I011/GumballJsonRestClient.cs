/*
 * Posts requests in a Gumball-specific JSON form. String payloads are sent unchanged; other
 * objects are serialized with null fields omitted, JavaScript-style dates and GumballCamelCase
 * property names, then posted by the base runPost coroutine.
 */
using System;
using System.IO;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVDALIX.Games.I0.I011
{
    public class GumballJsonRestClient : JsonRestClient
    {
        public override void DoPost(object payload, string url)
        {
            // A null or empty URL fails at once, before any serialization.
            if (string.IsNullOrEmpty(url))
            {
                throw new GameInitializationException("URI is required");
            }

            String payloadString = String.Empty;
            if (payload is String)
                payloadString = "" + payload;
            else
                payloadString = GumballToJsonString(payload);

            StartCoroutine(runPost(payloadString, url));
        }

        public static string GumballToJsonString(object o)
        {
            var serializer = new JsonSerializer();
            serializer.Converters.Add(new JavaScriptDateTimeConverter());
            serializer.NullValueHandling = NullValueHandling.Ignore;
            serializer.ContractResolver = new GumballCamelCase();

            var sw = new StringWriter();
            JsonWriter jw = new JsonTextWriter(sw);
            serializer.Serialize(jw, o);
            return sw.ToString();
        }
    }
}
