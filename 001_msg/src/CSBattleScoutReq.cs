using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSBattleScoutReq")]
    public partial class CSBattleScoutReq : ProtoBuf.IExtensible
    {
        private int _island_id;
        /// <summary>
        /// A null array is not written. The DefaultValue(null) keeps the absent case as null on
        /// read.
        /// </summary>
        private byte[] _opponent_openid = null;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Required. It must be set before sending; zero is still written.
        /// </summary>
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

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
