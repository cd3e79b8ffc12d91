// Replacement for JsonFx.Serialization.Resolvers' PocoResolverStrategy: which members of a plain
// class are read and written (public fields and properties) and which are left out (JsonIgnore),
// given to Newtonsoft.Json as its contract resolver.
using System.Reflection;
using JsonFx.Json;
using JsonIgnoreAttribute = JsonFx.Json.JsonIgnoreAttribute;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Serialization.Resolvers
{
    public class PocoResolverStrategy : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            if (member.GetCustomAttribute<JsonIgnoreAttribute>(true) != null)
            {
                property.Ignored = true;
            }
            return property;
        }
    }
}
