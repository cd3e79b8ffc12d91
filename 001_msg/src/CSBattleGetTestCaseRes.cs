using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleGetTestCaseRes")]
    public partial class CSBattleGetTestCaseRes : ProtoBuf.IExtensible
    {
        private int _result;
        private int _test_case_no = default(int);
        private int _test_platform = default(int);
        private int _test_case_count = default(int);
        private msg.BattleReplay _battle_replay = null;
        /// <summary>
        /// Zero is omitted on the wire.
        /// </summary>
        private int _output_details_interval = default(int);
        /// <summary>
        /// Defaults to true. Since the DefaultValue is also true, only false is written, and an
        /// absent field reads as true, not false.
        /// </summary>
        private bool _is_online_test = (bool)true;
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
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"test_case_count", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int test_case_count
        {
            get { return _test_case_count; }
            set { _test_case_count = value; }
        }
        /// <summary>
        /// Null when absent. Check before use.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"battle_replay", DataFormat = ProtoBuf.DataFormat.Default)]
        public msg.BattleReplay battle_replay
        {
            get { return _battle_replay; }
            set { _battle_replay = value; }
        }
        /// <summary>
        /// The DefaultValue must stay equal to the initializer, or absent and default values would
        /// decode differently.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"output_details_interval", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int output_details_interval
        {
            get { return _output_details_interval; }
            set { _output_details_interval = value; }
        }
        /// <summary>
        /// Changing either the default or the initializer alone makes absent fields flip meaning
        /// for peers.
        /// </summary>
        [global::System.ComponentModel.DefaultValue((bool)true)]
        [ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"is_online_test", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool is_online_test
        {
            get { return _is_online_test; }
            set { _is_online_test = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
