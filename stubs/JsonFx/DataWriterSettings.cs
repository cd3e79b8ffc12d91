// Replacement for JsonFx.Serialization's DataWriterSettings: the writing settings JsonWriter hands
// on to Newtonsoft.Json (members resolved by PocoResolverStrategy, enums written by name).
using JsonFx.Serialization.Resolvers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Serialization
{
    public class DataWriterSettings
    {
        public static readonly DataWriterSettings Default = new DataWriterSettings();

        public DataWriterSettings()
        {
            SerializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new PocoResolverStrategy(),
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            };
            SerializerSettings.Converters.Add(new StringEnumConverter());
        }

        public JsonSerializerSettings SerializerSettings { get; private set; }
    }
}
