using System;
using System.Collections.Generic;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSMissionFinishMissionRes")]
    public partial class CSMissionFinishMissionRes : ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// Readonly and get-only. protobuf-net appends decoded items to this list, so an empty
        /// repeated field leaves it empty rather than null.
        /// </summary>
        private readonly System.Collections.Generic.List<msg.MissionAttrib> _mission = new System.Collections.Generic.List<msg.MissionAttrib>();
        private ProtoBuf.IExtension extensionObject;

        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// Repeated field. Each MissionAttrib is written as its own length-prefixed entry under
        /// number 2.
        /// </summary>
        [ProtoBuf.ProtoMember(2, Name = @"mission", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<msg.MissionAttrib> mission
        {
            get { return _mission; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
