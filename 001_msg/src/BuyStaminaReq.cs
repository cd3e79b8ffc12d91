/*
 * Field-less protobuf-net request that serializes to zero bytes; any unknown fields a peer sends
 * are kept through GetExtensionObject.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BuyStaminaReq")]
    public class BuyStaminaReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
