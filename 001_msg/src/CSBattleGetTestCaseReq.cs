using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleGetTestCaseReq")]
    public partial class CSBattleGetTestCaseReq : ProtoBuf.IExtensible
    {
        /// <summary>
        /// All three fields are optional. Zero is not written and reads back as zero.
        /// </summary>
        private int _test_case_no = default(int);
        private int _test_platform = default(int);
        private int _test_case_count = default(int);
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
        /// Field number 3 here, but 4 in the response. The numbering is separate per message.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"test_case_count", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int test_case_count
        {
            get { return _test_case_count; }
            set { _test_case_count = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
