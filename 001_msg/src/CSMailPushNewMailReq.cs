/*
 * protobuf-net message that wraps exactly one CSMailList as a required submessage under tag 1.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSMailPushNewMailReq")]
    public class CSMailPushNewMailReq : IExtensible
    {
        /// <summary>
        /// There is no initializer, so it starts null until a caller assigns a CSMailList; the
        /// group is nested under a length prefix.
        /// </summary>
        private CSMailList _mail_list;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mail_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public CSMailList mail_list
        {
            get { return _mail_list; }
            set { _mail_list = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
