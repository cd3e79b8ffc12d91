/*
 * Reply to an island attack, decoded by protobuf-net. It holds a result code, the target island,
 * the attack details, an opaque resource-base key, a revenge flag and a list of resource updates.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of attacking a world island.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSWorldAttackIslandRes")]
  public class CSWorldAttackIslandRes : IExtensible
  {
    public CSWorldAttackIslandRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// An island id of 0 is not written and reads back as 0.
    /// </summary>
    private int _target_island_id;
    [ProtoMember(2, IsRequired = false, Name=@"target_island_id", DataFormat = DataFormat.TwosComplement)]
    public int target_island_id
    {
      get { return _target_island_id; }
      set { _target_island_id = value; }
    }
    private AttackInfo _attack_info;
    [ProtoMember(3, IsRequired = false, Name=@"attack_info", DataFormat = DataFormat.Default)]
    public AttackInfo attack_info
    {
      get { return _attack_info; }
      set { _attack_info = value; }
    }
    /// <summary>
    /// Stays null unless the stream holds field 4. The array is handed out as it is, not copied.
    /// </summary>
    private byte[] _resbase_key;
    [ProtoMember(4, IsRequired = false, Name=@"resbase_key", DataFormat = DataFormat.Default)]
    public byte[] resbase_key
    {
      get { return _resbase_key; }
      set { _resbase_key = value; }
    }
    /// <summary>
    /// A false value is omitted, so an absent field and false look the same to the reader.
    /// </summary>
    private bool _is_revenge;
    [ProtoMember(5, IsRequired = false, Name=@"is_revenge", DataFormat = DataFormat.Default)]
    public bool is_revenge
    {
      get { return _is_revenge; }
      set { _is_revenge = value; }
    }
    /// <summary>
    /// Repeated field 6, with one nested message per update. The list is appended to on read
    /// because the property has no setter, so parsing twice into the same instance would mix both
    /// lists.
    /// </summary>
    private readonly List<CSTxResUpdate> _res_updates = new List<CSTxResUpdate>();
    [ProtoMember(6, Name=@"res_updates", DataFormat = DataFormat.Default)]
    public List<CSTxResUpdate> res_updates
    {
      get { return _res_updates; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
