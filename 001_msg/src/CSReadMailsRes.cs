/*
 * protobuf-net response with a required int result and a repeated list of CSTxResUpdate
 * submessages.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;
using System.Collections.Generic;

namespace msg
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSReadMailsRes")]
    public class CSReadMailsRes : IExtensible
    {
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Each element is written under tag 2 as its own length-delimited submessage. The list has
        /// no setter, so callers and the deserializer both add to the same instance, and nothing is
        /// written when it is empty.
        /// </summary>
        private readonly System.Collections.Generic.List<CSTxResUpdate> _res_update_list = new System.Collections.Generic.List<CSTxResUpdate>();
        [global::ProtoBuf.ProtoMember(2, Name=@"res_update_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<CSTxResUpdate> res_update_list
        {
            get { return _res_update_list; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
