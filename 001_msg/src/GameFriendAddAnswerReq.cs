/*
 * Carries a reply to a friend request: the openid bytes it concerns and an accept_flag.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendAddAnswerReq")]
  public class GameFriendAddAnswerReq : IExtensible
  {
    public GameFriendAddAnswerReq() {}
    
    private byte[] _openid;
    [ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
    public byte[] openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    /// <summary>
    /// accept_flag is required here, so a value of 0 is still written; in CSAddFriendMessage the
    /// same field is optional, and a 0 there is omitted.
    /// </summary>
    private int _accept_flag;
    [ProtoMember(2, IsRequired = true, Name=@"accept_flag", DataFormat = DataFormat.TwosComplement)]
    public int accept_flag
    {
      get { return _accept_flag; }
      set { _accept_flag = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
