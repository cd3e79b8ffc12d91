/*
 * protobuf-net message describing one mail to send: a required MailContent submessage plus two
 * optional uints that are omitted when 0. SendMailsReq carries these in its mail_infos list.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendMailInfo")]
    public class SendMailInfo : IExtensible
    {
        private MailContent _content;
        /// <summary>
        /// There is no initializer, so content is null until a caller assigns a MailContent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public MailContent content
        {
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>
        /// As a uint varint, 0 is not written and 300 takes two bytes, AC 02.
        /// </summary>
        private uint _recv_time = default(uint);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"recv_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint recv_time
        {
            get { return _recv_time; }
            set { _recv_time = value; }
        }

        /// <summary>
        /// source is omitted at 0, so a reader cannot tell 0 apart from a missing value.
        /// </summary>
        private uint _source = default(uint);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint source
        {
            get { return _source; }
            set { _source = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
