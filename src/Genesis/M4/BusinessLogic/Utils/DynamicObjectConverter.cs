/*
 * Reads JSON objects into GenDynamicObject instances and has no support for writing. ReadJson
 * returns null for a JSON null, and otherwise wraps in a GenDynamicObject the dictionary that
 * getProperties builds from the loaded object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Genesis.M4.BusinessLogic.Utils
{
    public partial class DynamicObjectConverter : JsonConverter
    {
        public DynamicObjectConverter()
        {
        }

        public override bool CanConvert(System.Type objectType)
        {
            return typeof(GenDynamicObject).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // JObject.Load throws on any other non-object token.
            JObject rawObj = JObject.Load(reader);

            if (rawObj == null)
            {
                return null;
            }

            // An empty object such as {} has no values, so it falls through to return null, not an
            // empty GenDynamicObject.
            if (rawObj.HasValues)
            {
                if (rawObj.Properties() != null)
                {
                    Dictionary<string, GenDynamicObject> props = getProperties(rawObj);
                    return new GenDynamicObject(props);
                }
                return new GenDynamicObject(new Dictionary<string, GenDynamicObject>());
            }

            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Writing always throws GameException, so serializing a GenDynamicObject through this
            // converter fails.
            throw new GameException("Not Implemented");
        }
    }
}
