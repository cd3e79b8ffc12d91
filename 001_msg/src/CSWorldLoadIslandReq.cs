/*
 * Request naming the world island whose map the client wants loaded.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Loads the map of a world island.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSWorldLoadIslandReq")]
  public class CSWorldLoadIslandReq : IExtensible
  {
    public CSWorldLoadIslandReq() {}

    /// <summary>
    /// Since 0 is the default and is not written, a request for island 0 arrives with no field at
    /// all.
    /// </summary>
    private int _target_island_id;
    [ProtoMember(1, IsRequired = false, Name=@"target_island_id", DataFormat = DataFormat.TwosComplement)]
    public int target_island_id
    {
      get { return _target_island_id; }
      set { _target_island_id = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
