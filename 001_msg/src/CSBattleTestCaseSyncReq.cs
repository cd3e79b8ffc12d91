using System;
using System.Collections.Generic;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleTestCaseSyncReq")]
    public partial class CSBattleTestCaseSyncReq : ProtoBuf.IExtensible
    {
        private int _test_case_no = default(int);
        private int _test_platform = default(int);
        /// <summary>
        /// Readonly list that decoding appends to. Its field number is 3, even though it is
        /// declared before field 4.
        /// </summary>
        private readonly System.Collections.Generic.List<msg.TestCaseSyncEvent> _sync_events = new System.Collections.Generic.List<msg.TestCaseSyncEvent>();
        private int _latest_sync_event_index = default(int);
        private ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"test_case_no", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int test_case_no
        {
            get { return _test_case_no; }
            set { _test_case_no = value; }
        }
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"test_platform", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int test_platform
        {
            get { return _test_platform; }
            set { _test_platform = value; }
        }
        /// <summary>
        /// Repeated, each event written under tag 3.
        /// </summary>
        [ProtoBuf.ProtoMember(3, Name = @"sync_events", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<msg.TestCaseSyncEvent> sync_events
        {
            get { return _sync_events; }
        }

        /// <summary>
        /// An index of zero is omitted on the wire, so zero and absent look the same to the reader.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"latest_sync_event_index", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int latest_sync_event_index
        {
            get { return _latest_sync_event_index; }
            set { _latest_sync_event_index = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
