/*
 * Defines the protobuf-net message contracts exchanged for building work: starting an upgrade,
 * ending it, speeding it up, enhancing a statue, ending a creation, and speeding up a creation.
 * Each request carries the fields a sender fills in, and each paired response carries a required
 * result plus the updated state. Serialization is done entirely by the protobuf-net runtime, which
 * reads the ProtoMember attributes. Each field is identified on the wire by its tag number, not by
 * its name or declaration order. Types are not named on the wire, so the surrounding framing must
 * say which class to deserialize into.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace msg
{
	/// <summary>
	/// Request for starting an upgrade. Its optional scalars default to zero or false, and its
	/// resource deltas default to an empty list. A receiver cannot tell a field sent as 0 from one
	/// that was never sent, because protobuf-net leaves the initializer value in place when a tag
	/// is absent.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSUpgradeBuildingReq")]
	public class CSUpgradeBuildingReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// protobuf-net needs a parameterless constructor to create the instance before filling
		/// members from the stream. Fields keep their initializer values until a matching tag is
		/// read.
		/// </summary>
		public CSUpgradeBuildingReq() {}
		
		private int _data = default(int);
		/// <summary>
		/// Tag 1, varint in two's complement form. Small non-negative values are short: 300 encodes
		/// as the two bytes 0xAC 0x02. A negative int always costs ten bytes because its sign
		/// extends to 64 bits. With DefaultValue 0, a zero is not written at all.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int data
		{
			get { return _data; }
			set { _data = value; }
		}
		private int _lvl = default(int);
		/// <summary>
		/// Tag 2 within this contract. Tags only have to be unique inside one message, so other
		/// contracts below reuse the same numbers for different fields.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int lvl
		{
			get { return _lvl; }
			set { _lvl = value; }
		}
		private int _build_index = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int build_index
		{
			get { return _build_index; }
			set { _build_index = value; }
		}
		private bool _instant_finish = default(bool);
		/// <summary>
		/// A bool with Default format travels as a varint 0 or 1. Because the declared default is
		/// false, only true is written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"instant_finish", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool instant_finish
		{
			get { return _instant_finish; }
			set { _instant_finish = value; }
		}
		private bool _buy_missing_res = default(bool);
		/// <summary>
		/// Tag 6 is declared before tag 5 (res_deltas). protobuf-net matches members by number, so
		/// the declaration order has no effect on the wire format or on compatibility.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"buy_missing_res", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool buy_missing_res
		{
			get { return _buy_missing_res; }
			set { _buy_missing_res = value; }
		}
		/// <summary>
		/// The list is readonly and has no setter. protobuf-net fills it by adding items to the
		/// existing instance. Merging a second payload into the same object therefore appends to
		/// the list rather than replacing it.
		/// </summary>
		private readonly global::System.Collections.Generic.List<CSTxResDelta> _res_deltas = new global::System.Collections.Generic.List<CSTxResDelta>();
		/// <summary>
		/// Repeated field: each element is written as its own length-delimited record under tag 5.
		/// Its key byte is (5 &lt;&lt; 3) | 2 = 42. An empty list writes nothing, so after
		/// deserializing, the receiver sees an empty list, never null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, Name=@"res_deltas", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<CSTxResDelta> res_deltas
		{
			get { return _res_deltas; }
		}

		/// <summary>
		/// Holds bytes for tags this class does not declare, so unknown fields read from the stream
		/// can be kept. It stays null until something needs to be stored.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Explicit interface implementation, so it does not appear on the public surface of the
		/// class. Extensible.GetExtensionObject creates the store on demand only when
		/// createIfMissing is true. It passes the field by ref so the created object is remembered
		/// for later calls.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	/// <summary>
	/// Response to the upgrade request. It echoes the request identifiers and adds timing, mine
	/// counters, resource updates, and an optional experience update. Several tag numbers differ
	/// from those of the same-named request fields.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSUpgradeBuildingRes")]
	public class CSUpgradeBuildingRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// No initializer and no DefaultValue. IsRequired makes protobuf-net write tag 1 even when
		/// the value is 0, so result is always present in an encoded response.
		/// </summary>
		private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
		private int _data = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int data
		{
			get { return _data; }
			set { _data = value; }
		}
		private int _lvl = default(int);
		/// <summary>
		/// lvl is an int here, while CSEndUpgradeBuildingRes declares it as a uint. Both encode as
		/// a plain varint, so any non-negative level produces the same bytes either way.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int lvl
		{
			get { return _lvl; }
			set { _lvl = value; }
		}
		private int _build_index = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int build_index
		{
			get { return _build_index; }
			set { _build_index = value; }
		}
		private uint _mine_collect_time = default(uint);
		/// <summary>
		/// A uint with TwosComplement is written as an unsigned varint. It takes one byte for
		/// values up to 127 and at most five bytes, for the maximum 4294967295. Zero is omitted
		/// because of the DefaultValue.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"mine_collect_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint mine_collect_time
		{
			get { return _mine_collect_time; }
			set { _mine_collect_time = value; }
		}
		private uint _mine_uncollect_num = default(uint);
		/// <summary>
		/// Tag 10. The mine fields here use tags 9, 10 and 15, while the upgrade time fields use 5,
		/// 6 and 14. The numbering is not grouped by meaning, so any new field has to pick a number
		/// unused anywhere in this class.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"mine_uncollect_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint mine_uncollect_num
		{
			get { return _mine_uncollect_num; }
			set { _mine_uncollect_num = value; }
		}
		private uint _mine_display_time = default(uint);
		/// <summary>
		/// Tag 15 is the highest number in this file. Its key still fits in one byte: (15 &lt;&lt;
		/// 3) | 0 = 120. Tags from 16 upward would need a two-byte key.
		/// </summary>
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"mine_display_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint mine_display_time
		{
			get { return _mine_display_time; }
			set { _mine_display_time = value; }
		}
		private uint _upgrade_start_time = default(uint);
		/// <summary>
		/// Tag 5, an unsigned varint. When it is zero or absent, the receiver reads 0 and cannot
		/// distinguish the two cases.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"upgrade_start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint upgrade_start_time
		{
			get { return _upgrade_start_time; }
			set { _upgrade_start_time = value; }
		}
		private uint _upgrade_end_time = default(uint);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"upgrade_end_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint upgrade_end_time
		{
			get { return _upgrade_end_time; }
			set { _upgrade_end_time = value; }
		}
		private uint _upgrade_time_len = default(uint);
		/// <summary>
		/// Tag 14 is declared after tags 5 and 6 but sits between them and the mine fields only in
		/// source order. Wire identity comes solely from the number 14.
		/// </summary>
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"upgrade_time_len", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint upgrade_time_len
		{
			get { return _upgrade_time_len; }
			set { _upgrade_time_len = value; }
		}
		/// <summary>
		/// Readonly repeated field under tag 7, filled by appending. Each element is its own
		/// length-delimited record, and an empty list writes nothing.
		/// </summary>
		private readonly global::System.Collections.Generic.List<CSTxResUpdate> _res_updates = new global::System.Collections.Generic.List<CSTxResUpdate>();
        [global::ProtoBuf.ProtoMember(7, Name = @"res_updates", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<CSTxResUpdate> res_updates
		{
			get { return _res_updates; }
		}

		/// <summary>
		/// A nested message under tag 8. A null value is skipped when writing. When the tag is
		/// absent on reading, the property stays null, so consumers must check for null before use.
		/// </summary>
		private msg.CSExpUpdate _exp_update = null;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"exp_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public CSExpUpdate exp_update
		{
			get { return _exp_update; }
			set { _exp_update = value; }
		}

		private int _old_lvl_stay_time = default(int);
		/// <summary>
		/// Tag 11, a signed varint. A negative value would cost ten bytes on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"old_lvl_stay_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int old_lvl_stay_time
		{
			get { return _old_lvl_stay_time; }
			set { _old_lvl_stay_time = value; }
		}
		private bool _instant_finish = default(bool);
		/// <summary>
		/// The same name as request tag 4, but tag 12 in this message. Code that copies values
		/// between request and response must go by property, not by tag.
		/// </summary>
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"instant_finish", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool instant_finish
		{
			get { return _instant_finish; }
			set { _instant_finish = value; }
		}
		private bool _buy_missing_res = default(bool);
		/// <summary>
		/// Tag 13 here, against tag 6 in the request. Only true is written, because false matches
		/// the declared default.
		/// </summary>
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"buy_missing_res", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool buy_missing_res
		{
			get { return _buy_missing_res; }
			set { _buy_missing_res = value; }
		}
		/// <summary>
		/// Unknown-field store for this response, used when a peer sends tags not declared in this
		/// class.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	/// <summary>
	/// Request for ending an upgrade. It carries identifiers, an end_method value, and resource
	/// deltas under tags 1 to 4 in declaration order.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSEndUpgradeBuildingReq")]
	public class CSEndUpgradeBuildingReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Parameterless constructor used by protobuf-net before it populates members.
		/// </summary>
		public CSEndUpgradeBuildingReq() {}
		
		private int _data = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int data
		{
			get { return _data; }
			set { _data = value; }
		}
		private int _build_index = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int build_index
		{
			get { return _build_index; }
			set { _build_index = value; }
		}
		private int _end_method = default(int);
		/// <summary>
		/// Tag 3, a signed varint defaulting to 0. The meaning of each value is decided by the code
		/// that handles the message, not here.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"end_method", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int end_method
		{
			get { return _end_method; }
			set { _end_method = value; }
		}
		/// <summary>
		/// Readonly list under tag 4, filled by appending. An empty list on the wire deserializes
		/// as empty, not null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<CSTxResDelta> _res_deltas = new global::System.Collections.Generic.List<CSTxResDelta>();
		[global::ProtoBuf.ProtoMember(4, Name=@"res_deltas", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<CSTxResDelta> res_deltas
		{
			get { return _res_deltas; }
		}

		/// <summary>
		/// Keeps tags this contract does not know about, creating the store lazily through the
		/// interface method below.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	/// <summary>
	/// Response to the end-upgrade request. The field set resembles CSUpgradeBuildingRes without
	/// the upgrade time fields, and it adds end_method under tag 11.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSEndUpgradeBuildingRes")]
	public class CSEndUpgradeBuildingRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Required result under tag 1. It is written even when 0, so it is always present in the
		/// encoded message.
		/// </summary>
		private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
		private int _data = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int data
		{
			get { return _data; }
			set { _data = value; }
		}
		private uint _lvl = default(uint);
		/// <summary>
		/// A uint here. A value decoded from an int-typed peer field is identical for non-negative
		/// levels, because both use the same varint bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint lvl
		{
			get { return _lvl; }
			set { _lvl = value; }
		}
		private int _build_index = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int build_index
		{
			get { return _build_index; }
			set { _build_index = value; }
		}
		private int _end_method = default(int);
		/// <summary>
		/// Tag 11 here, against tag 3 in CSEndUpgradeBuildingReq.
		/// </summary>
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"end_method", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int end_method
		{
			get { return _end_method; }
			set { _end_method = value; }
		}
		private uint _mine_collect_time = default(uint);
		/// <summary>
		/// Tags 9, 10 and 13 hold the mine values. They match CSUpgradeBuildingRes for the first
		/// two and differ for mine_display_time (15 there).
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"mine_collect_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint mine_collect_time
		{
			get { return _mine_collect_time; }
			set { _mine_collect_time = value; }
		}
		private uint _mine_uncollect_num = default(uint);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"mine_uncollect_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint mine_uncollect_num
		{
			get { return _mine_uncollect_num; }
			set { _mine_uncollect_num = value; }
		}
		private uint _mine_display_time = default(uint);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"mine_display_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint mine_display_time
		{
			get { return _mine_display_time; }
			set { _mine_display_time = value; }
		}
		private readonly global::System.Collections.Generic.List<CSTxResUpdate> _res_updates = new global::System.Collections.Generic.List<CSTxResUpdate>();
        /// <summary>
        /// Readonly repeated field under tag 7, filled by appending. An empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, Name = @"res_updates", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<CSTxResUpdate> res_updates
		{
			get { return _res_updates; }
		}

		private msg.CSExpUpdate _exp_update = null;
		/// <summary>
		/// An optional nested message under tag 8. It is left null when not sent, so callers must
		/// test for null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"exp_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public CSExpUpdate exp_update
		{
			get { return _exp_update; }
			set { _exp_update = value; }
		}

		private int _old_lvl_stay_time = default(int);
		/// <summary>
		/// Tag 12, a signed varint defaulting to 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"old_lvl_stay_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int old_lvl_stay_time
		{
			get { return _old_lvl_stay_time; }
			set { _old_lvl_stay_time = value; }
		}
		/// <summary>
		/// Unknown-field store, null until created through GetExtensionObject.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	/// <summary>
	/// Request to speed up an upgrade, with identifiers and a count under use_speedup_seconds. All
	/// three fields default to 0, and zeros are not written.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSSpeedUpUpgradeBuildingReq")]
	public class CSSpeedUpUpgradeBuildingReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Parameterless constructor required by protobuf-net.
		/// </summary>
		public CSSpeedUpUpgradeBuildingReq() {}
		
		private int _data = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int data
		{
			get { return _data; }
			set { _data = value; }
		}
		private int _build_index = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int build_index
		{
			get { return _build_index; }
			set { _build_index = value; }
		}
		private int _use_speedup_seconds = default(int);
		/// <summary>
		/// Tag 3, a signed varint. A negative value would encode as ten bytes, and 0 is omitted
		/// entirely.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"use_speedup_seconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int use_speedup_seconds
		{
			get { return _use_speedup_seconds; }
			set { _use_speedup_seconds = value; }
		}
		/// <summary>
		/// Extension store for fields with undeclared tags.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	/// <summary>
	/// Response to the speed-up request. Beyond the required result, it returns the identifiers and
	/// three optional nested messages.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSSpeedUpUpgradeBuildingRes")]
	public class CSSpeedUpUpgradeBuildingRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Required under tag 1, so it is always serialized, even when 0.
		/// </summary>
		private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
		private int _data = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int data
		{
			get { return _data; }
			set { _data = value; }
		}
		private int _build_index = default(int);
		/// <summary>
		/// Tag 4, with tags 3 and 5 to 10 left unused in this contract. A field arriving with one
		/// of those numbers is kept in the extension store rather than mapped to a property.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int build_index
		{
			get { return _build_index; }
			set { _build_index = value; }
		}
		private Building _building = null;
		/// <summary>
		/// A nested message under tag 13. It stays null unless the sender includes it.
		/// </summary>
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"building", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public Building building
		{
			get { return _building; }
			set { _building = value; }
		}
		private FreeSpeedUp _building_speedup = null;
		/// <summary>
		/// Tag 11, null by default. It is skipped when writing if null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"building_speedup", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public FreeSpeedUp building_speedup
		{
			get { return _building_speedup; }
			set { _building_speedup = value; }
		}
		private CSExpUpdate _exp_update = null;
		/// <summary>
		/// Tag 12 here, while the upgrade responses use tag 8 for the same property name.
		/// </summary>
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"exp_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public CSExpUpdate exp_update
		{
			get { return _exp_update; }
			set { _exp_update = value; }
		}
		/// <summary>
		/// Unknown-field store for this response.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	/// <summary>
	/// Request to enhance a statue. It carries identifiers under tags 1 and 2 and resource deltas
	/// under tag 3.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSEnhanceStatueReq")]
	public class CSEnhanceStatueReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Parameterless constructor needed for protobuf-net instantiation.
		/// </summary>
		public CSEnhanceStatueReq() {}
		
		private int _data = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int data
		{
			get { return _data; }
			set { _data = value; }
		}
		private int _build_index = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int build_index
		{
			get { return _build_index; }
			set { _build_index = value; }
		}
		private readonly global::System.Collections.Generic.List<CSTxResDelta> _res_deltas = new global::System.Collections.Generic.List<CSTxResDelta>();
		/// <summary>
		/// Readonly repeated field under tag 3, filled by appending. Each element is written as a
		/// separate length-delimited record.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, Name=@"res_deltas", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<CSTxResDelta> res_deltas
		{
			get { return _res_deltas; }
		}

		/// <summary>
		/// Extension store, created on demand.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  /// CSCreateBuilding
    [global::System.Serializable, ProtoContract(Name=@"CSEndCreateBuildingRes")]
    public class CSEndCreateBuildingRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// CSEndCreateBuildingRes answers the end of a creation. It mirrors CSEndUpgradeBuildingRes
        /// with different tag numbers and an added statue_property_index. Its result is required
        /// under tag 1 and always written.
        /// </summary>
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        private int _data = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int data
        {
            get { return _data; }
            set { _data = value; }
        }
        private int _lvl = default(int);
        /// <summary>
        /// An int-typed lvl under tag 3, written as a signed varint and omitted when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int lvl
        {
            get { return _lvl; }
            set { _lvl = value; }
        }
        private int _build_index = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int build_index
        {
            get { return _build_index; }
            set { _build_index = value; }
        }
        private int _end_method = default(int);
        /// <summary>
        /// Tag 10 here, against tag 11 in CSEndUpgradeBuildingRes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"end_method", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int end_method
		{
			get { return _end_method; }
			set { _end_method = value; }
		}
        private uint _mine_collect_time = default(uint);
        /// <summary>
        /// Tags 8, 9 and 11 carry the mine values in this contract. They are unsigned varints
        /// omitted when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"mine_collect_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint mine_collect_time
        {
            get { return _mine_collect_time; }
            set { _mine_collect_time = value; }
        }
        private uint _mine_uncollect_num = default(uint);
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"mine_uncollect_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint mine_uncollect_num
        {
            get { return _mine_uncollect_num; }
            set { _mine_uncollect_num = value; }
        }
        private uint _mine_display_time = default(uint);
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"mine_display_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint mine_display_time
        {
            get { return _mine_display_time; }
            set { _mine_display_time = value; }
        }
        private int _statue_property_index = default(int);
        /// <summary>
        /// Tag 5, a signed varint defaulting to 0. A receiver cannot tell index 0 from an absent
        /// field.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"statue_property_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int statue_property_index
        {
            get { return _statue_property_index; }
            set { _statue_property_index = value; }
        }
        private readonly global::System.Collections.Generic.List<CSTxResUpdate> _res_updates = new global::System.Collections.Generic.List<CSTxResUpdate>();
        /// <summary>
        /// Readonly list under tag 6, filled by appending. An empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name = @"res_updates", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<CSTxResUpdate> res_updates
        {
            get { return _res_updates; }
        }

        private msg.CSExpUpdate _exp_update = null;
        /// <summary>
        /// A nested message under tag 7, left null when absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"exp_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public CSExpUpdate exp_update
        {
            get { return _exp_update; }
            set { _exp_update = value; }
        }
        /// <summary>
        /// Unknown-field store for this response.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Request to speed up a creation. It has the same shape and tag numbers as
    /// CSSpeedUpUpgradeBuildingReq.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"CSSpeedUpCreateBuildingReq")]
    public class CSSpeedUpCreateBuildingReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Parameterless constructor used by protobuf-net.
        /// </summary>
        public CSSpeedUpCreateBuildingReq() { }

        private int _data = default(int);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int data
        {
            get { return _data; }
            set { _data = value; }
        }
        private int _build_index = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int build_index
        {
            get { return _build_index; }
            set { _build_index = value; }
        }
        private int _use_speedup_seconds = default(int);
        /// <summary>
        /// Tag 3, a signed varint. A zero is not written, and a negative value costs ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"use_speedup_seconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int use_speedup_seconds
		{
			get { return _use_speedup_seconds; }
			set { _use_speedup_seconds = value; }
		}
        /// <summary>
        /// Extension store for undeclared tags.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Response to the creation speed-up. It has the same properties as
    /// CSSpeedUpUpgradeBuildingRes, but its nested messages sit one tag lower (10, 11, 12).
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"CSSpeedUpCreateBuildingRes")]
    public class CSSpeedUpCreateBuildingRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required under tag 1, so it is serialized even when 0.
        /// </summary>
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        private int _data = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int data
        {
            get { return _data; }
            set { _data = value; }
        }
        private int _build_index = default(int);
        /// <summary>
        /// Tag 4, with tag 3 unused here. A field sent as tag 3 ends up in the extension store.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int build_index
		{
			get { return _build_index; }
			set { _build_index = value; }
		}
        private Building _building = null;
        /// <summary>
        /// A nested message under tag 12 (13 in the upgrade variant). It stays null unless sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"building", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Building building
        {
            get { return _building; }
            set { _building = value; }
        }
		private FreeSpeedUp _building_speedup = null;
		/// <summary>
		/// Tag 10, null by default and skipped on write when null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"building_speedup", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public FreeSpeedUp building_speedup
		{
			get { return _building_speedup; }
			set { _building_speedup = value; }
		}
		private CSExpUpdate _exp_update = null;
		/// <summary>
		/// Tag 11, left null when the sender omits it, so readers must check for null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"exp_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public CSExpUpdate exp_update
		{
			get { return _exp_update; }
			set { _exp_update = value; }
		}
        /// <summary>
        /// Unknown-field store for this response, created lazily through the interface method.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
