/*
 * Defines the protobuf-net message that carries one attack: battle and level numbers, the
 * defender's profile, map, researches, heroes, troops and buffs, the attacker's matching lists
 * plus two buildings, reward and chance-reward values, drops, star rating descriptions and
 * activity factors. It holds data only; protobuf-net reads and writes it by the numeric tags on
 * each member, not by declaration order or property name. Scalar ints use ZigZag encoding, nested
 * messages start null, and every list is a getter-only, never-null instance that callers fill in
 * place. Unknown tags are kept in the extension object so they survive a read-then-write cycle.
 */
namespace msg
{
  /// <summary>
  /// The contract name is the message name protobuf-net reports for this type; Serializable
  /// additionally allows .NET runtime serializers to handle it.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AttackInfo")]
  public class AttackInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net needs this parameterless constructor to create an instance before filling
    /// members; the field initializers run first, so a fresh object has empty lists, null nested
    /// messages and zero ints.
    /// </summary>
    public AttackInfo() {}
  
    /// <summary>
    /// ZigZag maps signed values so small negatives stay short on the wire, for example -1 becomes
    /// 1 and 2 becomes 4 before varint encoding.
    /// </summary>
    private int _battle_id = default(int);
    /// <summary>
    /// Because the default is declared as 0, protobuf-net skips writing a 0 and a reader gets 0
    /// when the tag is absent, so "unset" and "0" cannot be told apart; the same holds for each int
    /// member here.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"battle_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int battle_id
    {
      get { return _battle_id; }
      set { _battle_id = value; }
    }
    private int _rand_seed = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rand_seed", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rand_seed
    {
      get { return _rand_seed; }
      set { _rand_seed = value; }
    }
    private int _island_level = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"island_level", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int island_level
    {
      get { return _island_level; }
      set { _island_level = value; }
    }
    /// <summary>
    /// A null nested message is not written, and if tag 5 is absent on read the property stays
    /// null, so callers must null-check before reading into it.
    /// </summary>
    private msg.BattlePlayerInfo _defender_detail = null;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"defender_detail", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.BattlePlayerInfo defender_detail
    {
      get { return _defender_detail; }
      set { _defender_detail = value; }
    }
    private msg.HomeMapInfo _defender_map_info = null;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"defender_map_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.HomeMapInfo defender_map_info
    {
      get { return _defender_map_info; }
      set { _defender_map_info = value; }
    }
    /// <summary>
    /// List members have no setter: protobuf-net adds decoded items to the existing list, so
    /// merging bytes into an instance that already holds items appends rather than replaces, and
    /// callers must use Add or Clear instead of assigning.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.Research> _defender_researches = new global::System.Collections.Generic.List<msg.Research>();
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
  
