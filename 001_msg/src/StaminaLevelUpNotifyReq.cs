/*
 * protobuf-net message with three optional ints under tags 1 to 3, each omitted when 0, so a
 * default instance serializes to zero bytes. It shares field names with GetStaminaRes but numbers
 * them one lower, since it has no result field.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"StaminaLevelUpNotifyReq")]
    public class StaminaLevelUpNotifyReq : IExtensible
    {
        private int _stamina;
        [ProtoMember(1, IsRequired = false, Name = @"stamina", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int stamina
        {
            get { return _stamina; }
            set { _stamina = value; }
        }

        /// <summary>
        /// Here last_count_time is a signed int, while GetStaminaRes and BuyStaminaRes declare it
        /// uint; values below 2^31 encode to the same varint bytes in both.
        /// </summary>
        private int _last_count_time;
        [ProtoMember(2, IsRequired = false, Name = @"last_count_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int last_count_time
        {
            get { return _last_count_time; }
            set { _last_count_time = value; }
        }

        /// <summary>
        /// A count of 3 encodes as 18 03 under tag 3.
        /// </summary>
        private int _buy_times_cur_day;
        [ProtoMember(3, IsRequired = false, Name = @"buy_times_cur_day", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int buy_times_cur_day
        {
            get { return _buy_times_cur_day; }
            set { _buy_times_cur_day = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
