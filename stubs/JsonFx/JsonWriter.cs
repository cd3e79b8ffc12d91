// Replacement for JsonFx.Json's JsonWriter: writes an object's public fields and properties as JSON
// (JsonIgnore honoured, enums by name) by handing the work on to Newtonsoft.Json.
using JsonFx.Serialization;
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, DataWriterSettings.Default.SerializerSettings);
        }
    }
}
