/*
 * Returns only a required int result. Because the field is required, a result of 0 is still
 * written, taking two bytes: the tag and a zero varint.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendAddAnswerRes")]
  public class GameFriendAddAnswerRes : IExtensible
  {
    public GameFriendAddAnswerRes() {}
    
    private int _result;
    [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
