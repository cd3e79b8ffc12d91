/*
 * A position stored as three ints r, s and t, each in hundredths and sent as varints by
 * protobuf-net.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// A logical position in hundredths of a map unit.
  /// </summary>
  [Serializable, ProtoContract(Name=@"HundredfoldIntPosition")]
  public class HundredfoldIntPosition : IExtensible
  {
    public HundredfoldIntPosition() {}

    /// <summary>
    /// A coordinate of 12.34 units is stored as 1234. A negative one such as -50 (-0.5 units) takes
    /// ten bytes on the wire, because TwosComplement does not zigzag-encode.
    /// </summary>
    private int _r;
    [ProtoMember(1, IsRequired = false, Name=@"r", DataFormat = DataFormat.TwosComplement)]
    public int r
    {
      get { return _r; }
      set { _r = value; }
    }
    private int _s;
    [ProtoMember(2, IsRequired = false, Name=@"s", DataFormat = DataFormat.TwosComplement)]
    public int s
    {
      get { return _s; }
      set { _s = value; }
    }
    private int _t;
    [ProtoMember(3, IsRequired = false, Name=@"t", DataFormat = DataFormat.TwosComplement)]
    public int t
    {
      get { return _t; }
      set { _t = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
