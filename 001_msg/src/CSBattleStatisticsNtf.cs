using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleStatisticsNtf")]
    public partial class CSBattleStatisticsNtf : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required. Statistics are only meaningful together with this id.
        /// </summary>
        private int _battle_id;
        private msg.BattleStatistics _statistics = null;
        private ProtoBuf.IExtension extensionObject;

        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battle_id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int battle_id
        {
            get { return _battle_id; }
            set { _battle_id = value; }
        }
        /// <summary>
        /// May be null. An absent field decodes to null.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"statistics", DataFormat = ProtoBuf.DataFormat.Default)]
        public msg.BattleStatistics statistics
        {
            get { return _statistics; }
            set { _statistics = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
