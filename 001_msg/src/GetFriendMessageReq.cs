/*
 * Requests friend messages. With no declared fields, its payload is empty apart from any kept
 * unknown fields.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GetFriendMessageReq")]
  public class GetFriendMessageReq : IExtensible
  {
    public GetFriendMessageReq() {}
    

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
