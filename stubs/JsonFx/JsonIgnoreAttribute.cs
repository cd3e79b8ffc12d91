// Replacement for JsonFx.Json's JsonIgnoreAttribute: a field or property marked with it is neither
// written nor read (honoured by PocoResolverStrategy, which hands the work on to Newtonsoft.Json).
using System;

namespace JsonFx.Json
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class JsonIgnoreAttribute : Attribute
    {
    }
}
