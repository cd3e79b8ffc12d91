using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleAttackReq")]
    public partial class CSBattleAttackReq : ProtoBuf.IExtensible
    {
        private int _island_id;
        /// <summary>
        /// Sent as raw bytes, not a string. Null means the field is omitted.
        /// </summary>
        private byte[] _opponent_openid = null;
        /// <summary>
        /// When false the field is not written, so an older reader that sees no field gets false.
        /// </summary>
        private bool _spend_diamonds = default(bool);
        private ProtoBuf.IExtension extensionObject;

        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"island_id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int island_id
        {
            get { return _island_id; }
            set { _island_id = value; }
        }
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"opponent_openid", DataFormat = ProtoBuf.DataFormat.Default)]
        public byte[] opponent_openid
        {
            get { return _opponent_openid; }
            set { _opponent_openid = value; }
        }
        /// <summary>
        /// DefaultValue(false) matches the initializer. Changing only one of them breaks how an
        /// absent field is read.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"spend_diamonds", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool spend_diamonds
        {
            get { return _spend_diamonds; }
            set { _spend_diamonds = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
