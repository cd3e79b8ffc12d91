/*
 * protobuf-net message with a single optional int that is omitted when 0, so a default instance
 * serializes to zero bytes.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSHeartbeat")]
    public class CSHeartbeat : IExtensible
    {
        private int _padding = default(int);
        /// <summary>
        /// Setting padding to 1 makes the message two bytes long, 08 01; larger values lengthen the
        /// varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"padding", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int padding
        {
            get { return _padding; }
            set { _padding = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
