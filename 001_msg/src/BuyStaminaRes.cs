/*
 * protobuf-net response with one required int and three optional numbers. The required result is
 * written every time. Each optional field is written only when it differs from its DefaultValue,
 * so a reader sees 0 for any field that was left out.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BuyStaminaRes")]
    public class BuyStaminaRes : IExtensible
    {
        private int _result;
        /// <summary>
        /// IsRequired puts result on the wire even when it is 0; as a TwosComplement varint, a
        /// negative value costs ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        private int _stamina;
        [ProtoMember(2, IsRequired = false, Name = @"stamina", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int stamina
        {
            get { return _stamina; }
            set { _stamina = value; }
        }

        private uint _last_count_time;
        /// <summary>
        /// Written as an unsigned varint: 0 is omitted, 127 takes one byte and 128 takes two.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"last_count_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint last_count_time
        {
            get { return _last_count_time; }
            set { _last_count_time = value; }
        }

        private int _buy_times_cur_day;
        [ProtoMember(4, IsRequired = false, Name = @"buy_times_cur_day", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int buy_times_cur_day
        {
            get { return _buy_times_cur_day; }
            set { _buy_times_cur_day = value; }
        }

        private IExtension extensionObject;
        /// <summary>
        /// Creates the store for unrecognized fields only when createIfMissing is true, so such
        /// fields survive a read-then-write round trip.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
