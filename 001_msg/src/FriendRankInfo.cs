/*
 * One row of the friends ranking: the friend's id bytes, nickname and portrait, experience,
 * current and earlier ranks, season login flags, season win counts, friend type, last battle
 * details and victory points. The file mixes int and uint fields, and both use TwosComplement,
 * which protobuf-net writes as a plain varint. A uint therefore fits up to 4294967295, while a
 * negative int costs ten bytes.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// One friend's row in the friends ranking.
  /// </summary>
  [Serializable, ProtoContract(Name=@"FriendRankInfo")]
  public class FriendRankInfo : IExtensible
  {
    public FriendRankInfo() {}

    /// <summary>
    /// An id held as raw bytes, unlike the string openid of FriendBattleInfo. A null id is not
    /// written, and the array is not copied.
    /// </summary>
    private byte[] _openid;
    [ProtoMember(1, IsRequired = false, Name=@"openid", DataFormat = DataFormat.Default)]
    public byte[] openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    private string _nickname;
    [ProtoMember(2, IsRequired = false, Name=@"nickname", DataFormat = DataFormat.Default)]
    public string nickname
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
    /// <summary>
    /// locate is signed, while last_season_locate and last_time_locate are uint, so a value taken
    /// from one needs a cast to go into another.
    /// </summary>
    private int _locate;
    [ProtoMember(5, IsRequired = false, Name=@"locate", DataFormat = DataFormat.TwosComplement)]
    public int locate
    {
      get { return _locate; }
      set { _locate = value; }
    }
    private uint _last_season_locate;
    [ProtoMember(6, IsRequired = false, Name=@"last_season_locate", DataFormat = DataFormat.TwosComplement)]
    public uint last_season_locate
    {
      get { return _last_season_locate; }
      set { _last_season_locate = value; }
    }
    /// <summary>
    /// is_login_this_season and is_login_last_season are ints, not bools, and each reads as 0 when
    /// it is absent from the stream.
    /// </summary>
    private int _is_login_this_season;
    [ProtoMember(7, IsRequired = false, Name=@"is_login_this_season", DataFormat = DataFormat.TwosComplement)]
    public int is_login_this_season
    {
      get { return _is_login_this_season; }
      set { _is_login_this_season = value; }
    }
    private int _is_login_last_season;
    [ProtoMember(8, IsRequired = false, Name=@"is_login_last_season", DataFormat = DataFormat.TwosComplement)]
    public int is_login_last_season
    {
      get { return _is_login_last_season; }
      set { _is_login_last_season = value; }
    }
    private uint _last_time_locate;
    [ProtoMember(9, IsRequired = false, Name=@"last_time_locate", DataFormat = DataFormat.TwosComplement)]
    public uint last_time_locate
    {
      get { return _last_time_locate; }
      set { _last_time_locate = value; }
    }
    /// <summary>
    /// The win counters are unsigned, so they can never hold a negative value. A count of 0 is
    /// omitted on write.
    /// </summary>
    private uint _attack_wins_this_season;
    [ProtoMember(10, IsRequired = false, Name=@"attack_wins_this_season", DataFormat = DataFormat.TwosComplement)]
    public uint attack_wins_this_season
    {
      get { return _attack_wins_this_season; }
      set { _attack_wins_this_season = value; }
    }
    private uint _defend_wins_this_season;
    [ProtoMember(11, IsRequired = false, Name=@"defend_wins_this_season", DataFormat = DataFormat.TwosComplement)]
    public uint defend_wins_this_season
    {
      get { return _defend_wins_this_season; }
      set { _defend_wins_this_season = value; }
    }
    private int _friend_type;
    [ProtoMember(12, IsRequired = false, Name=@"friend_type", DataFormat = DataFormat.TwosComplement)]
    public int friend_type
    {
      get { return _friend_type; }
      set { _friend_type = value; }
    }
    /// <summary>
    /// battle_role and battle_result are uint, while battle_time is int. FriendBattleInfo keeps its
    /// battle values as int.
    /// </summary>
    private uint _battle_role;
    [ProtoMember(13, IsRequired = false, Name=@"battle_role", DataFormat = DataFormat.TwosComplement)]
    public uint battle_role
    {
      get { return _battle_role; }
      set { _battle_role = value; }
    }
    private uint _battle_result;
    [ProtoMember(14, IsRequired = false, Name=@"battle_result", DataFormat = DataFormat.TwosComplement)]
    public uint battle_result
    {
      get { return _battle_result; }
      set { _battle_result = value; }
    }
    private int _battle_time;
    [ProtoMember(15, IsRequired = false, Name=@"battle_time", DataFormat = DataFormat.TwosComplement)]
    public int battle_time
    {
      get { return _battle_time; }
      set { _battle_time = value; }
    }
    /// <summary>
    /// Field 16 is the first number that needs a two-byte tag. Its key is (16 &lt;&lt; 3) | 0 =
    /// 128, which does not fit in one varint byte.
    /// </summary>
    private uint _victory_point;
    [ProtoMember(16, IsRequired = false, Name=@"victory_point", DataFormat = DataFormat.TwosComplement)]
    public uint victory_point
    {
      get { return _victory_point; }
      set { _victory_point = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
