/*
 * protobuf-net response with two required ints and an optional nested CSBagUpdate submessage.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [Serializable(), ProtoContract(Name = @"CSHeroCombineStarEquipRes")]
    public class CSHeroCombineStarEquipRes : IExtensible
    {
        private int _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        private int _data;
        /// <summary>
        /// Required, so data is written even at 0, after result, under tag 2.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"data", DataFormat = DataFormat.TwosComplement)]
        public int data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Null by default and marked DefaultValue(null), so no tag 3 is written while it is null.
        /// A reader leaves it null when the message carries none, so callers must check for null
        /// before use.
        /// </summary>
        private CSBagUpdate _bag_update = null;
        [ProtoMember(3, IsRequired = false, Name = @"bag_update", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public CSBagUpdate bag_update
        {
            get { return _bag_update; }
            set { _bag_update = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
