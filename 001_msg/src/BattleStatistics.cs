/*
 * Defines the protobuf-net message for one battle record. Each property is bound to a numbered
 * wire tag through ProtoMember, and those tags decide the serialized layout, so declaration order
 * and property names do not. Optional scalars, strings and nested messages start out equal to
 * their DefaultValue and are left off the wire while they keep that value. Repeated fields are
 * get-only lists that callers and the deserializer fill in place. Unknown tags are kept in the
 * extension store, so a message read and then written again keeps fields this class does not
 * declare.
 */
namespace msg {

  /// <summary>
  /// The contract Name is used only for schema naming; tags in use are 1–18, 30–37, 40–43 and
  /// 45–52, and a new member must take a number outside these, because reusing a tag breaks reading
  /// of data already written.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleStatistics")]
  public class BattleStatistics : global::ProtoBuf.IExtensible {

    /// <summary>
    /// Reference-typed nested messages start as null, which matches their DefaultValue(null), so an
    /// unassigned one is not serialized.
    /// </summary>
    private msg.BattleTarget _battle_target;

    private msg.IslandsAttrib _island_info;
    /// <summary>
    /// Value-typed fields rely on the language default (0 or false), and each matching DefaultValue
    /// keeps them off the wire until they are set to something else.
    /// </summary>
    private int _resource_base_type;
    private uint _start_time;
    private int _frame_count;
    private int _result;
    private int _sync_result;
    private int _verify_result;
    private int _battle_id;
    private msg.BattlePlayerInfo _attacker_info;
    private msg.BattlePlayerInfo _defender_info;
    private int _attacker_reward_victory_points;
    private int _attacker_chance_to_get_victory_points;
    private int _attacker_townhall_lvl;
    private int _activity_reward_buff_factor;
    private int _activity_pve_drop_buff_factor;
    private int _attacker_star_rating;
    private int _defender_lost_victory_points;
    private int _defender_townhall_lvl;
    private bool _defender_is_protected;
    private int _battle_replay_version;
    private int _attack_cost;
    /// <summary>
    /// Initialized to "" to match DefaultValue(""), so a fresh instance writes nothing for this
    /// field and a message without it still reads back as "" rather than null.
    /// </summary>
    private string _battle_replay_url = "";
    private string _battle_replay_version_str = "";

    /// <summary>
    /// Lazily created store for fields read under tags this class does not declare;
    /// GetExtensionObject hands it out by ref.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;


    /// <summary>
    /// Tag 6 sits among the lower tags even though it is declared first; a null value is skipped
    /// when writing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"battle_target", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.BattleTarget battle_target
    {
      get { return _battle_target; }
      set { _battle_target = value; }
    }
    /// <summary>
    /// Readonly list, so it cannot be replaced, only filled; deserializing into an existing
    /// instance appends to whatever entries are already present instead of clearing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.Research> _defender_researches = new global::System.Collections.Generic.List<msg.Research>();
    /// <summary>
    /// Not packed, so each Research element is written as its own length-delimited entry under tag
    /// 7; an empty list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, Name=@"defender_researches", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Research> defender_researches
    {
      get { return _defender_researches; }
    }

