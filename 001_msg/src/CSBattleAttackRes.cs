using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleAttackRes")]
    public partial class CSBattleAttackRes : ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// Required. It is always written, even when the result is a failure.
        /// </summary>
        private int _battle_id;
        private msg.BattleInfo _battle_info = null;
        private ProtoBuf.IExtension extensionObject;

        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"battle_id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int battle_id
        {
            get { return _battle_id; }
            set { _battle_id = value; }
        }
        /// <summary>
        /// Optional. It may be null even when battle_id is present.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"battle_info", DataFormat = ProtoBuf.DataFormat.Default)]
        public msg.BattleInfo battle_info
        {
            get { return _battle_info; }
            set { _battle_info = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
