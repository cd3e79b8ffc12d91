/*
 * protobuf-net message carrying one required byte array, written as a length-delimited field under
 * tag 1.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSAwakeFriendNtf")]
    public class CSAwakeFriendNtf : IExtensible
    {
        private byte[] _friend_openid;
        /// <summary>
        /// The bytes pass through unchanged; a 16-byte array encodes as one key byte, one length
        /// byte and the 16 bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"friend_openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public byte[] friend_openid
        {
            get { return _friend_openid; }
            set { _friend_openid = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
