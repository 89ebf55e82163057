using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Genesis.M4.BusinessLogic.Utils
{
    public partial class DynamicObjectConverter
    {
        /// <summary>
        /// Turns each property of a JSON object into a node: objects into children, arrays into
        /// array nodes, anything else into a scalar (integers as long, reals as double).
        /// </summary>
        private Dictionary<string, GenDynamicObject> getProperties(JObject rawObj)
        {
            Dictionary<string, GenDynamicObject> props = new Dictionary<string, GenDynamicObject>();
            foreach (JProperty property in rawObj.Properties())
            {
                props[property.Name] = this.toNode(property.Value);
            }
            return props;
        }

        private GenDynamicObject toNode(JToken token)
        {
            if (token is JObject)
            {
                return new GenDynamicObject(this.getProperties((JObject)token));
            }
            if (token is JArray)
            {
                JArray array = (JArray)token;
                GenDynamicObject[] values = new GenDynamicObject[array.Count];
                for (int i = 0; i < array.Count; ++i)
                {
                    values[i] = this.toNode(array[i]);
                }
                return new GenDynamicObject(values);
            }
            return new GenDynamicObject(((JValue)token).Value);
        }
    }
}
