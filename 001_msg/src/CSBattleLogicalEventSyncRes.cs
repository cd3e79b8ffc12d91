using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleLogicalEventSyncRes")]
    public partial class CSBattleLogicalEventSyncRes : ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// Optional. Zero is not written and reads back as zero.
        /// </summary>
        private int _latest_sync_event_index = default(int);
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Required. It is always present, even when latest_sync_event_index is omitted.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"latest_sync_event_index", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int latest_sync_event_index
        {
            get { return _latest_sync_event_index; }
            set { _latest_sync_event_index = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
