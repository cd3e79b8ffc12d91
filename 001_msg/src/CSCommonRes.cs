/*
 * Defines three protobuf-net messages for the PVE attack exchange: an attack request, its response
 * and a mop-up request. Each class maps its properties to numbered tags. Required members are
 * always written, and optional members are left off while they still hold their DefaultValue. Each
 * class keeps its own extension store, so unknown tags survive a read and a later write.
 */
namespace msg {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSPVEAttackReq")]
  public class CSPVEAttackReq : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Tags here are numbered per class; tag 1 in one class has no link to tag 1 in another.
    /// </summary>
    private int _target_island_id;
    private byte[] _help_friend_openid;
    private int _help_friend_level;
    private bool _buy_friend_help_time;
    /// <summary>
    /// IsRequired = true makes the serializer write this field even when it is 0, unlike the
    /// optional members below.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"target_island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int target_island_id {
      get { return _target_island_id; }
      set { _target_island_id = value; }
    }
    /// <summary>
    /// Raw bytes with no text encoding applied; null is the default and is skipped, while an empty
    /// array is a distinct value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"help_friend_openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] help_friend_openid {
      get { return _help_friend_openid; }
      set { _help_friend_openid = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"help_friend_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int help_friend_level {
      get { return _help_friend_level; }
      set { _help_friend_level = value; }
    }
    /// <summary>
    /// Only true is written, because false matches the default.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"buy_friend_help_time", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool buy_friend_help_time {
      get { return _buy_friend_help_time; }
      set { _buy_friend_help_time = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// The response pairs a required result with optional details, and every optional field reads as
  /// 0, false or null when the sender left it out.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSPVEAttackRes")]
  public class CSPVEAttackRes : global::ProtoBuf.IExtensible {
    private int _result;
    private int _island_id;
    private msg.CSStaminaUpdate _stamina_update;
    private msg.AttackInfo _attack_info;
    private int _diamond_balance;
    private bool _use_diamond_flag;
    /// <summary>
    /// Always serialized because it is required; callers should read it before relying on the
    /// optional fields.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int island_id {
      get { return _island_id; }
      set { _island_id = value; }
    }
    /// <summary>
    /// Both nested messages (tags 3 and 4) stay null unless the sender included them.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"stamina_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.CSStaminaUpdate stamina_update {
      get { return _stamina_update; }
      set { _stamina_update = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"attack_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.AttackInfo attack_info {
      get { return _attack_info; }
      set { _attack_info = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"diamond_balance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int diamond_balance {
      get { return _diamond_balance; }
      set { _diamond_balance = value; }
    }
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"use_diamond_flag", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool use_diamond_flag {
      get { return _use_diamond_flag; }
      set { _use_diamond_flag = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries the island id as a required field, like the attack request, and an optional flag that
  /// is only sent when true.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSPVEMopUpReq")]
  public class CSPVEMopUpReq : global::ProtoBuf.IExtensible {
    private int _target_island_id;
    private bool _use_diamond_flag;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"target_island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int target_island_id {
      get { return _target_island_id; }
      set { _target_island_id = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"use_diamond_flag", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool use_diamond_flag {
      get { return _use_diamond_flag; }
      set { _use_diamond_flag = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
