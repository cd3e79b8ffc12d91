/*
 * Declares the protobuf-net message for one resource entry: a required type code, a required
 * 64-bit amount, optional 64-bit breakdowns, a repeated list of DiamondRechargeStatistic entries
 * and an optional error code. BattleLog holds lists of these for the defender's lost and current
 * resources. As in the other messages, defaulted fields are left off the wire and fields under
 * undeclared tags are kept in the extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace msg
{
    [Serializable, ProtoContract(Name="Resource")]
    public class Resource : IExtensible
    {
        private int _res_type = default(int);
        /// <summary>
        /// Amounts are long, so totals above 2,147,483,647 fit. As varints, they cost bytes only in
        /// proportion to magnitude: 1,000,000 needs 20 bits and so takes three bytes.
        /// </summary>
        private long _res_num = default(long);
        private long _storage_capacity = default(long);
        private long _protected_num_by_vault = default(long);
        private long _num_from_home = default(long);
        private long _num_from_world = default(long);
        private long _num_from_resbase = default(long);
        private readonly List<DiamondRechargeStatistic> _recharge_stat = new List<DiamondRechargeStatistic>();
        private int _diamond_errcode = default(int);
        private IExtension extensionObject;

        public Resource()
        {
        }

        /// <summary>
        /// Both required members are written even when 0, so a resource with amount 0 still carries
        /// its type and amount on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="res_type", DataFormat=DataFormat.TwosComplement)]
        public int res_type
        {
            get { return this._res_type; }
            set { this._res_type = value; }
        }

        [ProtoMember(2, IsRequired=true, Name="res_num", DataFormat=DataFormat.TwosComplement)]
        public long res_num
        {
            get { return this._res_num; }
            set { this._res_num = value; }
        }

        /// <summary>
        /// Tag 3 is not declared in this class, so a stream carrying it has that value kept in the
        /// extension object instead of reaching any property.
        /// </summary>
        [DefaultValue((long) 0)]
        [ProtoMember(4, IsRequired=false, Name="storage_capacity", DataFormat=DataFormat.TwosComplement)]
        public long storage_capacity
        {
            get { return this._storage_capacity; }
            set { this._storage_capacity = value; }
        }

        [DefaultValue((long) 0)]
        [ProtoMember(5, IsRequired=false, Name="protected_num_by_vault", DataFormat=DataFormat.TwosComplement)]
        public long protected_num_by_vault
        {
            get { return this._protected_num_by_vault; }
            set { this._protected_num_by_vault = value; }
        }

        [DefaultValue((long) 0)]
        [ProtoMember(6, IsRequired=false, Name="num_from_home", DataFormat=DataFormat.TwosComplement)]
        public long num_from_home
        {
            get { return this._num_from_home; }
            set { this._num_from_home = value; }
        }

        [ProtoMember(7, IsRequired=false, Name="num_from_world", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0)]
        public long num_from_world
        {
            get { return this._num_from_world; }
            set { this._num_from_world = value; }
        }

        [DefaultValue((long) 0)]
        [ProtoMember(8, IsRequired=false, Name="num_from_resbase", DataFormat=DataFormat.TwosComplement)]
        public long num_from_resbase
        {
            get { return this._num_from_resbase; }
            set { this._num_from_resbase = value; }
        }

        /// <summary>
        /// This is repeated tag 9, reusing the statistic type that DiamondRechargeInfo also lists.
        /// Items are appended to the readonly list on read, and an empty list adds nothing to the
        /// encoding.
        /// </summary>
        [ProtoMember(9, Name="recharge_stat", DataFormat=DataFormat.Default)]
        public List<DiamondRechargeStatistic> recharge_stat
        {
            get { return this._recharge_stat; }
        }

        /// <summary>
        /// The error code defaults to 0 and is then omitted. Any non-zero value is written under
        /// tag 10 as a varint.
        /// </summary>
        [ProtoMember(10, IsRequired=false, Name="diamond_errcode", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int diamond_errcode
        {
            get { return this._diamond_errcode; }
            set { this._diamond_errcode = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}//EOF
