/*
 * Sends a friend's open id as raw bytes, plus a flag for buying battle times.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Attacks a friend's base in a friendly battle.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSFriendBattleAttackReq")]
  public class CSFriendBattleAttackReq : IExtensible
  {
    public CSFriendBattleAttackReq() {}

    /// <summary>
    /// The id is a byte array written length-prefixed, and a null array is not sent.
    /// </summary>
    private byte[] _friend_openid;
    [ProtoMember(1, IsRequired = false, Name=@"friend_openid", DataFormat = DataFormat.Default)]
    public byte[] friend_openid
    {
      get { return _friend_openid; }
      set { _friend_openid = value; }
    }
    /// <summary>
    /// False is the default and is omitted, so the flag appears on the wire only when it is true.
    /// </summary>
    private bool _buy_battle_times;
    [ProtoMember(2, IsRequired = false, Name=@"buy_battle_times", DataFormat = DataFormat.Default)]
    public bool buy_battle_times
    {
      get { return _buy_battle_times; }
      set { _buy_battle_times = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
