using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSMissionRegisterRes")]
    public partial class CSMissionRegisterRes : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required field. protobuf-net always writes it and fails to decode a message that lacks
        /// it.
        /// </summary>
        private int _result;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Field number 1 is the wire identity. Renumbering breaks compatibility with peers.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
