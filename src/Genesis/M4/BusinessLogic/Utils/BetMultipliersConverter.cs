/*
 * Reads and writes Dictionary<double, double> as a JSON object whose property names are the keys.
 * ReadJson loads the object and lets the serializer fill a new dictionary, turning the names back
 * into double keys. WriteJson writes each key as text and serializes each value.
 */
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Genesis.M4.BusinessLogic.Utils
{
    public class BetMultipliersConverter : JsonConverter
    {
        public BetMultipliersConverter()
        {
        }

        public override bool CanConvert( System.Type objectType )
        {
            return typeof( Dictionary< double, double > ).IsAssignableFrom( objectType );
        }

        public override object ReadJson( JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer )
        {
            JObject obj = JObject.Load( reader );
            var toReturn = new Dictionary< double, double >();
            serializer.Populate( obj.CreateReader(), toReturn );
            return toReturn;
        }

        public override void WriteJson( JsonWriter writer, object value, JsonSerializer serializer )
        {
            var t = ( Dictionary< double, double > ) value;
            writer.WriteStartObject();

            foreach( var kvPair in t )
            {
                // Invariant culture keeps '.' as the decimal point in every locale. "0.0#" shows
                // one or two decimals: 2 becomes "2.0", 1.5 stays "1.5", and longer fractions are
                // rounded to two places.
                writer.WritePropertyName( kvPair.Key.ToString( "0.0#", CultureInfo.InvariantCulture ) );
                serializer.Serialize( writer, kvPair.Value );
            }
            writer.WriteEndObject();
        }
}
}
