using System;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSMissionRegisterReq")]
    public partial class CSMissionRegisterReq : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds fields this class does not declare, so they survive a decode and re-encode. This
        /// request carries no fields of its own.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
