/*
 * Writes string values to JSON either as ordinary quoted strings or, when they start with a marker
 * prefix, as raw JSON text inserted unchanged; reading JSON is not supported.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Eco.ViewModel.Runtime
{
    public class TheRawJSonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(string));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {

            // With the marker removed, a marker followed by {"a":1} is written as the object
            // {"a":1} rather than as a quoted string.
            if ((value as string).StartsWith("$$$THISVALUEISRAWJSON$$$"))
            {
                var ss = (value as string).Replace("$$$THISVALUEISRAWJSON$$$", "");
                writer.WriteToken(JsonToken.Raw, ss);
            }
            else
            {
                writer.WriteValue(value);
            }

        }
    }   
}
