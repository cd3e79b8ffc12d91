/*
 * Requests a new friend-message count. It declares no fields, so it encodes to an empty payload
 * apart from retained unknown fields.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GetNewFriendMessageNumReq")]
  public class GetNewFriendMessageNumReq : IExtensible
  {
    public GetNewFriendMessageNumReq() {}
    

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
