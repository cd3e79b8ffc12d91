/*
 * Requests a new-message count. It has no declared fields, so it serializes to an empty payload
 * apart from retained unknown fields.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendGetNewMessageNumReq")]
  public class GameFriendGetNewMessageNumReq : IExtensible
  {
    public GameFriendGetNewMessageNumReq() {}
    

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
