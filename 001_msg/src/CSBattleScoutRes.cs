using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleScoutRes")]
    public partial class CSBattleScoutRes : ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// Stays null when the field is absent, for example on a result that carries no info.
        /// </summary>
        private msg.BattleInfo _battle_info = null;
        private ProtoBuf.IExtension extensionObject;

        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// An absent field decodes to null, so check for null before reading battle_info.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"battle_info", DataFormat = ProtoBuf.DataFormat.Default)]
        public msg.BattleInfo battle_info
        {
            get { return _battle_info; }
            set { _battle_info = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
