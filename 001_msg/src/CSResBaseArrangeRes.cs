/*
 * A reply carrying just a result code under tag 1; unknown fields from a newer schema are kept in
 * extensionObject instead of being dropped.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of an outpost arrangement.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSResBaseArrangeRes")]
  public class CSResBaseArrangeRes : IExtensible
  {
    public CSResBaseArrangeRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// extensionObject is created when protobuf-net asks with createIfMissing set to true.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
