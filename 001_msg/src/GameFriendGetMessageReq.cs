/*
 * Requests friend-add messages. It has no declared fields, so its encoded form is empty apart from
 * any retained unknown fields.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendGetMessageReq")]
  public class GameFriendGetMessageReq : IExtensible
  {
    public GameFriendGetMessageReq() {}
    

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
