// Replacement for JsonFx.Json's JsonReader: reads JSON text into the game's data classes (public
// fields and properties, JsonIgnore honoured) by handing the work on to Newtonsoft.Json.
using System;
using JsonFx.Serialization;
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return (T)Deserialize(value, typeof(T));
        }

        public static object Deserialize(string value, Type type)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            return JsonConvert.DeserializeObject(value, type, DataReaderSettings.Default.SerializerSettings);
        }
    }
}
