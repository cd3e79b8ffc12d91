using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"BattleInfo")]
    public partial class BattleInfo : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Optional. A seed of zero is not written and reads back as zero.
        /// </summary>
        private int _rand_seed = default(int);
        /// <summary>
        /// Has no initializer. Because field 2 is required, encoding with this still null fails or
        /// writes an incomplete message.
        /// </summary>
        private msg.IslandsAttrib _island_info;
        /// <summary>
        /// The null default means an absent field decodes to null. Callers must check before use.
        /// </summary>
        private msg.BattlePlayerInfo _opponent_info = null;
        private msg.BattleMapInfo _map_info = null;
        private msg.BattleTroopInfo _available_troops = null;
        /// <summary>
        /// Starts as an empty string, so an absent field reads as "" and not null. An empty value
        /// is not written.
        /// </summary>
        private string _map_info_json = "";
        private ProtoBuf.IExtension extensionObject;

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"rand_seed", DataFormat = ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int rand_seed
        {
            get { return _rand_seed; }
            set { _rand_seed = value; }
        }
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"island_info", DataFormat = ProtoBuf.DataFormat.Default)]
        public msg.IslandsAttrib island_info
        {
            get { return _island_info; }
            set { _island_info = value; }
        }
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"opponent_info", DataFormat = ProtoBuf.DataFormat.Default)]
        public msg.BattlePlayerInfo opponent_info
        {
            get { return _opponent_info; }
            set { _opponent_info = value; }
        }
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"map_info", DataFormat = ProtoBuf.DataFormat.Default)]
        public msg.BattleMapInfo map_info
        {
            get { return _map_info; }
            set { _map_info = value; }
        }
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"available_troops", DataFormat = ProtoBuf.DataFormat.Default)]
        public msg.BattleTroopInfo available_troops
        {
            get { return _available_troops; }
            set { _available_troops = value; }
        }
        /// <summary>
        /// Field numbers 6 and 7 are not declared here. Any such fields on the wire land in the
        /// extension object.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(@"")]
        [ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"map_info_json", DataFormat = ProtoBuf.DataFormat.Default)]
        public string map_info_json
        {
            get { return _map_info_json; }
            set { _map_info_json = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
