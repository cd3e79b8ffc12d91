/*
 * protobuf-net message that groups a required int type with a repeated list of CSMail entries.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;
using System.Collections.Generic;

namespace msg
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSMailList")]
    public class CSMailList : IExtensible
    {
        private int _mail_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mail_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mail_type
        {
            get { return _mail_type; }
            set { _mail_type = value; }
        }

        private readonly System.Collections.Generic.List<CSMail> _mail_list = new System.Collections.Generic.List<CSMail>();
        /// <summary>
        /// This list uses tag 3, and no member uses tag 2; a peer must use tag 3 for its entries to
        /// land here. The list has no setter, so it is filled through Add.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"mail_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<CSMail> mail_list
        {
            get { return _mail_list; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
