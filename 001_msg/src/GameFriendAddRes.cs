/*
 * Returns a required int result. Small positive codes take one varint byte, while a negative code,
 * being a plain varint, takes ten.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendAddRes")]
  public class GameFriendAddRes : IExtensible
  {
    public GameFriendAddRes() {}
    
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
