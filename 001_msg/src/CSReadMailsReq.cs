/*
 * protobuf-net request naming a mail type, with an optional int flag and a repeated list of int
 * indices. The flag is omitted when 0, and the list is omitted when empty.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;
using System.Collections.Generic;

namespace msg
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSReadMailsReq")]
    public class CSReadMailsReq : IExtensible
    {
        private int _mail_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mail_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mail_type
        {
            get { return _mail_type; }
            set { _mail_type = value; }
        }

        /// <summary>
        /// At its default of 0, del_flg writes nothing, so a reader receives 0 whether or not the
        /// sender set it.
        /// </summary>
        private int _del_flg = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"del_flg", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int del_flg
        {
            get { return _del_flg; }
            set { _del_flg = value; }
        }

        /// <summary>
        /// Repeated ints are unpacked, so indices 3 and 7 encode as 18 03 18 07, with one key byte
        /// per element. The list is filled through Add, since the property has no setter.
        /// </summary>
        private readonly System.Collections.Generic.List<int> _indexs = new System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(3, Name=@"indexs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public System.Collections.Generic.List<int> indexs
        {
            get { return _indexs; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
