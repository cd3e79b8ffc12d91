/*
 * Request listing which transporters get free speed-up time for troop production, carried only as
 * their indexes and read and written by protobuf-net.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Spends free speed-up time on the troop production of transporters.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSSpeedUpProduceTroopReq")]
  public class CSSpeedUpProduceTroopReq : IExtensible
  {
    public CSSpeedUpProduceTroopReq() {}

    /// <summary>
    /// Has no setter, so protobuf-net adds to this list while reading. Each index is written as its
    /// own unpacked field 1 entry, and an empty list writes nothing.
    /// </summary>
    private readonly List<int> _boat_indexs = new List<int>();
    [ProtoMember(1, Name=@"boat_indexs", DataFormat = DataFormat.Default)]
    public List<int> boat_indexs
    {
      get { return _boat_indexs; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
