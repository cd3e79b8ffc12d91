/*
 * Declares protobuf-net message contracts in request/response pairs: PVE mop-up and elite reset,
 * feedback load and submit, world loading, treasure pickup, boat resource collection, island
 * switching, and world scouting and attack. Each class is a plain property bag with no logic. The
 * serializer locates members by their ProtoMember tag number, so declaration order does not
 * matter. Optional members equal to their DefaultValue are left off the wire, and a reader that
 * finds them missing keeps the field initializer, so both ends agree on the value. Every class
 * keeps an extension buffer so unknown tags survive a read/write round trip.
 */
namespace msg {
  /// <summary>
  /// Response to a PVE mop-up. Only result is always sent; the other fields appear only when they
  /// differ from zero, false or null.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSPVEMopUpRes")]
  public class CSPVEMopUpRes : global::ProtoBuf.IExtensible {
    public CSPVEMopUpRes() {}
    
    /// <summary>
    /// Required, so protobuf-net writes it even when it is 0. It uses the plain varint
    /// (TwosComplement) form, so a negative code takes 10 bytes on the wire rather than the 1 byte
    /// that ZigZag would need.
    /// </summary>
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Optional with a zero default, so island 0 is never written, and a reader cannot tell island
    /// 0 apart from an omitted field.
    /// </summary>
    private int _island_id = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int island_id {
      get { return _island_id; }
      set { _island_id = value; }
    }
    /// <summary>
    /// Nested message that is skipped when null. After a read, callers must null-check it before
    /// touching any drop data.
    /// </summary>
    private msg.PVEDrop _pve_drop = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"pve_drop", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.PVEDrop pve_drop {
      get { return _pve_drop; }
      set { _pve_drop = value; }
    }
    /// <summary>
    /// Written only when the reference is set. On read it stays null unless tag 4 appears in the
    /// payload.
    /// </summary>
    private msg.CSStaminaUpdate _stamina_update = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"stamina_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.CSStaminaUpdate stamina_update {
      get { return _stamina_update; }
      set { _stamina_update = value; }
    }
    /// <summary>
    /// A balance of exactly 0 is omitted. Readers still see 0, because the field initializer and
    /// the DefaultValue match.
    /// </summary>
    private int _diamond_balance = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"diamond_balance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int diamond_balance {
      get { return _diamond_balance; }
      set { _diamond_balance = value; }
    }
    /// <summary>
    /// Only true is written. For example, a response with use_diamond_flag = false and every other
    /// optional field at its default serializes to just the result tag.
    /// </summary>
    private bool _use_diamond_flag = default(bool);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"use_diamond_flag", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool use_diamond_flag {
      get { return _use_diamond_flag; }
      set { _use_diamond_flag = value; }
    }
    /// <summary>
    /// Lazily created holder for fields whose tags this class does not declare. It is shared by
    /// nothing else and stays null until the serializer first needs it.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// protobuf-net calls this during serialization. With createIfMissing true it allocates the
    /// buffer on first use; with false it may return null, meaning no unknown data was captured.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Request to reset an elite PVE target. Its single field is required, so the message is never
  /// empty on the wire.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSPVEEliteResetReq")]
  public class CSPVEEliteResetReq : global::ProtoBuf.IExtensible {
    public CSPVEEliteResetReq() {}
    
    /// <summary>
    /// Required, so it is always written even when it is 0.
    /// </summary>
    private int _target_island_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"target_island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int target_island_id {
      get { return _target_island_id; }
      set { _target_island_id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Reply to the elite reset. Besides the required result code, it echoes the island and reports
  /// updated counters, each omitted when zero.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSPVEEliteResetRes")]
  public class CSPVEEliteResetRes : global::ProtoBuf.IExtensible {
    public CSPVEEliteResetRes() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    private int _island_id = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int island_id {
      get { return _island_id; }
      set { _island_id = value; }
    }
    /// <summary>
    /// A zero count is indistinguishable from an absent field, so readers should treat a missing
    /// value as 0 rather than as unknown.
    /// </summary>
    private int _remain_attack_times = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"remain_attack_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int remain_attack_times {
      get { return _remain_attack_times; }
      set { _remain_attack_times = value; }
    }
    /// <summary>
    /// Same zero-omission rule as the other optional ints: for example, 0 resets today produces no
    /// bytes for tag 4.
    /// </summary>
    private int _reset_times_today = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"reset_times_today", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int reset_times_today {
      get { return _reset_times_today; }
      set { _reset_times_today = value; }
    }
    /// <summary>
    /// Tag 5, the same number used for the balance in the mop-up response. The two are separate
    /// contracts, though, so the tags do not interact.
    /// </summary>
    private int _diamond_balance = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"diamond_balance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int diamond_balance {
      get { return _diamond_balance; }
      set { _diamond_balance = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries no fields, so a serialized instance is zero bytes long unless extension data was
  /// retained from an earlier read.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSFeedbackLoadReq")]
  public class CSFeedbackLoadReq : global::ProtoBuf.IExtensible {
    public CSFeedbackLoadReq() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Reply to the feedback load. next_question_id is written only when non-zero, so a reader that
  /// sees 0 got either no question or an omitted field.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSFeedbackLoadRes")]
  public class CSFeedbackLoadRes : global::ProtoBuf.IExtensible {
    public CSFeedbackLoadRes() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Optional varint int. The value 0 is dropped when writing.
    /// </summary>
    private int _next_question_id = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"next_question_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int next_question_id {
      get { return _next_question_id; }
      set { _next_question_id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Submits one answer. The question and the selected answer are required; the extra payload is
  /// optional raw bytes.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSFeedbackSubmitReq")]
  public class CSFeedbackSubmitReq : global::ProtoBuf.IExtensible {
    public CSFeedbackSubmitReq() {}
    
    private int _question_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"question_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int question_id {
      get { return _question_id; }
      set { _question_id = value; }
    }
    /// <summary>
    /// Required string. Because it is a required member it is written even when it holds an empty
    /// string.
    /// </summary>
    private string _select_answer;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"select_answer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string select_answer {
      get { return _select_answer; }
      set { _select_answer = value; }
    }
    /// <summary>
    /// Opaque bytes, sent only when the array is non-null. An empty array is still a non-null
    /// reference, so it is not suppressed by the null default.
    /// </summary>
    private byte[] _extend_answer = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"extend_answer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] extend_answer {
      get { return _extend_answer; }
      set { _extend_answer = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Reply to a feedback submission, carrying only the required result code.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSFeedbackSubmitRes")]
  public class CSFeedbackSubmitRes : global::ProtoBuf.IExtensible {
    public CSFeedbackSubmitRes() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Asks for world data. Its only field defaults to true, which inverts the usual omit-when-false
  /// behaviour of bools.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSLoadWorldReq")]
  public class CSLoadWorldReq : global::ProtoBuf.IExtensible {
    public CSLoadWorldReq() {}
    
    /// <summary>
    /// Because the initializer and DefaultValue are both true, a request with LoadAll = true writes
    /// nothing, and a reader that finds tag 1 missing gets true. Only an explicit false is sent.
    /// Changing either the initializer or the attribute alone would make the two ends disagree.
    /// </summary>
    private bool _LoadAll = true;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"LoadAll", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool LoadAll {
      get { return _LoadAll; }
      set { _LoadAll = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Reply to a world load. Tags run 1, 2, 4, 5, 6, then 9, 7, 8 in declaration order. Only the
  /// numbers bind the wire format, so none may be renumbered or reused.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSLoadWorldRes")]
  public class CSLoadWorldRes : global::ProtoBuf.IExtensible {
    public CSLoadWorldRes() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Null unless the server includes tag 2. Readers must check it before iterating islands.
    /// </summary>
    private msg.IslandsInfo _Islands = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Islands", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.IslandsInfo Islands {
      get { return _Islands; }
      set { _Islands = value; }
    }
    /// <summary>
    /// Uses tag 4; no member of this class declares tag 3.
    /// </summary>
    private msg.BoatsInfo _boats = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"boats", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.BoatsInfo boats {
      get { return _boats; }
      set { _boats = value; }
    }
    /// <summary>
    /// Separate nested timer objects for NPC and player occupation share one type but different
    /// tags (5 and 6). Each is skipped independently when null.
    /// </summary>
    private msg.WorldOccupiedTimer _npc_occupied_timer = null;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"npc_occupied_timer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.WorldOccupiedTimer npc_occupied_timer {
      get { return _npc_occupied_timer; }
      set { _npc_occupied_timer = value; }
    }
    private msg.WorldOccupiedTimer _player_occupied_timer = null;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"player_occupied_timer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.WorldOccupiedTimer player_occupied_timer {
      get { return _player_occupied_timer; }
      set { _player_occupied_timer = value; }
    }
    /// <summary>
    /// Repeated field backed by a readonly list with no setter. On read protobuf-net adds the
    /// decoded items to this existing list, so deserializing into a reused instance appends to old
    /// entries. An empty list writes nothing, so a reader cannot tell empty from absent.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.InfiniteBaseOccupiedTimer> _infinite_occupied_timer = new global::System.Collections.Generic.List<msg.InfiniteBaseOccupiedTimer>();
    [global::ProtoBuf.ProtoMember(9, Name=@"infinite_occupied_timer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.InfiniteBaseOccupiedTimer> infinite_occupied_timer {
      get { return _infinite_occupied_timer; }
    }
  
    /// <summary>
    /// Declared after tag 9 but numbered 7. Zero is omitted like the other optional ints.
    /// </summary>
    private int _revenge_count_today = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"revenge_count_today", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int revenge_count_today {
      get { return _revenge_count_today; }
      set { _revenge_count_today = value; }
    }
    /// <summary>
    /// Paired with revenge_count_today. Both default to 0, so a reader receiving neither sees 0 of
    /// 0.
    /// </summary>
    private int _revenge_max_count_per_day = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"revenge_max_count_per_day", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int revenge_max_count_per_day {
      get { return _revenge_max_count_per_day; }
      set { _revenge_max_count_per_day = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Both fields are optional with zero defaults, so a request for type 0 and id 0 serializes to
  /// zero bytes.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSPickupTreasureReq")]
  public class CSPickupTreasureReq : global::ProtoBuf.IExtensible {
    public CSPickupTreasureReq() {}
    
    private int _treasure_type = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"treasure_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int treasure_type {
      get { return _treasure_type; }
      set { _treasure_type = value; }
    }
    private int _treasure_id = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"treasure_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int treasure_id {
      get { return _treasure_id; }
      set { _treasure_id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Reply to a treasure pickup, carrying only the required result code.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSPickupTreasureRes")]
  public class CSPickupTreasureRes : global::ProtoBuf.IExtensible {
    public CSPickupTreasureRes() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Collects a resource from a boat. The required resource type is paired with a repeated list of
  /// deltas and an optional timestamp-like unsigned counter.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSCollectBoatResourReq")]
  public class CSCollectBoatResourReq : global::ProtoBuf.IExtensible {
    public CSCollectBoatResourReq() {}
    
    private int _resour_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"resour_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int resour_type {
      get { return _resour_type; }
      set { _resour_type = value; }
    }
    /// <summary>
    /// Readonly repeated list that callers fill with Add before serializing. Each element is
    /// written as its own tag-2 entry, in list order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.CSTxResDelta> _res_deltas = new global::System.Collections.Generic.List<msg.CSTxResDelta>();
    [global::ProtoBuf.ProtoMember(2, Name=@"res_deltas", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.CSTxResDelta> res_deltas {
      get { return _res_deltas; }
    }
  
    /// <summary>
    /// Unsigned value encoded as a plain varint, so values up to 4294967295 take at most 5 bytes. A
    /// value of 0 is omitted.
    /// </summary>
    private uint _boat_collect_time = default(uint);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"boat_collect_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint boat_collect_time {
      get { return _boat_collect_time; }
      set { _boat_collect_time = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Reply to boat collection. Tags 1, 3, 5 and 6 are declared; 2 and 4 have no members here.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSCollectBoatResourRes")]
  public class CSCollectBoatResourRes : global::ProtoBuf.IExtensible {
    public CSCollectBoatResourRes() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Nested boat state, present only when the sender sets it. It is null after a read that lacks
    /// tag 3.
    /// </summary>
    private msg.BoatAttrib _boat_info = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"boat_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.BoatAttrib boat_info {
      get { return _boat_info; }
      set { _boat_info = value; }
    }
    /// <summary>
    /// Readonly repeated list filled by the deserializer. The same appending behaviour applies if
    /// an instance is read into more than once.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.CSTxResUpdate> _res_updates = new global::System.Collections.Generic.List<msg.CSTxResUpdate>();
    [global::ProtoBuf.ProtoMember(5, Name=@"res_updates", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.CSTxResUpdate> res_updates {
      get { return _res_updates; }
    }
  
    /// <summary>
    /// Same unsigned varint encoding as the request field, but under tag 6 here instead of tag 3.
    /// </summary>
    private uint _boat_collect_time = default(uint);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"boat_collect_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint boat_collect_time {
      get { return _boat_collect_time; }
      set { _boat_collect_time = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Requests switching to a given island. The island id is required and is written even when it is
  /// 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSChangePlayerReq")]
  public class CSChangePlayerReq : global::ProtoBuf.IExtensible {
    public CSChangePlayerReq() {}
    
    private int _island_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int island_id {
      get { return _island_id; }
      set { _island_id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Reply to the island switch. island stays null unless the sender attaches tag 2.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSChangePlayerRes")]
  public class CSChangePlayerRes : global::ProtoBuf.IExtensible {
    public CSChangePlayerRes() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    private msg.IslandsAttrib _island = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"island", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.IslandsAttrib island {
      get { return _island; }
      set { _island = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Scout request. Every field is optional, so the message may be empty on the wire. The three
  /// revenge fields go together: the flag, the other player's id as raw bytes, and a log index,
  /// each omitted at its default.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSWorldScoutIslandReq")]
  public class CSWorldScoutIslandReq : global::ProtoBuf.IExtensible {
    public CSWorldScoutIslandReq() {}
    
    private int _target_island_id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"target_island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int target_island_id {
      get { return _target_island_id; }
      set { _target_island_id = value; }
    }
    private bool _is_revenge = default(bool);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"is_revenge", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool is_revenge {
      get { return _is_revenge; }
      set { _is_revenge = value; }
    }
    /// <summary>
    /// Raw byte array kept as is, with no text decoding. It is left out when null.
    /// </summary>
    private byte[] _revenge_player_openid = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"revenge_player_openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] revenge_player_openid {
      get { return _revenge_player_openid; }
      set { _revenge_player_openid = value; }
    }
    private int _revenge_log_index = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"revenge_log_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int revenge_log_index {
      get { return _revenge_log_index; }
      set { _revenge_log_index = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Scout reply. scout_info is tag 2 although it is declared fourth, and tags 5 to 7 mirror the
  /// request's revenge fields under different numbers, so request and reply tags must not be mixed
  /// up.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSWorldScoutIslandRes")]
  public class CSWorldScoutIslandRes : global::ProtoBuf.IExtensible {
    public CSWorldScoutIslandRes() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    private int _target_island_id = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"target_island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int target_island_id {
      get { return _target_island_id; }
      set { _target_island_id = value; }
    }
    /// <summary>
    /// Opaque key bytes, written only when non-null. The serializer does not interpret their
    /// content.
    /// </summary>
    private byte[] _resbase_key = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"resbase_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] resbase_key {
      get { return _resbase_key; }
      set { _resbase_key = value; }
    }
    /// <summary>
    /// Tag 2 despite its position. Null unless the sender fills it, so readers must check before
    /// use.
    /// </summary>
    private msg.ScoutInfo _scout_info = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"scout_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public msg.ScoutInfo scout_info {
      get { return _scout_info; }
      set { _scout_info = value; }
    }
    private bool _is_revenge = default(bool);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"is_revenge", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool is_revenge {
      get { return _is_revenge; }
      set { _is_revenge = value; }
    }
    private byte[] _revenge_player_openid = null;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"revenge_player_openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] revenge_player_openid {
      get { return _revenge_player_openid; }
      set { _revenge_player_openid = value; }
    }
    private int _revenge_log_index = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"revenge_log_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int revenge_log_index {
      get { return _revenge_log_index; }
      set { _revenge_log_index = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Attack request. It has ten optional fields and no required ones, so any subset may be sent.
  /// Bool flags are written only when true, and byte arrays only when non-null.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSWorldAttackIslandReq")]
  public class CSWorldAttackIslandReq : global::ProtoBuf.IExtensible {
    public CSWorldAttackIslandReq() {}
    
    private int _target_island_id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"target_island_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int target_island_id {
      get { return _target_island_id; }
      set { _target_island_id = value; }
    }
    /// <summary>
    /// Written only when true. A reader that finds tag 2 missing sees false.
    /// </summary>
    private bool _buy_missing_res = default(bool);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"buy_missing_res", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool buy_missing_res {
      get { return _buy_missing_res; }
      set { _buy_missing_res = value; }
    }
    /// <summary>
    /// Readonly repeated list, filled with Add before sending. An empty list adds no bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.CSTxResDelta> _res_deltas = new global::System.Collections.Generic.List<msg.CSTxResDelta>();
    [global::ProtoBuf.ProtoMember(3, Name=@"res_deltas", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.CSTxResDelta> res_deltas {
      get { return _res_deltas; }
    }
  
    private bool _is_revenge = default(bool);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"is_revenge", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool is_revenge {
      get { return _is_revenge; }
      set { _is_revenge = value; }
    }
    private byte[] _revenge_player_openid = null;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"revenge_player_openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] revenge_player_openid {
      get { return _revenge_player_openid; }
      set { _revenge_player_openid = value; }
    }
    /// <summary>
    /// Optional varint index under tag 6 in this request, while the scout request uses tag 4 for
    /// the same name. Each contract's numbering is independent.
    /// </summary>
    private int _revenge_log_index = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"revenge_log_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int revenge_log_index {
      get { return _revenge_log_index; }
      set { _revenge_log_index = value; }
    }
    /// <summary>
    /// Follows the same rule as the other optional bools: tag 7 appears only when the value is
    /// true.
    /// </summary>
    private bool _enable_debug_repeated_attack = default(bool);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"enable_debug_repeated_attack", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool enable_debug_repeated_attack {
      get { return _enable_debug_repeated_attack; }
      set { _enable_debug_repeated_attack = value; }
    }
    /// <summary>
    /// Raw id bytes for a helping friend. They are sent only when set, and paired with
    /// help_friend_lvl, which is omitted when 0.
    /// </summary>
    private byte[] _help_friend_openid = null;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"help_friend_openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] help_friend_openid {
      get { return _help_friend_openid; }
      set { _help_friend_openid = value; }
    }
    private int _help_friend_lvl = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"help_friend_lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int help_friend_lvl {
      get { return _help_friend_lvl; }
      set { _help_friend_lvl = value; }
    }
    /// <summary>
    /// Tag 10, the highest number in this class. Like the other flags, it is written only when
    /// true.
    /// </summary>
    private bool _buy_friend_help_time = default(bool);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"buy_friend_help_time", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool buy_friend_help_time {
      get { return _buy_friend_help_time; }
      set { _buy_friend_help_time = value; }
    }
    /// <summary>
    /// Retains fields with tags this class does not declare, so a decode followed by a re-encode
    /// keeps them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