    private readonly global::System.Collections.Generic.List<msg.Troop> _defender_troops = new global::System.Collections.Generic.List<msg.Troop>();
    [global::ProtoBuf.ProtoMember(9, Name=@"defender_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Troop> defender_troops
    {
      get { return _defender_troops; }
    }
  
    /// <summary>
    /// Declared after tag 9 but numbered 4; protobuf-net orders the wire by tag, and changing any
    /// tag number breaks compatibility with peers that already use the old number.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.Buff> _defender_buffs = new global::System.Collections.Generic.List<msg.Buff>();
    [global::ProtoBuf.ProtoMember(4, Name=@"defender_buffs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Buff> defender_buffs
    {
      get { return _defender_buffs; }
    }
  
    private readonly global::System.Collections.Generic.List<msg.Resource> _reward_resources = new global::System.Collections.Generic.List<msg.Resource>();
    [global::ProtoBuf.ProtoMember(10, Name=@"reward_resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Resource> reward_resources
    {
      get { return _reward_resources; }
    }
  
    private int _reward_victory_points = default(int);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"reward_victory_points", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int reward_victory_points
    {
      get { return _reward_victory_points; }
      set { _reward_victory_points = value; }
    }
    /// <summary>
    /// Shares the Resource element type with reward_resources but is a separate tag, so the two
    /// lists are encoded and decoded independently.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.Resource> _chance_to_get_resources = new global::System.Collections.Generic.List<msg.Resource>();
    [global::ProtoBuf.ProtoMember(12, Name=@"chance_to_get_resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Resource> chance_to_get_resources
    {
      get { return _chance_to_get_resources; }
    }
  
    private int _chance_to_get_victory_points = default(int);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"chance_to_get_victory_points", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int chance_to_get_victory_points
    {
      get { return _chance_to_get_victory_points; }
      set { _chance_to_get_victory_points = value; }
    }
    /// <summary>
    /// Tag 21 sits between tags 13 and 14 in declaration order; the position here has no effect on
    /// encoding.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.DropLotteryBox> _drop_lottery_boxs = new global::System.Collections.Generic.List<msg.DropLotteryBox>();
    [global::ProtoBuf.ProtoMember(21, Name=@"drop_lottery_boxs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.DropLotteryBox> drop_lottery_boxs
    {
      get { return _drop_lottery_boxs; }
    }
  
    private readonly global::System.Collections.Generic.List<msg.Research> _attacker_researches = new global::System.Collections.Generic.List<msg.Research>();
    [global::ProtoBuf.ProtoMember(14, Name=@"attacker_researches", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Research> attacker_researches
    {
      get { return _attacker_researches; }
    }
  
    private readonly global::System.Collections.Generic.List<msg.Hero> _attacker_heroes = new global::System.Collections.Generic.List<msg.Hero>();
    [global::ProtoBuf.ProtoMember(15, Name=@"attacker_heroes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Hero> attacker_heroes
    {
      get { return _attacker_heroes; }
    }
  
    private readonly global::System.Collections.Generic.List<msg.Troop> _attacker_troops = new global::System.Collections.Generic.List<msg.Troop>();
    [global::ProtoBuf.ProtoMember(16, Name=@"attacker_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Troop> attacker_troops
    {
      get { return _attacker_troops; }
    }
  
    private readonly global::System.Collections.Generic.List<msg.Buff> _attacker_buffs = new global::System.Collections.Generic.List<msg.Buff>();
    [global::ProtoBuf.ProtoMember(17, Name=@"attacker_buffs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Buff> attacker_buffs
    {
      get { return _attacker_buffs; }
    }
  
    /// <summary>
    /// Both attacker_gunboat and attacker_hq use the Building message under tags 19 and 22 and
    /// start null like the other nested members.
    /// </summary>
    private msg.Building _attacker_gunboat = null;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"attacker_gunboat", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.Building attacker_gunboat
    {
      get { return _attacker_gunboat; }
      set { _attacker_gunboat = value; }
    }
    private msg.Building _attacker_hq = null;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"attacker_hq", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.Building attacker_hq
    {
      get { return _attacker_hq; }
      set { _attacker_hq = value; }
    }
    /// <summary>
    /// Tag 23 belongs to this list in this message; ScoutInfo stores the same list under a
    /// different tag.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.StarRatingDesc> _star_rating_desc_infos = new global::System.Collections.Generic.List<msg.StarRatingDesc>();
    [global::ProtoBuf.ProtoMember(23, Name=@"star_rating_desc_infos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.StarRatingDesc> star_rating_desc_infos
    {
      get { return _star_rating_desc_infos; }
    }

    /// <summary>
    /// An int under tag 18, declared out of tag order; like other ints a value of 0 is not written.
    /// </summary>
    private int _output_frame_details_flag = default(int);
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"output_frame_details_flag", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int output_frame_details_flag
    {
      get { return _output_frame_details_flag; }
      set { _output_frame_details_flag = value; }
    }

    /// <summary>
    /// Stays null unless the sender included tag 24.
    /// </summary>
    private msg.PVEDrop _pve_drop = null;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"pve_drop", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.PVEDrop pve_drop
    {
      get { return _pve_drop; }
      set { _pve_drop = value; }
    }

    /// <summary>
    /// This class only stores the activity_reward_buff_factor and activity_pve_drop_buff_factor
    /// values (tags 25 and 26); nothing here applies them to any reward.
    /// </summary>
    private int _activity_reward_buff_factor = default(int);
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"activity_reward_buff_factor", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int activity_reward_buff_factor
    {
      get { return _activity_reward_buff_factor; }
      set { _activity_reward_buff_factor = value; }
    }

    private int _activity_pve_drop_buff_factor = default(int);
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"activity_pve_drop_buff_factor", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int activity_pve_drop_buff_factor
    {
      get { return _activity_pve_drop_buff_factor; }
      set { _activity_pve_drop_buff_factor = value; }
    }

    /// <summary>
    /// Holds fields read from tags this class does not declare, created lazily only when
    /// protobuf-net asks with createIfMissing set.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Implemented explicitly, so it is reachable only through an IExtensible reference;
    /// protobuf-net calls it during reading and writing.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
