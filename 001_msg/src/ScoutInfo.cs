/*
 * Defines the protobuf-net message for a scout view of a defender: profile, map, researches,
 * heroes, troops and buffs, island level, reward and chance-reward values, attacker researches,
 * heroes, troops and buffs, star rating descriptions and two activity factors. It repeats the
 * member layout style of AttackInfo, with ZigZag ints, null-initialised nested messages and
 * getter-only lists filled in place. Several members share names with AttackInfo but use different
 * tag numbers, so bytes encoded as one message do not decode correctly as the other.
 */
namespace msg
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ScoutInfo")]
  public class ScoutInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The parameterless constructor lets protobuf-net create the object; initializers leave lists
    /// empty and nested messages null.
    /// </summary>
    public ScoutInfo() {}
    
    /// <summary>
    /// Tag 1 here versus tag 5 for the same-named member in AttackInfo; copy values property by
    /// property, not by re-parsing bytes.
    /// </summary>
    private msg.BattlePlayerInfo _defender_detail = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"defender_detail", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.BattlePlayerInfo defender_detail
    {
      get { return _defender_detail; }
      set { _defender_detail = value; }
    }
    private msg.HomeMapInfo _defender_map_info = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"defender_map_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.HomeMapInfo defender_map_info
    {
      get { return _defender_map_info; }
      set { _defender_map_info = value; }
    }
    /// <summary>
    /// Getter-only list: deserialization adds items to this existing instance, so it is never null
    /// and merging appends to what is already present.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.Research> _defender_researches = new global::System.Collections.Generic.List<msg.Research>();
    [global::ProtoBuf.ProtoMember(4, Name=@"defender_researches", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Research> defender_researches
    {
      get { return _defender_researches; }
    }
  
    private readonly global::System.Collections.Generic.List<msg.Hero> _defender_heroes = new global::System.Collections.Generic.List<msg.Hero>();
    [global::ProtoBuf.ProtoMember(5, Name=@"defender_heroes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Hero> defender_heroes
    {
      get { return _defender_heroes; }
    }
  
    private readonly global::System.Collections.Generic.List<msg.Troop> _defender_troops = new global::System.Collections.Generic.List<msg.Troop>();
    [global::ProtoBuf.ProtoMember(6, Name=@"defender_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Troop> defender_troops
    {
      get { return _defender_troops; }
    }
  
    private readonly global::System.Collections.Generic.List<msg.Buff> _defender_buffs = new global::System.Collections.Generic.List<msg.Buff>();
    [global::ProtoBuf.ProtoMember(7, Name=@"defender_buffs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Buff> defender_buffs
    {
      get { return _defender_buffs; }
    }
  
    /// <summary>
    /// Declared after tag 7 but numbered 3; wire order follows the tag, and renumbering breaks
    /// existing peers.
    /// </summary>
    private int _island_level = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"island_level", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int island_level
    {
      get { return _island_level; }
      set { _island_level = value; }
    }
    /// <summary>
    /// Tags 10 through 17 (reward and chance values, attacker researches, heroes, troops, buffs)
    /// match the same-named members of AttackInfo, unlike the defender members above.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.Resource> _reward_resources = new global::System.Collections.Generic.List<msg.Resource>();
    [global::ProtoBuf.ProtoMember(10, Name=@"reward_resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.Resource> reward_resources
    {
      get { return _reward_resources; }
    }
  
    /// <summary>
    /// A 0 is treated as the default and is not written, so a reader cannot tell it from an absent
    /// value.
    /// </summary>
    private int _reward_victory_points = default(int);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"reward_victory_points", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int reward_victory_points
    {
      get { return _reward_victory_points; }
      set { _reward_victory_points = value; }
    }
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
    /// Tag 8 here while AttackInfo uses 23 for this list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.StarRatingDesc> _star_rating_desc_infos = new global::System.Collections.Generic.List<msg.StarRatingDesc>();
    [global::ProtoBuf.ProtoMember(8, Name=@"star_rating_desc_infos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.StarRatingDesc> star_rating_desc_infos
    {
      get { return _star_rating_desc_infos; }
    }

    /// <summary>
    /// Tag 18 here means activity_reward_buff_factor, whereas in AttackInfo tag 18 is
    /// output_frame_details_flag, so mixing the two messages' bytes would misplace that value.
    /// </summary>
    private int _activity_reward_buff_factor = default(int);
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"activity_reward_buff_factor", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int activity_reward_buff_factor
    {
      get { return _activity_reward_buff_factor; }
      set { _activity_reward_buff_factor = value; }
    }

    /// <summary>
    /// Stored as a plain int under tag 19; nothing in this class uses it in a calculation.
    /// </summary>
    private int _activity_pve_drop_buff_factor = default(int);
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"activity_pve_drop_buff_factor", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int activity_pve_drop_buff_factor
    {
      get { return _activity_pve_drop_buff_factor; }
      set { _activity_pve_drop_buff_factor = value; }
    }

    /// <summary>
    /// Keeps fields from undeclared tags so re-encoding an instance read from newer peers does not
    /// drop them; created only on demand.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
