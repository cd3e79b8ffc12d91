using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSGetLogListReq")]
    public partial class CSGetLogListReq : ProtoBuf.IExtensible
    {
        private int _log_type;
        /// <summary>
        /// Null when absent, so check before use.
        /// </summary>
        private msg.PageInfo _page_info = null;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Required, and always written.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"log_type", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int log_type
        {
            get { return _log_type; }
            set { _log_type = value; }
        }
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"page_info", DataFormat = ProtoBuf.DataFormat.Default)]
        public msg.PageInfo page_info
        {
            get { return _page_info; }
            set { _page_info = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
