/*
 * Wraps one CSFriendMessage as required field 1, written as a length-prefixed nested message;
 * receivers decode the notification, then read the chat entry inside it.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"FriendMessageNotify")]
  public class FriendMessageNotify : IExtensible
  {
    public FriendMessageNotify() {}
    
    private CSFriendMessage _message;
    [ProtoMember(1, IsRequired = true, Name=@"message", DataFormat = DataFormat.Default)]
    public CSFriendMessage message
    {
      get { return _message; }
      set { _message = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
