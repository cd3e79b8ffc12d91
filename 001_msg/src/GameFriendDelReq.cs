/*
 * Asks to remove a friend named by raw openid bytes, with an optional int reason.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendDelReq")]
  public class GameFriendDelReq : IExtensible
  {
    public GameFriendDelReq() {}
    
    private byte[] _openid;
    [ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
    public byte[] openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    /// <summary>
    /// A reason of 0 is omitted and reads back as 0, so sender and reader agree on 0 whether or not
    /// the field was present. Any other value, negatives included, is written.
    /// </summary>
    private int _reason = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int reason
    {
      get { return _reason; }
      set { _reason = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
