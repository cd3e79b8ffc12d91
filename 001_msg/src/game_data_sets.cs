/*
 * Holds protobuf-net message contracts for research progress, daily speed-up allowance, buffs, a
 * home map's placed objects, island records with rewards, lottery boxes and elite counters, NPC
 * references and a player summary. Each class is a plain holder: a private backing field sits
 * behind a property whose ProtoMember number is its tag on the wire, so the tag, not the
 * declaration order or C# name, is what already-encoded data is matched against. Optional scalars
 * carry a DefaultValue that the serializer skips on write and that the field initializer restores
 * on read, so the two must stay equal. Repeated members are getter-only lists filled in place, and
 * every class keeps an extension object for tags it does not declare.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{

    /// <summary>
    /// Research entry whose data and lvl are marked required, so they are written even when they
    /// hold 0. The four uint timing fields are optional: each is left off the wire while it is 0
    /// and comes back as 0 when its tag is absent, so a reader cannot tell an explicit 0 from a
    /// field that was never set.
    /// </summary>
    [Serializable, ProtoContract(Name = @"Research")]
    public class Research : IExtensible
    {
        private int _data;
        [ProtoMember(1, IsRequired = true, Name = @"data", DataFormat = DataFormat.TwosComplement)]
        public int data
        {
            get { return _data;}
            set { _data = value; }
        }
        private int _lvl;
        [ProtoMember(2, IsRequired = true, Name = @"lvl", DataFormat = DataFormat.TwosComplement)]
        public int lvl
        {
            get { return _lvl;}
            set { _lvl = value; }
        }
        /// <summary>
        /// Like the other uint timing fields, this is encoded as a plain varint, so 0 costs nothing
        /// (it is skipped) and small values take only a few bytes.
        /// </summary>
        private uint _upgrade_start_time;
        [ProtoMember(3, IsRequired = false, Name = @"upgrade_start_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint upgrade_start_time
        {
            get { return _upgrade_start_time; }
            set { _upgrade_start_time = value; }
        }
        private uint _upgrade_end_time;
        [ProtoMember(4, IsRequired = false, Name = @"upgrade_end_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint upgrade_end_time
        {
            get { return _upgrade_end_time; }
            set { _upgrade_end_time = value; }
        }
        private uint _upgrade_time_len;
        /// <summary>
        /// Tag 6 is declared before tag 5. Decoders pair values with properties by tag number
        /// alone, so renumbering either property would make previously encoded Research data land
        /// in the wrong field.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"upgrade_time_len", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint upgrade_time_len
        {
            get { return _upgrade_time_len; }
            set { _upgrade_time_len = value; }
        }
        private uint _cur_lvl_begin_time;
        [ProtoMember(5, IsRequired = false, Name = @"cur_lvl_begin_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint cur_lvl_begin_time
        {
            get { return _cur_lvl_begin_time; }
            set { _cur_lvl_begin_time = value; }
        }
        /// <summary>
        /// Keeps fields read from the wire whose tags this class does not declare.
        /// Extensible.GetExtensionObject creates it lazily only when createIfMissing is true, and
        /// holding it lets those unknown fields be written back out on re-serialization instead of
        /// being lost.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Daily speed-up allowance as three optional ints and uints, all defaulting to 0. A counter
    /// that has dropped to 0 is not written, and it decodes back to 0 because the backing field
    /// starts at 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FreeSpeedUp")]
    public class FreeSpeedUp : IExtensible
    {
        private int _used_speedup_seconds_today;
        [ProtoMember(1, IsRequired = false, Name = @"used_speedup_seconds_today", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int used_speedup_seconds_today
        {
            get { return _used_speedup_seconds_today; }
            set { _used_speedup_seconds_today = value; }
        }
        private int _max_speedup_seconds_today;
        /// <summary>
        /// Tag 3 is declared before tag 2, so the tag numbers here are not in declaration order; a
        /// new field needs a number not already taken (1 to 3 are in use).
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"max_speedup_seconds_today", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int max_speedup_seconds_today
        {
            get { return _max_speedup_seconds_today; }
            set { _max_speedup_seconds_today = value; }
        }
        private uint _last_use_speedup_time;
        [ProtoMember(2, IsRequired = false, Name = @"last_use_speedup_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint last_use_speedup_time
        {
            get { return _last_use_speedup_time; }
            set { _last_use_speedup_time = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Buff message with five optional ints, all defaulting to 0. A buff whose fields are all 0
    /// serializes to an empty message and decodes back to the same all-zero buff.
    /// </summary>
    [Serializable, ProtoContract(Name = @"Buff")]
    public class Buff : IExtensible
    {
        private int _type;
        [ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        private int _percent_value;
        /// <summary>
        /// TwosComplement encodes a negative int as a 64-bit varint, so for example a percent_value
        /// of -5 takes ten bytes on the wire while 5 takes one.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"percent_value", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int percent_value
        {
            get { return _percent_value; }
            set { _percent_value = value; }
        }
        private int _absolute_value;
        [ProtoMember(3, IsRequired = false, Name = @"absolute_value", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int absolute_value
        {
            get { return _absolute_value; }
            set { _absolute_value = value; }
        }
        private int _data_affected;
        [ProtoMember(4, IsRequired = false, Name = @"data_affected", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int data_affected
        {
            get { return _data_affected; }
            set { _data_affected = value; }
        }
        private int _generate_from;
        [ProtoMember(5, IsRequired = false, Name = @"generate_from", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int generate_from
        {
            get { return _generate_from; }
            set { _generate_from = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Four repeated collections describing a map layout. Each list is created along with the
    /// object and exposed without a setter, so deserialization appends decoded elements to that
    /// same instance and the lists are not null on a constructed object.
    /// </summary>
    [Serializable, ProtoContract(Name = @"HomeMapInfo")]
    public class HomeMapInfo : IExtensible
    {
        /// <summary>
        /// An empty list writes nothing, so an empty collection and a missing one decode the same
        /// way. Merging encoded data into an instance that already has items appends to them rather
        /// than replacing them.
        /// </summary>
        private readonly List<Building> _buildings = new List<Building>();
        [ProtoMember(1, Name = @"buildings", DataFormat = DataFormat.Default)]
        public List<Building> buildings
        {
            get { return _buildings; }
        }

        private readonly List<Decoration> _decos = new List<Decoration>();
        [ProtoMember(2, Name = @"decos", DataFormat = DataFormat.Default)]
        public List<Decoration> decos
        {
            get { return _decos; }
        }

        private readonly List<Obstacle> _obstacles = new List<Obstacle>();
        [ProtoMember(3, Name = @"obstacles", DataFormat = DataFormat.Default)]
        public List<Obstacle> obstacles
        {
            get { return _obstacles; }
        }

        private readonly List<Trap> _traps = new List<Trap>();
        [ProtoMember(4, Name = @"traps", DataFormat = DataFormat.Default)]
        public List<Trap> traps
        {
            get { return _traps; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Reward attached to an island: a repeated resources list plus two optional ints.
    /// </summary>
    [Serializable, ProtoContract(Name = @"IslandReward")]
    public class IslandReward : IExtensible
    {
        private readonly List<Resource> _resources = new List<Resource>();
        [ProtoMember(1, Name = @"resources", DataFormat = DataFormat.Default)]
        public List<Resource> resources
        {
            get { return _resources; }
        }

        /// <summary>
        /// Default 0 means a zero victory_points value is not written and decodes back as 0.
        /// </summary>
        private int _victory_points;
        [ProtoMember(2, IsRequired = false, Name = @"victory_points", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int victory_points
        {
            get { return _victory_points; }
            set { _victory_points = value; }
        }
        /// <summary>
        /// Initialized to -1 and marked DefaultValue(-1), so -1 is not written and an absent tag 3
        /// decodes back to -1, while 0 is written explicitly. If the initializer and the attribute
        /// ever differed, a value equal to the attribute would be dropped on write and then return
        /// as the initializer's value on read.
        /// </summary>
        private int _extra_victory_points = -1;
        [ProtoMember(3, IsRequired = false, Name = @"extra_victory_points", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(-1)]
        public int extra_victory_points
        {
            get { return _extra_victory_points; }
            set { _extra_victory_points = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Pairs a required id with a required nested resource. Because both are required, the id is
    /// written even when it is 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"DropLotteryResource")]
    public class DropLotteryResource : IExtensible
    {
        private int _id;
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id;}
            set { _id = value; }
        }
        private Resource _resource;
        [ProtoMember(2, IsRequired = true, Name = @"resource", DataFormat = DataFormat.Default)]
        public Resource resource
        {
            get { return _resource;}
            set { _resource = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Lottery box identified by a required box_id, whose contents are a getter-only list that
    /// deserialization appends to. An empty box writes only box_id.
    /// </summary>
    [Serializable, ProtoContract(Name = @"DropLotteryBox")]
    public class DropLotteryBox : IExtensible
    {
        private int _box_id;
        [ProtoMember(1, IsRequired = true, Name = @"box_id", DataFormat = DataFormat.TwosComplement)]
        public int box_id
        {
            get { return _box_id;}
            set { _box_id = value; }
        }
        private readonly List<DropLotteryResource> _resource_list = new List<DropLotteryResource>();
        [ProtoMember(2, Name = @"resource_list", DataFormat = DataFormat.Default)]
        public List<DropLotteryResource> resource_list
        {
            get { return _resource_list; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"PVEEliteAttrib")]
    public class PVEEliteAttrib : IExtensible
    {
        /// <summary>
        /// Starts at 3 to match DefaultValue(3). A value of 3 is omitted on write and restored when
        /// tag 1 is absent. A value of 0 is written explicitly, so a counter that reached 0
        /// survives a round trip as 0 and not 3.
        /// </summary>
        private int _remain_attack_times = 3;
        [ProtoMember(1, IsRequired = false, Name = @"remain_attack_times", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(3)]
        public int remain_attack_times
        {
            get { return _remain_attack_times; }
            set { _remain_attack_times = value; }
        }
        /// <summary>
        /// Optional uint defaulting to 0; an unset value and an explicit 0 are indistinguishable
        /// after decoding.
        /// </summary>
        private uint _last_reset_time;
        [ProtoMember(2, IsRequired = false, Name = @"last_reset_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint last_reset_time
        {
            get { return _last_reset_time; }
            set { _last_reset_time = value; }
        }
        /// <summary>
        /// Optional int defaulting to 0, encoded as a varint like the other counters.
        /// </summary>
        private int _reset_times_today;
        [ProtoMember(3, IsRequired = false, Name = @"reset_times_today", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int reset_times_today
        {
            get { return _reset_times_today; }
            set { _reset_times_today = value; }
        }
        private uint _last_buy_time;
        [ProtoMember(4, IsRequired = false, Name = @"last_buy_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint last_buy_time
        {
            get { return _last_buy_time; }
            set { _last_buy_time = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Drop result holding an optional currency amount and a repeated item list. An empty list and
    /// a zero amount both leave the message empty.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PVEDrop")]
    public class PVEDrop : IExtensible
    {
        private int _drop_currency;
        [ProtoMember(1, IsRequired = false, Name = @"drop_currency", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int drop_currency
        {
            get { return _drop_currency; }
            set { _drop_currency = value; }
        }
        private readonly List<BagItem> _drop_items = new List<BagItem>();
        [ProtoMember(2, Name = @"drop_items", DataFormat = DataFormat.Default)]
        public List<BagItem> drop_items
        {
            get { return _drop_items; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Largest contract here, with 26 properties using every tag from 1 to 26 exactly once,
    /// declared out of numeric order. A new field must take 27 or higher. Tags 16 and above need a
    /// two-byte key on the wire, where tags 1 to 15 need one byte.
    /// </summary>
    [Serializable, ProtoContract(Name = @"IslandsAttrib")]
    public class IslandsAttrib : IExtensible
    {
        /// <summary>
        /// id and type are the only required members, so they are written even when they are 0.
        /// Everything else is optional and skipped while it equals its default.
        /// </summary>
        private int _id;
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id;}
            set { _id = value; }
        }
        private int _type;
        [ProtoMember(2, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type;}
            set { _type = value; }
        }
        private int _state;
        [ProtoMember(3, IsRequired = false, Name = @"state", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }

        private bool _is_bought;
        /// <summary>
        /// A bool defaulting to false is written only when it is true, so false and absent decode
        /// alike.
        /// </summary>
        [ProtoMember(21, IsRequired = false, Name = @"is_bought", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(bool))]
        public bool is_bought
        {
            get { return _is_bought; }
            set { _is_bought = value; }
        }
        private bool _explored;
        [ProtoMember(22, IsRequired = false, Name = @"explored", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(bool))]
        public bool explored
        {
            get { return _explored; }
            set { _explored = value; }
        }
        private uint _gain_time;
        [ProtoMember(4, IsRequired = false, Name = @"gain_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint gain_time
        {
            get { return _gain_time; }
            set { _gain_time = value; }
        }
        private uint _update_time;
        [ProtoMember(5, IsRequired = false, Name = @"update_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint update_time
        {
            get { return _update_time; }
            set { _update_time = value; }
        }
        private uint _change_time;
        /// <summary>
        /// Tag 20 is grouped here with the other uint times although its number is far from tags 4
        /// and 5; only the number matters on the wire.
        /// </summary>
        [ProtoMember(20, IsRequired = false, Name = @"change_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint change_time
        {
            get { return _change_time; }
            set { _change_time = value; }
        }
        private int _npc_id;
        [ProtoMember(6, IsRequired = false, Name = @"npc_id", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int npc_id
        {
            get { return _npc_id; }
            set { _npc_id = value; }
        }
        private int _infinite_id;
        [ProtoMember(14, IsRequired = false, Name = @"infinite_id", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int infinite_id
        {
            get { return _infinite_id; }
            set { _infinite_id = value; }
        }
        private int _infinite_step;
        [ProtoMember(15, IsRequired = false, Name = @"infinite_step", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int infinite_step
        {
            get { return _infinite_step; }
            set { _infinite_step = value; }
        }
        private int _infinite_max_step;
        [ProtoMember(18, IsRequired = false, Name = @"infinite_max_step", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int infinite_max_step
        {
            get { return _infinite_max_step; }
            set { _infinite_max_step = value; }
        }
        /// <summary>
        /// Declared int, while the other time fields in this file are uint. For non-negative values
        /// the varint bytes are the same either way; a negative value would take ten bytes.
        /// </summary>
        private int _infinite_start_time;
        [ProtoMember(16, IsRequired = false, Name = @"infinite_start_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int infinite_start_time
        {
            get { return _infinite_start_time; }
            set { _infinite_start_time = value; }
        }
        private int _infinite_end_time;
        [ProtoMember(17, IsRequired = false, Name = @"infinite_end_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int infinite_end_time
        {
            get { return _infinite_end_time; }
            set { _infinite_end_time = value; }
        }
        /// <summary>
        /// With DefaultValue(null), a null array is not written and an absent tag 7 leaves the
        /// field null. An empty array is not equal to null, so it is still written as a zero-length
        /// value and decodes as an empty array, which means consumers may see either null or empty.
        /// </summary>
        private byte[] _resour_island_key;
        [ProtoMember(7, IsRequired = false, Name = @"resour_island_key", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public byte[] resour_island_key
        {
            get { return _resour_island_key; }
            set { _resour_island_key = value; }
        }
        private int _resbase_island_lvl;
        [ProtoMember(13, IsRequired = false, Name = @"resbase_island_lvl", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int resbase_island_lvl
        {
            get { return _resbase_island_lvl; }
            set { _resbase_island_lvl = value; }
        }
        /// <summary>
        /// Same null-default byte-array handling as resour_island_key: absent on the wire means
        /// null after decoding.
        /// </summary>
        private byte[] _player_openid;
        [ProtoMember(8, IsRequired = false, Name = @"player_openid", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public byte[] player_openid
        {
            get { return _player_openid; }
            set { _player_openid = value; }
        }
        private int _player_exp;
        [ProtoMember(9, IsRequired = false, Name = @"player_exp", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int player_exp
        {
            get { return _player_exp; }
            set { _player_exp = value; }
        }
        /// <summary>
        /// A null or empty name is not written, and in both cases it comes back as the empty string
        /// from the initializer, so a null set before serializing does not survive a round trip.
        /// </summary>
        private string _player_name = "";
        [ProtoMember(10, IsRequired = false, Name = @"player_name", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue("")]
        public string player_name
        {
            get { return _player_name; }
            set { _player_name = value; }
        }
        /// <summary>
        /// Follows the same empty-string default as player_name: absent decodes to "".
        /// </summary>
        private string _player_portrait_url = "";
        [ProtoMember(19, IsRequired = false, Name = @"player_portrait_url", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue("")]
        public string player_portrait_url
        {
            get { return _player_portrait_url; }
            set { _player_portrait_url = value; }
        }
        /// <summary>
        /// Nested message with a null default. It is not written when null and stays null when tag
        /// 11 is absent, so readers must check for null before using it.
        /// </summary>
        private IslandReward _reward;
        [ProtoMember(11, IsRequired = false, Name = @"reward", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public IslandReward reward
        {
            get { return _reward; }
            set { _reward = value; }
        }
        /// <summary>
        /// Repeated boxes appended during deserialization into this read-only list instance; each
        /// box carries its own required box_id.
        /// </summary>
        private readonly List<DropLotteryBox> _drop_lottery_boxs = new List<DropLotteryBox>();
        [ProtoMember(23, Name = @"drop_lottery_boxs", DataFormat = DataFormat.Default)]
        public List<DropLotteryBox> drop_lottery_boxs
        {
            get { return _drop_lottery_boxs; }
        }

        /// <summary>
        /// Null when tag 24 is absent. When it is present but empty, its own initializers apply, so
        /// an empty nested message decodes to remain_attack_times 3.
        /// </summary>
        private PVEEliteAttrib _elite_attrib;
        [ProtoMember(24, IsRequired = false, Name = @"elite_attrib", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public PVEEliteAttrib elite_attrib
        {
            get { return _elite_attrib; }
            set { _elite_attrib = value; }
        }
        /// <summary>
        /// win_count uses tag 12 while fail_count uses 26 and star_rating uses 25. The three are
        /// related by purpose but not by tag number, and each number has to stay fixed.
        /// </summary>
        private int _win_count;
        [ProtoMember(12, IsRequired = false, Name = @"win_count", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int win_count
        {
            get { return _win_count; }
            set { _win_count = value; }
        }
        private int _fail_count;
        [ProtoMember(26, IsRequired = false, Name = @"fail_count", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int fail_count
        {
            get { return _fail_count; }
            set { _fail_count = value; }
        }
        private int _star_rating;
        [ProtoMember(25, IsRequired = false, Name = @"star_rating", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int star_rating
        {
            get { return _star_rating; }
            set { _star_rating = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Pairs an island id with an NPC id. Both are required and always written, so a zero id is
    /// emitted rather than skipped.
    /// </summary>
    [Serializable, ProtoContract(Name = @"NpcAttrib")]
    public class NpcAttrib : IExtensible
    {
        private int _island_id;
        [ProtoMember(1, IsRequired = true, Name = @"island_id", DataFormat = DataFormat.TwosComplement)]
        public int island_id
        {
            get { return _island_id;}
            set { _island_id = value; }
        }
        private int _npc_id;
        [ProtoMember(2, IsRequired = true, Name = @"npc_id", DataFormat = DataFormat.TwosComplement)]
        public int npc_id
        {
            get { return _npc_id;}
            set { _npc_id = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Player summary of seven optional ints with tags 1 to 7 in declaration order, all defaulting
    /// to 0. Each tag fits a one-byte key, and a player whose fields are all 0 encodes as an empty
    /// message.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerBaseInfo")]
    public class PlayerBaseInfo : IExtensible
    {
        private int _base_level;
        [ProtoMember(1, IsRequired = false, Name = @"base_level", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int base_level
        {
            get { return _base_level; }
            set { _base_level = value; }
        }
        private int _player_level;
        [ProtoMember(2, IsRequired = false, Name = @"player_level", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int player_level
        {
            get { return _player_level; }
            set { _player_level = value; }
        }
        private int _radar_level;
        [ProtoMember(3, IsRequired = false, Name = @"radar_level", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int radar_level
        {
            get { return _radar_level; }
            set { _radar_level = value; }
        }
        /// <summary>
        /// The three match-score fields are independent optional ints. A negative score would be
        /// encoded as a ten-byte varint under TwosComplement.
        /// </summary>
        private int _npc_match_score;
        [ProtoMember(4, IsRequired = false, Name = @"npc_match_score", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int npc_match_score
        {
            get { return _npc_match_score; }
            set { _npc_match_score = value; }
        }
        private int _palloc_match_score;
        [ProtoMember(5, IsRequired = false, Name = @"palloc_match_score", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int palloc_match_score
        {
            get { return _palloc_match_score; }
            set { _palloc_match_score = value; }
        }
        private int _ralloc_match_score;
        [ProtoMember(6, IsRequired = false, Name = @"ralloc_match_score", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int ralloc_match_score
        {
            get { return _ralloc_match_score; }
            set { _ralloc_match_score = value; }
        }
        /// <summary>
        /// Optional int defaulting to 0, so an online_time of 0 is not written and reads back as 0.
        /// </summary>
        private int _online_time;
        [ProtoMember(7, IsRequired = false, Name = @"online_time", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int online_time
        {
            get { return _online_time; }
            set { _online_time = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
