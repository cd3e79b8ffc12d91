using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSMissionReceiveAwardRes")]
    public partial class CSMissionReceiveAwardRes : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required together with Id. Decoding fails if either field is missing.
        /// </summary>
        private int _result;
        private int _Id;
        private ProtoBuf.IExtension extensionObject;

        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// Echoes an id so the receiver can match the result to a request. Field 2 must stay
        /// required to keep the wire contract.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
