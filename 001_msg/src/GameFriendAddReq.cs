/*
 * Asks to add a friend identified by raw openid bytes, with an optional source.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendAddReq")]
  public class GameFriendAddReq : IExtensible
  {
    public GameFriendAddReq() {}
    
    private byte[] _openid;
    [ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
    public byte[] openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    /// <summary>
    /// A source of 0 is not written, so a reader cannot tell a sent 0 from an absent source, and
    /// both read back as 0. A source of 300 takes two varint bytes.
    /// </summary>
    private int _source = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int source
    {
      get { return _source; }
      set { _source = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
