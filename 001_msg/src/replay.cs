#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    /// <summary>
    /// A message with a single repeated field. An instance with an empty list and no stored unknown
    /// fields encodes to zero bytes, and decoding zero bytes yields an empty list.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleFrameDetails")]
    public class BattleFrameDetails : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Store for fields read during decoding whose tags this class does not declare. It stays
        /// null until protobuf-net asks for it with createIfMissing set, and its contents are
        /// written back when the instance is encoded again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Created once and never replaced. Because the property has no setter, decoding appends to
        /// this list, so decoding into a reused instance adds to the old entries rather than
        /// replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BattlePerFrameDetails> _frame_details = new global::System.Collections.Generic.List<BattlePerFrameDetails>();
        /// <summary>
        /// Tag 1 with length-delimited sub-messages, one entry per element. Each element is
        /// preceded by key byte 10, which is (1 &lt;&lt; 3) | 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"frame_details", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BattlePerFrameDetails> frame_details
        {
            get { return _frame_details; }
        }

        /// <summary>
        /// Explicit interface implementation used by protobuf-net. Extensible.GetExtensionObject
        /// creates the store in extensionObject only when createIfMissing is true, so plain reads
        /// of a message with no unknown fields allocate nothing.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Root replay message. Its tags run from 1 to 28 but are declared out of order, for example
    /// replay_frame_count is 13 and sync_result is 22. Renaming a property leaves the encoding
    /// unchanged, but changing a tag number stops existing encoded replays from mapping onto it.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleReplay")]
    public class BattleReplay : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Scalar backing fields start at 0. That matches their DefaultValue attributes, so a fresh
        /// instance writes none of them except random_seed.
        /// </summary>
        private int _battle_id;
        /// <summary>
        /// The only field in this class marked IsRequired, so it is written even when its value is
        /// 0.
        /// </summary>
        private int _random_seed;
        private int _replay_time;
        private int _replay_frame_count;
        private int _battle_result;
        private int _sync_result;
        private int _verify_result;
        private int _version;
        /// <summary>
        /// Starts as an empty string to match DefaultValue(""), so an untouched instance omits tag
        /// 20 and a decoder that never sees the tag still yields an empty string rather than null.
        /// </summary>
        private string _version_str = "";
        /// <summary>
        /// Commands in list order. Repeated fields keep their element order on the wire, so the
        /// decoded list has the same sequence.
        /// </summary>
        private readonly global::System.Collections.Generic.List<LogicalCommand> _commands = new global::System.Collections.Generic.List<LogicalCommand>();
        /// <summary>
        /// Nested message that is null until set. A null value writes nothing for tag 5.
        /// </summary>
        private HomeMapInfo _defender_map_info;
        private string _defender_terrain_type = "";
        /// <summary>
        /// Text kept beside the structured defender_map_info. Nothing in this class keeps the two
        /// consistent with each other.
        /// </summary>
        private string _defender_map_info_json = "";
        /// <summary>
        /// The defender and attacker lists use the same element types (Research, Hero, Troop, Buff)
        /// but are kept apart by distinct tags, so the side each entry belongs to is fixed by the
        /// field it is read into.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Research> _defender_researches = new global::System.Collections.Generic.List<Research>();
        private readonly global::System.Collections.Generic.List<Hero> _defender_heroes = new global::System.Collections.Generic.List<Hero>();
        private readonly global::System.Collections.Generic.List<Troop> _defender_troops = new global::System.Collections.Generic.List<Troop>();
        private readonly global::System.Collections.Generic.List<Buff> _defender_buffs = new global::System.Collections.Generic.List<Buff>();
        private readonly global::System.Collections.Generic.List<Research> _attacker_researches = new global::System.Collections.Generic.List<Research>();
        private readonly global::System.Collections.Generic.List<Hero> _attacker_heroes = new global::System.Collections.Generic.List<Hero>();
        private readonly global::System.Collections.Generic.List<Troop> _attacker_troops = new global::System.Collections.Generic.List<Troop>();
        /// <summary>
        /// Both Building references are separate optional nested messages, tags 15 and 21. Either
        /// may be null independently.
        /// </summary>
        private Building _attacker_gunboat;
        private Building _attacker_hq;
        private readonly global::System.Collections.Generic.List<Buff> _attacker_buffs = new global::System.Collections.Generic.List<Buff>();
        private readonly global::System.Collections.Generic.List<TroopWayPointInfo> _npc_troop_way_points = new global::System.Collections.Generic.List<TroopWayPointInfo>();
        private readonly global::System.Collections.Generic.List<LogicalVerifier> _logical_verifier = new global::System.Collections.Generic.List<LogicalVerifier>();
        /// <summary>
        /// Raw bytes with a null default. When set, the value is written length-delimited as given.
        /// </summary>
        private byte[] _attacker_openid;
        private int _output_details_interval;
        /// <summary>
        /// Nested BattleTarget, defined later in this file. It is null until assigned and is
        /// omitted from the encoding while null.
        /// </summary>
        private BattleTarget _battle_target;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// DefaultValue(0) tells protobuf-net that 0 is the implicit value. A battle_id of 0 is
        /// therefore not written, and a reader that finds no tag 1 keeps the field's initial 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"battle_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int battle_id
        {
            get { return _battle_id; }
            set { _battle_id = value; }
        }

        /// <summary>
        /// Because IsRequired is true, a seed of 0 is still emitted as key byte 16, which is (2
        /// &lt;&lt; 3) | 0, followed by the varint 0, giving two bytes in total.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"random_seed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int random_seed
        {
            get { return _random_seed; }
            set { _random_seed = value; }
        }

        /// <summary>
        /// TwosComplement writes the int as a plain varint. A value such as 300 takes two bytes
        /// after the key, while any negative value is sign-extended to 64 bits and takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"replay_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int replay_time
        {
            get { return _replay_time; }
            set { _replay_time = value; }
        }

        /// <summary>
        /// Tag 13 with varint wire type gives key (13 &lt;&lt; 3) | 0 = 104. That is still under
        /// 128, so the key fits in one byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"replay_frame_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int replay_frame_count
        {
            get { return _replay_frame_count; }
            set { _replay_frame_count = value; }
        }

        /// <summary>
        /// Optional int at tag 14. 0 is not written, so a decoded 0 cannot tell "absent" from
        /// "explicitly 0".
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"battle_result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int battle_result
        {
            get { return _battle_result; }
            set { _battle_result = value; }
        }

        /// <summary>
        /// Tag 22 gives key 176. That exceeds 127, so the key itself becomes a two-byte varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"sync_result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int sync_result
        {
            get { return _sync_result; }
            set { _sync_result = value; }
        }

        /// <summary>
        /// Tag 23. It follows the same omit-when-0 rule as the other optional ints in this class.
        /// </summary>
        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"verify_result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int verify_result
        {
            get { return _verify_result; }
            set { _verify_result = value; }
        }

        /// <summary>
        /// The integer version is tag 12 and is independent of version_str at tag 20. Either may be
        /// set without the other.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// Tag 20 with length-delimited wire type gives key 162, encoded as the two bytes 0xA2
        /// 0x01, followed by the UTF-8 length and bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"version_str", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string version_str
        {
            get { return _version_str; }
            set { _version_str = value; }
        }

        /// <summary>
        /// Getter-only repeated field at tag 4. Callers add commands through the returned list, and
        /// decoding appends here as well.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"commands", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LogicalCommand> commands
        {
            get { return _commands; }
        }

        /// <summary>
        /// Optional nested message at tag 5. DefaultValue(null) means an unset map writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"defender_map_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public HomeMapInfo defender_map_info
        {
            get { return _defender_map_info; }
            set { _defender_map_info = value; }
        }

        /// <summary>
        /// String at tag 6. An empty string equals the declared default and is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"defender_terrain_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string defender_terrain_type
        {
            get { return _defender_terrain_type; }
            set { _defender_terrain_type = value; }
        }

        /// <summary>
        /// String at tag 7. It is stored and encoded with no parsing in this class.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"defender_map_info_json", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string defender_map_info_json
        {
            get { return _defender_map_info_json; }
            set { _defender_map_info_json = value; }
        }

        /// <summary>
        /// The four defender lists use tags 16, 17, 18 and 26. They are grouped here by side rather
        /// than by tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, Name=@"defender_researches", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Research> defender_researches
        {
            get { return _defender_researches; }
        }

        [global::ProtoBuf.ProtoMember(17, Name=@"defender_heroes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Hero> defender_heroes
        {
            get { return _defender_heroes; }
        }

        /// <summary>
        /// Troop entries for the defending side, tag 18. They are never null because the list is
        /// created with the instance.
        /// </summary>
        [global::ProtoBuf.ProtoMember(18, Name=@"defender_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Troop> defender_troops
        {
            get { return _defender_troops; }
        }

        /// <summary>
        /// Tag 26 gives key 210, so each element in this list carries a two-byte key.
        /// </summary>
        [global::ProtoBuf.ProtoMember(26, Name=@"defender_buffs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Buff> defender_buffs
        {
            get { return _defender_buffs; }
        }

        /// <summary>
        /// The attacker lists use the lower tags 8, 9 and 10, plus 27 for buffs.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, Name=@"attacker_researches", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Research> attacker_researches
        {
            get { return _attacker_researches; }
        }

        [global::ProtoBuf.ProtoMember(9, Name=@"attacker_heroes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Hero> attacker_heroes
        {
            get { return _attacker_heroes; }
        }

        /// <summary>
        /// Repeated Troop messages at tag 10. Each element is written as its own length-delimited
        /// entry.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, Name=@"attacker_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Troop> attacker_troops
        {
            get { return _attacker_troops; }
        }

        /// <summary>
        /// Optional Building at tag 15. It is a separate field from attacker_hq even though the two
        /// share a type.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"attacker_gunboat", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Building attacker_gunboat
        {
            get { return _attacker_gunboat; }
            set { _attacker_gunboat = value; }
        }

        /// <summary>
        /// Optional Building at tag 21. A null value writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"attacker_hq", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Building attacker_hq
        {
            get { return _attacker_hq; }
            set { _attacker_hq = value; }
        }

        /// <summary>
        /// Attacker buffs at tag 27. The key is 218, written as two bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(27, Name=@"attacker_buffs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Buff> attacker_buffs
        {
            get { return _attacker_buffs; }
        }

        /// <summary>
        /// Tag 28 gives key 226, encoded as 0xE2 0x01 before each waypoint entry.
        /// </summary>
        [global::ProtoBuf.ProtoMember(28, Name=@"npc_troop_way_points", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<TroopWayPointInfo> npc_troop_way_points
        {
            get { return _npc_troop_way_points; }
        }

        /// <summary>
        /// Repeated LogicalVerifier messages at tag 11. Like every list here, it only grows through
        /// Add or decoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, Name=@"logical_verifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LogicalVerifier> logical_verifier
        {
            get { return _logical_verifier; }
        }

        /// <summary>
        /// Optional bytes at tag 19. A null array is omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"attacker_openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] attacker_openid
        {
            get { return _attacker_openid; }
            set { _attacker_openid = value; }
        }

        /// <summary>
        /// Int at tag 24. A value of 0 is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"output_details_interval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int output_details_interval
        {
            get { return _output_details_interval; }
            set { _output_details_interval = value; }
        }

        /// <summary>
        /// Optional nested BattleTarget at tag 25. When present, all of its own fields are encoded
        /// inside this one length-delimited entry.
        /// </summary>
        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"battle_target", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BattleTarget battle_target
        {
            get { return _battle_target; }
            set { _battle_target = value; }
        }
        /// <summary>
        /// Same lazy extension-store accessor as in the other classes, bound to this class's own
        /// extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// A flat record of one player's data. Its tags begin at 4, so any fields numbered 1 to 3 in
    /// incoming data land in the extension store instead of in a property.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattlePlayerInfo")]
    public class BattlePlayerInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Bytes with a null default. It is not written while null.
        /// </summary>
        private byte[] _player_openid;
        private string _nickname = "";
        /// <summary>
        /// String at tag 6, starting as "" so an untouched instance omits it. The property keeps
        /// the name as spelled.
        /// </summary>
        private string _portait_url = "";
        /// <summary>
        /// Both ints use varint encoding and are skipped when 0.
        /// </summary>
        private int _exp;
        private int _victory_point;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Tag 4 with length-delimited wire type gives key 34.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"player_openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] player_openid
        {
            get { return _player_openid; }
            set { _player_openid = value; }
        }

        /// <summary>
        /// Tag 5. The string is written as UTF-8 only when it differs from "".
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"portait_url", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string portait_url
        {
            get { return _portait_url; }
            set { _portait_url = value; }
        }

        /// <summary>
        /// Tag 7 gives key 56. A value of 0 is skipped.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        /// <summary>
        /// Tag 8 gives key 64. A value of 0 is skipped.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"victory_point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int victory_point
        {
            get { return _victory_point; }
            set { _victory_point = value; }
        }

        /// <summary>
        /// Extension accessor for BattlePlayerInfo, which holds the tags 1 to 3 noted above along
        /// with any other undeclared ones.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Three lists with the same element types as BattleReplay's per-side lists, in a separate
    /// message with its own tags 1 to 3. Nothing here links an instance of it to a BattleReplay.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleTroopInfo")]
    public class BattleTroopInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Created with the instance and never replaced. Decoding into a reused object appends to
        /// existing entries.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Troop> _troops = new global::System.Collections.Generic.List<Troop>();
        private readonly global::System.Collections.Generic.List<Research> _researches = new global::System.Collections.Generic.List<Research>();
        private readonly global::System.Collections.Generic.List<Hero> _heroes = new global::System.Collections.Generic.List<Hero>();
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Tag 1 gives key 10 per Troop element.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Troop> troops
        {
            get { return _troops; }
        }

        /// <summary>
        /// Tag 2 gives key 18 per Research element.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"researches", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Research> researches
        {
            get { return _researches; }
        }

        /// <summary>
        /// Tag 3 gives key 26 per Hero element.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"heroes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Hero> heroes
        {
            get { return _heroes; }
        }

        /// <summary>
        /// Lazy extension-store accessor for BattleTroopInfo.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Has no scalar fields, only four repeated ones. An instance with all lists empty and no
    /// unknown fields encodes to zero bytes.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleMapInfo")]
    public class BattleMapInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The lists are separate, and no check here stops the same object from appearing in more
        /// than one of them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Building> _buildings = new global::System.Collections.Generic.List<Building>();
        private readonly global::System.Collections.Generic.List<Decoration> _decos = new global::System.Collections.Generic.List<Decoration>();
        private readonly global::System.Collections.Generic.List<Obstacle> _obstacles = new global::System.Collections.Generic.List<Obstacle>();
        private readonly global::System.Collections.Generic.List<Trap> _traps = new global::System.Collections.Generic.List<Trap>();
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Tag 1 holds Building elements in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"buildings", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Building> buildings
        {
            get { return _buildings; }
        }

        /// <summary>
        /// Tag 2 holds Decoration elements.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"decos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Decoration> decos
        {
            get { return _decos; }
        }

        /// <summary>
        /// Tag 3 holds Obstacle elements.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"obstacles", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Obstacle> obstacles
        {
            get { return _obstacles; }
        }

        /// <summary>
        /// Tag 4 holds Trap elements.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"traps", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Trap> traps
        {
            get { return _traps; }
        }
        /// <summary>
        /// Lazy extension-store accessor for BattleMapInfo.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Nested inside BattleReplay at tag 25. Its tags run from 1 to 23, with island_state at 23
    /// declared third, so declaration order says nothing about wire numbers.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleTarget")]
    public class BattleTarget : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Lists are declared among the scalars but behave like every other list here: readonly,
        /// never null, and filled by appending.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Resource> _attacker_reward_resources = new global::System.Collections.Generic.List<Resource>();
        private int _island_type;
        private int _island_id;
        private int _island_state;
        private readonly global::System.Collections.Generic.List<DropLotteryBox> _drop_lottery_boxs = new global::System.Collections.Generic.List<DropLotteryBox>();
        private int _npc_id;
        /// <summary>
        /// Three byte[] fields (resbase_key, defender_openid, help_friend_openid) default to null
        /// and are omitted while null.
        /// </summary>
        private byte[] _resbase_key;
        private byte[] _defender_openid;
        /// <summary>
        /// The bool fields default to false. That matches their DefaultValue, so false is never
        /// written.
        /// </summary>
        private bool _calc_attacker_reward;
        private int _attacker_reward_victory_points;
        private int _attacker_chance_to_get_victory_points;
        private int _defender_lost_victory_points;
        private bool _is_revenge;
        private int _revenge_log_index;
        private bool _is_friend_battle;
        private int _battle_type;
        private bool _enable_debug_repeated_attack;
        private byte[] _help_friend_openid;
        private int _help_friend_lvl;
        /// <summary>
        /// Optional nested PVEDrop. It is null until set.
        /// </summary>
        private PVEDrop _pve_drop;
        private int _win_count;
        private int _fail_count;
        private int _star_rating;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Tag 1 gives key 8. A value of 0 is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"island_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int island_type
        {
            get { return _island_type; }
            set { _island_type = value; }
        }

        /// <summary>
        /// Tag 5. A 0 island_id is indistinguishable on decode from an absent one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int island_id
        {
            get { return _island_id; }
            set { _island_id = value; }
        }

        /// <summary>
        /// Tag 23 gives key 184, which is a two-byte key.
        /// </summary>
        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"island_state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int island_state
        {
            get { return _island_state; }
            set { _island_state = value; }
        }

        /// <summary>
        /// Tag 2. It uses varint encoding with 0 as the implicit default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"npc_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int npc_id
        {
            get { return _npc_id; }
            set { _npc_id = value; }
        }

        /// <summary>
        /// Tag 3 holds length-delimited bytes, passed through unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"resbase_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] resbase_key
        {
            get { return _resbase_key; }
            set { _resbase_key = value; }
        }

        /// <summary>
        /// Tag 4 holds bytes. It is independent of any openid fields in BattleReplay.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"defender_openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] defender_openid
        {
            get { return _defender_openid; }
            set { _defender_openid = value; }
        }

        /// <summary>
        /// A bool is encoded as a varint 0 or 1. With default false, only true produces the two
        /// bytes 48 and 1 on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"calc_attacker_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool calc_attacker_reward
        {
            get { return _calc_attacker_reward; }
            set { _calc_attacker_reward = value; }
        }

        /// <summary>
        /// Repeated Resource messages at tag 7. Elements are decoded by appending.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, Name=@"attacker_reward_resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Resource> attacker_reward_resources
        {
            get { return _attacker_reward_resources; }
        }

        /// <summary>
        /// Tag 8. The int is skipped when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"attacker_reward_victory_points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int attacker_reward_victory_points
        {
            get { return _attacker_reward_victory_points; }
            set { _attacker_reward_victory_points = value; }
        }

        /// <summary>
        /// Tag 16 gives key 130, a two-byte key for each DropLotteryBox entry.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, Name=@"drop_lottery_boxs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<DropLotteryBox> drop_lottery_boxs
        {
            get { return _drop_lottery_boxs; }
        }

        /// <summary>
        /// Tag 12. The int is skipped when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"attacker_chance_to_get_victory_points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int attacker_chance_to_get_victory_points
        {
            get { return _attacker_chance_to_get_victory_points; }
            set { _attacker_chance_to_get_victory_points = value; }
        }

        /// <summary>
        /// Tag 13. A negative value would cost ten bytes under TwosComplement.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"defender_lost_victory_points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int defender_lost_victory_points
        {
            get { return _defender_lost_victory_points; }
            set { _defender_lost_victory_points = value; }
        }

        /// <summary>
        /// A bool at tag 9. Nothing here ties it to revenge_log_index, so either may be set without
        /// the other.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"is_revenge", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool is_revenge
        {
            get { return _is_revenge; }
            set { _is_revenge = value; }
        }

        /// <summary>
        /// Tag 11. An index of 0 is not written, so a decoder cannot tell index 0 from an absent
        /// index.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"revenge_log_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int revenge_log_index
        {
            get { return _revenge_log_index; }
            set { _revenge_log_index = value; }
        }

        /// <summary>
        /// A bool at tag 10. Only true is written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"is_friend_battle", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool is_friend_battle
        {
            get { return _is_friend_battle; }
            set { _is_friend_battle = value; }
        }

        /// <summary>
        /// Tag 14. Its int value is stored as given, with no range check.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"battle_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int battle_type
        {
            get { return _battle_type; }
            set { _battle_type = value; }
        }

        /// <summary>
        /// A bool at tag 15, false by default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"enable_debug_repeated_attack", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool enable_debug_repeated_attack
        {
            get { return _enable_debug_repeated_attack; }
            set { _enable_debug_repeated_attack = value; }
        }

        /// <summary>
        /// Tag 17 holds optional bytes with a null default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"help_friend_openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] help_friend_openid
        {
            get { return _help_friend_openid; }
            set { _help_friend_openid = value; }
        }

        /// <summary>
        /// Tag 18. The int is skipped when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"help_friend_lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int help_friend_lvl
        {
            get { return _help_friend_lvl; }
            set { _help_friend_lvl = value; }
        }

        /// <summary>
        /// Tag 19 holds an optional PVEDrop sub-message, omitted while null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"pve_drop", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PVEDrop pve_drop
        {
            get { return _pve_drop; }
            set { _pve_drop = value; }
        }

        /// <summary>
        /// The counts at tags 20 and 21 are plain ints. Nothing here keeps them non-negative.
        /// </summary>
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"win_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int win_count
        {
            get { return _win_count; }
            set { _win_count = value; }
        }

        /// <summary>
        /// Tag 21. A value of 0 is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"fail_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int fail_count
        {
            get { return _fail_count; }
            set { _fail_count = value; }
        }

        /// <summary>
        /// Tag 22. The int has no range enforced in this class.
        /// </summary>
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"star_rating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int star_rating
        {
            get { return _star_rating; }
            set { _star_rating = value; }
        }

        /// <summary>
        /// Lazy extension-store accessor for BattleTarget.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// One int id plus three int lists. Nothing here keeps the three lists the same length or pairs
    /// their elements by index.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StarRatingDesc")]
    public class StarRatingDesc : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Lists of plain ints, created once. Decoding appends each received value.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _compare_object_ids = new global::System.Collections.Generic.List<int>();
        private readonly global::System.Collections.Generic.List<int> _compare_values = new global::System.Collections.Generic.List<int>();
        private readonly global::System.Collections.Generic.List<int> _compare_object_lvls = new global::System.Collections.Generic.List<int>();
        /// <summary>
        /// Stays 0 unless set. A 0 id is not written.
        /// </summary>
        private int _star_rating_id;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Tag 1 gives key 8 when the id is nonzero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"star_rating_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int star_rating_id
        {
            get { return _star_rating_id; }
            set { _star_rating_id = value; }
        }

        /// <summary>
        /// Not marked packed, so each element gets its own key. The list [5, 7] encodes as 16, 5,
        /// 16, 7, which is four bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"compare_object_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> compare_object_ids
        {
            get { return _compare_object_ids; }
        }

        /// <summary>
        /// Tag 3 gives key 24 before each value under the same per-element layout.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"compare_values", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> compare_values
        {
            get { return _compare_values; }
        }

        /// <summary>
        /// Tag 4 gives key 32 per element. Negative levels would take ten bytes each.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"compare_object_lvls", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> compare_object_lvls
        {
            get { return _compare_object_lvls; }
        }

        /// <summary>
        /// Lazy extension-store accessor for StarRatingDesc.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
