/*
 * Reply to a world island load. It pairs the result code and island id with that island's map, an
 * opaque resource-base key and the resource-base island level.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The map of a world island.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSWorldLoadIslandRes")]
  public class CSWorldLoadIslandRes : IExtensible
  {
    public CSWorldLoadIslandRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _target_island_id;
    [ProtoMember(2, IsRequired = false, Name=@"target_island_id", DataFormat = DataFormat.TwosComplement)]
    public int target_island_id
    {
      get { return _target_island_id; }
      set { _target_island_id = value; }
    }
    /// <summary>
    /// A nested HomeMapInfo message. It stays null when field 3 is absent, so readers must check it
    /// before use.
    /// </summary>
    private HomeMapInfo _map_info;
    [ProtoMember(3, IsRequired = false, Name=@"map_info", DataFormat = DataFormat.Default)]
    public HomeMapInfo map_info
    {
      get { return _map_info; }
      set { _map_info = value; }
    }
    /// <summary>
    /// The reference is kept as given, not copied. It is null when the field is absent.
    /// </summary>
    private byte[] _resbase_key;
    [ProtoMember(4, IsRequired = false, Name=@"resbase_key", DataFormat = DataFormat.Default)]
    public byte[] resbase_key
    {
      get { return _resbase_key; }
      set { _resbase_key = value; }
    }
    /// <summary>
    /// A level of 0 is not written, so it cannot be told apart from a missing level.
    /// </summary>
    private int _resbase_island_lvl;
    [ProtoMember(5, IsRequired = false, Name=@"resbase_island_lvl", DataFormat = DataFormat.TwosComplement)]
    public int resbase_island_lvl
    {
      get { return _resbase_island_lvl; }
      set { _resbase_island_lvl = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
