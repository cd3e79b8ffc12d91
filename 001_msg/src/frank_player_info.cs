/*
 * One entry of a ranking list as a protobuf-net message: openid and nickname as raw bytes, then
 * the_rank, cups and portrait under tags 3 to 5. Every field is optional, so absent ones read back
 * as null or zero.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// One row of the friends ranking.
  /// </summary>
  [Serializable, ProtoContract(Name=@"frank_player_info")]
  public class frank_player_info : IExtensible
  {
    public frank_player_info() {}

    /// <summary>
    /// openid is byte[] here, while RecommendFriend and player_detail_info carry it as a string;
    /// the two forms cannot be swapped without a conversion.
    /// </summary>
    private byte[] _openid;
    [ProtoMember(1, IsRequired = false, Name=@"openid", DataFormat = DataFormat.Default)]
    public byte[] openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    private byte[] _nickname;
    [ProtoMember(2, IsRequired = false, Name=@"nickname", DataFormat = DataFormat.Default)]
    public byte[] nickname
    {
      get { return _nickname; }
      set { _nickname = value; }
    }
    /// <summary>
    /// the_rank is taken as sent; nothing here checks it against the order of the list.
    /// </summary>
    private int _the_rank;
    [ProtoMember(3, IsRequired = false, Name=@"the_rank", DataFormat = DataFormat.TwosComplement)]
    public int the_rank
    {
      get { return _the_rank; }
      set { _the_rank = value; }
    }
    private int _cups;
    [ProtoMember(4, IsRequired = false, Name=@"cups", DataFormat = DataFormat.TwosComplement)]
    public int cups
    {
      get { return _cups; }
      set { _cups = value; }
    }
    private string _portrait;
    [ProtoMember(5, IsRequired = false, Name=@"portrait", DataFormat = DataFormat.Default)]
    public string portrait
    {
      get { return _portrait; }
      set { _portrait = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
