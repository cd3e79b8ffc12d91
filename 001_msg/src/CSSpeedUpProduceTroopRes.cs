/*
 * Reply to the troop speed-up request: a result code, the free speed-up state after spending and
 * the updated troops, all read and written by protobuf-net.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of a troop speed-up with the free time left and the transporters' state.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSSpeedUpProduceTroopRes")]
  public class CSSpeedUpProduceTroopRes : IExtensible
  {
    public CSSpeedUpProduceTroopRes() {}

    /// <summary>
    /// An optional field equal to its default (0 here) is left out of the stream, so a reader gets
    /// 0 both when 0 was sent and when the field was absent.
    /// </summary>
    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private FreeSpeedUp _troop_speedup;
    [ProtoMember(2, IsRequired = false, Name=@"troop_speedup", DataFormat = DataFormat.Default)]
    public FreeSpeedUp troop_speedup
    {
      get { return _troop_speedup; }
      set { _troop_speedup = value; }
    }
    /// <summary>
    /// Never null. With no setter, deserializing appends to this instance's list instead of
    /// replacing it.
    /// </summary>
    private readonly List<Troop> _troops = new List<Troop>();
    [ProtoMember(3, Name=@"troops", DataFormat = DataFormat.Default)]
    public List<Troop> troops
    {
      get { return _troops; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
