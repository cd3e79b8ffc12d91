/*
 * Replies with a result code and the index of the log that the claim named.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of a battle log reward claim.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSGetLogAwardRes")]
  public class CSGetLogAwardRes : IExtensible
  {
    public CSGetLogAwardRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// The reply carries index under tag 2, the same tag the request uses, so a reply can be
    /// matched to its log entry by that value.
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
