/*
 * protobuf-net request that sends a batch of SendMailInfo entries under one int type and one
 * byte-array field, with an optional bool that is omitted when false. mail_type and address are
 * set through their properties, while entries go into mail_infos through Add.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;
using System.Collections.Generic;

namespace msg
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendMailsReq")]
    public class SendMailsReq : IExtensible
    {
        private int _mail_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mail_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mail_type
        {
            get { return _mail_type; }
            set { _mail_type = value; }
        }

        /// <summary>
        /// The raw bytes are written length-delimited under tag 2 without any conversion.
        /// </summary>
        private byte[] _address;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"address", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public byte[] address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// Each SendMailInfo becomes its own tag 3 submessage; an empty list writes nothing.
        /// </summary>
        private readonly System.Collections.Generic.List<SendMailInfo> _mail_infos = new System.Collections.Generic.List<SendMailInfo>();
        [global::ProtoBuf.ProtoMember(3, Name=@"mail_infos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<SendMailInfo> mail_infos
        {
            get { return _mail_infos; }
        }

        private bool _need_push = default(bool);
        /// <summary>
        /// The bool is written as a varint: true encodes as 20 01, and false writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"need_push", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool need_push
        {
            get { return _need_push; }
            set { _need_push = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
