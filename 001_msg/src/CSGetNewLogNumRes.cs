/*
 * A reply pairing a result code under tag 1 with the count new_log_num under tag 2; both are plain
 * varint integers that protobuf-net reads back into the private fields through the setters.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The number of new battle logs.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSGetNewLogNumRes")]
  public class CSGetNewLogNumRes : IExtensible
  {
    public CSGetNewLogNumRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _new_log_num;
    /// <summary>
    /// With IsRequired false, a count of zero may be left off the wire, so a reader sees zero
    /// either way.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name=@"new_log_num", DataFormat = DataFormat.TwosComplement)]
    public int new_log_num
    {
      get { return _new_log_num; }
      set { _new_log_num = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
