using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSMissionFinishMissionReq")]
    public partial class CSMissionFinishMissionReq : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds undeclared wire fields so they survive a round trip. This request has no fields of
        /// its own.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
