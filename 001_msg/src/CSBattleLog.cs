using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleLog")]
    public partial class CSBattleLog : ProtoBuf.IExtensible
    {
        /// <summary>
        /// All three fields are required and are written even when their value is zero.
        /// </summary>
        private int _read_flag;
        /// <summary>
        /// Has no initializer. Field 2 is required, so it must be set before encoding.
        /// </summary>
        private msg.BattleLog _log_content;
        private int _index;
        private ProtoBuf.IExtension extensionObject;

        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"read_flag", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int read_flag
        {
            get { return _read_flag; }
            set { _read_flag = value; }
        }
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"log_content", DataFormat = ProtoBuf.DataFormat.Default)]
        public msg.BattleLog log_content
        {
            get { return _log_content; }
            set { _log_content = value; }
        }
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"index", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
