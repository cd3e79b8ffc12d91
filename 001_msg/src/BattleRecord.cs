/*
 * Declares two small protobuf-net messages: a statistic holding two optional counters, and a
 * container whose only field is a repeated list of those statistics. Resource reuses the same
 * statistic type in its own recharge list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace msg
{
    [Serializable, ProtoContract(Name="DiamondRechargeStatistic")]
    public class DiamondRechargeStatistic : IExtensible
    {
        /// <summary>
        /// Both counters start at 0 to match DefaultValue(0). A zero counter is omitted on write
        /// and an absent one reads back as 0. A negative value costs ten bytes, because
        /// TwosComplement writes it as a sign-extended varint.
        /// </summary>
        private int _recharge_count = (int) 0;
        private int _times = (int) 0;

        private IExtension extensionObject;

        public DiamondRechargeStatistic()
        {
        }

        [DefaultValue(0)]
        [ProtoMember(1, IsRequired=false, Name="recharge_count", DataFormat=DataFormat.TwosComplement)]
        public int recharge_count
        {
            get { return this._recharge_count; }
            set { this._recharge_count = value; }
        }

        [ProtoMember(2, IsRequired=false, Name="times", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int times
        {
            get { return this._times; }
            set { this._times = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name="DiamondRechargeInfo")]
    public class DiamondRechargeInfo : IExtensible
    {
        /// <summary>
        /// This list is readonly and filled in place by the serializer through the get-only
        /// property. It therefore always exists, and it decodes to empty when tag 1 is absent.
        /// </summary>
        private readonly List<DiamondRechargeStatistic> _recharge_stat = new List<DiamondRechargeStatistic>();
        private IExtension extensionObject;

        public DiamondRechargeInfo()
        {
        }

        [ProtoMember(1, Name="recharge_stat", DataFormat=DataFormat.Default)]
        public List<DiamondRechargeStatistic> recharge_stat
        {
            get { return this._recharge_stat; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}//EOF
