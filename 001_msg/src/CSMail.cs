/*
 * protobuf-net message for one mail entry. It has three required fields, two ints and a nested
 * MailContent, plus an optional int index that is omitted when 0. Instances are carried in the
 * mail_list of CSMailList.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSMail")]
    public class CSMail : IExtensible
    {
        private int _recv_time;
        /// <summary>
        /// A signed 32-bit varint that is written even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"recv_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int recv_time
        {
            get { return _recv_time; }
            set { _recv_time = value; }
        }

        private int _read_flag;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"read_flag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int read_flag
        {
            get { return _read_flag; }
            set { _read_flag = value; }
        }

        private MailContent _content;
        /// <summary>
        /// MailContent is written as a length-delimited submessage under tag 3; its layout is set
        /// by its own contract.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public MailContent content
        {
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>
        /// index is omitted when 0, so a reader cannot tell index 0 apart from a mail sent without
        /// an index.
        /// </summary>
        private int _index = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
