/*
 * Names one battle log by a log_type code and an index, as two optional ints.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Claims the reward of one battle log.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSGetLogAwardReq")]
  public class CSGetLogAwardReq : IExtensible
  {
    public CSGetLogAwardReq() {}

    private int _log_type;
    [ProtoMember(1, IsRequired = false, Name=@"log_type", DataFormat = DataFormat.TwosComplement)]
    public int log_type
    {
      get { return _log_type; }
      set { _log_type = value; }
    }
    /// <summary>
    /// index is sent as a varint of a signed int, so a negative index takes ten bytes. Zero is
    /// omitted and reads back as zero.
    /// </summary>
    private int _index;
    [ProtoMember(2, IsRequired = false, Name=@"index", DataFormat = DataFormat.TwosComplement)]
    public int index
    {
      get { return _index; }
      set { _index = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
