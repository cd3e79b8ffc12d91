/*
 * A notification with a result code, a nested HomeMapInfo map, three repeated CSChangeBuilding
 * lists and island_level under tag 6. The three lists share one element type and are told apart by
 * their tags 3, 4 and 5 alone, so putting an entry in the wrong list changes which list a reader
 * finds it in, and no error is raised.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Pushed when an outpost island levels up: its new map and what changed on it.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSResBaseUpgradeNtf")]
  public class CSResBaseUpgradeNtf : IExtensible
  {
    public CSResBaseUpgradeNtf() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// map_info is a nested message that is null when tag 2 is absent.
    /// </summary>
    private HomeMapInfo _map_info;
    [ProtoMember(2, IsRequired = false, Name=@"map_info", DataFormat = DataFormat.Default)]
    public HomeMapInfo map_info
    {
      get { return _map_info; }
      set { _map_info = value; }
    }
    private readonly List<CSChangeBuilding> _new_buildings = new List<CSChangeBuilding>();
    [ProtoMember(3, Name=@"new_buildings", DataFormat = DataFormat.Default)]
    public List<CSChangeBuilding> new_buildings
    {
      get { return _new_buildings; }
    }
    private readonly List<CSChangeBuilding> _upgrade_buildings = new List<CSChangeBuilding>();
    [ProtoMember(4, Name=@"upgrade_buildings", DataFormat = DataFormat.Default)]
    public List<CSChangeBuilding> upgrade_buildings
    {
      get { return _upgrade_buildings; }
    }
    private readonly List<CSChangeBuilding> _upgrade_traps = new List<CSChangeBuilding>();
    [ProtoMember(5, Name=@"upgrade_traps", DataFormat = DataFormat.Default)]
    public List<CSChangeBuilding> upgrade_traps
    {
      get { return _upgrade_traps; }
    }
    private int _island_level;
    /// <summary>
    /// island_level sits at tag 6, after the lists; protobuf-net writes fields in tag order, so the
    /// order of these properties in the class does not affect the bytes.
    /// </summary>
    [ProtoMember(6, IsRequired = false, Name=@"island_level", DataFormat = DataFormat.TwosComplement)]
    public int island_level
    {
      get { return _island_level; }
      set { _island_level = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
