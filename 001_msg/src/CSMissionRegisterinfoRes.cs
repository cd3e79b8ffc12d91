using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSMissionRegisterinfoRes")]
    public partial class CSMissionRegisterinfoRes : ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// Optional field. A value of zero is not written, so a reader cannot tell zero from
        /// absent.
        /// </summary>
        private int _RegisterCount = default(int);
        private ProtoBuf.IExtension extensionObject;

        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// The DefaultValue must match the initializer. protobuf-net skips writing a value equal to
        /// it and leaves the initializer in place on read.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"RegisterCount", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int RegisterCount
        {
            get { return _RegisterCount; }
            set { _RegisterCount = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
