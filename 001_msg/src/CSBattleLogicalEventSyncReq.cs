using System;
using System.Collections.Generic;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleLogicalEventSyncReq")]
    public partial class CSBattleLogicalEventSyncReq : ProtoBuf.IExtensible
    {
        private int _battle_id = default(int);
        private int _latest_sync_event_index = default(int);
        /// <summary>
        /// Decoding appends to this list, so it is never null.
        /// </summary>
        private readonly System.Collections.Generic.List<msg.LogicalSyncEvent> _sync_events = new System.Collections.Generic.List<msg.LogicalSyncEvent>();
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Declared first with number 1. The wire order follows field numbers, not the order of
        /// declaration.
        /// </summary>
        [ProtoBuf.ProtoMember(1, Name = @"sync_events", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<msg.LogicalSyncEvent> sync_events
        {
            get { return _sync_events; }
        }

        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"battle_id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int battle_id
        {
            get { return _battle_id; }
            set { _battle_id = value; }
        }
        /// <summary>
        /// An index of zero is omitted on the wire, so a reader sees zero whether it was sent or
        /// not.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"latest_sync_event_index", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int latest_sync_event_index
        {
            get { return _latest_sync_event_index; }
            set { _latest_sync_event_index = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
