// Replacement for JsonFx.Serialization's DataReaderSettings: the reading settings JsonReader hands
// on to Newtonsoft.Json (members resolved by PocoResolverStrategy, unknown keys skipped).
using JsonFx.Serialization.Resolvers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Serialization
{
    public class DataReaderSettings
    {
        public static readonly DataReaderSettings Default = new DataReaderSettings();

        public DataReaderSettings()
        {
            SerializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new PocoResolverStrategy(),
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
            };
            SerializerSettings.Converters.Add(new StringEnumConverter());
        }

        public JsonSerializerSettings SerializerSettings { get; private set; }
    }
}
