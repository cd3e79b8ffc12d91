using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSMissionReceiveAwardReq")]
    public partial class CSMissionReceiveAwardReq : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required. Zero is still written on the wire, because required fields are not skipped at
        /// their default.
        /// </summary>
        private int _Id;
        private ProtoBuf.IExtension extensionObject;

        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
