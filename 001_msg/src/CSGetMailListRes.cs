/*
 * protobuf-net response with a required int result and a repeated list of CSMailList groups, each
 * of which nests its own list of CSMail entries.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;
using System.Collections.Generic;

namespace msg
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetMailListRes")]
    public class CSGetMailListRes : IExtensible
    {
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Each CSMailList is written as a length-delimited submessage under tag 2. The list is
        /// created once and filled through Add, and reading appends to it.
        /// </summary>
        private readonly System.Collections.Generic.List<CSMailList> _mail_lists = new System.Collections.Generic.List<CSMailList>();
        [global::ProtoBuf.ProtoMember(2, Name=@"mail_lists", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<CSMailList> mail_lists
        {
            get { return _mail_lists; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
