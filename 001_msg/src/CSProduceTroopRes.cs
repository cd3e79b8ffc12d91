/*
 * An order reply with a result code, the repeated Troop list under tag 2 and the CSTxResUpdate
 * list under tag 3. Both lists are readonly and start empty, and protobuf-net adds to them while
 * reading, so deserializing into a reused instance keeps the old entries as well.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of a troop order with the transporters' new state and the resources spent.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSProduceTroopRes")]
  public class CSProduceTroopRes : IExtensible
  {
    public CSProduceTroopRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private readonly List<Troop> _troops = new List<Troop>();
    [ProtoMember(2, Name=@"troops", DataFormat = DataFormat.Default)]
    public List<Troop> troops
    {
      get { return _troops; }
    }
    /// <summary>
    /// This list is named res_updates here, unlike res_update_list in the mall replies; only the
    /// tag and the type matter on the wire.
    /// </summary>
    private readonly List<CSTxResUpdate> _res_updates = new List<CSTxResUpdate>();
    [ProtoMember(3, Name=@"res_updates", DataFormat = DataFormat.Default)]
    public List<CSTxResUpdate> res_updates
    {
      get { return _res_updates; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
