/*
 * Requests the friend list. It declares no fields, so it encodes as zero bytes unless unknown
 * fields were kept.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendGetFriendsReq")]
  public class GameFriendGetFriendsReq : IExtensible
  {
    public GameFriendGetFriendsReq() {}
    

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