    private readonly global::System.Collections.Generic.List<msg.Hero> _defender_heroes = new global::System.Collections.Generic.List<msg.Hero>();
    [global::ProtoBuf.ProtoMember(8, Name=@"defender_heroes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Hero> defender_heroes
    {
      get { return _defender_heroes; }
    }

    /// <summary>
    /// Troop lists, both defender and attacker (tags 9 and 32–34), follow the same append-only,
    /// one-entry-per-element rule.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.Troop> _defender_troops = new global::System.Collections.Generic.List<msg.Troop>();
    [global::ProtoBuf.ProtoMember(9, Name=@"defender_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Troop> defender_troops
    {
      get { return _defender_troops; }
    }

    private readonly global::System.Collections.Generic.List<msg.Research> _attacker_researches = new global::System.Collections.Generic.List<msg.Research>();
    [global::ProtoBuf.ProtoMember(30, Name=@"attacker_researches", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Research> attacker_researches
    {
      get { return _attacker_researches; }
    }

    private readonly global::System.Collections.Generic.List<msg.Hero> _attacker_heroes = new global::System.Collections.Generic.List<msg.Hero>();
    [global::ProtoBuf.ProtoMember(31, Name=@"attacker_heroes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Hero> attacker_heroes
    {
      get { return _attacker_heroes; }
    }

    private readonly global::System.Collections.Generic.List<msg.Troop> _attacker_available_troops = new global::System.Collections.Generic.List<msg.Troop>();
    [global::ProtoBuf.ProtoMember(32, Name=@"attacker_available_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Troop> attacker_available_troops
    {
      get { return _attacker_available_troops; }
    }

    private readonly global::System.Collections.Generic.List<msg.Troop> _attacker_deployed_troops = new global::System.Collections.Generic.List<msg.Troop>();
    [global::ProtoBuf.ProtoMember(33, Name=@"attacker_deployed_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Troop> attacker_deployed_troops
    {
      get { return _attacker_deployed_troops; }
    }

    private readonly global::System.Collections.Generic.List<msg.Troop> _attacker_destroyed_troops = new global::System.Collections.Generic.List<msg.Troop>();
    [global::ProtoBuf.ProtoMember(34, Name=@"attacker_destroyed_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Troop> attacker_destroyed_troops
    {
      get { return _attacker_destroyed_troops; }
    }

    /// <summary>
    /// Resource lists at tags 40, 41, 45 and 46 are separate collections; filling one has no effect
    /// on the others.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.Resource> _attacker_reward_resources = new global::System.Collections.Generic.List<msg.Resource>();
    [global::ProtoBuf.ProtoMember(40, Name=@"attacker_reward_resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Resource> attacker_reward_resources
    {
      get { return _attacker_reward_resources; }
    }

    private readonly global::System.Collections.Generic.List<msg.Resource> _attacker_current_resources = new global::System.Collections.Generic.List<msg.Resource>();
    [global::ProtoBuf.ProtoMember(41, Name=@"attacker_current_resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Resource> attacker_current_resources
    {
      get { return _attacker_current_resources; }
    }

    /// <summary>
    /// TwosComplement writes a plain varint: 1 takes one byte, but a negative value such as -1 is
    /// sign-extended to ten bytes, because ZigZag is not used.
    /// </summary>
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"attacker_reward_victory_points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int attacker_reward_victory_points
    {
      get { return _attacker_reward_victory_points; }
      set { _attacker_reward_victory_points = value; }
    }

    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"attacker_chance_to_get_victory_points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int attacker_chance_to_get_victory_points
    {
      get { return _attacker_chance_to_get_victory_points; }
      set { _attacker_chance_to_get_victory_points = value; }
    }

    /// <summary>
    /// Tag 15 is declared among the 40-range members, and only the tag number ties it to its wire
    /// slot.
    /// </summary>
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"attacker_townhall_lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int attacker_townhall_lvl
    {
      get { return _attacker_townhall_lvl; }
      set { _attacker_townhall_lvl = value; }
    }

    /// <summary>
    /// With DefaultValue(0), setting this factor to 0 omits it, so a reader cannot tell an explicit
    /// 0 from an absent field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"activity_reward_buff_factor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int activity_reward_buff_factor
    {
      get { return _activity_reward_buff_factor; }
      set { _activity_reward_buff_factor = value; }
    }

    [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name=@"activity_pve_drop_buff_factor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int activity_pve_drop_buff_factor
    {
      get { return _activity_pve_drop_buff_factor; }
      set { _activity_pve_drop_buff_factor = value; }
    }

    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"attacker_star_rating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int attacker_star_rating
    {
      get { return _attacker_star_rating; }
      set { _attacker_star_rating = value; }
    }

    /// <summary>
    /// Unpacked repeated ints: a list [3, 5] is written as two separate tag-36 entries, each with
    /// its own varint.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _attacker_reach_star_rating_ids = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(36, Name=@"attacker_reach_star_rating_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> attacker_reach_star_rating_ids
    {
      get { return _attacker_reach_star_rating_ids; }
    }

    /// <summary>
    /// Kept separate from the tag-36 list, so each list must be filled on its own.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _attacker_all_star_rating_ids = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(37, Name=@"attacker_all_star_rating_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> attacker_all_star_rating_ids
    {
      get { return _attacker_all_star_rating_ids; }
    }

    private readonly global::System.Collections.Generic.List<msg.Resource> _defender_lost_resources = new global::System.Collections.Generic.List<msg.Resource>();
    [global::ProtoBuf.ProtoMember(45, Name=@"defender_lost_resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Resource> defender_lost_resources
    {
      get { return _defender_lost_resources; }
    }

    private readonly global::System.Collections.Generic.List<msg.Resource> _defender_current_resources = new global::System.Collections.Generic.List<msg.Resource>();
    [global::ProtoBuf.ProtoMember(46, Name=@"defender_current_resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Resource> defender_current_resources
    {
      get { return _defender_current_resources; }
    }

    [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name=@"defender_lost_victory_points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int defender_lost_victory_points
    {
      get { return _defender_lost_victory_points; }
      set { _defender_lost_victory_points = value; }
    }

    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"defender_townhall_lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int defender_townhall_lvl
    {
      get { return _defender_townhall_lvl; }
      set { _defender_townhall_lvl = value; }
    }

    /// <summary>
    /// False equals the default and is not written; only true produces a tag-14 entry.
    /// </summary>
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"defender_is_protected", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool defender_is_protected
    {
      get { return _defender_is_protected; }
      set { _defender_is_protected = value; }
    }

    /// <summary>
    /// Assigning null replaces the "" initializer, and the value then no longer equals
    /// DefaultValue(""), so code reading this field must allow for null.
    /// </summary>
    [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name=@"battle_replay_url", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string battle_replay_url {
      get {
        return _battle_replay_url;
      }
      set {
        _battle_replay_url = value;
      }
    }
    /// <summary>
    /// Tags 49 and 50 carry the replay version in two independent forms, an int and a string, and
    /// no code here keeps them in step.
    /// </summary>
    [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name=@"battle_replay_version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int battle_replay_version
    {
      get { return _battle_replay_version; }
      set { _battle_replay_version = value; }
    }

    [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"battle_replay_version_str", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string battle_replay_version_str {
      get {
        return _battle_replay_version_str;
      }
      set {
        _battle_replay_version_str = value;
      }
    }
    /// <summary>
    /// Tags 12 and 13 are plain varints, and a value of 0 for either is indistinguishable from an
    /// unset field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"sync_result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int sync_result
    {
      get { return _sync_result; }
      set { _sync_result = value; }
    }

    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"verify_result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int verify_result
    {
      get { return _verify_result; }
      set { _verify_result = value; }
    }

    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"attack_cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int attack_cost
    {
      get { return _attack_cost; }
      set { _attack_cost = value; }
    }

    /// <summary>
    /// Tag 1 holds a nested message; it stays null after reading if the field was absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"island_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.IslandsAttrib island_info
    {
      get { return _island_info; }
      set { _island_info = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"resource_base_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int resource_base_type
    {
      get { return _resource_base_type; }
      set { _resource_base_type = value; }
    }

    /// <summary>
    /// Unsigned, range 0 to 4294967295, written as an unsigned varint with no sign extension; 0 is
    /// not serialized.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint start_time
    {
      get { return _start_time; }
      set { _start_time = value; }
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"frame_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int frame_count
    {
      get { return _frame_count; }
      set { _frame_count = value; }
    }

    /// <summary>
    /// Tag 5; its values are opaque ints here, and 0 is omitted as the default.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }

    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"battle_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int battle_id
    {
      get { return _battle_id; }
      set { _battle_id = value; }
    }

    /// <summary>
    /// Attacker and defender info (tags 10 and 11) are independent nested messages that share the
    /// BattlePlayerInfo type; each is null until assigned or read.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"attacker_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.BattlePlayerInfo attacker_info
    {
      get { return _attacker_info; }
      set { _attacker_info = value; }
    }

    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"defender_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.BattlePlayerInfo defender_info
    {
      get { return _defender_info; }
      set { _defender_info = value; }
    }

    /// <summary>
    /// With createIfMissing false, returns the existing store or nothing; with true, creates one on
    /// the first call and stores it in extensionObject through the ref, so later calls share the
    /// same store.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

}
