/*
 * Field-less protobuf-net message that encodes to zero bytes; GetExtensionObject keeps any unknown
 * fields a peer sends, so they survive a round trip.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSQuitFriendHelpNtf")]
    public class CSQuitFriendHelpNtf : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
