/*
 * Field-less protobuf-net request that serializes to zero bytes; GetExtensionObject lets unknown
 * fields from a peer survive a round trip.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetStaminaReq")]
    public class GetStaminaReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
