/*
 * Carries one friend-list player as a protobuf-net message: a string openid at tag 1, then
 * nickname bytes, portait_url and exp at tags 2 to 4. SimpleProfile holds those same three fields
 * at tags 1 to 3, so neither message can be read as the other.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Details of one player in a friend list reply.
  /// </summary>
  [Serializable, ProtoContract(Name=@"player_detail_info")]
  public class player_detail_info : IExtensible
  {
    public player_detail_info() {}

    private string _openid;
    [ProtoMember(1, IsRequired = false, Name=@"openid", DataFormat = DataFormat.Default)]
    public string openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    /// <summary>
    /// Raw nickname bytes; no decoding happens in this class.
    /// </summary>
    private byte[] _nickname;
    [ProtoMember(2, IsRequired = false, Name=@"nickname", DataFormat = DataFormat.Default)]
    public byte[] nickname
    {
      get { return _nickname; }
      set { _nickname = value; }
    }
    private string _portait_url;
    [ProtoMember(3, IsRequired = false, Name=@"portait_url", DataFormat = DataFormat.Default)]
    public string portait_url
    {
      get { return _portait_url; }
      set { _portait_url = value; }
    }
    private int _exp;
    [ProtoMember(4, IsRequired = false, Name=@"exp", DataFormat = DataFormat.TwosComplement)]
    public int exp
    {
      get { return _exp; }
      set { _exp = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
