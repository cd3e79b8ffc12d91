/*
 * Lists transporter indexes and an end_method code for ending troop production.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Ends the troop production of transporters, instantly or by cancelling it.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSEndProduceTroopReq")]
  public class CSEndProduceTroopReq : IExtensible
  {
    public CSEndProduceTroopReq() {}

    /// <summary>
    /// The ints form a repeated field without IsPacked, so each index is written with its own tag
    /// and varint. Duplicates are kept as sent, and an empty list writes nothing.
    /// </summary>
    private readonly List<int> _boat_indexs = new List<int>();
    [ProtoMember(1, Name=@"boat_indexs", DataFormat = DataFormat.Default)]
    public List<int> boat_indexs
    {
      get { return _boat_indexs; }
    }
    private int _end_method;
    [ProtoMember(2, IsRequired = false, Name=@"end_method", DataFormat = DataFormat.TwosComplement)]
    public int end_method
    {
      get { return _end_method; }
      set { _end_method = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
