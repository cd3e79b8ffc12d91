/*
 * protobuf-net request holding only a repeated list of ints; an empty list serializes to zero
 * bytes.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;
using System.Collections.Generic;

namespace msg
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetMailListReq")]
    public class CSGetMailListReq : IExtensible
    {
        /// <summary>
        /// The list is not packed, so each element gets its own key: types 1 and 2 encode as 08 01
        /// 08 02.
        /// </summary>
        private readonly System.Collections.Generic.List<int> _mail_types = new System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(1, Name=@"mail_types", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public System.Collections.Generic.List<int> mail_types
        {
            get { return _mail_types; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
