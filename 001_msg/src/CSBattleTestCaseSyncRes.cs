using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleTestCaseSyncRes")]
    public partial class CSBattleTestCaseSyncRes : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required. The other fields are optional, and each is omitted when it is zero.
        /// </summary>
        private int _result;
        private int _test_case_no = default(int);
        private int _test_platform = default(int);
        private int _latest_sync_event_index = default(int);
        private ProtoBuf.IExtension extensionObject;

        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"test_case_no", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int test_case_no
        {
            get { return _test_case_no; }
            set { _test_case_no = value; }
        }
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"test_platform", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int test_platform
        {
            get { return _test_platform; }
            set { _test_platform = value; }
        }
        /// <summary>
        /// Field number 4 here, but 2 in CSBattleLogicalEventSyncRes. The numbers are not shared
        /// across messages.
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
