/*
 * Defines protobuf-net message contracts in namespace msg. Each class holds data only: private
 * backing fields sit behind get/set properties. Their ProtoMember attributes fix the wire tag,
 * whether the value is required, and its varint encoding. The protobuf-net serializer reads these
 * attributes and walks the members itself; no code here encodes or decodes. Container messages
 * expose getter-only lists of other message types, so nested trees form, such as HeroGrowthInfo
 * holding HeroBookGrowthInfo entries. Every class implements IExtensible, so fields with tags it
 * does not declare are kept in a lazily created extension object and survive a decode–encode round
 * trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace msg
{
	/// <summary>
	/// Only resour_type is required here. The other eight members are optional uint values whose
	/// default is 0, so a zero is left off the wire and decodes back as 0. The tags run 1, 3, 8, 9,
	/// 5, 6, 11, 12, 10 in declaration order, and 2, 4 and 7 are not declared. Decoding matches
	/// each value by its tag, not by its position, so reordering properties is harmless but
	/// renumbering a tag changes the format.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BoatAttrib")]
	public class BoatAttrib : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// There is no initializer, but because the member is required it is written even when 0,
		/// as key byte 0x08 followed by value byte 0x00.
		/// </summary>
		private int _resour_type;
		/// <summary>
		/// Each initializer equals its DefaultValue attribute, and the two must stay equal. The
		/// writer skips a value equal to DefaultValue, and the reader leaves an absent field at its
		/// initializer. If the initializer became 5 while DefaultValue stayed 0, a sent 0 would be
		/// skipped and would read back as 5.
		/// </summary>
		private uint _boat_capacity = default(uint);
		private uint _prod_per_hour = default(uint);
		private uint _island_num = default(uint);
		private uint _collect_time = default(uint);
		private uint _uncollect_num = default(uint);
		private uint _npc_island_prod_per_hour = default(uint);
		private uint _player_island_prod_per_hour = default(uint);
		private uint _display_time = default(uint);
		/// <summary>
		/// This stays null until GetExtensionObject is called with createIfMissing true. It then
		/// stores fields whose tags this class does not declare, so they can be written out again.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		
		/// <summary>
		/// TwosComplement encodes the int as a plain varint. A value of 300 takes two bytes (0xAC
		/// 0x02), while any negative value such as -1 is sign-extended to 64 bits and takes ten
		/// bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"resour_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int resour_type
		{
			get { return _resour_type; }
			set { _resour_type = value; }
		}
		
		/// <summary>
		/// Tag 3 with varint wire type gives key byte (3 &lt;&lt; 3) | 0 = 0x18. Tags 1 to 15 all
		/// fit in a one-byte key.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"boat_capacity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint boat_capacity
		{
			get { return _boat_capacity; }
			set { _boat_capacity = value; }
		}
		
		/// <summary>
		/// Tag 8 yields key byte 0x40. For a uint, TwosComplement is an ordinary unsigned varint,
		/// so values below 128 take one byte.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"prod_per_hour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint prod_per_hour
		{
			get { return _prod_per_hour; }
			set { _prod_per_hour = value; }
		}
		
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"island_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint island_num
		{
			get { return _island_num; }
			set { _island_num = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"collect_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint collect_time
		{
			get { return _collect_time; }
			set { _collect_time = value; }
		}
		
		/// <summary>
		/// Like every optional member here, a value of 0 produces no bytes at all. A reader
		/// therefore cannot tell an explicit 0 from a field that was never set.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"uncollect_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint uncollect_num
		{
			get { return _uncollect_num; }
			set { _uncollect_num = value; }
		}
		
		/// <summary>
		/// Tags 11 and 12 give key bytes 0x58 and 0x60. They are declared after tag 6 but are
		/// matched by number, not position.
		/// </summary>
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"npc_island_prod_per_hour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint npc_island_prod_per_hour
		{
			get { return _npc_island_prod_per_hour; }
			set { _npc_island_prod_per_hour = value; }
		}
		
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"player_island_prod_per_hour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint player_island_prod_per_hour
		{
			get { return _player_island_prod_per_hour; }
			set { _player_island_prod_per_hour = value; }
		}
		
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"display_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint display_time
		{
			get { return _display_time; }
			set { _display_time = value; }
		}
		/// <summary>
		/// The field is passed by ref so protobuf-net can create the extension store on first use
		/// and keep it in this instance. With createIfMissing false, nothing is allocated. Because
		/// the interface is implemented explicitly, the method appears only through an IExtensible
		/// reference.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// This message wraps a single repeated field of Resource messages under tag 1. Each element is
	/// written as its own length-delimited entry with key byte 0x0A (tag 1, wire type 2), so an
	/// empty list writes nothing.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResourceInfo")]
	public class ResourceInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The list is readonly and created at construction, so it is never null. There is no
		/// setter, so decoding adds elements to this same list; decoding into an instance that
		/// already has entries appends to them rather than replacing them.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::msg.Resource> _resource_array = new global::System.Collections.Generic.List<global::msg.Resource>();
		[global::ProtoBuf.ProtoMember(1, Name=@"resource_array", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public System.Collections.Generic.List<global::msg.Resource> resource_array
		{
			get { return _resource_array; }
		}
	
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same shape as ResourceInfo, with a repeated list of IslandsAttrib under tag 1. An instance
	/// with no islands encodes to zero bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"IslandsInfo")]
	public class IslandsInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Readonly and never null. Decoded elements are appended here, in the order they appear on
		/// the wire.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::msg.IslandsAttrib> _island_array = new global::System.Collections.Generic.List<global::msg.IslandsAttrib>();
		[global::ProtoBuf.ProtoMember(1, Name=@"island_array", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public System.Collections.Generic.List<global::msg.IslandsAttrib> island_array
		{
			get { return _island_array; }
		}
	
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A repeated list of BoatAttrib under tag 1. Each BoatAttrib is encoded as a nested
	/// length-delimited message carrying its own tags.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BoatsInfo")]
	public class BoatsInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The list is filled by Add during decoding. Callers fill it the same way before encoding,
		/// since the property cannot be reassigned.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::msg.BoatAttrib> _boat_array = new global::System.Collections.Generic.List<global::msg.BoatAttrib>();
		[global::ProtoBuf.ProtoMember(1, Name=@"boat_array", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public System.Collections.Generic.List<global::msg.BoatAttrib> boat_array
		{
			get { return _boat_array; }
		}
	
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A repeated list of NpcAttrib under tag 1, with the same getter-only list behaviour as the
	/// other wrappers in this namespace.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NpcsInfo")]
	public class NpcsInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Never null. An incoming message with three npc_array entries leaves three elements here,
		/// added after any already present.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::msg.NpcAttrib> _npc_array = new global::System.Collections.Generic.List<global::msg.NpcAttrib>();
		[global::ProtoBuf.ProtoMember(1, Name=@"npc_array", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public System.Collections.Generic.List<global::msg.NpcAttrib> npc_array
		{
			get { return _npc_array; }
		}
	
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Five int members are required and always written. Only name is optional.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClientIsland")]
	public class ClientIsland : global::ProtoBuf.IExtensible
	{
		private int _dataID;
		private int _level;
		private int _mapID;
		/// <summary>
		/// The initializer "" matches DefaultValue(""), so an empty name is not written, and an
		/// absent name decodes as "" rather than null.
		/// </summary>
		private string _name = "";
		private int _x;
		private int _y;
		private global::ProtoBuf.IExtension extensionObject;
		
		/// <summary>
		/// Required ints are written even at 0. Tags 1 to 3 give key bytes 0x08, 0x10 and 0x18.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dataID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int dataID
		{
			get { return _dataID; }
			set { _dataID = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"mapID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int mapID
		{
			get { return _mapID; }
			set { _mapID = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// Because x and y are required, an island at (0, 0) still emits 0x28 0x00 and 0x30 0x00. A
		/// negative coordinate costs ten bytes under TwosComplement.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int x
		{
			get { return _x; }
			set { _x = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int y
		{
			get { return _y; }
			set { _y = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// A repeated list of ClientIsland under tag 1. Each element brings its five required ints, so
	/// every entry is at least ten bytes of fields plus its length prefix.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CIslandArray")]
	public class CIslandArray : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Readonly and created up front. Decoding appends each ClientIsland it reads.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::msg.ClientIsland> _c_islands = new global::System.Collections.Generic.List<global::msg.ClientIsland>();
		[global::ProtoBuf.ProtoMember(1, Name=@"c_islands", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public System.Collections.Generic.List<global::msg.ClientIsland> c_islands
		{
			get { return _c_islands; }
		}
	
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Both members are optional ints with default 0. A message with res_type 2 and res_delta 0
	/// encodes as just 0x08 0x02. A negative res_delta such as -50 takes a ten-byte varint under
	/// TwosComplement.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSTxResDelta")]
	public class CSTxResDelta : global::ProtoBuf.IExtensible
	{
		private int _res_type = default(int);
		private int _res_delta = default(int);
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int res_type
		{
			get { return _res_type; }
			set { _res_type = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"res_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int res_delta
		{
			get { return _res_delta; }
			set { _res_delta = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// This adds res_balance under tag 3 alongside the same two members. For example, type 2, delta
	/// -5 and balance 0 encode as 0x08 0x02, then key 0x10 with a ten-byte varint, and nothing for
	/// the balance, which reads back as 0.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSTxResUpdate")]
	public class CSTxResUpdate : global::ProtoBuf.IExtensible
	{
		private int _res_type = default(int);
		private int _res_delta = default(int);
		private int _res_balance = default(int);
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int res_type
		{
			get { return _res_type; }
			set { _res_type = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"res_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int res_delta
		{
			get { return _res_delta; }
			set { _res_delta = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"res_balance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int res_balance
		{
			get { return _res_balance; }
			set { _res_balance = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// All four ints are required, so every instance writes data, x, y and build_index even when
	/// they are 0. That is at least eight bytes for four one-byte keys and one-byte values.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSHomeUnit")]
	public class CSHomeUnit : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// No initializers are needed, because required members are always sent and default(int) is
		/// 0 anyway.
		/// </summary>
		private int _data;
		private int _x;
		private int _y;
		private int _build_index;
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int data
		{
			get { return _data; }
			set { _data = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int x
		{
			get { return _x; }
			set { _x = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int y
		{
			get { return _y; }
			set { _y = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int build_index
		{
			get { return _build_index; }
			set { _build_index = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// Nine optional members with tags 4, 5, 6 and 11 to 16. Any member equal to its default of 0
	/// or false is omitted, so an all-default timer encodes to no bytes apart from any stored
	/// extension data.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WorldOccupiedTimer")]
	public class WorldOccupiedTimer : global::ProtoBuf.IExtensible
	{
		private uint _countdown_sec_to_next_refresh = default(uint);
		private uint _last_refresh_time = default(uint);
		private uint _countdown_sec_to_maxt_refresh = default(uint);
		/// <summary>
		/// A bool with DataFormat.Default is written as a varint 0 or 1. Since the default is
		/// false, only true produces bytes: key 0x20, then 0x01.
		/// </summary>
		private bool _paused = default(bool);
		private int _occupied_num = default(int);
		/// <summary>
		/// This is an int, unlike the uint time fields beside it, so a negative value is allowed
		/// and is sent as a ten-byte varint.
		/// </summary>
		private int _max_occupied_num = default(int);
		private uint _refresh_interval = default(uint);
		private int _buy_refresh_count_today = default(int);
		private uint _last_buy_refresh_count_time = default(uint);
		private global::ProtoBuf.IExtension extensionObject;
		
		/// <summary>
		/// Tag 12 gives key byte 0x60. The uint value is an unsigned varint, so 3600 takes two
		/// bytes (0x90 0x1C).
		/// </summary>
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"countdown_sec_to_next_refresh", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint countdown_sec_to_next_refresh
		{
			get { return _countdown_sec_to_next_refresh; }
			set { _countdown_sec_to_next_refresh = value; }
		}
		
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"last_refresh_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint last_refresh_time
		{
			get { return _last_refresh_time; }
			set { _last_refresh_time = value; }
		}
		
		/// <summary>
		/// Tag 16 is past the one-byte range: its key (16 &lt;&lt; 3) = 128 is written as two
		/// bytes, 0x80 0x01.
		/// </summary>
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"countdown_sec_to_maxt_refresh", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint countdown_sec_to_maxt_refresh
		{
			get { return _countdown_sec_to_maxt_refresh; }
			set { _countdown_sec_to_maxt_refresh = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"paused", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool paused
		{
			get { return _paused; }
			set { _paused = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"occupied_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int occupied_num
		{
			get { return _occupied_num; }
			set { _occupied_num = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"max_occupied_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int max_occupied_num
		{
			get { return _max_occupied_num; }
			set { _max_occupied_num = value; }
		}
		
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"refresh_interval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint refresh_interval
		{
			get { return _refresh_interval; }
			set { _refresh_interval = value; }
		}
		
		/// <summary>
		/// Tags 14 and 15 still fit one-byte keys, 0x70 and 0x78. This count is a signed int, while
		/// its partner time is a uint.
		/// </summary>
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"buy_refresh_count_today", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int buy_refresh_count_today
		{
			get { return _buy_refresh_count_today; }
			set { _buy_refresh_count_today = value; }
		}
		
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"last_buy_refresh_count_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint last_buy_refresh_count_time
		{
			get { return _last_buy_refresh_count_time; }
			set { _last_buy_refresh_count_time = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// Four optional ints under tags 1 to 4, all defaulting to 0. A start_day_of_week or start_hour
	/// of 0 is therefore never written and reads back as 0, just like an unset field.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InfiniteBaseOccupiedTimer")]
	public class InfiniteBaseOccupiedTimer : global::ProtoBuf.IExtensible
	{
		private int _island_id = default(int);
		private int _start_day_of_week = default(int);
		private int _start_hour = default(int);
		private int _duration_minutes = default(int);
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int island_id
		{
			get { return _island_id; }
			set { _island_id = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"start_day_of_week", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int start_day_of_week
		{
			get { return _start_day_of_week; }
			set { _start_day_of_week = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"start_hour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int start_hour
		{
			get { return _start_hour; }
			set { _start_hour = value; }
		}
		
		/// <summary>
		/// A negative duration is still accepted by the type and is sent as a ten-byte varint.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"duration_minutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int duration_minutes
		{
			get { return _duration_minutes; }
			set { _duration_minutes = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// MissionId, MissionType, Progress and CompletionTime are required and always written. Finish
	/// and IsAward are optional ints with default 0, so they are omitted when 0.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionAttrib")]
	public class MissionAttrib : global::ProtoBuf.IExtensible
	{
		private int _MissionId;
		private int _MissionType;
		private int _Progress;
		private int _Finish = default(int);
		private int _IsAward = default(int);
		/// <summary>
		/// A ulong under TwosComplement is a plain unsigned varint of up to ten bytes. Being
		/// required, it is written even when 0, as key 0x30 then 0x00.
		/// </summary>
		private ulong _CompletionTime;
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"MissionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int MissionId
		{
			get { return _MissionId; }
			set { _MissionId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"MissionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int MissionType
		{
			get { return _MissionType; }
			set { _MissionType = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Progress
		{
			get { return _Progress; }
			set { _Progress = value; }
		}
		
		/// <summary>
		/// The initializer matches DefaultValue(default(int)), so a Finish of 0 is skipped on write
		/// and decodes back to 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Finish", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int Finish
		{
			get { return _Finish; }
			set { _Finish = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"IsAward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int IsAward
		{
			get { return _IsAward; }
			set { _IsAward = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"CompletionTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ulong CompletionTime
		{
			get { return _CompletionTime; }
			set { _CompletionTime = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// Three optional ints under tags 1 to 3. The class is used as the element type of
	/// HeroGrowthInfo.books.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroBookGrowthInfo")]
	public class HeroBookGrowthInfo : global::ProtoBuf.IExtensible
	{
		private int _book_pos = default(int);
		private int _book_type = default(int);
		private int _book_lvl = default(int);
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"book_pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int book_pos
		{
			get { return _book_pos; }
			set { _book_pos = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"book_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int book_type
		{
			get { return _book_type; }
			set { _book_type = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"book_lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int book_lvl
		{
			get { return _book_lvl; }
			set { _book_lvl = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// Three optional ints plus a repeated list of HeroBookGrowthInfo under tag 4. The list is
	/// declared first among the fields, but decoding matches it by tag 4, so its position in the
	/// class is irrelevant.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroGrowthInfo")]
	public class HeroGrowthInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Readonly and never null. Each decoded book, wire key 0x22 (tag 4, wire type 2), is
		/// appended as a nested message.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::msg.HeroBookGrowthInfo> _books = new global::System.Collections.Generic.List<global::msg.HeroBookGrowthInfo>();
		private int _data = default(int);
		private int _lvl = default(int);
		private int _star = default(int);
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int data
		{
			get { return _data; }
			set { _data = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int lvl
		{
			get { return _lvl; }
			set { _lvl = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int star
		{
			get { return _star; }
			set { _star = value; }
		}
		
		/// <summary>
		/// There is no DefaultValue or IsRequired here, because repeated fields are simply written
		/// once per element and omitted when empty.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, Name=@"books", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public System.Collections.Generic.List<global::msg.HeroBookGrowthInfo> books
		{
			get { return _books; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// Two optional ints with default 0. A BagItem with num 0 sends only data, and one with both
	/// values 0 sends nothing.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BagItem")]
	public class BagItem : global::ProtoBuf.IExtensible
	{
		private int _data = default(int);
		private int _num = default(int);
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int data
		{
			get { return _data; }
			set { _data = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int num
		{
			get { return _num; }
			set { _num = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// Extends BagItem's two members with delta under tag 3. A negative delta costs ten bytes, and
	/// a delta of 0 is omitted.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BagItemDelta")]
	public class BagItemDelta : global::ProtoBuf.IExtensible
	{
		private int _data = default(int);
		private int _num = default(int);
		private int _delta = default(int);
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int data
		{
			get { return _data; }
			set { _data = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int num
		{
			get { return _num; }
			set { _num = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int delta
		{
			get { return _delta; }
			set { _delta = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// The tags are currency_delta 1, item_deltas 2 and currency 3, though the properties are
	/// declared in a different order. The list holds BagItemDelta messages, and the two ints are
	/// optional with default 0.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSBagUpdate")]
	public class CSBagUpdate : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Readonly and never null. Entries read from the wire are appended after any already
		/// present.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::msg.BagItemDelta> _item_deltas = new global::System.Collections.Generic.List<global::msg.BagItemDelta>();
		private int _currency_delta = default(int);
		private int _currency = default(int);
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"currency_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int currency_delta
		{
			get { return _currency_delta; }
			set { _currency_delta = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int currency
		{
			get { return _currency; }
			set { _currency = value; }
		}
		
		/// <summary>
		/// Each BagItemDelta is encoded as key 0x12 (tag 2, wire type 2), a length prefix, and its
		/// own fields.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name=@"item_deltas", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public System.Collections.Generic.List<global::msg.BagItemDelta> item_deltas
		{
			get { return _item_deltas; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// Two optional ints under tags 1 and 2. An award_count of 0 is omitted and reads back as 0,
	/// the same as an absent field.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AwardInfo")]
	public class AwardInfo : global::ProtoBuf.IExtensible
	{
		private int _award_type = default(int);
		private int _award_count = default(int);
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"award_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int award_type
		{
			get { return _award_type; }
			set { _award_type = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"award_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int award_count
		{
			get { return _award_count; }
			set { _award_count = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
}
