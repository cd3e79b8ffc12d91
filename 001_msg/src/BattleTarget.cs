/*
 * Declares the protobuf-net messages for map objects placed at x/y positions (buildings,
 * decorations, obstacles and traps) and for troops and heroes, which are also the element types of
 * BattleLog's attacker lists. Required int members are written on every serialization, even at 0.
 * Optional members pair a field initializer with an equal DefaultValue, so values at their default
 * stay off the wire. In several places tag numbers do not follow declaration order, which has no
 * effect because only the tag identifies a field. Each class keeps fields under tags it does not
 * declare in its extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace msg
{
    /// <summary>
    /// Tags 1 to 15 fit in a one-byte key, while tags 17 to 22 need two. A building with only data,
    /// lvl 3 and a position set encodes tags 1, 2, 3 and 4 and nothing else, because every other
    /// member still equals its zero default.
    /// </summary>
    [Serializable, ProtoContract(Name="Building")]
    public class Building : IExtensible
    {
        /// <summary>
        /// The required members need no matching DefaultValue, because IsRequired makes
        /// protobuf-net write them even when they are 0. Every optional member's initializer must
        /// stay equal to its DefaultValue attribute, or a value equal to the attribute would be
        /// dropped on write and read back as the initializer instead.
        /// </summary>
        private int _data = default(int);
        private int _lvl = (int) 0;
        private int _x = default(int);
        private int _y = default(int);
        private int _build_index = (int) 0;
        private uint _build_start_time = (uint) 0;
        private uint _build_end_time = (uint) 0;
        private uint _build_time_len = (uint) 0;
        private uint _upgrade_start_time = (uint) 0;
        private uint _upgrade_end_time = (uint) 0;
        private uint _upgrade_time_len = (uint) 0;
        private uint _mine_collect_time = (uint) 0;
        private uint _mine_uncollect_num = (uint) 0;
        private uint _mine_display_time = (uint) 0;
        private int _boat_index = (int) 0;
        private int _statue_property_index = (int) 0;
        private uint _statue_enhance_start_time = (uint) 0;
        private uint _statue_enhance_end_time = (uint) 0;
        private int _in_starting_lvl = (int) 0;
        private int _last_damaged_percent = (int) 0;
        private uint _cur_lvl_begin_time = (uint) 0;
        private IExtension extensionObject;

        public Building()
        {
        }

        /// <summary>
        /// This member is required, so it is written on every serialization, including when its
        /// value is 0.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="data", DataFormat=DataFormat.TwosComplement)]
        public int data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        [ProtoMember(2, IsRequired=false, Name="lvl", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int lvl
        {
            get { return this._lvl; }
            set { this._lvl = value; }
        }

        [ProtoMember(3, IsRequired=true, Name="x", DataFormat=DataFormat.TwosComplement)]
        public int x
        {
            get { return this._x; }
            set { this._x = value; }
        }

        [ProtoMember(4, IsRequired=true, Name="y", DataFormat=DataFormat.TwosComplement)]
        public int y
        {
            get { return this._y; }
            set { this._y = value; }
        }

        [DefaultValue(0)]
        [ProtoMember(5, IsRequired=false, Name="build_index", DataFormat=DataFormat.TwosComplement)]
        public int build_index
        {
            get { return this._build_index; }
            set { this._build_index = value; }
        }

        [DefaultValue((uint) 0)]
        [ProtoMember(6, IsRequired=false, Name="build_start_time", DataFormat=DataFormat.TwosComplement)]
        public uint build_start_time
        {
            get { return this._build_start_time; }
            set { this._build_start_time = value; }
        }

        [ProtoMember(7, IsRequired=false, Name="build_end_time", DataFormat=DataFormat.TwosComplement), DefaultValue((uint) 0)]
        public uint build_end_time
        {
            get { return this._build_end_time; }
            set { this._build_end_time = value; }
        }

        /// <summary>
        /// Tag 20 sits among tags 6 to 9 in the source. protobuf-net orders members by tag, so on
        /// the wire this value follows cur_lvl_begin_time (tag 19), and moving the property in the
        /// file changes nothing in the encoding.
        /// </summary>
        [DefaultValue((uint) 0)]
        [ProtoMember(20, IsRequired=false, Name="build_time_len", DataFormat=DataFormat.TwosComplement)]
        public uint build_time_len
        {
            get { return this._build_time_len; }
            set { this._build_time_len = value; }
        }

        [DefaultValue((uint) 0)]
        [ProtoMember(8, IsRequired=false, Name="upgrade_start_time", DataFormat=DataFormat.TwosComplement)]
        public uint upgrade_start_time
        {
            get { return this._upgrade_start_time; }
            set { this._upgrade_start_time = value; }
        }

        [ProtoMember(9, IsRequired=false, Name="upgrade_end_time", DataFormat=DataFormat.TwosComplement), DefaultValue((uint) 0)]
        public uint upgrade_end_time
        {
            get { return this._upgrade_end_time; }
            set { this._upgrade_end_time = value; }
        }

        /// <summary>
        /// This is another out-of-sequence tag. If 21 were renumbered, values sent under 21 by
        /// older peers would no longer reach this property and would sit in the extension object
        /// instead.
        /// </summary>
        [DefaultValue((uint) 0)]
        [ProtoMember(21, IsRequired=false, Name="upgrade_time_len", DataFormat=DataFormat.TwosComplement)]
        public uint upgrade_time_len
        {
            get { return this._upgrade_time_len; }
            set { this._upgrade_time_len = value; }
        }

        [DefaultValue((uint) 0)]
        [ProtoMember(10, IsRequired=false, Name="mine_collect_time", DataFormat=DataFormat.TwosComplement)]
        public uint mine_collect_time
        {
            get { return this._mine_collect_time; }
            set { this._mine_collect_time = value; }
        }

        /// <summary>
        /// Tag 15 is the highest that still fits a one-byte key. The later tags 17 to 22 each spend
        /// one extra byte when written.
        /// </summary>
        [ProtoMember(15, IsRequired=false, Name="mine_uncollect_num", DataFormat=DataFormat.TwosComplement), DefaultValue((uint) 0)]
        public uint mine_uncollect_num
        {
            get { return this._mine_uncollect_num; }
            set { this._mine_uncollect_num = value; }
        }

        [ProtoMember(22, IsRequired=false, Name="mine_display_time", DataFormat=DataFormat.TwosComplement), DefaultValue((uint) 0)]
        public uint mine_display_time
        {
            get { return this._mine_display_time; }
            set { this._mine_display_time = value; }
        }

        [ProtoMember(11, IsRequired=false, Name="boat_index", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int boat_index
        {
            get { return this._boat_index; }
            set { this._boat_index = value; }
        }

        [DefaultValue(0)]
        [ProtoMember(12, IsRequired=false, Name="statue_property_index", DataFormat=DataFormat.TwosComplement)]
        public int statue_property_index
        {
            get { return this._statue_property_index; }
            set { this._statue_property_index = value; }
        }

        [DefaultValue((uint) 0)]
        [ProtoMember(13, IsRequired=false, Name="statue_enhance_start_time", DataFormat=DataFormat.TwosComplement)]
        public uint statue_enhance_start_time
        {
            get { return this._statue_enhance_start_time; }
            set { this._statue_enhance_start_time = value; }
        }

        [ProtoMember(14, IsRequired=false, Name="statue_enhance_end_time", DataFormat=DataFormat.TwosComplement), DefaultValue((uint) 0)]
        public uint statue_enhance_end_time
        {
            get { return this._statue_enhance_end_time; }
            set { this._statue_enhance_end_time = value; }
        }

        [DefaultValue(0)]
        [ProtoMember(17, IsRequired=false, Name="in_starting_lvl", DataFormat=DataFormat.TwosComplement)]
        public int in_starting_lvl
        {
            get { return this._in_starting_lvl; }
            set { this._in_starting_lvl = value; }
        }

        /// <summary>
        /// This is a plain int with a zero default, and this class enforces no range on it.
        /// </summary>
        [ProtoMember(18, IsRequired=false, Name="last_damaged_percent", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int last_damaged_percent
        {
            get { return this._last_damaged_percent; }
            set { this._last_damaged_percent = value; }
        }

        [ProtoMember(19, IsRequired=false, Name="cur_lvl_begin_time", DataFormat=DataFormat.TwosComplement), DefaultValue((uint) 0)]
        public uint cur_lvl_begin_time
        {
            get { return this._cur_lvl_begin_time; }
            set { this._cur_lvl_begin_time = value; }
        }

        /// <summary>
        /// This is the same extension hook as in every class here. A field sent under a tag that
        /// Building does not declare, such as 16, is held here instead of being discarded.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// A decoration has the same layout as Building for data, x and y (required, tags 1 to 3), with
    /// build_index as its only optional member. A decoration at build_index 0 therefore encodes
    /// just three fields.
    /// </summary>
    [Serializable, ProtoContract(Name="Decoration")]
    public class Decoration : IExtensible
    {
        private int _data = default(int);
        private int _x = default(int);
        private int _y = default(int);
        private int _build_index = (int) 0;
        private IExtension extensionObject;

        public Decoration()
        {
        }

        [ProtoMember(1, IsRequired=true, Name="data", DataFormat=DataFormat.TwosComplement)]
        public int data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        [ProtoMember(2, IsRequired=true, Name="x", DataFormat=DataFormat.TwosComplement)]
        public int x
        {
            get { return this._x; }
            set { this._x = value; }
        }

        [ProtoMember(3, IsRequired=true, Name="y", DataFormat=DataFormat.TwosComplement)]
        public int y
        {
            get { return this._y; }
            set { this._y = value; }
        }

        [DefaultValue(0)]
        [ProtoMember(4, IsRequired=false, Name="build_index", DataFormat=DataFormat.TwosComplement)]
        public int build_index
        {
            get { return this._build_index; }
            set { this._build_index = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Obstacle has only required members, so every instance writes all three tags, each as a
    /// one-byte key plus a varint. A negative coordinate takes ten bytes, because TwosComplement
    /// sign-extends it.
    /// </summary>
    [Serializable, ProtoContract(Name="Obstacle")]
    public class Obstacle : IExtensible
    {
        private int _data = default(int);
        private int _x = default(int);
        private int _y = default(int);
        private IExtension extensionObject;

        public Obstacle()
        {
        }

        [ProtoMember(1, IsRequired=true, Name="data", DataFormat=DataFormat.TwosComplement)]
        public int data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        [ProtoMember(2, IsRequired=true, Name="x", DataFormat=DataFormat.TwosComplement)]
        public int x
        {
            get { return this._x; }
            set { this._x = value; }
        }

        [ProtoMember(3, IsRequired=true, Name="y", DataFormat=DataFormat.TwosComplement)]
        public int y
        {
            get { return this._y; }
            set { this._y = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Trap has lvl and last_damaged_percent like Building, but under tags 5 and 6 instead of 2 and
    /// 18. The two messages are therefore not field-compatible even where the names match.
    /// </summary>
    [Serializable, ProtoContract(Name="Trap")]
    public class Trap : IExtensible
    {
        private int _data = default(int);
        private int _x = default(int);
        private int _y = default(int);
        private int _build_index = (int) 0;
        private int _lvl = (int) 0;
        private int _last_damaged_percent = (int) 0;
        private IExtension extensionObject;

        public Trap()
        {
        }

        [ProtoMember(1, IsRequired=true, Name="data", DataFormat=DataFormat.TwosComplement)]
        public int data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        [ProtoMember(2, IsRequired=true, Name="x", DataFormat=DataFormat.TwosComplement)]
        public int x
        {
            get { return this._x; }
            set { this._x = value; }
        }

        [ProtoMember(3, IsRequired=true, Name="y", DataFormat=DataFormat.TwosComplement)]
        public int y
        {
            get { return this._y; }
            set { this._y = value; }
        }

        [DefaultValue(0)]
        [ProtoMember(4, IsRequired=false, Name="build_index", DataFormat=DataFormat.TwosComplement)]
        public int build_index
        {
            get { return this._build_index; }
            set { this._build_index = value; }
        }

        [DefaultValue(0)]
        [ProtoMember(5, IsRequired=false, Name="lvl", DataFormat=DataFormat.TwosComplement)]
        public int lvl
        {
            get { return this._lvl; }
            set { this._lvl = value; }
        }

        [ProtoMember(6, IsRequired=false, Name="last_damaged_percent", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int last_damaged_percent
        {
            get { return this._last_damaged_percent; }
            set { this._last_damaged_percent = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// boat_index, data and num are required and written every time, even at 0. is_hero and the
    /// five prod_ members are optional and are dropped while they are false or 0.
    /// </summary>
    [Serializable, ProtoContract(Name="Troop")]
    public class Troop : IExtensible
    {
        private int _boat_index = default(int);
        /// <summary>
        /// The explicit false matches DefaultValue(false), so a non-hero troop writes no tag 2, and
        /// an absent tag reads back as false.
        /// </summary>
        private bool _is_hero = (bool) false;
        private int _data = default(int);
        private int _num = default(int);
        private int _prod_num = (int) 0;
        private uint _prod_start_time = (uint) 0;
        private uint _prod_end_time = (uint) 0;
        private uint _prod_time_len = (uint) 0;
        private uint _prod_cur_one_start_time = (uint) 0;
        private IExtension extensionObject;

        public Troop()
        {
        }

        [ProtoMember(1, IsRequired=true, Name="boat_index", DataFormat=DataFormat.TwosComplement)]
        public int boat_index
        {
            get { return this._boat_index; }
            set { this._boat_index = value; }
        }

        [DefaultValue(false)]
        [ProtoMember(2, IsRequired=false, Name="is_hero", DataFormat=DataFormat.Default)]
        public bool is_hero
        {
            get { return this._is_hero; }
            set { this._is_hero = value; }
        }

        [ProtoMember(3, IsRequired=true, Name="data", DataFormat=DataFormat.TwosComplement)]
        public int data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        [ProtoMember(4, IsRequired=true, Name="num", DataFormat=DataFormat.TwosComplement)]
        public int num
        {
            get { return this._num; }
            set { this._num = value; }
        }

        [DefaultValue(0)]
        [ProtoMember(5, IsRequired=false, Name="prod_num", DataFormat=DataFormat.TwosComplement)]
        public int prod_num
        {
            get { return this._prod_num; }
            set { this._prod_num = value; }
        }

        /// <summary>
        /// Tags 6 to 8 run opposite to the declaration order here: prod_start_time is 8,
        /// prod_end_time is 7 and prod_cur_one_start_time is 6. Peers must use these numbers, not
        /// the property order.
        /// </summary>
        [DefaultValue((uint) 0)]
        [ProtoMember(8, IsRequired=false, Name="prod_start_time", DataFormat=DataFormat.TwosComplement)]
        public uint prod_start_time
        {
            get { return this._prod_start_time; }
            set { this._prod_start_time = value; }
        }

        [DefaultValue((uint) 0)]
        [ProtoMember(7, IsRequired=false, Name="prod_end_time", DataFormat=DataFormat.TwosComplement)]
        public uint prod_end_time
        {
            get { return this._prod_end_time; }
            set { this._prod_end_time = value; }
        }

        [DefaultValue((uint) 0)]
        [ProtoMember(9, IsRequired=false, Name="prod_time_len", DataFormat=DataFormat.TwosComplement)]
        public uint prod_time_len
        {
            get { return this._prod_time_len; }
            set { this._prod_time_len = value; }
        }

        [DefaultValue((uint) 0)]
        [ProtoMember(6, IsRequired=false, Name="prod_cur_one_start_time", DataFormat=DataFormat.TwosComplement)]
        public uint prod_cur_one_start_time
        {
            get { return this._prod_cur_one_start_time; }
            set { this._prod_cur_one_start_time = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Both required members, data and status, are written every time. status is declared before
    /// lvl even though its tag is 3 and lvl's is 2, which does not affect the encoding.
    /// </summary>
    [Serializable, ProtoContract(Name="Hero")]
    public class Hero : IExtensible
    {
        private int _data = default(int);
        /// <summary>
        /// lvl starts at 1, not 0. With DefaultValue(1) on the property, a level-1 hero omits tag 2
        /// and an absent tag reads back as 1. If the initializer alone were changed to 0, a level-1
        /// hero would be dropped on write and come back as level 0.
        /// </summary>
        private int _lvl = (int) 1;
        private int _status = default(int);
        private IExtension extensionObject;

        public Hero()
        {
        }

        [ProtoMember(1, IsRequired=true, Name="data", DataFormat=DataFormat.TwosComplement)]
        public int data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        [ProtoMember(3, IsRequired=true, Name="status", DataFormat=DataFormat.TwosComplement)]
        public int status
        {
            get { return this._status; }
            set { this._status = value; }
        }

        [DefaultValue(1)]
        [ProtoMember(2, IsRequired=false, Name="lvl", DataFormat=DataFormat.TwosComplement)]
        public int lvl
        {
            get { return this._lvl; }
            set { this._lvl = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}//EOF
