/*
 * protobuf-net response with the same four tags and types as BuyStaminaRes: a required int result,
 * an optional int, an optional uint and another optional int. Optional fields are omitted when 0,
 * so a reader sees 0 for each absent one.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetStaminaRes")]
    public class GetStaminaRes : IExtensible
    {
        private int _result;
        /// <summary>
        /// Written even when 0, because IsRequired is set; it is encoded as a varint after key byte
        /// 08.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        private int _stamina;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int stamina
        {
            get { return _stamina; }
            set { _stamina = value; }
        }

        private uint _last_count_time;
        /// <summary>
        /// The uint is written as an unsigned varint, so values up to uint.MaxValue take at most
        /// five bytes, unlike a negative int.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"last_count_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint last_count_time
        {
            get { return _last_count_time; }
            set { _last_count_time = value; }
        }

        private int _buy_times_cur_day;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"buy_times_cur_day", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int buy_times_cur_day
        {
            get { return _buy_times_cur_day; }
            set { _buy_times_cur_day = value; }
        }
        private IExtension extensionObject;
        /// <summary>
        /// Returns the store for unknown fields, creating it only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
