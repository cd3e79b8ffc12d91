/*
 * Asks whether the raw openid bytes in required field 1 name a friend; the bytes are sent
 * length-prefixed, with no text encoding applied here.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"IsFriendReq")]
  public class IsFriendReq : IExtensible
  {
    public IsFriendReq() {}
    
    private byte[] _openid;
    [ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
    public byte[] openid
    {
      get { return _openid; }
      set { _openid = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
