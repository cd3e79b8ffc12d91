using System;
using System.Collections.Generic;

namespace msg
{
    [Serializable, ProtoBuf.ProtoContract(Name = @"CSMissionAccomplishNtf")]
    public partial class CSMissionAccomplishNtf : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Never null. Decoding appends ids here, so reusing an instance without clearing it mixes
        /// old and new ids.
        /// </summary>
        private readonly System.Collections.Generic.List<int> _Id = new System.Collections.Generic.List<int>();
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Repeated int, not packed. Each id is written with its own tag.
        /// </summary>
        [ProtoBuf.ProtoMember(1, Name = @"Id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public List<int> Id
        {
            get { return _Id; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
