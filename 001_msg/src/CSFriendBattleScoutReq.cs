/*
 * Carries one field: a friend's open id as raw bytes under tag 1.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Scouts a friend's base before a friendly battle.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSFriendBattleScoutReq")]
  public class CSFriendBattleScoutReq : IExtensible
  {
    public CSFriendBattleScoutReq() {}

    /// <summary>
    /// A null array leaves tag 1 out of the message entirely, and the receiver then reads the id as
    /// null.
    /// </summary>
    private byte[] _friend_openid;
    [ProtoMember(1, IsRequired = false, Name=@"friend_openid", DataFormat = DataFormat.Default)]
    public byte[] friend_openid
    {
      get { return _friend_openid; }
      set { _friend_openid = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
