/*
 * Describes one suggested friend as a protobuf-net message: a string openid and portrait under
 * tags 1 and 3, a byte nickname under tag 2 and a level under tag 4. Fields missing from the wire
 * stay null or zero.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// One player proposed as a new friend: openid, nickname, portrait and level.
  /// </summary>
  [Serializable, ProtoContract(Name=@"RecommendFriend")]
  public class RecommendFriend : IExtensible
  {
    public RecommendFriend() {}

    private string _openid;
    [ProtoMember(1, IsRequired = false, Name=@"openid", DataFormat = DataFormat.Default)]
    public string openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    /// <summary>
    /// Raw bytes; nothing here decodes them, so the text encoding is up to the code that shows the
    /// name.
    /// </summary>
    private byte[] _nickname;
    [ProtoMember(2, IsRequired = false, Name=@"nickname", DataFormat = DataFormat.Default)]
    public byte[] nickname
    {
      get { return _nickname; }
      set { _nickname = value; }
    }
    private string _portrait_url;
    [ProtoMember(3, IsRequired = false, Name=@"portrait_url", DataFormat = DataFormat.Default)]
    public string portrait_url
    {
      get { return _portrait_url; }
      set { _portrait_url = value; }
    }
    private int _level;
    [ProtoMember(4, IsRequired = false, Name=@"level", DataFormat = DataFormat.TwosComplement)]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    /// <summary>
    /// Unknown fields from the wire are kept here and written back out when the object is
    /// serialized again.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
