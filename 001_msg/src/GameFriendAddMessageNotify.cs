/*
 * Wraps one CSAddFriendMessage as required field 1, nested and length-prefixed. Its inner optional
 * fields, such as accept_flag and read_flag, are dropped when 0, just as in the standalone
 * message.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendAddMessageNotify")]
  public class GameFriendAddMessageNotify : IExtensible
  {
    public GameFriendAddMessageNotify() {}
    
    private CSAddFriendMessage _message;
    [ProtoMember(1, IsRequired = true, Name=@"message", DataFormat = DataFormat.Default)]
    public CSAddFriendMessage message
    {
      get { return _message; }
      set { _message = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
