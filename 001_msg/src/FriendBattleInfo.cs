/*
 * One entry of the battle history with a friend. It holds the friend's identity and profile
 * strings, experience, the last battle's result and time, how the player took part, a battle count
 * and a read flag. The ten optional fields are written by protobuf-net, and zero ints and null
 * strings are skipped.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// One battle between this player and a friend.
  /// </summary>
  [Serializable, ProtoContract(Name=@"FriendBattleInfo")]
  public class FriendBattleInfo : IExtensible
  {
    public FriendBattleInfo() {}

    /// <summary>
    /// openid is a string here but a byte array in FriendRankInfo, so a value cannot move between
    /// the two types without conversion.
    /// </summary>
    private string _openid;
    [ProtoMember(1, IsRequired = false, Name=@"openid", DataFormat = DataFormat.Default)]
    public string openid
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
    private string _portrait;
    [ProtoMember(3, IsRequired = false, Name=@"portrait", DataFormat = DataFormat.Default)]
    public string portrait
    {
      get { return _portrait; }
      set { _portrait = value; }
    }
    /// <summary>
    /// An int code whose meaning is not defined in this class; 0 is not written.
    /// </summary>
    private int _gender;
    [ProtoMember(4, IsRequired = false, Name=@"gender", DataFormat = DataFormat.TwosComplement)]
    public int gender
    {
      get { return _gender; }
      set { _gender = value; }
    }
    private int _exp;
    [ProtoMember(5, IsRequired = false, Name=@"exp", DataFormat = DataFormat.TwosComplement)]
    public int exp
    {
      get { return _exp; }
      set { _exp = value; }
    }
    private int _last_battle_result;
    [ProtoMember(6, IsRequired = false, Name=@"last_battle_result", DataFormat = DataFormat.TwosComplement)]
    public int last_battle_result
    {
      get { return _last_battle_result; }
      set { _last_battle_result = value; }
    }
    /// <summary>
    /// Stored as a signed 32-bit int. The class does not define its unit or epoch.
    /// </summary>
    private int _last_battle_time;
    [ProtoMember(7, IsRequired = false, Name=@"last_battle_time", DataFormat = DataFormat.TwosComplement)]
    public int last_battle_time
    {
      get { return _last_battle_time; }
      set { _last_battle_time = value; }
    }
    /// <summary>
    /// as_defender, battle_count and already_read are ints, not bools, so callers compare them
    /// against numbers. Each reads as 0 when absent.
    /// </summary>
    private int _as_defender;
    [ProtoMember(8, IsRequired = false, Name=@"as_defender", DataFormat = DataFormat.TwosComplement)]
    public int as_defender
    {
      get { return _as_defender; }
      set { _as_defender = value; }
    }
    private int _battle_count;
    [ProtoMember(9, IsRequired = false, Name=@"battle_count", DataFormat = DataFormat.TwosComplement)]
    public int battle_count
    {
      get { return _battle_count; }
      set { _battle_count = value; }
    }
    private int _already_read;
    [ProtoMember(10, IsRequired = false, Name=@"already_read", DataFormat = DataFormat.TwosComplement)]
    public int already_read
    {
      get { return _already_read; }
      set { _already_read = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
